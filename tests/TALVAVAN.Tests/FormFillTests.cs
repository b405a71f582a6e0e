/*
 * Builds form definitions in code with the form engine, stores them through
 * DBManager.InsertFormDef, opens a new form from the definitions list and fills it with
 * PhoneSession launcher commands, then checks the instance the app stored. S makes one screen
 * labelled "Q " plus its ID, Bound and Labels add a display rule or option labels to it, and
 * Definition serializes the screens into definition text. Open stores the text, opens the form and
 * checks the pager is on top; Label reads the shown screen's label, and Saved reads the form's
 * FormInstance row back through DBManager.GetFormInst. Every Open makes a new form ID, so rows
 * left by other tests do not disturb the checks.
 */
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using Android.App;
using FormEngine.Security;
using FormScreenEngine;
using JsonEngine;
using TALVAVAN.Managers;
using Xunit;

namespace TALVAVAN.Tests
{
	// jobs A4-A7, A12-A14 (../shared/JOBS.md) from the launcher, then the rules they rest on
	public class FormFillTests
	{
		/// <summary>
		/// Shared by all tests and bumped with Interlocked.Increment in Open, so each form ID
		/// carries a distinct number.
		/// </summary>
		static int _count;

		/// <summary>
		/// Options stay null when none are given; the label "Q " plus the ID is what Label later
		/// reads for this screen.
		/// </summary>
		static FormWidgetParameters S(string type, string id, bool required = false, params string[] options) => new FormWidgetParameters(type)
		{
			screenID = id, isInputRequired = required, options = options.Length > 0 ? options.ToList() : null,
			screenDisplayObject = new List<DisplayObject> { new DisplayObject { DisplayCode = "en", DisplayLabel = "Q " + id } }
		};

		/// <summary>
		/// Makes the screen depend on the screen bind_id, compared with opt against the one value;
		/// bind_id is used as both the bound screen ID and its widget name.
		/// </summary>
		static FormWidgetParameters Bound(FormWidgetParameters screen, string bind_id, string opt, string value)
		{
			(screen.bindScreenID, screen.bindWidgetName, screen.bindScreenOpt, screen.bindScreenValues) = (bind_id, bind_id, opt, new List<string> { value });
			return screen;
		}

		static FormWidgetParameters Labels(FormWidgetParameters screen, params string[] labels)
		{
			screen.optionLabels = labels.ToList();
			return screen;
		}

		/// <summary>
		/// Finds the schema object of one top-level definition field by its name in the engine's
		/// form schema.
		/// </summary>
		static JsonSchemaObject Field(string name) => JsonSchemaObject.FindSchemaObjectByName(name, FormScreenUtility.FormSchemaDef.ObjectVerbose);

		/// <summary>A definition of the screens made with the engine, as a form designer makes it; edit changes its text.</summary>
		static string Definition(string form_id, string public_key, FormWidgetParameters[] screens, Func<string, string> edit = null)
		{
			var maker = new FormScreenInstance(FormScreenUtility.FormSchemaDef);
			// formName and formID both get the form ID, so the definitions list shows the ID as
			// the form's name.
			var fields = new List<JsonInstanceObject> { new JsonInstanceObject(Field("formName"), form_id), new JsonInstanceObject(Field("formID"), form_id) };
			// formPublicKey is added only when a key is passed, as A13 does.
			if (public_key != null)
				fields.Add(new JsonInstanceObject(Field("formPublicKey"), public_key));
			fields.Add(new JsonInstanceObject(Field("formScreens"), screens.Select(s => maker.MakeScreenObject(s)).ToList()));
			string text = new JsonInstanceEngine(-1).Serialize(new JsonInstanceObject(FormScreenUtility.FormSchemaDef.ObjectVerbose, fields));
			// edit works on the final serialized text; BoundScreenShowsOnlyWhenItsRuleHolds uses
			// it to remove the operator field.
			return edit == null ? text : edit(text);
		}

