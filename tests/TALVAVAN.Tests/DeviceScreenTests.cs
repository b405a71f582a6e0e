/*
 * Exercises the location, code-scan, signature and photo screens end to end. Each test first
 * writes a one-screen form definition as JSON, imports it through the launcher's form list and
 * pages to that screen. It then feeds simulated GPS fixes, picked image files or drawn strokes to
 * the session. The stored result is read back in three ways: from the screen object that DBManager
 * holds for the open form, from the attachments folder, and for the photo job from the SQLite
 * FormInstance row. Images are generated with SkiaSharp, and the QR images with ZXing.
 */
using System.IO;
using Android.App;
using Android.Locations;
using Android.Widget;
using FormScreenEngine;
using JsonEngine;
using SkiaSharp;
using TALVAVAN.Managers;
using TALVAVAN.Utilities;
using Xunit;

namespace TALVAVAN.Tests
{
	// the device screens A8-A11 (../shared/JOBS.md) from the launcher, then the rules they rest on
	public class DeviceScreenTests
	{
		/// <summary>
		/// Created once when the class is first used, under the session's storage; every generated
		/// definition and image is written here and addressed by its full path.
		/// </summary>
		static readonly string Files = Directory.CreateDirectory(Path.Combine(PhoneSession.Storage, "device-tests")).FullName;
		/// <summary>
		/// The folder name keeps the spelling the app uses, which AppStartTests also checks.
		/// </summary>
		static string Attachments { get { return Path.Combine(PhoneSession.AppDir, "Attachement"); } }

		/// <summary>
		/// Every test screen is required, asks for an accuracy of 10 m (the location rule test
		/// sends 10.5 and then 10) and allows photo annotation; its one English label is its own
		/// ID.
		/// </summary>
		static FormWidgetParameters Widget(string widget_type, string id) => new FormWidgetParameters(widget_type)
		{
			screenID = id, isInputRequired = true, maximumAccuracy = 10, annottatePhoto = true,
			screenDisplayObject = new List<DisplayObject> { new DisplayObject { DisplayCode = "en", DisplayLabel = id } }
		};

		/// <summary>Imports a one-screen definition (unique name) from the launcher, opens it and pages to the screen.</summary>
		static PhoneSession Open(string widget_type)
		{
			var session = new PhoneSession();
			// The Guid makes each imported name unique, so the row lookup below finds this run's
			// form even when earlier imports are still listed.
			string name = widget_type + "-" + Guid.NewGuid().ToString("N");
			var schema = FormScreenUtility.FormSchemaDef.ObjectVerbose;
			JsonSchemaObject find(string n) => JsonSchemaObject.FindSchemaObjectByName(n, schema);
			var form = new JsonInstanceObject(schema, new List<JsonInstanceObject> {
				new JsonInstanceObject(find("formName"), name), new JsonInstanceObject(find("formID"), name),
				new JsonInstanceObject(find("formScreens"), new List<JsonInstanceObject> {
					new FormScreenInstance(FormScreenUtility.FormSchemaDef).MakeScreenObject(Widget(widget_type, "s" + widget_type)) }) });
			string file = Path.Combine(Files, name + ".json");
			File.WriteAllText(file, new JsonInstanceEngine().Serialize(form));
			// If the list shows btn_form_get, the import starts from that button; otherwise the
			// test taps list row 0. In both cases the file picker is answered with the written
			// definition.
			bool none = session.Run("tap btn_dash_forms", "screen").Contains("btn_form_get");
			session.Run(none ? "tap btn_form_get" : "tap formlist_listview_formdetails 0", "pick " + file);
			var list = (ListView)session.Phone.Find("formlist_listview_formdetails");
			// Only the list's current children are searched, for the row whose text starts with
			// the unique name; First throws when the import did not appear, which fails the test.
			int row = Enumerable.Range(0, list.ChildCount).First(i => list.GetChildAt(i).Tree().OfType<TextView>().Any(t => t.Text.StartsWith(name)));
			session.Run("tap formlist_listview_formdetails " + row, "swipe left");
			return session;
		}

		/// <summary>
		/// Reads the form that is open in DBManager, so it is only meaningful after Open; the ID
		/// "s" + widget type matches the screenID that Open gives.
		/// </summary>
		static FormScreenObject Screen(string widget_type) => DBManager.FormManagerScreen.FormScreenList.First(s => s.ScreenID == "s" + widget_type);

