/*
 * Edge cases of the JSON schema and instance engines. Most cases build a schema with
 * JsonSchemaEngine and read an instance against it with JsonInstanceEngine. The result is written
 * back and both sides are compared after normalising through System.Text.Json. A null expected
 * value means the read must throw ArgumentException. The remaining cases inspect parsed schema
 * objects directly, or only check that written text parses as JSON.
 */
using System.Globalization;
using System.Text.Json;
using FormScreenEngine;
using JsonEngine;
using Xunit;

namespace TALVAVAN.Tests
{
	// Issue 3: valid draft-4 input that crashed or came back wrong; one test per slip.
	public class EngineSlipTests
	{
		static JsonSchemaObject Schema(string json) => new JsonSchemaEngine().Deserialize(json);

		/// <summary>
		/// Parsing and re-serialising with System.Text.Json drops white space but keeps property
		/// order; for example { "a" : 1 } becomes {"a":1}. It throws JsonException for text that is
		/// not JSON, which S08 and S20 rely on.
		/// </summary>
		static string Norm(string json) => JsonSerializer.Serialize(JsonDocument.Parse(json).RootElement);

		// Reads the instance against the schema and writes it back, normalised.
		static string ReadBack(string schema, string instance)
		{
			var read = new JsonInstanceEngine().Deserialize(Schema(schema), instance);
			// A null read is passed on as null, so Check then fails on the comparison instead of
			// throwing.
			return read == null ? null : Norm(new JsonInstanceEngine().Serialize(read));
		}

		// expected == null: the instance must be rejected with the engine's ArgumentException.
		static void Check(string schema, string instance, string expected)
		{
			// Assert.Throws matches the exact type, so a derived exception would not pass.
			if (expected == null)
				Assert.Throws<ArgumentException>(() => ReadBack(schema, instance));
			else
				Assert.Equal(Norm(expected), ReadBack(schema, instance));
		}

		/// <summary>
		/// The closing brace is left off so each case can append more keywords; TWO_STRINGS + "}"
		/// is the plain schema.
		/// </summary>
		const string TWO_STRINGS = """{"type":"object","properties":{"a":{"type":"string"},"b":{"type":"string"}}""";

		/// <summary>
		/// Both a negative and a zero multipleOf must make the constructor throw.
		/// </summary>
		[Theory]
		[InlineData(-1.0)]
		[InlineData(0.0)]
		public void S01_MultipleOfParameterMustBePositive(double multiple_of) =>
			Assert.Throws<ArgumentException>(() => new JsonSchemaObject("n", JSON_TYPE.NUMBER, null, null, multiple_of, "", false));

		/// <summary>
		/// The two extra items 3 and 4 must each be checked against additionalItems, not only the
		/// first.
		/// </summary>
		[Fact]
		public void S02_AdditionalItemsSchemaCoversEveryExtraItem() =>
			Check("""{"type":"object","properties":{"t":{"type":"array","items":[{"type":"string"},{"type":"string"}],"additionalItems":{"type":"integer"}}}}""", """{"t":["a","b",3,4]}""", """{"t":["a","b",3,4]}""");

		[Fact]
		public void S03_ArrayWithoutItemsTakesAnyItems() =>
			Check("""{"type":"object","properties":{"t":{"type":"array"}}}""", """{"t":[1,2]}""", """{"t":[1,2]}""");

		/// <summary>
		/// A one-item instance must be accepted for a two-item tuple.
		/// </summary>
		[Fact]
		public void S04_InstanceShorterThanTupleIsRead() =>
			Check("""{"type":"object","properties":{"t":{"type":"array","items":[{"type":"string"},{"type":"integer"}]}}}""", """{"t":["x"]}""", """{"t":["x"]}""");

		/// <summary>
		/// Extras are written after the declared properties, so {"x":1,"a":"s","b":"t"} reads back
		/// as {"a":"s","b":"t","x":1}. With additionalProperties false, the extra x is refused.
		/// </summary>
		[Theory]
		[InlineData(TWO_STRINGS + "}", """{"x":1,"a":"s","b":"t"}""", """{"a":"s","b":"t","x":1}""")]
		[InlineData(TWO_STRINGS + ""","additionalProperties":{"type":"integer"}}""", """{"x":1,"a":"s"}""", """{"a":"s","x":1}""")]
		[InlineData(TWO_STRINGS + ""","additionalProperties":false}""", """{"a":"s","x":1}""", null)]
		[InlineData(TWO_STRINGS + ""","additionalProperties":{"anyOf":[{"type":"integer"},{"type":"boolean"}]}}""", """{"x":1,"a":"s"}""", """{"a":"s","x":1}""")]
		public void S05_ExtraPropertiesAreFoundByName(string schema, string instance, string expected) =>
			Check(schema, instance, expected);