		/// <summary>Stores the definition as its import does (the picker's import races its list refresh, see A3) and
		/// opens a new form of it from the definitions list, on its start screen.</summary>
		static (PhoneSession session, string form_id) Open(FormWidgetParameters[] screens, string public_key = null, Func<string, string> edit = null)
		{
			// Gives IDs such as "fill3_" plus six hex digits: the counter makes them unique within
			// the run, the GUID part across runs on the same storage.
			string form_id = "fill" + Interlocked.Increment(ref _count) + "_" + Guid.NewGuid().ToString("N").Substring(0, 6);
			var session = new PhoneSession();
			Assert.True(DBManager.InsertFormDef(new TALVAVAN.ProtoBuffers.FormDefinitionBuf(-1, form_id, form_id, "today", Definition(form_id, public_key, screens, edit))));
			session.Run("tap btn_dash_forms");
			int row = DBManager.FormDefListShadow.FindIndex(d => d.FormID == form_id);
			// row > 0 rules out both a missing ID (-1) and row 0, which the definition tests tap
			// to open the file picker when the list is not empty.
			Assert.True(row > 0, "imported");
			session.Run("tap formlist_listview_formdetails " + row);
			Assert.Equal("FormPagerActivity", Host.Top.GetType().Name);
			return (session, form_id);
		}

		/// <summary>
		/// Takes the first quoted text after screen_label_textview in the screen dump; the result
		/// is empty when no label is printed.
		/// </summary>
		static string Label(PhoneSession session) => Regex.Match(session.Run("screen"), "screen_label_textview \"([^\"]*)\"").Groups[1].Value;

		/// <summary>The stored instance of the form: its completeness and its JSON as the app reads it back.</summary>
		static (int complete, string instance) Saved(string form_id)
		{
			using var db = new Microsoft.Data.Sqlite.SqliteConnection("Data Source=" + Path.Combine(PhoneSession.AppDir, "Database", "talvavan.sqlite"));
			db.Open();
			var command = db.CreateCommand();
			command.CommandText = "SELECT ID, FormName, IsFormComplete FROM FormInstance WHERE FormID = $id";
			command.Parameters.AddWithValue("$id", form_id);
			using var reader = command.ExecuteReader();
			// Only the first row of the form ID is read; each test makes one form per new ID.
			Assert.True(reader.Read(), "saved");
			// Column 2 is IsFormComplete; the instance comes from GetFormInst with the row's ID
			// and name rather than from the raw column, so it is the JSON as the app reads it
			// back.
			return (reader.GetInt32(2), DBManager.GetFormInst(reader.GetInt64(0), reader.GetString(1)).Instance);
		}

		static JsonElement Value(string instance, string name) => JsonDocument.Parse(instance).RootElement.GetProperty(name);

		/// <summary>
		/// Collects the text of every CheckedTextView row in a screen dump, in order.
		/// </summary>
		static string[] Rows(string screen) => Regex.Matches(screen, "CheckedTextView \\S+ \"([^\"]*)\"").Select(m => m.Groups[1].Value).ToArray();

		//--------------------------------------------------------------------------- jobs
		[Fact]
		public void A4_FillPagesFromStartToEndWithTheRequiredCheckAndABoundScreen()
		{
			var (session, form_id) = Open(new[] { S("textInput", "name", true), S("integerInput", "age"), Bound(S("textInput", "why"), "age", ">=", "18") });
			Assert.Contains("start_form_button", session.Run("screen"));
			session.Run("swipe left");
			// The first swipe leaves the start page; swiping on from the required and still empty
			// name screen prints "Please answer".
			Assert.Contains("Please answer", session.Run("swipe left"));
			// Tapping the message goes back to the unanswered required screen.
			session.Run("tap textViewMessage");
			Assert.Equal("Q name", Label(session));
			// Age 12 fails the rule age >= 18, so the bound why screen is skipped and the next
			// page is the end page.
			session.Run("type input_text Ada", "swipe left", "type input_editext 12", "swipe left");
			Assert.Equal("End of the form", Label(session));
			session.Run("swipe right");
			Assert.Equal("Q age", Label(session));
			// Age 40 makes the rule hold, so why now follows age.
			session.Run("type input_editext 40", "swipe left");
			Assert.Equal("Q why", Label(session));
			session.Run("type input_text work", "swipe left", "tap save_exit_button");
			Assert.Equal("FormDefListActivity", Host.Top.GetType().Name);
			var (complete, instance) = Saved(form_id);
			// A completed save stores 1, and age is stored as a JSON number, read with GetInt32.
			Assert.Equal((1, "Ada", 40, "work"), (complete, Value(instance, "name").GetString(), Value(instance, "age").GetInt32(), Value(instance, "why").GetString()));
		}

