/*
 * Checks saved forms through PhoneSession: listing completed forms and drafts, reopening them,
 * deleting them with their attachments, and backing them up to files. xUnit makes a new test
 * object for each test, so each test gets its own session and random form ID. Import writes a
 * definition built with the form engine and picks it, Save fills and saves a form from the
 * definitions list, and List opens the definition's long-press menu. Row finds a list row by its
 * text in the screen dump, while Saved and Backups read the database and the Backup folder
 * directly.
 */
using System.Text.RegularExpressions;
using Android.App;
using FormEngine.Security;
using FormScreenEngine;
using JsonEngine;
using Xunit;

namespace TALVAVAN.Tests
{
	// saved instances from the launcher: list (A15), open (A16), delete (A18), back up (A19), then the rules they rest on
	public class SavedInstanceTests
	{
		readonly PhoneSession session = new PhoneSession();
		readonly string form_id = "i8-" + Guid.NewGuid().ToString("N").Substring(0, 8);
		/// <summary>
		/// Set by Import; Row, Save, List, Saved and Backups all use it, so Import runs first in
		/// every test.
		/// </summary>
		string form_name;

		/// <summary>Imports a definition of screens "q1", "q2"... (one textInput by default; choices offer "a" and "b"), with a formPublicKey when encrypted; ends on the definitions list.</summary>
		void Import(bool encrypted = false, params string[] widget_types)
		{
			form_name = "Saved " + form_id;
			var schema = FormScreenUtility.FormSchemaDef.ObjectVerbose;
			JsonInstanceObject value(string name, string text) => new JsonInstanceObject(JsonSchemaObject.FindSchemaObjectByName(name, schema), text);
			// Select's index numbers the screens q1, q2 and so on in the order of widget_types;
			// every screen gets the same label "Name" and options a and b.
			var screens = (widget_types.Length > 0 ? widget_types : new[] { "textInput" }).Select((widget_type, i) => new FormScreenInstance(FormScreenUtility.FormSchemaDef).MakeScreenObject(new FormWidgetParameters(widget_type)
			{
				screenID = "q" + (i + 1), maximumLength = 40, options = new List<string> { "a", "b" },
				screenDisplayObject = new List<DisplayObject> { new DisplayObject { DisplayCode = "en", DisplayLabel = "Name" } }
			})).ToList();
			var fields = new List<JsonInstanceObject> { value("formName", form_name), value("formID", form_id) };
			if (encrypted)
				fields.Add(value("formPublicKey", SecUtiltity.GetFileKey(new DHKeyManager().GenerateKeyPair().GetPublicKey())));
			fields.Add(new JsonInstanceObject(JsonSchemaObject.FindSchemaObjectByName("formScreens", schema), screens));
			string file = Path.Combine(PhoneSession.Storage, form_id + ".json");
			File.WriteAllText(file, new JsonInstanceEngine().Serialize(new JsonInstanceObject(schema, fields)));
			session.Run("tap btn_dash_forms");
			// The dump shows btn_form_get only while the definitions list has no button of that
			// name; otherwise row 0 of the list opens the picker.
			session.Run(session.Phone.Describe().Contains("Button btn_form_get") ? "tap btn_form_get" : "tap formlist_listview_formdetails 0", "pick " + file);
		}

		/// <summary>The row of the top screen's list whose text holds text.</summary>
		int Row(string text)
		{
			int row = -1;
			foreach (string line in session.Phone.Describe().Split('\n'))
			{
				// A line "row N:" starts a row; any later line holding the text belongs to the
				// last row seen, so a match before any row header returns -1.
				Match match = Regex.Match(line, @"^\s*row (\d+):");
				if (match.Success)
					row = int.Parse(match.Groups[1].Value);
				else if (line.Contains(text))
					return row;
			}
			// Fails the test with the whole screen dump when no line holds the text.
			throw new Xunit.Sdk.XunitException("no row " + text + " in\n" + session.Phone.Describe());
		}