		[Fact]
		public void S06_RootKeepsAdditionalPropertiesAndPropertyCounts()
		{
			// Root-level additionalProperties and the property counts must survive parsing; the
			// form definition schema is checked for the same flags.
			var root = Schema("""{"$schema":"http://json-schema.org/draft-04/schema#","title":"T","type":"object","additionalProperties":false,"minProperties":1,"maxProperties":2,"properties":{"a":{"type":"string"}}}""");
			Assert.Equal((false, (long?)1, (long?)2), (root.AdditionalPropertiesBool, root.MinimumProperties, root.MaximumProperties));
			var verbose = FormScreenUtility.FormSchemaDef.ObjectVerbose;
			Assert.Equal((false, (long?)1), (verbose.AdditionalPropertiesBool, verbose.MinimumProperties));
		}

		/// <summary>
		/// "#addr" is no JSON pointer and must resolve through the draft-4 id inside definitions.
		/// </summary>
		[Fact]
		public void S07_RefFindsDraft4Anchor() =>
			Assert.Equal(JSON_TYPE.STRING, JsonSchemaObject.FindSchemaObjectByName("a", Schema("""{"type":"object","properties":{"a":{"$ref":"#addr"}},"definitions":{"address":{"id":"#addr","type":"string"}}}""")).ObjectType);

		/// <summary>
		/// Each case writes a schema with a part that once produced a "type":null member; Norm also
		/// throws if the written text is not JSON.
		/// </summary>
		[Theory]
		[InlineData("""{"type":"object","properties":{"a":{"type":"string"}},"definitions":{"d":{"type":"string"}}}""")]
		[InlineData("""{"type":"object","properties":{"a":{"type":"string"},"b":{"type":"string"}},"dependencies":{"a":["b"]}}""")]
		[InlineData("""{"type":"object","properties":{"a":{"type":"string"},"b":{"type":"string"}},"dependencies":{"a":{"properties":{"b":{"type":"string"}}}}}""")]
		[InlineData("""{"type":"object","properties":{"a":{"type":"null"}}}""")]
		public void S08_WrittenSchemaIsJson(string schema) =>
			Assert.DoesNotContain("\"type\":null", Norm(new JsonSchemaEngine().Serialize(Schema(schema))));

		/// <summary>
		/// Only the enclosing quotes are removed; escaped inner quotes and single quotes must
		/// survive the round trip.
		/// </summary>
		[Theory]
		[InlineData("""{"t":"say \"hi\""}""")]
		[InlineData("""{"t":"'quoted'"}""")]
		public void S09_StringValueLosesOnlyItsEnclosingQuotes(string instance) =>
			Check("""{"type":"object","properties":{"t":{"type":"string"}}}""", instance, instance);

		[Theory]
		[InlineData("""{"type":"array","items":{"type":"integer"}}""", "[1,2]")]
		[InlineData("""{"type":"array","items":[{"type":"string"},{"type":"integer"}]}""", """["a",1]""")]
		public void S10_InstanceWhoseRootIsAnArray(string schema, string instance) =>
			Check(schema, instance, instance);

		/// <summary>
		/// In the JSON text, "a\\" is a followed by one backslash. The quote after it closes the
		/// string, so "u" must still be read, both in an instance and after a schema description.
		/// </summary>
		[Fact]
		public void S11_StringEndingInEscapedBackslash()
		{
			Check("""{"type":"object","properties":{"t":{"type":"string"},"u":{"type":"string"}}}""", """{"t":"a\\","u":"b"}""", """{"t":"a\\","u":"b"}""");
			Assert.NotNull(JsonSchemaObject.FindSchemaObjectByName("u", Schema("""{"type":"object","properties":{"t":{"type":"string","description":"a\\"},"u":{"type":"string"}}}""")));
		}

		[Fact]
		public void S12_NotInItsDraft4ObjectForm()
		{
			// The draft-4 object form of not refuses strings, so 1 is read and "x" is rejected.
			const string schema = """{"type":"object","properties":{"a":{"not":{"type":"string"}}}}""";
			Check(schema, """{"a":1}""", """{"a":1}""");
			Check(schema, """{"a":"x"}""", null);
		}