		[Fact]
		public void A5_InputScreensAreStored()
		{
			var info = S("info", "note");
			info.InfoObjectList = new List<InfoObject> { new InfoObject { DisplayCode = "en", DisplayText = "Thanks" } };
			var (session, form_id) = Open(new[] { S("textInput", "t"), S("numberInput", "n"), S("integerInput", "i"), S("textInputList", "tl", false, "a", "b"),
				S("numberInputList", "nl", false, "a"), S("integerInputList", "il", false, "a"), S("acknowledge", "ok"), info });
			// One swipe moves one screen; each list screen gets one value per option, typed into
			// the views the launcher names by their numeric IDs.
			session.Run("swipe left", "type input_text A&B", "swipe left", "type input_editext 1.5", "swipe left", "type input_editext 7", "swipe left",
				"type 32770 x", "type 98306 y", "swipe left", "type 32770 2.5", "swipe left", "type 32770 3", "swipe left", "tap ack_checkbox", "swipe left");
			Assert.Contains("Thanks", session.Run("screen"));
			// save_continue_button saves and starts a new form of the same definition, back on its
			// start page.
			session.Run("swipe left", "tap save_continue_button");
			Assert.Contains("start_form_button", session.Run("screen"));
			string instance = Saved(form_id).instance;
			// Compared after HTML decoding, so the answer matches whether or not the & was stored
			// escaped.
			Assert.Equal("A&B", System.Net.WebUtility.HtmlDecode(Value(instance, "t").GetString()));
			// The list screens are stored as objects keyed by option name, such as tl.b = "y" and
			// nl.a = 2.5.
			Assert.Equal((1.5, 7, "y", 2.5, 3, true), (Value(instance, "n").GetDouble(), Value(instance, "i").GetInt32(), Value(instance, "tl").GetProperty("b").GetString(),
				Value(instance, "nl").GetProperty("a").GetDouble(), Value(instance, "il").GetProperty("a").GetInt32(), Value(instance, "ok").GetBoolean()));
		}

		[Fact]
		public void A6_ChoiceScreensWithCascadeOptionsAreStored()
		{
			var town = S("cascade", "town");
			(town.cascadeOptionScreenID, town.cascadeWidgetName) = ("colour", "colour");
			// The town screen's options follow the answer on colour: red offers Rome and Riga,
			// green offers Graz.
			town.cascadeOptions = new Dictionary<string, List<string>> { { "red", new List<string> { "Rome", "Riga" } }, { "green", new List<string> { "Graz" } } };
			var (session, form_id) = Open(new[] { S("textInput", "who", true), S("singleChoice", "colour", true, "red", "green"), town, S("multipleChoice", "extras", false, "x", "y", "z"),
				S("multipleChoice", "none", false, "x", "y"), Labels(S("singleChoiceList", "rate", false, "food", "room"), "good", "bad"),
				Labels(S("multipleChoiceList", "likes", false, "tea", "cake"), "am", "pm") });
			// After the refused swipe and the return to who, option 0 of colour (red) is chosen.
			session.Run("swipe left", "swipe left", "tap textViewMessage", "type input_text Ada", "swipe left", "tap main_listview 0", "swipe left");
			Assert.Equal(new[] { "Rome", "Riga" }, Rows(session.Run("screen")));   // its page was built before, and kept off screen
			// Back on colour, option 1 (green) replaces red, and the town page then lists only
			// Graz.
			session.Run("swipe right", "tap main_listview 1", "swipe left");
			Assert.Equal(new[] { "Graz" }, Rows(session.Run("screen")));
			// Option 1 of the none screen is tapped twice so it ends unchecked; extras gets
			// options 0 and 2, x and z.
			session.Run("tap main_listview 0", "swipe left", "tap main_listview 0", "tap main_listview 2", "swipe left",
				"tap main_listview 1", "tap main_listview 1", "swipe left", "tap 32769", "tap 98304", "swipe left", "tap 32768", "tap 32769", "tap 98305", "swipe left");
			session.Run("tap save_exit_button");
			string instance = Saved(form_id).instance;
			Assert.Equal(("green", "Graz", "x,z", "bad", "good"), (Value(instance, "colour").GetString(), Value(instance, "town").GetString(),
				string.Join(",", Value(instance, "extras").EnumerateArray().Select(e => e.GetString())),
				Value(instance, "rate").GetProperty("food").GetString(), Value(instance, "rate").GetProperty("room").GetString()));
			Assert.Equal("am,pm|pm", string.Join(",", Value(instance, "likes").GetProperty("tea").EnumerateArray().Select(e => e.GetString())) + "|" +
				string.Join(",", Value(instance, "likes").GetProperty("cake").EnumerateArray().Select(e => e.GetString())));
			Assert.False(JsonDocument.Parse(instance).RootElement.TryGetProperty("none", out _), "every option unchecked: no value");
		}