		/// <summary>From the definitions list: fills the form with answer, then saves it complete (under instance, if given) or as a draft (Back, Yes).</summary>
		string Save(string answer, bool complete, string instance = null)
		{
			// Opens a new form from the definition's row, leaves the start page and answers q1.
			session.Run("tap formlist_listview_formdetails " + Row(form_name), "swipe left", "type input_text " + answer);
			// A draft is saved by Back and Yes, and that output is returned.
			if (!complete)
				return session.Run("back", "button positive");
			session.Run("swipe left");
			// The instance name is typed on the end page before saving, which A13 uses to repeat a
			// name.
			if (instance != null)
				session.Run("type instance_edit_text " + instance);
			return session.Run("tap save_exit_button");
		}

		/// <summary>
		/// kind 1 lists completed forms and kind 2 drafts, as the toasts in A15 show.
		/// </summary>
		string List(int kind) => session.Run("hold formlist_listview_formdetails " + Row(form_name), "menu menu_get_instance_" + kind);

		string Input => ((Android.Widget.TextView)session.Phone.Find("input_text")).Text;

		static Microsoft.Data.Sqlite.SqliteConnection Db()
		{
			// The connection is returned open, and the caller disposes of it.
			var db = new Microsoft.Data.Sqlite.SqliteConnection("Data Source=" + Path.Combine(PhoneSession.AppDir, "Database", "talvavan.sqlite"));
			db.Open();
			return db;
		}

		/// <summary>The saved rows of this form: IsFormComplete and the instance as the app reads it back.</summary>
		List<(long complete, string instance)> Saved()
		{
			using var db = Db();
			var command = db.CreateCommand();
			// Sorted by ID, so rows come in the order they were first saved.
			command.CommandText = "SELECT ID, IsFormComplete FROM FormInstance WHERE FormID = $id ORDER BY ID";
			command.Parameters.AddWithValue("$id", form_id);
			var rows = new List<(long, string)>();
			using var reader = command.ExecuteReader();
			while (reader.Read())
				rows.Add((reader.GetInt64(1), TALVAVAN.Managers.DBManager.GetFormInst(reader.GetInt64(0), form_name).Instance));
			return rows;
		}

		/// <summary>
		/// Every backup file of this form begins with the form name.
		/// </summary>
		string[] Backups() => Directory.GetFiles(Path.Combine(PhoneSession.AppDir, "Backup"), form_name + "*");

		//--------------------------------------------------------------------------- jobs
		[Fact]
		public void A15_ListsCompletedFormsAndDraftsOrToastsWhenNone()
		{
			Import();
			// With no instances yet, each list kind prints a toast instead of opening the list.
			Assert.Contains("toast: There are no completed forms for this definition.", List(1));
			Assert.Contains("toast: There are no draft forms for this definition.", List(2));
			Save("Ada", true);
			Save("Bob", false);
			foreach (int kind in new[] { 1, 2 })
			{
				Assert.Contains("screen: FormInstListActivity", List(kind));
				string screen = session.Run("screen");
				Assert.Contains("form_list_title \"" + form_name + "\"", screen);
				// A row reads the form name, "_", hex digits and dashes, then " / Saved on "; one
				// completed form and one draft give one row in each list.
				Assert.Matches("row 0:\\s+TextView \\S+ \"" + form_name + "_[0-9a-f-]+ / Saved on ", screen);
				Assert.DoesNotContain("row 1:", screen);
				session.Run("back");
			}
		}

		[Fact]
		public void A16_DraftOpensWithItsAnswersForEditing()
		{
			Import(false, "textInput", "singleChoice");
			// The draft answers q1 with Bob and picks option 1 (b) on the choice screen before
			// Back and Yes.
			session.Run("tap formlist_listview_formdetails " + Row(form_name), "swipe left", "type input_text Bob", "swipe left", "tap main_listview 1", "back", "button positive");
			List(2);
			Assert.Contains("screen: FormPagerActivity", session.Run("tap form_list 0"));
			session.Run("swipe left");
			Assert.Equal("Bob", Input);
			// A reopened draft stays editable.
			Assert.True(session.Phone.Find("input_text").Enabled);
			session.Run("swipe left");
			Assert.Matches("row 1:\\s+CheckedTextView \\S+ \"b\" \\[checked\\]", session.Run("screen"));
		}

