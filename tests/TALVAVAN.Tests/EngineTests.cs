/*
 * Exercises the form engine through its public calls. Schemas with references are parsed and
 * written back, and instances are built, validated and round-tripped. Form definitions are made
 * from widget parameters, and Diffie–Hellman keys are exchanged and stored in key files. An
 * instance is encrypted, saved in the crypt schema and decrypted, and the utility helpers are
 * checked. The second half checks validation rules one rule per row; an instance counts as valid
 * only when reading it throws nothing.
 */
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using FormEngine.Security;
using FormEngine.Utilities;
using FormScreenEngine;
using JsonEngine;
using Xunit;

namespace TALVAVAN.Tests
{
	// the engine's jobs E1-E6 (../shared/JOBS.md) through its public calls, then the rules they rest on
	public class EngineTests
	{
		/// <summary>
		/// The limits in this schema drive the rules theory: name at least 2 characters matching
		/// the capital-then-lowercase pattern, age 0 to 150, colour red or green, at most 2 tags,
		/// and home referring to an address that requires city.
		/// </summary>
		const string person_schema = """
			{"type":"object",
			 "definitions":{"address":{"type":"object","properties":{"city":{"type":"string"},"zip":{"type":"string"}},"required":["city"]}},
			 "properties":{"name":{"type":"string","minLength":2,"pattern":"^[A-Z][a-z]+$"},"age":{"type":"integer","minimum":0,"maximum":150},
			  "colour":{"type":"string","enum":["red","green"]},"tags":{"type":"array","items":{"type":"string"},"maxItems":2},
			  "home":{"$ref":"#/definitions/address"}},
			 "required":["name","age"]}
			""";

		static JsonSchemaObject Find(string name, JsonSchemaObject schema) => JsonSchemaObject.FindSchemaObjectByName(name, schema);

		/// <summary>
		/// A screen object keeps its fields under "mainScreen", so lookups go through that object
		/// first.
		/// </summary>
		static JsonInstanceObject Main(JsonInstanceObject screen, string name) =>
			JsonInstanceObject.FindInstanceObjectByName(name, JsonInstanceObject.FindInstanceObjectByName("mainScreen", screen));

		/// <summary>
		/// Record.Exception returns null when nothing is thrown; any exception type counts as
		/// rejection.
		/// </summary>
		static void AssertReads(JsonSchemaObject schema, string text, bool valid) =>
			Assert.Equal(valid, Record.Exception(() => new JsonInstanceEngine().Deserialize(schema, text)) == null);

		/// <summary>
		/// The limits 5, 10 and 2 match the rule rows: "abcdef" has 6 characters, 11 exceeds 10,
		/// and three choices exceed 2. The screen ID "s1" becomes the input property's name.
		/// </summary>
		static FormWidgetParameters Screen(string widget_type) => new FormWidgetParameters(widget_type)
		{
			screenID = "s1", isInputRequired = true, maximumLength = 5, maximumValue = 10, maximumItems = 2, options = new List<string> { "a", "b", "c" },
			screenDisplayObject = new List<DisplayObject> { new DisplayObject { DisplayCode = "en", DisplayLabel = "Question" } }
		};

		// a form key pair, its private key as the key file holds it, and an instance encrypted to its public key
		static (byte[] form_key, EncryptedObject encrypted) Encrypt(string instance)
		{
			var form_pair = new DHKeyManager().GenerateKeyPair();
			// These private-key bytes are what MakeDescrypted takes as form_key; the public key is
			// passed to MakeEncrypted in the same file-key text form.
			return (Encoding.UTF8.GetBytes(SecUtiltity.GetFileKey(form_pair.GetPrivateKey())),
				SecUtiltity.MakeEncrypted(SecUtiltity.GetFileKey(form_pair.GetPublicKey()), instance));
		}