		[Fact]
		public void A7_DateAndTimeFromThePickersAreStored()
		{
			var (session, form_id) = Open(new[] { S("date", "visit", true), S("time", "at", true) });
			// The pickers are set to 2024-02-29 and 9:30 through the launcher.
			session.Run("swipe left", "date date_picker_view 2024 2 29", "swipe left", "time time_picker_view 9 30", "swipe left", "tap save_exit_button");
			string instance = Saved(form_id).instance;
			// Dates and times are stored as objects with separate year, month, day and hour,
			// minute fields.
			Assert.Equal((2024, 2, 29, 9, 30), (Value(instance, "visit").GetProperty("dateYear").GetInt32(), Value(instance, "visit").GetProperty("dateMonth").GetInt32(),
				Value(instance, "visit").GetProperty("dateDay").GetInt32(), Value(instance, "at").GetProperty("timeHour").GetInt32(), Value(instance, "at").GetProperty("timeMinutes").GetInt32()));
		}

		static FormWidgetParameters Repeat()
		{
			var kids = S("repeat", "kids");
			kids.AddScreenParameters(S("textInput", "kid"));
			kids.AddScreenParameters(S("integerInput", "kidage"));
			return kids;
		}

		/// <summary>
		/// Joins each repeat record as "kid,age" and records with ";", such as "Tom,7;Ann,5".
		/// </summary>
		static string Records(string instance) =>
			string.Join(";", Value(instance, "kids").EnumerateArray().Select(r => r.GetProperty("kid").GetString() + "," + r.GetProperty("kidage").GetInt32()));

		[Fact]
		public void A12_RepeatRecordsArePackedIntoTheRepeatValue()
		{
			var (session, form_id) = Open(new[] { Repeat() });
			// The count typed on the repeat screen sets how many records follow, and each sub
			// screen label gets " #1", " #2" and so on.
			session.Run("swipe left", "type input_editext 2", "tap start_sub_screen_button");
			Assert.Equal("Q kid #1", Label(session));
			session.Run("type input_text Tom", "swipe left", "type input_editext 7", "swipe left", "type input_text Ann", "swipe left", "type input_editext 5", "swipe left", "tap save_button");
			// After save_button the repeat screen reports how many records were entered.
			Assert.Contains("Records entered: 2", session.Run("screen"));
			session.Run("swipe left", "tap save_exit_button");
			Assert.Equal("Tom,7;Ann,5", Records(Saved(form_id).instance));
		}

		[Fact]
		public void A13_CompleteFormOfAKeyedDefinitionIsSavedEncrypted()
		{
			var pair = new DHKeyManager().GenerateKeyPair();
			// The definition carries only the public key; the private key is kept here to decrypt
			// the stored instance.
			var (session, form_id) = Open(new[] { S("textInput", "secret", true) }, SecUtiltity.GetFileKey(pair.GetPublicKey()));
			session.Run("swipe left", "type input_text hush", "swipe left", "tap save_exit_button");
			var (complete, instance) = Saved(form_id);
			string value(string name) => Value(instance, name).GetString();
			// The stored instance holds publicKey, encryptedData and dataSignature instead of the
			// answers; decrypting them with the private key yields the plain instance JSON.
			string plain = SecUtiltity.MakeDescrypted(Encoding.UTF8.GetBytes(SecUtiltity.GetFileKey(pair.GetPrivateKey())), value("publicKey"), value("encryptedData"), value("dataSignature"));
			Assert.Equal((1, "hush"), (complete, Value(plain, "secret").GetString()));
		}

