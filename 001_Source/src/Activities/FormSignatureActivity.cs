/*
 * Captures a handwritten signature for one form screen and stores it as that screen's attachment.
 * The screen is found by an index. When the activity is recreated the index comes from the saved
 * state, otherwise from the launching intent, and an optional parent index selects a nested form
 * manager. Save renders the canvas strokes to a bitmap and writes a JPEG on a background task.
 * When a file name comes back, it records that name on the screen and closes the activity, while
 * Clear empties the canvas and Cancel closes without saving.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;

using Android.Content.PM;

using DrawCanvas.Utility;
using TALVAVAN.Utilities;
using TALVAVAN.Managers;

namespace TALVAVAN.Activities
{
	[Activity(Label = "My Activity")]
	public class FormSignatureActivity: BaseActivity
	{
		/// <summary>
		/// Position of the screen in the form manager's list; -1 means none was supplied, which
		/// OnCreate rejects.
		/// </summary>
		private int _index                      = -1;
		/// <summary>
		/// Position of a parent screen whose own manager holds the screen list; -1 selects the
		/// top-level manager (see GetFormScreenManager).
		/// </summary>
		private int _parent_index               = -1;
		private DrawCanvasView _draw_canvas_view;
		/// <summary>
		/// Created for each save and kept so OnPause and every save outcome can close it.
		/// </summary>
		private DialogUtils _loading_dialog;
		// --------------------------------------------------------------
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate (bundle);

			if (this.Intent == null) 
			{
				Utility.ToastLong(this.GetString(Resource.String.app_form_error) + "(Signature: Form Index null)");
				Finish();
			}

			SetSavedInstance(bundle);

			if( _index < 0 ) 
			{
				Utility.ToastLong(this.GetString(Resource.String.app_form_error) + "(Signature: Form Index Invalid)");
				Finish();
			}


			DoSignatureGet();
		}

		// --------------------------------------------------------------
		protected override void OnPause()
		{
			base.OnPause ();

			// Closes a loading dialog left open by a save still in progress.
			if( _loading_dialog != null ) 
			{
				_loading_dialog.DismissDialog();
			}
		}

		// --------------------------------------------------------------
		protected override void OnSaveInstanceState (Bundle out_state)
		{
			base.OnSaveInstanceState (out_state);

			// Keys must match those read in SetSavedInstance so a recreated activity returns to
			// the same screen.
			out_state.PutInt("parent_screen_index", _parent_index);
			out_state.PutInt("screen_index", _index);
		}

		// --------------------------------------------------------------
		private void SetSavedInstance( Bundle in_state ) 
		{
			try {
				// A restored bundle takes priority over the intent; Bundle.GetInt yields 0 for a
				// missing key, while the intent lookups fall back to -1 so an absent screen index
				// fails the check in OnCreate.
				if( in_state != null) 
				{
					_parent_index   = in_state.GetInt ("parent_screen_index");
					_index  = in_state.GetInt ("screen_index");
				} 
				else 
				{
					_index = Intent.GetIntExtra("screen_index", -1);
					_parent_index   = Intent.GetIntExtra ("parent_screen_index", -1);
				}
			} 
			catch(Exception exception)
			{
				// On an exception the indices keep whatever they held, -1 unless one was already
				// assigned.
				Utility.Log(exception.ToString());
			}
		}

		// --------------------------------------------------------------
		private void DoSignatureGet()
		{
			this.SetContentView(Resource.Layout.screen_form_signature);

			this.RequestedOrientation = ScreenOrientation.Landscape;

			TextView _tv_signature_create_tag = this.FindViewById<TextView> (Resource.Id.tv_signature_create_tag);
			_tv_signature_create_tag.Typeface = Typeface.CreateFromAsset(Application.Context.Assets, "RobotoCondensed-Bold.ttf");

			TextView _tv_signature_review_tag = this.FindViewById<TextView> (Resource.Id.tv_signature_review_tag);
			_tv_signature_review_tag.Typeface = Typeface.CreateFromAsset(Application.Context.Assets, "RobotoCondensed-Bold.ttf");

			_draw_canvas_view = this.FindViewById<DrawCanvasView>(Resource.Id.signature_draw_canvas_view);

			// CanvasDrawCacheBitmap fills this same colour first, so it appears behind the strokes
			// in the saved JPEG.
			_draw_canvas_view.BackGroundColour = Color.ParseColor("#" + "D5D3D3");
			_draw_canvas_view.StrokeColour = Color.Black;
			_draw_canvas_view.StrokeWidth = 5;

			Button _b_clear = this.FindViewById<Button> (Resource.Id.b_signature_clear);
			_b_clear.SetTextAppearance(this, Resource.Style.text_style_button);
			_b_clear.Typeface = Typeface.CreateFromAsset(Application.Context.Assets, "RobotoCondensed-Bold.ttf");
			_b_clear.Click += OnBtnClearClicked;

			Button _b_save = this.FindViewById<Button> (Resource.Id.b_signature_save);
			_b_save.SetTextAppearance(this, Resource.Style.text_style_button);
			_b_save.Typeface = Typeface.CreateFromAsset(Application.Context.Assets, "RobotoCondensed-Bold.ttf");
			_b_save.Click += OnBtnSaveClicked;

			Button _b_cancel = this.FindViewById<Button> (Resource.Id.b_signature_cancel);
			_b_cancel.SetTextAppearance(this, Resource.Style.text_style_button);
			_b_cancel.Typeface = Typeface.CreateFromAsset(Application.Context.Assets, "RobotoCondensed-Bold.ttf");
			_b_cancel.Click += OnBtnCancelClicked;
			return;
		}

		// --------------------------------------------------------------
		private void OnBtnClearClicked( object sender, System.EventArgs eventArgs )
		{
			if( _draw_canvas_view == null ) 
			{
				return;
			}

			_draw_canvas_view.Clear();
		}

		// --------------------------------------------------------------
		private void OnBtnSaveClicked( object sender, System.EventArgs eventArgs )
		{
			if( _draw_canvas_view == null ) 
			{
				return;
			}

			// A canvas with no strokes is refused; Clear leaves Paths empty, and a single
			// touch-down is enough to add a path.
			if ((_draw_canvas_view.CanvasData == null ) || (_draw_canvas_view.CanvasData.Paths == null ) || ( _draw_canvas_view.CanvasData.Paths.Count < 1 ) ) 
			{
				DialogUtils.ShowErrorDialog ( this, this.GetString( Resource.String.app_form_signature_msg ), null );
				return;
			}

			SaveSignature();
		}

		// --------------------------------------------------------------
		private void OnBtnCancelClicked( object sender, System.EventArgs eventArgs )
		{
			Finish ();
		}

		// --------------------------------------------------------------
		private async void SaveSignature()
		{
			string _file_name = string.Empty;

			// Rendered at the view's current size with its background colour and stroke settings.
			Bitmap _annotated_bitmap = _draw_canvas_view.CanvasDrawCacheBitmap();
			if (_annotated_bitmap == null ) 
			{
				DialogUtils.ShowErrorDialog ( this, this.GetString( Resource.String.app_save_bitmap_error ), null );
				return;
			}

			_file_name = string.Empty;
			string _file_path = string.Empty;
			string _file_object = string.Empty;

			// Fills the three values from the screen's existing attachment; only the name is used,
			// so a screen that already has a signature file passes that name to the new save.
			GetFormScreenManager ().FormScreenList [_index].GetAttachment ( ref _file_name, ref _file_path, ref _file_object );

			try {
				if (string.IsNullOrEmpty (_file_name)) {
					// Example name: talvavan_signature_ followed by a new GUID and .jpeg.
					_file_name = string.Format ("{0}_{1}_{2}.jpeg", "talvavan", "signature", System.Guid.NewGuid ());
				}

				_loading_dialog = new DialogUtils ();
				_loading_dialog.ShowLoadingDialog (this, this.GetString (Resource.String.app_saving_lbl), null);

				// The background task writes from an immutable copy, recycled as soon as the write
				// returns.
				Bitmap _bitmap_copy = _annotated_bitmap.Copy (Bitmap.Config.Argb8888, false);

				// The helper's return value replaces the name; an empty result is treated as a
				// failed write below.
				await Task.Run (() => _file_name = Utility.IsSaveBitmapAsJpeg (_bitmap_copy, _file_name, Utility.AttachmentsDir));
				_bitmap_copy.Recycle ();
			
				// Chek if file saved.
				if (!string.IsNullOrEmpty (_file_name)) {
					_draw_canvas_view.Clear ();
					_annotated_bitmap.Recycle ();

					if (_loading_dialog != null) {
						_loading_dialog.DismissDialog ();
					}

					// Put back to current screen
					Finish ();

					return;
				}

				if (_loading_dialog != null) {
					_loading_dialog.DismissDialog ();
				}
				// Reached when the write returned no name; _file_name is then empty, so the
				// finally block records nothing.
				DialogUtils.ShowErrorDialog (this, this.GetString (Resource.String.app_save_camera_error), null);

				return;
			} catch (System.Exception exception) {
				Utility.Log ("SaveSignature:" + exception.ToString ());
				_file_name = string.Empty; // the save failed: record no attachment

				if (_loading_dialog != null) {
					_loading_dialog.DismissDialog ();
				}

				DialogUtils.ShowErrorDialog (this, this.GetString (Resource.String.app_save_camera_error), null);

				return;
			} finally {
				// Runs after every return in the try, including the one after Finish; the
				// attachment name is set only when a file was written, since both failure paths
				// leave _file_name empty.
				_annotated_bitmap.Recycle ();
				if (!string.IsNullOrEmpty (_file_name)) {
					GetFormScreenManager ().FormScreenList [_index].IsSetAttachement (_file_name, null, null);
				}
			}
		}

		// --------------------------------------------------------------
		private FormScreenManager GetFormScreenManager()
		{
			// Example: _parent_index 2 returns the manager held by the third top-level screen, and
			// _index then counts within that manager's list; -1 returns the top-level manager.
			if (_parent_index > -1 ) 
			{
				return DBManager.FormManagerScreen.FormScreenList[_parent_index].FormManagerScreen;
			}

			return DBManager.FormManagerScreen;
		}
	}
}