		//--------------------------------------------------------------------------- jobs
		[Fact]
		public void E1_SchemaWithRefToDefinitionsReadsAndWritesBack()
		{
			var schema = new JsonSchemaEngine().Deserialize(person_schema);
			var home = Find("home", schema);
			Assert.Equal(JSON_TYPE.OBJECT, home.ObjectType);
			// city being required shows the $ref target's own rules are carried into home.
			Assert.True(Find("city", home).IsRequired);
			Assert.Equal(JSON_TYPE.OBJECT, Find("address", schema.Definitions).ObjectType);
			// Writing and reparsing must give a schema equal to the first.
			Assert.Equal(schema, new JsonSchemaEngine().Deserialize(new JsonSchemaEngine().Serialize(schema)));
		}

		[Fact]
		public void E2_InstanceBuiltWrittenAndReadBack()
		{
			var schema = new JsonSchemaEngine().Deserialize(person_schema);
			// The city schema is looked up from the root although it is not one of the root's own
			// properties, so the search is not limited to direct children.
			var home = new JsonInstanceObject(Find("home", schema), new List<JsonInstanceObject> { new JsonInstanceObject(Find("city", schema), "Paris") });
			var built = new JsonInstanceObject(schema, new List<JsonInstanceObject> {
				new JsonInstanceObject(Find("name", schema), "Marie"), new JsonInstanceObject(Find("age", schema), (long?)66), home });
			var engine = new JsonInstanceEngine();
			var read = engine.Deserialize(schema, engine.Serialize(built));
			Assert.Equal(built, read);
			Assert.Equal(66, JsonInstanceObject.FindInstanceObjectByName("age", read).ObjectIntegerValue);
			Assert.Equal("Paris", JsonInstanceObject.FindInstanceObjectByName("city", JsonInstanceObject.FindInstanceObjectByName("home", read)).ObjectStringValue);
		}

		[Fact]
		public void E3_FormDefinitionOfScreensReadsAsTheAppImportsIt()
		{
			var form_schema = FormScreenUtility.FormSchemaDef.ObjectVerbose;
			var screen = new FormScreenInstance(FormScreenUtility.FormSchemaDef).MakeScreenObject(Screen("textInput"));
			var form = new JsonInstanceObject(form_schema, new List<JsonInstanceObject> {
				new JsonInstanceObject(Find("formName", form_schema), "Person"), new JsonInstanceObject(Find("formID", form_schema), "f1"),
				new JsonInstanceObject(Find("formScreens", form_schema), new List<JsonInstanceObject> { screen }) });
			var engine = new JsonInstanceEngine();
			var read = engine.Deserialize(form_schema, engine.Serialize(form));
			var read_screen = JsonInstanceObject.FindInstanceObjectByName("formScreens", read).ObjectList[0];
			Assert.Equal("textInput", Main(read_screen, "screenwidgetType").ObjectStringValue);
			// The widget schema is kept as a string inside the screen and must be parsed again;
			// its name is the screenID and its maxLength comes from maximumLength.
			var widget_schema = new JsonSchemaEngine().Deserialize(Main(read_screen, "widgetSchema").ObjectStringValue);
			Assert.Equal(("s1", 5L), (widget_schema.ObjectName, widget_schema.MaximumLength));
			Assert.Equal("formStart", Main(FormScreenUtility.GetStartScreen(), "screenwidgetType").ObjectStringValue);
			Assert.Equal("formEnd", Main(FormScreenUtility.GetEndScreen(), "screenwidgetType").ObjectStringValue);
			// "slider" is not an accepted widget type.
			Assert.True(FormScreenUtility.IsValidwidgetType("textInput") && !FormScreenUtility.IsValidwidgetType("slider"));
		}

