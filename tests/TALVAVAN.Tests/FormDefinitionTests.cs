/*
 * Drives the app through PhoneSession launcher commands to import form definition files, list them
 * and delete them, then checks both the printed output and the FormDefinition and FormInstance
 * tables read straight from the app's SQLite file. DemoFile copies the shipped demo definition
 * under a random form ID and name, so each test's rows stand apart in the storage folder shared by
 * the whole run. Import opens the picker and picks a file, and Delete finds the definition's row
 * by its ID in DBManager.FormDefListShadow. Tests that store a definition remove it again with
 * Delete or direct SQL.
 */
using System.IO;
using Android.App;
using Microsoft.Data.Sqlite;
using TALVAVAN.Managers;
using TALVAVAN.ProtoBuffers;
using Xunit;

namespace TALVAVAN.Tests
{
	// jobs A3 (import and list definitions) and A17 (delete definitions) from the launcher, then their rules
	public class FormDefinitionTests
	{
		/// <summary>
		/// The exact launcher line printed when an import is refused; tests look for it with
		/// Contains in what Import returns.
		/// </summary>
		const string import_failed = "toast: The form definition could not be imported.";

		// the shipped demo definition under a form ID and name of its own
		static (string file, string id, string name) DemoFile()
		{
			// Walks up from the test binary's folder until it reaches the folder holding
			// TALVAVAN.sln, so examples/forms is read from the repository.
			string root = AppContext.BaseDirectory;
			while (!File.Exists(Path.Combine(root, "TALVAVAN.sln")))
				root = Path.GetDirectoryName(root);
			// The ID is "demo-" plus 32 hex digits, and Substring(5, 8) takes the first eight of
			// those digits, so the name reads "Demo " followed by eight hex digits.
			string id = "demo-" + Guid.NewGuid().ToString("N"), name = "Demo " + id.Substring(5, 8);
			// Both Replace calls match only this exact spacing of the two keys; if the demo file
			// is laid out differently, its own ID and name stay in the text.
			string text = File.ReadAllText(Path.Combine(root, "examples", "forms", "demo_form.json"))
				.Replace("\"formID\": \"demo-form-1\"", "\"formID\": \"" + id + "\"").Replace("\"formName\": \"Demo form\"", "\"formName\": \"" + name + "\"");
			return (Write(text), id, name);
		}

		static string Write(string text)
		{
			// A fresh GUID file name keeps tests from overwriting each other's files in the shared
			// storage folder.
			string file = Path.Combine(PhoneSession.Storage, Guid.NewGuid().ToString("N") + ".json");
			File.WriteAllText(file, text);
			return file;
		}

		static long Sql(string sql)
		{
			// Opens the app's database file directly rather than through DBManager, so the counts
			// show what is stored on disk.
			using var db = new SqliteConnection("Data Source=" + Path.Combine(PhoneSession.AppDir, "Database", "talvavan.sqlite"));
			db.Open();
			var command = db.CreateCommand();
			command.CommandText = sql;
			// ExecuteScalar gives null for a statement that returns no row, such as CREATE
			// TRIGGER, DROP or DELETE, and that becomes 0; otherwise the first column of the first
			// row is converted, such as a count(*).
			return Convert.ToInt64(command.ExecuteScalar() ?? 0L);
		}

		// the file picker: from btn_form_get on the empty list, else from the list's row 0
		static void OpenPicker(PhoneSession session) =>
			session.Run(DBManager.FormDefListShadow.Count > 1 ? "tap formlist_listview_formdetails 0" : "tap btn_form_get");

		/// <summary>
		/// Only the output printed by the pick is returned, so callers can look for a toast from
		/// the import itself.
		/// </summary>
		static string Import(PhoneSession session, string file)
		{
			OpenPicker(session);
			return session.Run("pick " + file);
		}

		// from the list, the delete screen: tick the definition's row, delete, confirm
		static string Delete(PhoneSession session, string id)
		{
			session.Run("tap img_delete");
			// FindIndex gives -1 when the ID is not listed, and that -1 is then passed on as the
			// row to tap.
			int row = DBManager.FormDefListShadow.FindIndex(f => f.FormID == id);
			// The three commands run in order and their output is returned together, so the caller
			// sees the toast printed after the confirmation.
			return session.Run("tap formlist_listview_formdetails " + row, "tap img_delete_selected", "button positive");
		}

		//--------------------------------------------------------------------------- jobs
		[Fact]
		public void A3_ImportedDefinitionIsListedAndStored()
		{
			var session = new PhoneSession();
			var (file, id, name) = DemoFile();
			// indented as a JSON tool writes it: every line, and each closing ']' on a line of its own
			File.WriteAllText(file, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(file).Replace("}]", "}\n]"), "(?m)^", "  "));
			session.Run("tap btn_dash_forms");
			// A refused import prints a toast, so an import output with no "toast:" at all counts
			// as success.
			Assert.DoesNotContain("toast:", Import(session, file));
			// The opening quote pins the name to the start of the row text, followed by " /
			// Imported on ".
			Assert.Contains("\"" + name + " / Imported on ", session.Run("screen"));
			Assert.Equal(1, Sql("SELECT count(*) FROM FormDefinition WHERE FormID = '" + id + "' AND FormName = '" + name + "'"));
			Delete(session, id);
		}