		static string Text(PhoneSession session, string id) => ((TextView)session.Phone.Find(id)).Text;

		static string Attachment(string widget_type)
		{
			string name = null, path = null, file_object = null;
			// GetAttachment fills its arguments by reference; a null name means no attachment is
			// set, and the helper then returns null, which the refusal tests assert.
			Screen(widget_type).GetAttachment(ref name, ref path, ref file_object);
			return name == null ? null : Path.Combine(Attachments, name);
		}

		/// <summary>A small image file of one colour (with a QR code of the text when given).</summary>
		static string Image(SKColor colour, string qr_text = null)
		{
			// A plain image is saved as JPEG. A QR image is saved as PNG, which is lossless, so
			// the code's modules keep their exact black and white values for the scanner.
			string file = Path.Combine(Files, Guid.NewGuid().ToString("N") + (qr_text == null ? ".jpg" : ".png"));
			using var bitmap = new SKBitmap(160, 120);
			bitmap.Erase(colour);
			if (qr_text != null)
			{
				// A 100×100 code drawn at (30, 10) fits the 160×120 bitmap: it ends at x 130 and y
				// 110.
				var qr = new ZXing.BarcodeWriterPixelData { Format = ZXing.BarcodeFormat.QR_CODE, Options = new ZXing.Common.EncodingOptions { Width = 100, Height = 100 } }.Write(qr_text);
				using var code = new SKBitmap(new SKImageInfo(qr.Width, qr.Height, SKColorType.Bgra8888, SKAlphaType.Premul));
				// The writer's raw pixel bytes are copied unchanged into a bitmap of the same
				// width and height declared as BGRA 8888 and premultiplied.
				System.Runtime.InteropServices.Marshal.Copy(qr.Pixels, 0, code.GetPixels(), qr.Pixels.Length);
				new SKCanvas(bitmap).DrawBitmap(code, 30, 10);
			}
			using (var stream = File.Create(file))
				bitmap.Encode(stream, qr_text == null ? SKEncodedImageFormat.Jpeg : SKEncodedImageFormat.Png, 90);
			return file;
		}

		/// <summary>The JPEG decodes; the pixel at (x, y), where a stroke was drawn, differs from the one at (bx, by).</summary>
		static SKBitmap AssertStroked(string jpeg, int x, int y, int bx, int by)
		{
			// The codec reads the format from the file's contents rather than its extension, so a
			// PNG saved under another name would fail here.
			using (var codec = SKCodec.Create(jpeg))
				Assert.Equal(SKEncodedImageFormat.Jpeg, codec.EncodedFormat);
			var bitmap = SKBitmap.Decode(jpeg);
			// A red-channel gap above 100 of 255 needs a clear stroke while leaving room for JPEG
			// noise. The bitmap is returned undisposed, and callers dispose it.
			Assert.True(Math.Abs(bitmap.GetPixel(x, y).Red - bitmap.GetPixel(bx, by).Red) > 100);
			return bitmap;
		}

		//--------------------------------------------------------------------------- jobs
		[Fact]
		public void A8_LocationFixStoredAndShown()
		{
			var session = Open("location");
			session.Run("tap start_gps_button");
			// Starting the search opens a waiting dialog; an accepted fix must close it.
			Assert.NotNull(Host.TopDialog);
			// The numbers are latitude, longitude, altitude, accuracy and bearing, as the next
			// assertion reads them back. An accuracy of 4.5 is within the screen's 10 m, so the
			// fix is taken.
			session.Run("gps 48.8566 2.3522 35.5 4.5 90");
			Assert.Null(Host.TopDialog);
			double? latitude = null, longitude = null, altitude = null, accuracy = null, bearing = null;
			string provider = null;
			Screen("location").GetLocationData(ref latitude, ref longitude, ref altitude, ref accuracy, ref bearing, ref provider);
			Assert.Equal((48.8566, 2.3522, 35.5, 4.5, "gps"), (latitude.Value, longitude.Value, altitude.Value, accuracy.Value, provider));
			// The display rounds the stored 48.8566 to two decimals, giving 48.86.
			Assert.Contains("Latitude: 48.86", Text(session, "gps_resulttext_textview"));
		}