		[Fact]
		public void E4_DiffieHellmanKeysAndKeyFiles()
		{
			var form_pair = new DHKeyManager().GenerateKeyPair();
			var instance_pair = new DHKeyManager().GenerateKeyPair();
			// Each side combines its own pair with the other's public key, and both must reach the
			// same secret.
			Assert.Equal(SecUtiltity.ComputeSecretKey(form_pair, instance_pair.GetPublicKey()), SecUtiltity.ComputeSecretKey(instance_pair, form_pair.GetPublicKey()));
			var key_file = Path.GetTempFileName();
			Assert.True(SecUtiltity.WriteKeyToFile(key_file, form_pair.GetPrivateKey()));
			Assert.Equal(form_pair.GetPrivateKey(), SecUtiltity.ReadKeyFromFile(key_file));
			// ReadKeyFile returns the key's file-key text, while ReadKeyFromFile returns the key
			// itself.
			Assert.Equal(SecUtiltity.GetFileKey(form_pair.GetPrivateKey()), SecUtiltity.ReadKeyFile(key_file));
			// MakeFormKey turns file-key text back into the key, reversing GetFileKey.
			Assert.Equal(form_pair.GetPublicKey(), SecUtiltity.MakeFormKey(SecUtiltity.GetFileKey(form_pair.GetPublicKey())));
			File.Delete(key_file);
		}

		[Fact]
		public void E5_InstanceEncryptedSavedInTheCryptSchemaAndDecrypted()
		{
			var (form_key, encrypted) = Encrypt("{\"name\": \"Ada\"}");
			var crypt = FormScreenUtility.CryptSchema;
			var engine = new JsonInstanceEngine();
			var saved = engine.Serialize(new JsonInstanceObject(crypt, new List<JsonInstanceObject> {
				new JsonInstanceObject(Find("encryptedData", crypt), encrypted.EncryptedData),
				new JsonInstanceObject(Find("dataSignature", crypt), encrypted.DataSignature),
				new JsonInstanceObject(Find("publicKey", crypt), encrypted.PublicKey) }));
			// The three encrypted fields travel as strings through the crypt schema and must
			// decrypt with the form's private key to the original text.
			var read = engine.Deserialize(crypt, saved);
			string value(string name) => JsonInstanceObject.FindInstanceObjectByName(name, read).ObjectStringValue;
			Assert.Equal("{\"name\": \"Ada\"}", SecUtiltity.MakeDescrypted(form_key, value("publicKey"), value("encryptedData"), value("dataSignature")));
			var key = SecUtiltity.GetRandomByteArray(16);
			// AES with a random 16-byte key must round-trip; the same 5 is passed to both calls.
			Assert.Equal(new byte[] { 1, 2, 3 }, SecUtiltity.AESGetDecrypt(key, SecUtiltity.AESGetEncrypt(key, new byte[] { 1, 2, 3 }, 5), 5));
		}

		[Fact]
		public void E6_EngineUtilities()
		{
			Assert.True(Guid.TryParse(Utility.GetGuid(), out _));
			// The byte 250 has its high bit set, so the Base64 round trip covers bytes above 127.
			Assert.Equal(new byte[] { 250, 1 }, Utility.GetByte64(Utility.GetString64(new byte[] { 250, 1 })));
			byte[] key = { 1, 2 }, data = { 3, 4 };
			// The keyed hash must equal .NET's HMAC-SHA256 for the same key and data.
			Assert.Equal(HMACSHA256.HashData(key, data), Utility.SHA256GetKeyedHash(key, data));
			// The expected text is formatted under the current culture as "dd MMM yyyy".
			Assert.Equal(new DateTime(2020, 2, 3).ToString("dd MMM yyyy"), Utility.MakeDisplayDate("20200203", "yyyyMMdd"));
			// Decompose splits the text at the delimiter and pairs each value with its name: "Ada"
			// and "36" become name:Ada and age:36.
			Assert.Equal(new[] { "name:Ada", "age:36" }, Utility.Decompose(new[] { "name", "age" }, "Ada" + Utility.ResultDelimeter + "36"));
			var dir = Directory.CreateTempSubdirectory().FullName;
			File.WriteAllText(Path.Combine(dir, "a.json"), "{}");
			// The directory listing returns full paths.
			Assert.Equal(new[] { Path.Combine(dir, "a.json") }, Utility.SafeGetFilesForDirectory(dir));
			Directory.Delete(dir, true);
			var watch = new Utility();
			watch.StartWatch();
			Assert.Contains("Milli seconds", watch.StopWatch());
		}