		[Fact]
		public void A17_DeleteRemovesDefinitionWithItsInstances()
		{
			var session = new PhoneSession();
			var (file, id, name) = DemoFile();
			session.Run("tap btn_dash_forms");
			Import(session, file);
			// Adds an instance of the new definition straight into the table, so the delete has a
			// dependent row to remove as well.
			Sql("INSERT INTO FormInstance (FormID, FormName, FormInstance, IsFormComplete, FormDate) VALUES ('" + id + "', '" + id + "', 'x', 1, 'today')");
			Assert.Contains("toast: Deleted.", Delete(session, id));
			// Both counts are summed in one query; 0 means neither the definition nor its instance
			// is left.
			Assert.Equal(0, Sql("SELECT (SELECT count(*) FROM FormDefinition WHERE FormID = '" + id + "') + (SELECT count(*) FROM FormInstance WHERE FormID = '" + id + "')"));
			// Back from the delete screen must land on the definitions list; the "screen: " prefix
			// of the launcher output is stripped first.
			Assert.Equal("FormDefListActivity", session.Run("back").Trim().Replace("screen: ", ""));
			Assert.DoesNotContain(name, session.Run("screen"));
		}

		//--------------------------------------------------------------------------- rules
		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void ImportOfADuplicateOrANonDefinitionIsRefused(bool duplicate)
		{
			var session = new PhoneSession();
			var (file, id, _) = DemoFile();
			session.Run("tap btn_dash_forms");
			// With duplicate, the file is imported once beforehand so the second import repeats
			// its form ID; otherwise a file with a name and screens but no formID is written.
			if (duplicate)
				Import(session, file);
			else
				file = Write("{\"formName\": \"" + id + "\", \"screens\": []}");
			// The total row count before and after the refused import must match, so nothing was
			// inserted.
			long before = Sql("SELECT count(*) FROM FormDefinition");
			Assert.Contains(import_failed, Import(session, file));
			Assert.Equal(before, Sql("SELECT count(*) FROM FormDefinition"));
			if (duplicate)
				Delete(session, id);
		}

		[Fact]
		public void PickedUriWithoutSchemeIsRefused()
		{
			var session = new PhoneSession();
			session.Run("tap btn_dash_forms");
			OpenPicker(session);
			// Skips the launcher's pick command and answers the pending picker request directly
			// with a URI that is a bare file name with no scheme.
			var data = new Android.Content.Intent();
			data.SetData(Android.Net.Uri.Parse("demo_form.json"));
			Host.PendingRequest.Deliver(Host.PendingRequest.RequestCode, Result.Ok, data);
			// Toasts[^1] is the most recent toast.
			Assert.Equal("Invalid file path", Host.Toasts[^1]);
		}

		[Fact]
		public void FailedDeleteIsReportedAsFailure()
		{
			var session = new PhoneSession();
			var (file, id, _) = DemoFile();
			session.Run("tap btn_dash_forms");
			Import(session, file);
			// The trigger aborts any delete of this one definition row, so the app's delete fails;
			// its name swaps '-' for '_' in the ID to form a plain SQL identifier.
			Sql("CREATE TRIGGER keep_" + id.Replace("-", "_") + " BEFORE DELETE ON FormDefinition WHEN OLD.FormID = '" + id + "' BEGIN SELECT RAISE(ABORT, 'kept'); END");
			Assert.Contains("toast: The delete failed.", Delete(session, id));
			Assert.Equal(1, Sql("SELECT count(*) FROM FormDefinition WHERE FormID = '" + id + "'"));
			// The trigger is dropped first, else the cleanup DELETE would be aborted too.
			Sql("DROP TRIGGER keep_" + id.Replace("-", "_"));
			Sql("DELETE FROM FormDefinition WHERE FormID = '" + id + "'");
		}

		[Fact]
		public void InstanceSavedUnderATakenNameReportsFailure()
		{
			// The session is only created so the app is started and DBManager has its database.
			new PhoneSession();
			string name = "inst-" + Guid.NewGuid().ToString("N");
			FormInstanceBuf instance() => new FormInstanceBuf(-1, name, "{}", null) { FormName = name };
			// The first save under the random name returns true; a second instance under the same
			// FormName must return false and leave one row.
			Assert.True(DBManager.SetFormInstance(instance()));
			Assert.False(DBManager.SetFormInstance(instance()));
			Assert.Equal(1, Sql("SELECT count(*) FROM FormInstance WHERE FormName = '" + name + "'"));
			Sql("DELETE FROM FormInstance WHERE FormName = '" + name + "'");
		}
	}
}