		[Fact]
		public void A14_BackOnAFormSavesADraft()
		{
			var (session, form_id) = Open(new[] { S("textInput", "name", true), S("textInput", "town", true) });
			session.Run("swipe left", "type input_text Ada");
			// Back on a form asks first, with a Yes button as the positive choice.
			Assert.Contains("[positive: Yes]", session.Run("back"));
			session.Run("button positive");
			Assert.Equal("FormDefListActivity", Host.Top.GetType().Name);
			var (complete, instance) = Saved(form_id);
			// The draft is stored with IsFormComplete 0 even though the required town screen was
			// left empty.
			Assert.Equal((0, "Ada"), (complete, Value(instance, "name").GetString()));
		}
			//--------------------------------------------------------------------------- rules
		[Fact]
		public void DefinitionsListMadeAnewOpensTheFormOnce()
		{
			string form_id = "anew_" + Guid.NewGuid().ToString("N").Substring(0, 6);
			var session = new PhoneSession();
			Assert.True(DBManager.InsertFormDef(new TALVAVAN.ProtoBuffers.FormDefinitionBuf(-1, form_id, form_id, "today", Definition(form_id, null, new[] { S("textInput", "name") }))));
			session.Run("tap btn_dash_forms");
			Host.Top.Finish();   // Android destroys the screen to make it anew (a rotation)
			// Runs the queued work so the finish has taken effect before the dashboard button is
			// tapped again.
			Host.RunUntilIdle();
			session.Run("tap btn_dash_forms", "tap formlist_listview_formdetails " + DBManager.FormDefListShadow.FindIndex(d => d.FormID == form_id));
			// Only one form pager may be on the activity stack after the list is made anew.
			Assert.Single(Host.Stack.OfType<TALVAVAN.Activities.FormPagerActivity>());
		}

		[Theory]
		[InlineData("integerInput", ">=", "18", "type input_editext 20", true)]
		[InlineData("integerInput", null, "18", "type input_editext 17", false)]                 // no operator: "="
		[InlineData("numberInput", "<=", "1.5", "type input_editext 1.75", false)]
		[InlineData("date", ">", "2015-1-20", "date date_picker_view 2015 2 10", true)]
		[InlineData("date", "<", "2016-1-1", "date date_picker_view 2015 12 1", true)]
		[InlineData("time", "=", "9:30:0", "time time_picker_view 9 30", true)]
		[InlineData("time", "<", "10:00:00", "time time_picker_view 9 59", true)]
		public void BoundScreenShowsOnlyWhenItsRuleHolds(string type, string opt, string bind_value, string set, bool shown)
		{
			// With no operator, the definition is built with "=" and the regex then strips the
			// bindScreenOperator field from the text, so the app must fall back to "=" itself: 17
			// against 18 hides why.
			var (session, _) = Open(new[] { S(type, "src"), Bound(S("textInput", "why"), "src", opt ?? "=", bind_value) },
				edit: opt == null ? text => Regex.Replace(text, ",\\s*\"bindScreenOperator\": \"=\"", "") : null);
			session.Run("swipe left", set, "swipe left");
			// For instance, a picked 2015-02-10 is after 2015-1-20, so with ">" the why screen is
			// shown; a failed rule goes straight to the end page.
			Assert.Equal(shown ? "Q why" : "End of the form", Label(session));
		}