		//--------------------------------------------------------------------------- rules
		[Theory]
		[InlineData("""{"name":"Ada","age":36,"colour":"red","tags":["x","y"],"home":{"city":"London","zip":"N1"}}""", true)]
		[InlineData("""{"age":36}""", false)]                                   // required
		[InlineData("""{"name":"Ada","age":"old"}""", false)]                   // type
		[InlineData("""{"name":"Ada","age":151}""", false)]                     // maximum
		[InlineData("""{"name":"A","age":36}""", false)]                        // minLength
		[InlineData("""{"name":"Ada","age":36,"tags":["x","y","z"]}""", false)] // maxItems
		[InlineData("""{"name":"ada","age":36}""", false)]                      // pattern
		[InlineData("""{"name":"Ada","age":36,"colour":"blue"}""", false)]      // enum
		[InlineData("""{"name":"Ada","age":36,"home":{"zip":"N1"}}""", false)]  // required inside the $ref definition
		public void InstanceIsCheckedAgainstTheSchema(string instance, bool valid)
		{
			AssertReads(new JsonSchemaEngine().Deserialize(person_schema), instance, valid);
		}

		[Theory]
		[InlineData("textInput", "\"abc\"", true)]
		[InlineData("textInput", "\"abcdef\"", false)]                                          // maximumLength
		[InlineData("integerInput", "11", false)]                                               // maximumValue
		[InlineData("multipleChoice", "[\"a\",\"b\",\"c\"]", false)]                            // maximumItems
		[InlineData("date", """{"dateYear":2020,"dateMonth":13,"dateDay":3}""", false)]        // the date format's month
		[InlineData("date", """{"dateYear":2020,"dateMonth":1,"dateDay":3,"saveAsUtc":true}""", true)]            // the date format's UTC flag
		[InlineData("time", """{"timeHour":9,"timeMinutes":30,"timeSeconds":0,"saveAsUtc":true}""", true)]      // the time format's UTC flag
		public void WidgetScreenSchemaChecksTheInput(string widget_type, string value, bool valid)
		{
			// The input schema is the partial schema for the form name and ID, plus the screen's
			// widget schema as one property; the tested value is therefore placed under "s1".
			var screen = new FormScreenInstance(FormScreenUtility.FormSchemaDef).MakeScreenObject(Screen(widget_type));
			var input_schema = FormScreenUtility.GetPartialInputSchema("Person", "f1");
			input_schema.AddObject(new JsonSchemaEngine().Deserialize(Main(screen, "widgetSchema").ObjectStringValue));
			AssertReads(input_schema, "{\"s1\": " + value + "}", valid);
		}

		[Fact]
		public void RefToARegisteredSchemaWithoutItsSchemeIsRead()
		{
			var engine = new JsonSchemaEngine();
			// The registered id has no scheme, and a $ref written with the same text must still
			// resolve to the object.
			engine.AddSchemaRef(new JsonSchemaEngine().Deserialize("""{"id":"example.com/address.json","type":"object","properties":{"city":{"type":"string"}}}"""));
			Assert.Equal(JSON_TYPE.OBJECT, Find("home", engine.Deserialize("""{"type":"object","properties":{"home":{"$ref":"example.com/address.json"}}}""")).ObjectType);
		}

		// each extra property is read against its own pattern or additional schema, which stays as it is
		[Fact]
		public void ExtraPropertiesAreReadAgainstTheirSchema()
		{
			// s_b matches the pattern, so its value "x" must be an integer and the read fails.
			AssertReads(new JsonSchemaEngine().Deserialize("""{"type":"object","properties":{"n":{"type":"string"}},"patternProperties":{"^s_[a-z]$":{"type":"integer"}}}"""), """{"s_a":1,"s_b":"x"}""", false);
			var schema = new JsonSchemaEngine().Deserialize("""{"type":"object","properties":{"n":{"type":"string"}},"additionalProperties":{"type":"string"}}""");
			// A second extra schema, for integers, is added to the parsed list so that y = 1 is
			// accepted next to the string extras x and z.
			schema.AdditionalPropertiesList.Add(new JsonSchemaObject("", JSON_TYPE.INTEGER, "", false));
			AssertReads(schema, """{"n":"a","x":"s","y":1,"z":"t"}""", true);
		}

