/*
 * Lets the user draw over a form element's photo attachment and save the result back onto that
 * element. The element is located by a screen index, and optionally a parent screen index for
 * nested screens, read from the saved bundle or the launching intent; GetFormScreenManager picks
 * the screen list that index refers to. DoAnnotate loads the existing attachment as a bitmap
 * scaled to the display, builds the whole layout in code around a DrawCanvasView, and adds save,
 * clear and cancel buttons. Saving writes the drawn bitmap as a JPEG on a background task, then
 * stores the file name on the element and closes the screen.
 */
using System;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Provider;
using Android.Content.PM;

using TALVAVAN.Utilities;
using TALVAVAN.Managers;

using DrawCanvas.Utility;

namespace TALVAVAN.Activities
{
    [Activity(Label = "My Activity")]							
    public class FormAnnotateActivity : BaseActivity
    {
        #region Members

        /// <summary>
        /// Index into the current FormScreenList of the element being annotated; -1 means not yet
        /// known.
        /// </summary>
        int _index = -1;
        /// <summary>
        /// Index of the parent screen whose nested FormManagerScreen holds the element; -1 means
        /// the element sits directly in DBManager.FormManagerScreen.
        /// </summary>
        int _parent_index = -1;

        DrawCanvasView _draw_canvas_view;
        Bitmap _bitmap;

        /// <summary>
        /// Set only when the attachment has no explicit path and is looked up in
        /// Utility.AttachmentsDir.
        /// </summary>
        Java.IO.File _photo_file;

        /// <summary>
        /// This activity's own loading dialog for the save, separate from the one in BaseActivity,
        /// so that OnPause can dismiss it.
        /// </summary>
        DialogUtils _loading_dialog;

        #endregion

        #region Activity Overrides

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            if (Intent == null) 
            {
                Utility.ToastLong(GetString(Resource.String.global_error) + "(Image Annotate: Form Index null)");

                Finish();
            }  

            // Saved state takes precedence over the intent extras, so a recreated activity keeps
            // the indices it was saved with.
            SetSavedInstance(bundle);

            if (_index < 0)
            {
                Utility.ToastLong(GetString(Resource.String.global_error) + "(Image Annotate: Form Index Invalid)");

                Finish();
            }

            DoAnnotate();
        }

        protected override void OnSaveInstanceState(Bundle out_state)
        {
            base.OnSaveInstanceState(out_state);

            // The same keys are read back in SetSavedInstance and match the intent extra names.
            out_state.PutInt("parent_screen_index", _parent_index);
            out_state.PutInt("screen_index", _index);
        }

        void SetSavedInstance(Bundle in_state)
        {
            try
            {
                if (in_state != null)
                {
                    _parent_index = in_state.GetInt("parent_screen_index");

                    _index = in_state.GetInt("screen_index");
                }
                else
                {
                    // A missing extra defaults to -1, which the _index check in OnCreate treats as
                    // invalid.
                    _index = Intent.GetIntExtra("screen_index", -1);

                    _parent_index = Intent.GetIntExtra("parent_screen_index", -1);
                }
            } 
            catch (Exception ex)
            {
                Utility.Log(ex.ToString());
            }
        }

        protected override void OnPause()
        {
            base.OnPause();

            // Dismisses the save dialog so it is not left attached when the activity goes to the
            // background.
            if (_loading_dialog != null)
                _loading_dialog.DismissDialog();
        }
        #endregion

        #region UI Helpers

        public void DoAnnotate()
        {
            // Locks the annotation screen to portrait.
            RequestedOrientation = ScreenOrientation.Portrait;

            // A null bitmap, from a missing attachment name or a load failure, ends the screen
            // before any layout is built.
            _bitmap = GetBitmap();

            if (_bitmap == null)
            {
                Finish();
                return;
            }

            RelativeLayout rl_root = new RelativeLayout(this);
            rl_root.SetBackgroundColor(Color.White);

            LinearLayout img_line_layout = new LinearLayout(this);
            RelativeLayout.LayoutParams img_lp = new RelativeLayout.LayoutParams(new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent));
            img_lp.AddRule(LayoutRules.CenterHorizontal);
            img_line_layout.SetPadding(1, 1, 0, 0);
            img_line_layout.SetBackgroundResource(Android.Resource.Drawable.DialogFrame);
            img_line_layout.LayoutParameters = img_lp;
            // The buttons below refer to this id in their Below rules, so the frame needs one; it
            // comes from Utility.NextInt(3000, 10000).
            img_line_layout.Id = Utility.NextInt(3000, 10000);