		[Fact]
		public void ABoundScreenShownAgainIsRequiredAgain()
		{
			var (session, _) = Open(new[] { S("integerInput", "age"), Bound(S("textInput", "why", true), "age", ">=", "18") });
			// Age 10 hides why; back on age, 20 shows it again.
			session.Run("swipe left", "type input_editext 10", "swipe left", "swipe right", "type input_editext 20", "swipe left");
			Assert.Equal("Q why", Label(session));
			// While the shown and required why screen is empty, the form manager gives no complete
			// form.
			Assert.Null(DBManager.FormManagerScreen.GetCompleteForm(null));
		}

		[Theory]
		[InlineData("2019 12 31", false)]
		[InlineData("2031 1 1", false)]
		[InlineData("2020 1 1", true)]
		public void DateOutsideMinMaxIsNotTaken(string date, bool taken)
		{
			var visit = S("date", "visit", true);
			(visit.minDate, visit.maxDate) = (new DateParamClass { Year = 2020, Month = 1, Day = 1 }, new DateParamClass { Year = 2030, Month = 12, Day = 31 });
			var (session, _) = Open(new[] { visit });
			session.Run("swipe left", "date date_picker_view " + date);
			Assert.Equal(!taken, session.Run("swipe left").Contains("Please answer"));
		}

		[Theory]
		[InlineData("draw")]
		[InlineData("date-time")]
		[InlineData("video")]
		public void ScreenTheAppCannotShowGetsTheNotImplementedPage(string type)
		{
			var (session, _) = Open(new[] { S(type, "x") });
			session.Run("swipe left");
			// A screen type with no page of its own still gets a page that shows its label.
			Assert.Equal("Q x", Label(session));
		}

		/// <summary>A draft with one repeat record, opened again for editing from its definition's drafts.</summary>
		static (PhoneSession session, string form_id) DraftWithARecord()
		{
			var (session, form_id) = Open(new[] { Repeat() });
			// Makes one record (Tom, 7), then leaves with Back and Yes so it is stored as a draft.
			session.Run("swipe left", "type input_editext 1", "tap start_sub_screen_button", "type input_text Tom", "swipe left", "type input_editext 7",
				"swipe left", "tap save_button", "back", "button positive");
			// A long press on the definition's row opens its menu, menu_get_instance_2 lists its
			// drafts, and row 0 is the draft just saved.
			session.Run("hold formlist_listview_formdetails " + DBManager.FormDefListShadow.FindIndex(d => d.FormID == form_id), "menu menu_get_instance_2", "tap form_list 0");
			Assert.Equal("FormPagerActivity", Host.Top.GetType().Name);
			return (session, form_id);
		}

		[Fact]
		public void RepeatRecordWithAnUnansweredScreenIsKept()
		{
			var (session, _) = Open(new[] { Repeat() });
			// Tom's age is skipped with a swipe, yet both records are counted.
			session.Run("swipe left", "type input_editext 2", "tap start_sub_screen_button", "type input_text Tom", "swipe left", "swipe left",
				"type input_text Ann", "swipe left", "type input_editext 5", "swipe left", "tap save_button");
			Assert.Contains("Records entered: 2", session.Run("screen"));
		}

		[Fact]
		public void DraftRepeatEditedWithMoreRecordsKeepsItsRecord()
		{
			var (session, form_id) = DraftWithARecord();
			// Raising the count from 1 to 2 reopens the records with the first one still holding
			// Tom.
			session.Run("swipe left", "type input_editext 2", "tap start_sub_screen_button");
			Assert.Contains("input_text \"Tom\"", session.Run("screen"));
			// The first two swipes pass Tom's screens with their kept answers, reaching record 2.
			session.Run("swipe left", "swipe left", "type input_text Ann", "swipe left", "type input_editext 5", "swipe left", "tap save_button", "swipe left", "tap save_exit_button");
			Assert.Equal("Tom,7;Ann,5", Records(Saved(form_id).instance));
		}

		[Fact]
		public void DraftWithARepeatNeverOpenedSavesComplete()
		{
			var (session, form_id) = DraftWithARecord();
			// Two swipes pass the repeat screen without opening it and reach the end page; the
			// stored record is still saved with the completed form.
			session.Run("swipe left", "swipe left", "tap save_exit_button");
			var (complete, instance) = Saved(form_id);
			Assert.Equal((1, "Tom,7"), (complete, Records(instance)));
		}
	}
}
