/*
 * Drives the app through a simulated phone session to check start-up and closing. A fresh session
 * must land on the dashboard and leave the three storage folders in the app directory. Visiting
 * the form list must leave both form tables in the SQLite database. Both ways of closing must ask
 * first, stay in the app on cancel, and reach the home screen on confirm.
 */
using System.IO;
using Android.App;
using Xunit;

namespace TALVAVAN.Tests
{
	public class AppStartTests
	{
		[Fact]
		public void A1_StartShowsDashboardWithFoldersAndDatabase()
		{
			var session = new PhoneSession();
			Assert.Equal("DashboardActivity", Host.Top.GetType().Name);
			foreach (string dir in new[] { "Attachement", "Backup", "Database" })
				Assert.True(Directory.Exists(Path.Combine(PhoneSession.AppDir, dir)), dir);
			// The form list is opened and left before the tables are queried, so the query sees
			// the database as it is after that screen has been used.
			session.Run("tap btn_dash_forms", "back");
			var db = new Microsoft.Data.Sqlite.SqliteConnection("Data Source=" + Path.Combine(PhoneSession.AppDir, "Database", "talvavan.sqlite"));
			db.Open();
			var command = db.CreateCommand();
			command.CommandText = "SELECT group_concat(name) FROM sqlite_master WHERE type='table' AND name IN ('FormDefinition','FormInstance')";
			Assert.Contains("FormInstance", (string)command.ExecuteScalar());
			Assert.Contains("FormDefinition", (string)command.ExecuteScalar());
			Assert.Contains("btn_dash_forms", session.Run("screen"));
		}

		[Theory]
		[InlineData("tap btn_app_close")]
		[InlineData("back")]
		public void A2_CloseAsksThenGoesHome(string close)
		{
			var session = new PhoneSession();
			Assert.Contains("dialog:", session.Run(close));
			// Cancelling must keep the app running; the second run repeats the same close command
			// and confirms it.
			session.Run("button negative");
			Assert.False(Host.IsHome);
			session.Run(close, "button positive");
			Assert.True(Host.IsHome);
		}
	}
}