		[Theory]
		[InlineData("""{"rows":[{"a":"x","b":"y"}]}""", true)]
		[InlineData("""{"rows":[{"a":"x"}]}""", false)]
		public void DependenciesAreCheckedInTheObjectsOfAnArray(string instance, bool valid) =>
			AssertReads(new JsonSchemaEngine().Deserialize("""{"type":"object","properties":{"rows":{"type":"array","items":{"type":"object","properties":{"a":{"type":"string"},"b":{"type":"string"}},"dependencies":{"a":["b"]}}}}}"""), instance, valid);

		[Fact]
		public void DecimalNumberIsReadInACommaDecimalCulture()
		{
			var culture = CultureInfo.CurrentCulture;
			CultureInfo.CurrentCulture = new CultureInfo("nb-NO");
			try
			{
				var schema = new JsonSchemaEngine().Deserialize("""{"type":"object","properties":{"x":{"type":"number"}}}""");
				var instance = new JsonInstanceEngine().Deserialize(schema, """{"x":1.5,"y":2.5}""");
				Assert.Equal(1.5, JsonInstanceObject.FindInstanceObjectByName("x", instance).ObjectDoubleValue);
				// y is not in the schema, and 2.5 is still read as a number under the comma
				// culture.
				Assert.Equal(JSON_TYPE.NUMBER, JsonInstanceObject.FindInstanceObjectByName("y", instance).ObjectType);   // an extra property's type is guessed
			}
			finally { CultureInfo.CurrentCulture = culture; }
		}

		// a repeat's record schema marks each sub-screen required as its isInputRequired says
		[Theory]
		[InlineData("singleChoice", false)]
		[InlineData("singleChoiceList", true)]
		[InlineData("multipleChoiceList", true)]
		public void RepeatSubScreenKeepsItsRequiredFlag(string widget_type, bool required)
		{
			var sub_screen = Screen(widget_type);
			(sub_screen.screenID, sub_screen.isInputRequired, sub_screen.optionLabels) = ("c1", required, new List<string> { "x", "y", "z" });
			var repeat = Screen("repeat");
			repeat.AddScreenParameters(sub_screen);
			var screen = new FormScreenInstance(FormScreenUtility.FormSchemaDef).MakeScreenObject(repeat);
			// The record schema is the first object of the repeat's widget schema, and c1 is
			// looked up within it.
			Assert.Equal(required, Find("c1", new JsonSchemaEngine().Deserialize(Main(screen, "widgetSchema").ObjectStringValue).ObjectList[0]).IsRequired);
		}

		// white space after an array's last object (as an indenting tool writes it) is no item
		[Theory]
		[InlineData("{\"rows\":[{\"a\":1}, {\"a\":2} ]}")]
		[InlineData("{\n  \"rows\": [\n    {\"a\": 1},\n    {\"a\": 2}\n  ]\n}")]
		public void IndentedInstanceIsRead(string instance)
		{
			// Both rows must be read as two items; each object needs a, so a phantom blank item
			// would be rejected.
			var schema = new JsonSchemaEngine().Deserialize("""{"type":"object","properties":{"rows":{"type":"array","items":{"type":"object","properties":{"a":{"type":"integer"}},"required":["a"]}}},"required":["rows"]}""");
			Assert.Equal(2, JsonInstanceObject.FindInstanceObjectByName("rows", new JsonInstanceEngine().Deserialize(schema, instance)).ObjectList.Count);
		}

		[Fact]
		public void MakeDescryptedRefusesAWrongSignature()
		{
			var (form_key, encrypted) = Encrypt("{\"name\": \"Ada\"}");
			// The wrong signature is Base64 of the SHA-256 of one byte. Decryption must return
			// null rather than throw.
			var wrong_signature = Convert.ToBase64String(SecUtiltity.SHA256GetHash(new byte[] { 1 }));
			Assert.Null(SecUtiltity.MakeDescrypted(form_key, encrypted.PublicKey, encrypted.EncryptedData, wrong_signature));
		}
	}
}