		/// <summary>
		/// The pattern \$[0-9]+ holds a backslash before a dollar; writing, reading and writing
		/// again must give identical raw text, not merely equal JSON.
		/// </summary>
		[Fact]
		public void S13_FormDefinitionWithBackslashDollarPatternReadsBack()
		{
			var form = FormScreenUtility.FormSchemaDef;
			var root = form.ObjectVerbose;
			var widget = new FormWidgetParameters("textInput") { screenID = "s1", pattern = @"\$[0-9]+", screenDisplayObject = new List<DisplayObject> { new DisplayObject { DisplayCode = "en", DisplayLabel = "Amount" } } };
			var definition = new JsonInstanceObject(root, new List<JsonInstanceObject> {
				new JsonInstanceObject(JsonSchemaObject.FindSchemaObjectByName("formName", root), "F"),
				new JsonInstanceObject(JsonSchemaObject.FindSchemaObjectByName("formID", root), "f1"),
				new JsonInstanceObject(JsonSchemaObject.FindSchemaObjectByName("formScreens", root), new List<JsonInstanceObject> { new FormScreenInstance(form).MakeScreenObject(widget) }) });
			var text = new JsonInstanceEngine().Serialize(definition);
			Assert.Equal(text, new JsonInstanceEngine().Serialize(new JsonInstanceEngine().Deserialize(root, text)));
		}

		/// <summary>
		/// A missing required property is refused both in a nested object and at the root.
		/// </summary>
		[Theory]
		[InlineData("""{"type":"object","properties":{"o":{"type":"object","properties":{"a":{"type":"string"}},"required":["a"]},"b":{"type":"string"}}}""", """{"o":{},"b":"x"}""")]
		[InlineData("""{"type":"object","properties":{"a":{"type":"string"}},"required":["a"]}""", "{}")]
		public void S14_ObjectWithoutItsRequiredPropertiesIsRejected(string schema, string instance) =>
			Check(schema, instance, null);

		[Fact]
		public void S15_AdditionalItemsIsCheckedForSameTypeTuples()
		{
			// The parsed tuple allows two string items and no others; the item schema is built in
			// code with the same type.
			var tuple = Schema("""{"type":"array","items":[{"type":"string"},{"type":"string"}],"additionalItems":false}""");
			var item = new JsonSchemaObject("", JSON_TYPE.STRING, "", false);
			var three = new List<JsonInstanceObject> { new JsonInstanceObject(item, "a"), new JsonInstanceObject(item, "b"), new JsonInstanceObject(item, "c") };
			// Three items exceed the two-item tuple, so the constructor must throw, and reading
			// the same data must throw as well.
			Assert.Throws<ArgumentException>(() => new JsonInstanceObject(tuple, three));
			Check("""{"type":"object","properties":{"t":{"type":"array","items":[{"type":"string"},{"type":"string"}],"additionalItems":false}}}""", """{"t":["a","b","c"]}""", null);
			// a list (items as one schema) takes any number of items whatever additionalItems says
			Check("""{"type":"object","properties":{"t":{"type":"array","items":{"type":"string"},"additionalItems":false}}}""", """{"t":["a","b","c"]}""", """{"t":["a","b","c"]}""");
		}

		/// <summary>
		/// An empty schema {} as additionalItems or additionalProperties must not make its property
		/// disappear.
		/// </summary>
		[Theory]
		[InlineData("""{"type":"object","properties":{"t":{"type":"array","items":[{"type":"string"}],"additionalItems":{}}}}""", "t")]
		[InlineData("""{"type":"object","properties":{"o":{"type":"object","additionalProperties":{}}}}""", "o")]
		public void S16_EmptyAdditionalSchemaKeepsItsProperty(string schema, string name) =>
			Assert.NotNull(JsonSchemaObject.FindSchemaObjectByName(name, Schema(schema)));

		//---- issue 18

		[Fact]
		public void S17_ConstraintKeepsBranchesOfAnotherKind() =>
			Assert.Equal(2, Schema("""{"oneOf":[{"allOf":[{"type":"string"}]},{"anyOf":[{"type":"string"}]}]}""").ObjectList.Count);