		[Fact]
		public void A9_ScannedCodeStoredAndShown_ImageWithoutCodeStoresNothing()
		{
			var session = Open("codeScan");
			// A white image holds no code, so the scan only shows a toast and the input stays
			// empty; the second image carries a QR code whose text must be stored.
			Assert.Contains("toast:", session.Run("tap start_scan_button", "scan " + Image(SKColors.White)));
			Assert.True(string.IsNullOrEmpty(Screen("codeScan").GetInputData()));
			session.Run("tap start_scan_button", "scan " + Image(SKColors.White, "TALVAVAN-42"));
			Assert.Equal("FormPagerActivity", Host.Top.GetType().Name);
			Assert.Equal("TALVAVAN-42", Screen("codeScan").GetInputData());
			Assert.Contains("TALVAVAN-42", Text(session, "gps_resulttext_textview"));
		}

		[Fact]
		public void A10_SignatureSavedAsJpegAttachmentAndShown()
		{
			var session = Open("signature");
			// The stroke runs along y = 50 from x 20 to 300, so (150, 50) lies on it and (150,
			// 100) does not.
			session.Run("tap start_signature_button", "draw signature_draw_canvas_view 20 50 300 50");
			// The view is fetched while the signature screen is still on top, because saving
			// returns to the pager, and its size is compared with the saved image.
			var canvas = session.Phone.Find("signature_draw_canvas_view");
			session.Run("tap b_signature_save");
			Assert.Equal("FormPagerActivity", Host.Top.GetType().Name);
			string jpeg = Attachment("signature");
			Assert.StartsWith("talvavan_signature_", Path.GetFileName(jpeg));
			using var bitmap = AssertStroked(jpeg, 150, 50, 150, 100);
			Assert.Equal((canvas.Width, canvas.Height), (bitmap.Width, bitmap.Height));
			Assert.NotNull(((ImageView)session.Phone.Find("photo_resultimage_view")).Bitmap);
		}

		[Fact]
		public void A11_CameraGalleryAndAnnotateSetTheAttachmentSavedWithTheForm()
		{
			var session = Open("photo");
			string camera = Image(SKColors.Red), gallery = Image(SKColors.White);
			// The camera is answered with a red file; the attachment must be a byte-for-byte copy
			// of it.
			session.Run("tap take_picture_button", "pick " + camera);
			string taken = Attachment("photo");
			Assert.Equal(File.ReadAllBytes(camera), File.ReadAllBytes(taken));
			Assert.NotNull(((ImageView)session.Phone.Find("photo_resultimage_view")).Bitmap);
			session.Run("tap add_picture_button", "pick " + gallery);
			string picked = Attachment("photo");
			Assert.Equal(File.ReadAllBytes(gallery), File.ReadAllBytes(picked));
			// Picking from the gallery replaces the attachment and must delete the file the camera
			// produced.
			Assert.False(File.Exists(taken));
			// Annotating draws along y = 60 from x 10 to 150. The image must be saved back under
			// the same attachment name, so (80, 60) differs from the untouched (80, 20).
			session.Run("tap photo_resultimage_view", "draw DrawCanvasView 10 60 150 60", "tap Save");
			Assert.Equal(picked, Attachment("photo"));
			AssertStroked(picked, 80, 60, 80, 20).Dispose();
			string instance = Guid.NewGuid().ToString("N");
			// Paging on reaches the instance name field. The unique name lets the query below find
			// exactly this saved row, whose FormAttachement column must hold only the file name,
			// not its path.
			session.Run("swipe left", "type instance_edit_text " + instance, "tap save_continue_button");
			var db = new Microsoft.Data.Sqlite.SqliteConnection("Data Source=" + Path.Combine(PhoneSession.AppDir, "Database", "talvavan.sqlite"));
			db.Open();
			var command = db.CreateCommand();
			command.CommandText = "SELECT FormAttachement FROM FormInstance WHERE FormName = '" + instance + "'";
			Assert.Equal(Path.GetFileName(picked), (string)command.ExecuteScalar());
		}