		[Fact]
		public void A18_DeleteSelectedInstancesRemovesRowsAndAttachments()
		{
			Import(false, "signature");
			string attachments = Path.Combine(PhoneSession.AppDir, "Attachement");
			// Files present before the save are set aside, so the one new file is the signature.
			string[] before = Directory.GetFiles(attachments);
			session.Run("tap formlist_listview_formdetails " + Row(form_name), "swipe left", "tap start_signature_button",
				"draw signature_draw_canvas_view 10 10 100 100 200 50", "tap b_signature_save", "swipe left", "tap save_exit_button");
			string signature = Directory.GetFiles(attachments).Except(before).Single();
			List(1);
			// Enters delete mode, ticks the only row and deletes the selection.
			session.Run("tap form_list_del_button", "tap formlist_listview_formdetails 0", "tap img_delete_selected");
			Assert.Contains("toast: Deleted.", session.Run("button positive"));
			Assert.Empty(Saved());
			Assert.False(File.Exists(signature));
			// The emptied list shows its no-forms message.
			Assert.Contains("There are no saved forms.", session.Run("screen"));
		}

		[Fact]
		public void A19_BackupWritesOneJsonFilePerCompletedInstance()
		{
			Import();
			Save("Ada", true);
			Save("Bob", true);
			// Back to the dashboard, then its backup screen.
			session.Run("back", "tap btn_dash_backup");
			Assert.Contains("text_title \"Export forms\"", session.Run("screen"));
			session.Run("tap formlist_listview_formdetails " + Row(form_name), "tap form_list 0", "tap form_list_backup_button");
			Assert.Contains("toast: The forms were backed up.", session.Run("button positive"));
			string[] files = Backups();
			Assert.Equal(2, files.Length);
			// Each file holds the answer of q1 as a JSON string.
			Assert.All(files, f => Assert.Contains("\"q1\": \"", File.ReadAllText(f)));
		}

		//--------------------------------------------------------------------------- rules
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void A16_CompletedOpensReadOnlyButEncryptedIsRefused(bool encrypted)
		{
			Import(encrypted);
			Save("Ada", true);
			List(1);
			string tapped = session.Run("tap form_list 0");
			if (encrypted)
			{
				// An encrypted completed form is refused with a dialog, and the instance list
				// stays on top.
				Assert.Contains("dialog: This completed form is encrypted and cannot be opened.", tapped);
				Assert.IsType<TALVAVAN.Activities.FormInstListActivity>(Host.Top);
				return;
			}
			session.Run("swipe left");
			Assert.Equal("Ada", Input);
			// A completed form opens read-only, so the text field is disabled.
			Assert.False(session.Phone.Find("input_text").Enabled);
			session.Run("swipe left");
			// The end page's view button returns to the instance list.
			Assert.Contains("screen: FormInstListActivity", session.Run("tap view_button"));
		}

		// DoSave / DoSavePartialForm reset the form (IsReadOnly null) before the pager read it: an edited draft landed on the definitions
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void A16_EditedDraftUpdatesItsRowAndReturnsToTheInstanceList(bool complete)
		{
			Import();
			Save("Bob", false);
			Save("Cy", false);
			List(2);
			session.Run("tap form_list 0", "swipe left", "type input_text Bobby");
			// The edit is saved either complete from the end page or as a draft with Back and Yes.
			string saved = session.Run(complete ? new[] { "swipe left", "tap save_exit_button" } : new[] { "back", "button positive" });
			Assert.EndsWith("screen: FormInstListActivity", saved.Trim());
			// Reads the q1 answer out of the instance text with a regex.
			string answer(string instance) => Regex.Match(instance, "\"q1\": \"(\\w+)\"").Groups[1].Value;
			// Bob's row is updated in place rather than added, so the rows stay Bob's then Cy's,
			// with only the first changed to Bobby.
			Assert.Equal(new[] { (complete ? 1L : 0L, "Bobby"), (0L, "Cy") }, Saved().Select(r => (r.complete, answer(r.instance))));
		}