            _draw_canvas_view = new DrawCanvasView(this, _bitmap);
            // The canvas is sized to the bitmap's own pixel width and height.
            _draw_canvas_view.LayoutParameters = new RelativeLayout.LayoutParams(_bitmap.Width, _bitmap.Height);

            img_line_layout.AddView(_draw_canvas_view);
            rl_root.AddView(img_line_layout);

            Button btn_save = new Button(this);

            btn_save.SetBackgroundResource(Resource.Drawable.dialog_custom_button);

            btn_save.SetTextAppearance(this, Resource.Style.global_dialog_button_text_style);
            btn_save.Typeface = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "RobotoCondensed-Bold.ttf");

            btn_save.Text = GetString(Resource.String.FormAnnotate_btn_save_label);

            btn_save.Click += OnBtnSaveClicked;

            btn_save.SetPadding(40, 10, 40, 10);

            // The buttons sit in one row under the frame: save aligned left, clear centred and
            // cancel aligned right, each with a top margin of 10.
            RelativeLayout.LayoutParams save_lp = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            save_lp.AddRule(LayoutRules.AlignParentLeft);
            save_lp.AddRule(LayoutRules.Below, img_line_layout.Id);
            save_lp.TopMargin = 10;
            save_lp.LeftMargin = 40;

            btn_save.LayoutParameters = save_lp;

            rl_root.AddView(btn_save);

            Button btn_clear = new Button(this);

            btn_clear.SetBackgroundResource(Resource.Drawable.dialog_custom_button);

            btn_clear.Text = GetString(Resource.String.FormAnnotate_btn_clear_label);

            RelativeLayout.LayoutParams clear_lp = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            clear_lp.AddRule(LayoutRules.CenterHorizontal);
            clear_lp.AddRule(LayoutRules.Below, img_line_layout.Id);
            clear_lp.TopMargin = 10;

            btn_clear.SetPadding(35, 10, 35, 10);

            btn_clear.LayoutParameters = clear_lp;

            btn_clear.SetTextAppearance(this, Resource.Style.global_dialog_button_text_style);
            btn_clear.Typeface = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "RobotoCondensed-Bold.ttf");

            btn_clear.Click += OnBtnClearClicked;

            rl_root.AddView(btn_clear);

            Button btn_cancel = new Button(this);

            btn_cancel.SetBackgroundResource(Resource.Drawable.dialog_custom_button);

            btn_cancel.Text = GetString(Resource.String.FormAnnotate_btn_cancel_label);

            RelativeLayout.LayoutParams cancel_lp = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            cancel_lp.AddRule(LayoutRules.AlignParentRight);
            cancel_lp.AddRule(LayoutRules.Below, img_line_layout.Id);
            cancel_lp.TopMargin = 10;
            cancel_lp.RightMargin = 40;

            btn_cancel.SetPadding(25, 10, 25, 10);

            btn_cancel.LayoutParameters = cancel_lp;

            btn_cancel.SetTextAppearance(this, Resource.Style.global_dialog_button_text_style);
            btn_cancel.Typeface = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "RobotoCondensed-Bold.ttf");

            btn_cancel.Click += OnBtnCancelClicked;

            rl_root.AddView(btn_cancel);

            SetContentView(rl_root, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
        }

        void OnBtnClearClicked(object sender, EventArgs eventArgs)
        {
            if (_draw_canvas_view == null)
                return;

            _draw_canvas_view.Clear();
        }

        async void OnBtnSaveClicked(object sender, EventArgs eventArgs)
        {
            if (_draw_canvas_view == null)
                return;

            // Saving is refused unless at least one path has been drawn; a null data object or
            // null path list counts as empty.
            if (_draw_canvas_view.CanvasData == null || _draw_canvas_view.CanvasData.Paths == null || _draw_canvas_view.CanvasData.Paths.Count < 1)
            {
                DialogUtils.ShowErrorDialog(this, GetString(Resource.String.FormAnnotate_dialog_draw_canvas_empty_error), null);
                return;
            }

            Bitmap bitmap = _draw_canvas_view.CanvasDrawCacheBitmap();

            if (bitmap == null)
            {
                DialogUtils.ShowErrorDialog(this, GetString(Resource.String.FormAnnotate_dialog_draw_canvas_save_error), null);
                return;
            }
			
            try
            {
                string annotated_file_name = string.Empty;

                string file_path = string.Empty;
                string file_object = string.Empty;

                // GetAttachment fills the name, path and object through ref parameters; only the
                // name is used here.
                GetFormScreenManager().FormScreenList[_index].GetAttachment(ref annotated_file_name, ref file_path, ref file_object);

                if (string.IsNullOrEmpty(annotated_file_name))
                {
                    // With no existing attachment name a new one is built, e.g. "talvavan_photo_"
                    // followed by a new GUID and ".jpeg".
                    annotated_file_name = string.Format("{0}_{1}_{2}.jpeg", "talvavan", "photo", System.Guid.NewGuid());
                }

                _loading_dialog = new DialogUtils();
				_loading_dialog.ShowLoadingDialog(this, GetString(Resource.String.global_background_job_loading), null);

                // The background task gets its own immutable ARGB_8888 copy of the rendered bitmap
                // rather than the canvas's cached one.
                var annotated_bitmap_copy = bitmap.Copy(Bitmap.Config.Argb8888, false);

                // The save helper's return value replaces annotated_file_name; a null or empty
                // result is treated as a failed write below.
                await Task.Run(() => annotated_file_name = Utility.IsSaveBitmapAsJpeg(annotated_bitmap_copy, annotated_file_name, Utility.AttachmentsDir));

                // On success, the element's attachment is set to the new name with a null path and
                // object. The canvas and the held bitmap for _index are then cleared, the dialog
                // is dismissed, and the screen closes.
                if (!String.IsNullOrEmpty(annotated_file_name))
                {
                    // Update form element value...
                    GetFormScreenManager().FormScreenList[_index].IsSetAttachement(annotated_file_name, null, null);

                    _draw_canvas_view.Clear();

                    Utility.RemoveBitmapInHolder(_index);

                    if (_loading_dialog != null)
                        _loading_dialog.DismissDialog();

                    Finish();

                    return;
                }

                if (_loading_dialog != null)
                    _loading_dialog.DismissDialog();
				
				DialogUtils.ShowErrorDialog(this, GetString(Resource.String.FormAnnotate_dialog_image_save_error), null);
            }  
            catch (Exception ex)
            {
                // Any exception during lookup or saving is logged and reported with the same error
                // dialog as a failed write, after the loading dialog is dismissed.
                Utility.Log("OnBtnSaveClicked:" + ex.ToString());

                if (_loading_dialog != null)
                    _loading_dialog.DismissDialog();

				DialogUtils.ShowErrorDialog(this, GetString(Resource.String.FormAnnotate_dialog_image_save_error), null);
            }
        }

        void OnBtnCancelClicked(object sender, EventArgs eventArgs)
        {
            Finish();
        }

        /// <summary>
        /// Resolves the attachment file: an explicit path is used as is, otherwise the name is
        /// looked up in Utility.AttachmentsDir. The image is then scaled to fit the display width
        /// and the display height less 40 pixels. Returns null on a missing name or on any
        /// exception.
        /// </summary>
        Bitmap GetBitmap()
        {
            Bitmap bitmap = null;

            try
            {
                if (bitmap == null)
                {
                    string annotated_file_name = string.Empty;

                    string file_path = string.Empty;
                    string file_object = string.Empty;

                    GetFormScreenManager().FormScreenList[_index].GetAttachment(ref annotated_file_name, ref file_path, ref file_object);

                    if (string.IsNullOrEmpty(annotated_file_name))
                        return null;

                    // from internal storage
                    if (string.IsNullOrEmpty(file_path))
                    {
                        _photo_file = new Java.IO.File(Utility.AttachmentsDir, annotated_file_name);

                        file_path = _photo_file.Path;
                    }

                    bitmap = BitmapHelpers.GetScaledBitmap(file_path, this.Resources.DisplayMetrics.WidthPixels, this.Resources.DisplayMetrics.HeightPixels - 40);
                }
            } 
            catch (Exception ex)
            {
                Utility.Log("GetBitmap:" + ex.ToString());

                bitmap = null;
            }

            return bitmap;
        }

        FormScreenManager GetFormScreenManager()
        {
            // A non-negative parent index selects that parent screen's nested manager; otherwise
            // the top-level DBManager.FormManagerScreen is used. SingleChoiceListAdapter applies
            // the same rule.
            if (_parent_index > -1)
                return DBManager.FormManagerScreen.FormScreenList[_parent_index].FormManagerScreen;

            return DBManager.FormManagerScreen;
        }
        #endregion
    }
}