		//--------------------------------------------------------------------------- rules
		[Fact]
		public void LocationFixBeyondTheScreensAccuracyWaitsForABetterOne()
		{
			var session = Open("location");
			// An accuracy of 10.5 m exceeds the screen's 10 m, so the dialog keeps waiting and no
			// widget instance is stored.
			session.Run("tap start_gps_button", "gps 1 2 3 10.5 0");
			Assert.Contains("Current accuracy 10.5 m; waiting for 10 m", session.Run("screen"));
			Assert.Null(Screen("location").WidgetInstance);
			// An accuracy of exactly 10 m is accepted: the limit is inclusive.
			session.Run("gps 1 2 3 10 0");
			Assert.Null(Host.TopDialog);
			Assert.NotNull(Screen("location").WidgetInstance);
		}

		[Fact]
		public void NoLocationProviderOpensTheSettingsThenSearchesOnReturn()
		{
			var session = Open("location");
			// With no enabled provider, starting the search reports that no GPS was found, and
			// tapping the message opens the location settings.
			LocationManager.EnabledProviders.Clear();
			try
			{
				Assert.Contains("GPS Radio not detected", session.Run("tap start_gps_button"));
				Assert.Contains("system screen: android.settings.LOCATION_SOURCE_SETTINGS", session.Run("tap textViewMessage"));
			}
			finally
			{
				// Restored in finally so that later tests, and the search after returning below,
				// again have a gps provider even when an assertion failed.
				LocationManager.EnabledProviders.Add("gps");
			}
			// Coming back from the settings must start the search by itself; no further tap is
			// given before the fix.
			session.Run("back", "gps 5 6 7 1 0");
			Assert.Contains("Latitude: 5", Text(session, "gps_resulttext_textview"));
		}

		[Theory]
		[InlineData("tap b_signature_save")]
		[InlineData("draw signature_draw_canvas_view 20 50 300 50", "tap b_signature_clear", "tap b_signature_save")]
		public void EmptySignatureRefused(params string[] commands)
		{
			var session = Open("signature");
			session.Run("tap start_signature_button");
			// Both an untouched canvas and one cleared after drawing must be refused with the same
			// dialog.
			Assert.Contains("dialog: Please sign before saving.", session.Run(commands));
			// Dismissing the dialog and cancelling must leave no attachment set.
			session.Run("tap textViewMessage", "tap b_signature_cancel");
			Assert.Null(Attachment("signature"));
		}

		[Fact]
		public void RetakenPhotoKeptUnderTheAttachmentName()
		{
			var session = Open("photo");
			string second = Image(SKColors.Blue);
			// A second camera shot replaces the first; the attachment must hold the second file's
			// bytes.
			session.Run("tap take_picture_button", "pick " + Image(SKColors.Red), "tap take_picture_button", "pick " + second);
			Assert.Equal(File.ReadAllBytes(second), File.ReadAllBytes(Attachment("photo")));
			Assert.NotNull(((ImageView)session.Phone.Find("photo_resultimage_view")).Bitmap);
		}

		[Fact]
		public void ScanWithoutItsScreenIndexFinishesWithoutScanning()
		{
			var session = Open("codeScan");
			// The scan activity is started directly with an intent that carries no screen index,
			// so it must finish with an error toast instead of starting the scanner.
			Host.Top.StartActivity(new Android.Content.Intent(Host.Top, typeof(TALVAVAN.Activities.FormScanActivity)));
			session.Run("screen");
			Assert.False(ZXing.Mobile.MobileBarcodeScanner.IsScanning);
			// The whole output is searched because the toast is written before the last command
			// returns.
			Assert.Contains("toast: The file could not be saved.(Scan: Screen Index Invalid)", session.Output.ToString());
			Assert.Equal("FormPagerActivity", Host.Top.GetType().Name);
		}

		[Fact]
		public void GalleryAnswerWithoutSchemeShowsItsDialog()
		{
			var session = Open("photo");
			session.Run("tap add_picture_button");
			var request = Host.PendingRequest;
			// The pending gallery request is answered by hand with its own request code, an Ok
			// result and a URI that has no scheme.
			request.Deliver(request.RequestCode, Result.Ok, new Android.Content.Intent().SetData(Android.Net.Uri.Parse("photo.jpg")));
			Assert.Contains("The photo could not be read.", session.Run("screen"));
			Assert.Null(Attachment("photo"));
		}
	}
}