		// the closed form's end page kept its handler and answered the failed save first (NRE), so no dialog came
		[Fact]
		public void A13_FormSavedUnderATakenNameIsRefused()
		{
			Import();
			// The first completed save takes the name form_id + "-taken".
			Save("Ada", true, form_id + "-taken");
			var first = Saved();
			// The second save under the same name is refused with a dialog offering to stay on the
			// form.
			Assert.Contains("dialog: The form was not saved. Stay on the form? | [positive: Yes] | [negative: No]", Save("Bob", true, form_id + "-taken"));
			// The stored rows are the same as after the first save.
			Assert.Equal(first, Saved());
			session.Run("button negative");
			// No returns to the definitions list.
			Assert.IsType<TALVAVAN.Activities.FormDefListActivity>(Host.Top);
		}

		// a row whose instance no longer matches its signature is not opened
		[Fact]
		public void A16_TamperedDraftIsRefused()
		{
			Import();
			Save("Ada", false);
			using var db = Db();
			var command = db.CreateCommand();
			command.CommandText = "SELECT FormInstance FROM FormInstance WHERE FormID = $id";
			command.Parameters.AddWithValue("$id", form_id);
			// The column holds base64 text; it is decoded to bytes to edit the stored draft.
			byte[] row = Convert.FromBase64String((string)command.ExecuteScalar());
			// "Eve" has the same length as "Ada", so only those three bytes change.
			int at = row.AsSpan().IndexOf("Ada"u8);
			"Eve"u8.CopyTo(row.AsSpan(at));
			command.CommandText = "UPDATE FormInstance SET FormInstance = $row WHERE FormID = $id";
			command.Parameters.AddWithValue("$row", Convert.ToBase64String(row));
			command.ExecuteNonQuery();
			List(2);
			// The edited draft is refused with a toast, and the list stays on top.
			Assert.Contains("toast: The form definition of this form was not found.", session.Run("tap form_list 0"));
			Assert.IsType<TALVAVAN.Activities.FormInstListActivity>(Host.Top);
		}

		// WriteToDisk looked for the name without its extension, so a second backup overwrote the first
		[Fact]
		public void A19_SecondBackupIsKeptBesideTheFirst()
		{
			Import();
			Save("Ada", true);
			session.Run("back", "tap btn_dash_backup");
			session.Run("tap formlist_listview_formdetails " + Row(form_name), "tap form_list 1");
			// Two backups in a row, each confirmed with the positive button.
			session.Run("tap form_list_backup_button", "button positive", "tap form_list_backup_button", "button positive");
			// Both files are kept, not one written over the other.
			Assert.Equal(2, Backups().Length);
		}

		// DoWriteToDisk ignored WriteToDisk's result and reported success
		[Fact]
		public void A19_BackupThatCannotBeWrittenReportsFailure()
		{
			Import();
			Save("Ada", true);
			string backup = Path.Combine(PhoneSession.AppDir, "Backup"), aside = backup + "-aside";
			session.Run("back", "tap btn_dash_backup");
			session.Run("tap formlist_listview_formdetails " + Row(form_name), "tap form_list 1", "tap form_list_backup_button");
			// The Backup folder is moved aside and a plain file takes its name, so the backup
			// write fails.
			Directory.Move(backup, aside);
			File.WriteAllText(backup, "");
			try
			{
				Assert.Contains("toast: The file could not be saved.", session.Run("button positive"));
			}
			finally
			{
				// The file is removed and the folder restored even when the assertion fails, so
				// later tests still find the Backup folder.
				File.Delete(backup);
				Directory.Move(aside, backup);
			}
		}
	}
}