		[Fact]
		public void S18_NumbersAreWrittenAndReadAsJsonInACommaCulture()
		{
			// The culture is switched to one with a comma decimal separator and restored in
			// finally, so other tests run under the old culture even on failure.
			var culture = CultureInfo.CurrentCulture;
			CultureInfo.CurrentCulture = new CultureInfo("nb-NO");
			try
			{
				var schema = Schema("""{"type":"object","properties":{"n":{"type":"number","minimum":-1.5},"i":{"type":"integer"}}}""");
				// The minimum -1.5 must survive writing and reparsing, and instance numbers must
				// be written with a point.
				Assert.Equal(-1.5, JsonSchemaObject.FindSchemaObjectByName("n", Schema(new JsonSchemaEngine().Serialize(schema))).MinimumValue);
				var instance = new JsonInstanceObject(schema, new List<JsonInstanceObject> {
					new JsonInstanceObject(JsonSchemaObject.FindSchemaObjectByName("n", schema), (double?)2.5),
					new JsonInstanceObject(JsonSchemaObject.FindSchemaObjectByName("i", schema), (long?)-3) });
				Assert.Equal("""{"n":2.5,"i":-3}""", Norm(new JsonInstanceEngine().Serialize(instance)));
			}
			finally
			{
				CultureInfo.CurrentCulture = culture;
			}
		}

		[Fact]
		public void S19_RegisteredSchemaServesEveryReference()
		{
			var engine = new JsonSchemaEngine();
			// One registered schema is referenced by two properties, and both must resolve, in
			// declaration order.
			engine.AddSchemaRef("""{"id":"http://example.com/address","type":"string"}""");
			var root = engine.Deserialize("""{"type":"object","properties":{"home":{"$ref":"http://example.com/address"},"work":{"$ref":"http://example.com/address"}}}""");
			Assert.Equal(new[] { "home", "work" }, root.ObjectList.Select(o => o.ObjectName));
		}

		[Fact]
		public void S20_SchemaBuiltInCodeIsWrittenAsJson()
		{
			// Schemas built in code instead of parsed: a tuple whose additional-items list is
			// renamed and extended, an untyped schema with an id and a definition, and a bare one
			// with only a definition.
			var tuple = new JsonSchemaObject("", null, null, false, new JsonSchemaObject("", JSON_TYPE.STRING, "", false), "", false);
			tuple.AddObject(new JsonSchemaObject("", JSON_TYPE.STRING, "", false));
			JsonSchemaObject.ReplaceObjectName("a", tuple.AdditionalItemsList[0]);
			tuple.AdditionalItemsList.Add(new JsonSchemaObject("b", JSON_TYPE.INTEGER, "", false));
			var untyped = new JsonSchemaObject("", JSON_TYPE.INVALID, "d", false) { ObjectID = "#u" };
			untyped.AddDefinition(new JsonSchemaObject("a", JSON_TYPE.STRING, "", false));
			var bare = new JsonSchemaObject("", JSON_TYPE.INVALID, "", false);
			bare.AddDefinition(new JsonSchemaObject("a", JSON_TYPE.STRING, "", false));
			foreach (var schema in new[] { tuple, untyped, bare })
				Norm(new JsonSchemaEngine().Serialize(schema));
		}

		[Fact]
		public void S21_ArrayOfNamedObjectsIsWrittenAsJson()
		{
			// The row schema is named "row" inside its parent, while the list's items schema is
			// unnamed; the items must still be written as bare objects.
			var row = JsonSchemaObject.FindSchemaObjectByName("row", Schema("""{"type":"object","properties":{"row":{"type":"object","properties":{"a":{"type":"string"}}}}}"""));
			var item = new JsonInstanceObject(row, new List<JsonInstanceObject> { new JsonInstanceObject(JsonSchemaObject.FindSchemaObjectByName("a", row), "v") });
			var list = new JsonInstanceObject(Schema("""{"type":"array","items":{"type":"object","properties":{"a":{"type":"string"}}}}"""), new List<JsonInstanceObject> { item, item });
			Assert.Equal("""[{"a":"v"},{"a":"v"}]""", Norm(new JsonInstanceEngine().Serialize(list)));
		}

		/// <summary>
		/// A property without a type is skipped, and the following property b must still be found.
		/// </summary>
		[Theory]
		[InlineData("""{"default":1}""")]
		[InlineData("""{"enum":[1,2]}""")]
		[InlineData("""{"definitions":{"dd":{"type":"string"}}}""")]
		public void S22_UntypedPropertyIsSkipped(string property) =>
			Assert.NotNull(JsonSchemaObject.FindSchemaObjectByName("b", Schema("""{"type":"object","properties":{"a":""" + property + ""","b":{"type":"string"}}}""")));
	}
}
