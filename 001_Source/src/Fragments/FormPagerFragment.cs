/*
 * Shows one screen of a form as a pager page, picks its layout from the screen's widget type, and
 * keeps the widgets and that screen's model in step. OnCreateView builds the layout for the type,
 * OnResume fills it from the model each time the page returns, and event handlers write user input
 * back. When a value changes, the handlers ask the manager which screens depend on it and refresh
 * their live pages through the pager adapter. Saves and repeat-group setup run through the shared
 * Utility.AsyncMgr under a caller id for this page, and their results arrive in OnManagerEvent
 * while the page is resumed. State that must survive re-creation goes into the saved-instance
 * bundle, and the finish callback is parked in static Utility slots.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;

using Android.OS;
using Android.App;
using Android.Net;
using Android.Util;
using Android.Views;
using Android.Text;
using Android.Widget;
using Android.Content;
using Android.Locations;
using Android.Graphics;
using Android.Content.PM;
using Android.Provider;

using Java.Util;
using Java.IO;
using Java.Lang;

using TALVAVAN.Utilities;
using TALVAVAN.Managers;
using TALVAVAN.Adapters;
using TALVAVAN.Activities;

namespace TALVAVAN.Fragments
{
   /// <summary>
   /// Subclasses the support-library Fragment so a FormPagerAdapter can create and track it; the
   /// adapter's FragmentRef is how OnWidgetValueChanged reaches sibling pages to refresh their
   /// lists.
   /// </summary>
   public class FormPagerFragment : Android.Support.V4.App.Fragment
   {
      //===========================
      //SCREEN OBJECT RESOURCES
      //===========================
      Button _btn_holder;
      /// <summary>
      /// Each view holder below is assigned only by the builder for the matching widget type and
      /// stays null on other pages, so OnResume and the handlers touch only the holders that belong
      /// to the current type.
      /// </summary>
      CheckBox _btn_chk_ack;
      /// <summary>
      /// Shared by scan, info, repeat and location pages; each builder or setter points it at a
      /// different view in its own layout.
      /// </summary>
      TextView _text_view_holder;
      /// <summary>
      /// Single editor for textInput, numberInput, integerInput, repeat and the main formEnd page;
      /// on formEnd it holds the instance name that SaveForm sends to the async manager.
      /// </summary>
      EditText _edit_text;
      ImageView _image_view;
      ListView _list_view;
      DatePicker _date_picker_holder;
      TimePicker _time_picker_holder;
      /// <summary>
      /// Target of the latest capture or pick, read in OnActivityResult after the external activity
      /// returns; because the page may be re-created in between, its path is saved under
      /// "photo_file".
      /// </summary>
      File _photo_file;
      //===========================
      //SCREEN OBJECT RESOURCES
      //===========================
      int _index = -1;
      /// <summary>
      /// -1 means the page belongs to the top-level form; a value above -1 is the index of the
      /// repeat screen whose nested manager holds this page, as resolved in GetFormScreenManager.
      /// </summary>
      int _parent_index = -1;

      /// <summary>
      /// Prefix shown before the scan result; SetScanText fills it with the default resource string
      /// the first time it runs.
      /// </summary>
      string _text_holder = string.Empty;
      /// <summary>
      /// Label of the end page; the end-screen builders set it, and OnCreateView writes it into the
      /// label view after the switch has run.
      /// </summary>
      string _string_holder = string.Empty;
      /// <summary>
      /// Text of the loading dialog, kept so OnResume can show the same dialog again while AsyncMgr
      /// is still busy for this page, and saved under "status_text" across re-creation.
      /// </summary>
      string _status_text = string.Empty;
      /// <summary>
      /// Key that ties async operations to this page; OnManagerEvent ignores events carrying any
      /// other caller id.
      /// </summary>
      string _my_caller_id = string.Empty;

      TextView _text_view_label;
      /// <summary>
      /// Invoked when a read-only form is left, when a sub-form save succeeds, or after
      /// save-and-exit on an editable existing form; a delegate cannot go into a Bundle, so
      /// OnSaveInstanceState hands it to Utility.
      /// </summary>
      Action _finished_callback;

      SingleChoiceAdapter _single_choice_adapter;

      //GPS
      LocationManager _location_manager;
      /// <summary>
      /// Name of the first enabled fine-accuracy provider, or empty when there is none; an empty
      /// value makes LocationStartSearch offer the location settings screen instead of searching.
      /// </summary>
      string _location_provider;
      /// <summary>
      /// True from the start of a search until the location dialog reports completion; saved under
      /// "is_location_search" so OnResume reopens the search after the page is re-created.
      /// </summary>
      bool _is_searching_location;

      //FORM-START AND FORM-END
      bool _is_save_exit;

      /// <summary>
      /// Used only to look up sibling fragments by screen index when a cascading value changes.
      /// </summary>
      FormPagerAdapter _form_pager_adapter;

      //CONSTANTS
      const int RESULT_OK = -1;
      /// <summary>
      /// Request codes given to StartActivityForResult and matched in OnActivityResult; RESULT_OK
      /// equals the Android activity result value -1 for success.
      /// </summary>
      const int RESULT_IMAGE_CAPTURE = 0;
      const int RESULT_IMAGE_GET = 1;
      const int RESULT_GPS_GET = 2;

      /// <summary>
      /// Replaced on every StartDialog call, so DismissDialog closes only the most recently shown
      /// loading dialog.
      /// </summary>
      private DialogUtils _dialog_util;

      /// <summary>
      /// Android re-creates fragments through the parameterless constructor, so an instance built
      /// this way depends on Arguments and the saved bundle for its state, because none of the
      /// fields below are set.
      /// </summary>
      public FormPagerFragment() { /*DO NOTHING*/}

      public FormPagerFragment(
         int parent_index, 
         int index, 
         FormPagerAdapter form_pager_adapter,
         Action finished_callback = null)
      {
         _parent_index = parent_index;

         // The index travels in Arguments, which Android keeps when it re-creates the fragment;
         // the parent index and the callback are instead carried through OnSaveInstanceState and
         // DoSavedInstance.
         Bundle pages_extra = new Bundle();
         pages_extra.PutInt("Index", index);
         this.Arguments = pages_extra;

         _form_pager_adapter = form_pager_adapter;

         if (finished_callback != null)
         {
            _finished_callback = finished_callback;
         }
      }

      public override void OnCreate (Bundle bundle)
      {
         base.OnCreate (bundle);

         // Runs before OnCreateView, which needs _index for every screen lookup; when the fragment
         // has no arguments the index falls back to 1.
         _index = (this.Arguments != null) ? this.Arguments.GetInt("Index") : 1;
      }

      public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
      {
         Android.Views.View fragment_view = null;
         // Restores _parent_index before the first GetFormScreenManager call below, so a
         // re-created sub-form page reads from the nested manager and not from the top-level one.
         DoSavedInstance(savedInstanceState);
         // Combines widget type, page index and screen id, so a "repeat" page at index 4 with
         // ScreenID "S9" gets "repeat4S9"; async results are matched against this string in
         // OnManagerEvent.
         _my_caller_id = GetFormScreenManager().FormScreenList[_index].WidgetType + _index.ToString() + GetFormScreenManager().FormScreenList[_index].ScreenID;

         // Maps the widget type to a layout builder; number and integer share one builder, the
         // three list variants share another, and cascade reuses the single-choice adapter and
         // handler.
         switch (GetFormScreenManager().FormScreenList[_index].WidgetType)
         {
            case "location":
               fragment_view = GetGpsScreen(inflater, container);
               break;
            case "codeScan":
               fragment_view = GetScanScreen(inflater, container);
               break;
            case "date":
               fragment_view = GetDateScreen(inflater, container);
               break;
            case "signature":
               fragment_view = GetSignatureScreen(inflater, container);
               break;
            case "textInput":
               fragment_view = GetInputTextScreen(inflater, container);
               break;
            // List variants build one labelled editor per option; CreateView picks the text or
            // numeric editor for each row from the widget type.
            case "textInputList":
               fragment_view = GetInputListScreen(inflater, container);
               break;
            case "numberInput":
               fragment_view = GetInputNumberScreen(inflater, container);
               break;
            case "numberInputList":
               fragment_view = GetInputListScreen(inflater, container);
               break;
            case "integerInput":
               fragment_view = GetInputNumberScreen(inflater, container);
               break;
            case "integerInputList":
               fragment_view = GetInputListScreen(inflater, container);
               break;
            case "multipleChoiceList":
               fragment_view = GetMultiChoiceListScreen(inflater, container);
               break;
            case "multipleChoice":
               fragment_view = GetMultiChoiceScreen(inflater, container);
               break;
            case "singleChoice":
               fragment_view = GetSingleChoiceScreen(inflater, container);
               break;
            case "singleChoiceList":
               fragment_view = GetSingleChoiceListScreen(inflater, container);
               break;
            case "time":
               fragment_view = GetTimeScreen(inflater, container);
               break;
            case "photo":
               fragment_view = GetPhotoScreen(inflater, container);
               break;
            case "acknowledge":
               fragment_view = GetAckScreen(inflater, container);
               break;
            case "info":
               fragment_view = GetInfoScreen(inflater, container);
               break;
            case "cascade":
               fragment_view = GetCascadeScreen(inflater, container);
               break;
            case "repeat":
               fragment_view = GetRepeatScreen(inflater, container);
               break;
            case "formStart":
               fragment_view = GetStartScreen(inflater, container);
               // The start page triggers DoStartMetaData each time its view is created.
               if (GetFormScreenManager().FormScreenList[_index].WidgetType.Equals("formStart"))
               {
                  GetFormScreenManager().DoStartMetaData();
               }
               break;
            case "formEnd":
               fragment_view = GetEndScreen(inflater, container);
               break;
            // Known types with no screen and any unrecognised type both fall back to the
            // not-implemented layout.
            case "draw":
            case "date-time":
            case "audio":
            case "video":
            case "null":
               fragment_view = GetNotImplementedScreen(inflater, container);
               break;
            case "metaData":
               break;
            default:
               fragment_view = GetNotImplementedScreen(inflater, container);
               break;
         }

         // The end page shows the label its builder placed in _string_holder; the start page gets
         // no label; every other page shows its ScreenLabel, and its hint only when the hint is
         // non-empty.
         if (GetFormScreenManager().FormScreenList[_index].WidgetType.Equals("formEnd"))
         {
            fragment_view.FindViewById<TextView>(Resource.Id.screen_label_textview).Text = _string_holder;
            fragment_view.FindViewById<TextView>(Resource.Id.screen_label_textview).Typeface = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "RobotoCondensed-Bold.ttf");
         }
         else if(!GetFormScreenManager().FormScreenList[_index].WidgetType.Equals("formStart"))
         {
            fragment_view.FindViewById<TextView>(Resource.Id.screen_label_textview).Text = GetFormScreenManager().FormScreenList[_index].ScreenLabel;
            _text_view_label = fragment_view.FindViewById<TextView>(Resource.Id.screen_label_textview);
            fragment_view.FindViewById<TextView>(Resource.Id.screen_label_textview).Typeface = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "RobotoCondensed-Bold.ttf");
            if (!string.IsNullOrEmpty(GetFormScreenManager().FormScreenList[_index].ScreenHint))
            {
               fragment_view.FindViewById<TextView>(Resource.Id.screen_hint_textview).Text = GetFormScreenManager().FormScreenList[_index].ScreenHint;
               fragment_view.FindViewById<TextView>(Resource.Id.screen_hint_textview).Typeface = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "RobotoCondensed-Bold.ttf");
            }
         }
         return fragment_view;
      }

      public override void OnStart ()
      {
         base.OnStart ();
      }

      public override void OnStop()
      {
         base.OnStop();
         // Frees the bitmap cached for this page index so pages that are out of view do not hold
         // images; SetImageView loads it again on the next resume.
         Utility.RemoveBitmapInHolder(_index);
      }

      public override void OnPause()
      {
         base.OnPause();
         // Closes any loading dialog so it does not outlive the paused view, and unsubscribes so a
         // paused page ignores async events; OnResume shows the dialog again if the work is still
         // running.
         DismissDialog();
         Utility.AsyncMgr.OnManagerEvent -= OnManagerEvent; //unbind
      }

      public override void OnResume()
      {
         base.OnResume();
         // Removing before adding keeps exactly one subscription even if OnResume runs twice
         // without an OnPause in between.
         Utility.AsyncMgr.OnManagerEvent -= OnManagerEvent; //unbind
         Utility.AsyncMgr.OnManagerEvent += OnManagerEvent; //bind

         // An operation started before a pause or re-creation may still be running for this caller
         // id, so the loading dialog is restored with the saved status text.
         if(Utility.AsyncMgr.AmIBusy(_my_caller_id))
         {
            StartDialog(_status_text);
         }

         // Refills widgets from the model on every resume, which is where results stored while
         // another activity (scan, signature, annotate) was on top show up on return.
         switch (GetFormScreenManager().FormScreenList[_index].WidgetType)
         {
            case "location":
               SetLocationText();
               // Reopens the location dialog when a search was still open before the pause or
               // re-creation.
               if(_is_searching_location)
               {
                  LocationStartSearch();
               }
               break;
            case "codeScan":
               SetScanText();
               break;
            case "date":
               SetDate();
               break;
            case "time":
               SetTime();
               break;
            case "signature":
               SetImageView();
               break;
            case "textInput":
               _edit_text.Text = GetFormScreenManager().FormScreenList[_index].GetInputData();
               break;
            case "numberInput":
               _edit_text.Text = GetFormScreenManager().FormScreenList[_index].GetInputData();
               break;
            case "integerInput":
               _edit_text.Text = GetFormScreenManager().FormScreenList[_index].GetInputData();
               break;
            case "photo":
               SetImageView();
               break;
            case "acknowledge":
               _btn_chk_ack.Checked = GetFormScreenManager().FormScreenList[_index].GetCheckState() ;
               break;
            case "info":
               _text_view_holder.Text = GetFormScreenManager().FormScreenList[_index].InfoText;
               break;
            case "repeat":
               SetRepeatValues();
               break;
            default:
               break;
         }
      }

      public override void SetMenuVisibility(bool menuVisible)
      {
         base.SetMenuVisibility(menuVisible);

         //INTENT: Used for forward and back swiping to ensure value from
         // the current screen is set to NULL before presenting it to the user
         try
         {
            // On text and number pages the editor has an AfterTextChanged handler, so clearing it
            // here also passes the empty text to IsInputDataSet; the empty catch absorbs calls
            // that arrive before _index or the view is ready, such as a lookup with _index still
            // -1.
            if (GetFormScreenManager().FormScreenList[_index].ToSetValueToNull() && _edit_text != null)
            {
               _edit_text.Text = string.Empty;
            }
         }
         catch
         {
         }
      }

      public override void OnDestroy()
      {
         base.OnDestroy();
      }

      public override void OnActivityResult(int requestCode, int resultCode, Intent data)
      {
         base.OnActivityResult(requestCode, resultCode, data);

         // The camera wrote to _photo_file, chosen in DoImageCapture, so no data comes back in the
         // intent; the stored attachment is then pointed at that file.
         if (requestCode == RESULT_IMAGE_CAPTURE && resultCode == RESULT_OK)
         {
            // Image captured and saved to fileUri specified in the Intent
            if (!IsSimilarImage(_photo_file.Path))
            {
               DeletePreviousPhoto();
            }
            // The image is shown only after the model accepts the attachment; otherwise an error
            // dialog is raised and the view is left as it was.
            if (GetFormScreenManager().FormScreenList[_index].IsSetAttachement(_photo_file.Name, _photo_file.Path))
            {
               SetImageView();
            }
            else
            {
               DialogUtils.ShowErrorDialog(View.Context, GetString(Resource.String.fail_set_photo), null);
            }
            return;
         }
         else if (requestCode == RESULT_IMAGE_GET && resultCode == RESULT_OK)
         {
            // A picker may return without a content reference, which is treated as an invalid
            // photo.
            if (data == null || data.Data == null)
            {
               DialogUtils.ShowErrorDialog(View.Context, GetString(Resource.String.invalid_photo), null);
               return;
            }

            // Splits the returned reference on ':' and uses the second piece as a file path; for
            // the string "a:b" the path is "b", and a string with no colon gives one piece and the
            // error dialog.
            string[] data_string = data.Data.ToString().Split(':');
            if (data_string == null || data_string.Length < 2)
            {
               DialogUtils.ShowErrorDialog(View.Context, GetString(Resource.String.unable_to_get_photo), null);
               return;
            }

            _photo_file = new File(data_string[1]);
            // The picked image is copied into the attachments directory under a fresh GUID name
            // that keeps the source extension, so "/x/pic.png" becomes
            // "talvavan_photo_<guid>.png"; a failed copy stops before the model changes.
            string path_extension = System.IO.Path.GetExtension(_photo_file.Path);
            File new_image_file = new File(Utility.AttachmentsDir, string.Format("talvavan_photo_{0}{1}", System.Guid.NewGuid(), path_extension));
            if (!Utility.IsCopyImage(_photo_file.Path, new_image_file.Path))
            {
               DialogUtils.ShowErrorDialog(View.Context, GetString(Resource.String.fail_copy_photo), null);
               return;
            }

            // This compares the picked source path, held in _photo_file, against the current
            // attachment path, and deletes the old attachment file when they differ.
            if(!IsSimilarImage(_photo_file.Path))
            {
               DeletePreviousPhoto();
            }

            if (GetFormScreenManager().FormScreenList[_index].IsSetAttachement(new_image_file.Name, new_image_file.Path))
            {
               SetImageView();
            }
            else
            {
               DialogUtils.ShowErrorDialog(View.Context, GetString(Resource.String.fail_set_photo), null);
            }
            return;
         }
      }

      public override void OnSaveInstanceState(Bundle out_state)
      {
         base.OnSaveInstanceState(out_state);

         // Always written, because DoSavedInstance reads it without a default and every later
         // manager lookup depends on it.
         out_state.PutInt("parent_screen_index", _parent_index);
         if (GetFormScreenManager().FormScreenList[_index].WidgetType.Equals("formEnd"))
         {
            // The key is spelled "is_save_eixt" here and in DoSavedInstance, and the two must stay
            // identical for the save-and-exit choice to survive re-creation.
            out_state.PutBoolean("is_save_eixt", _is_save_exit);
         }
         if(!string.IsNullOrEmpty(_status_text))
         {
            out_state.PutString("status_text", _status_text);
         }
         if(GetFormScreenManager().FormScreenList[_index].WidgetType.Equals("location"))
         {
            out_state.PutBoolean("is_location_search", _is_searching_location);
         }
         if (_photo_file != null)
         {
            out_state.PutString("photo_file", _photo_file.Path);
         }
         // The delegate cannot be stored in the Bundle, so only a flag is saved and the delegate
         // goes into a static slot: ActionChild for sub-form pages, ActionParent for top-level
         // ones. DoSavedInstance uses the same test to read it back.
         if (_finished_callback != null)
         {
            out_state.PutBoolean("is_callback_exist", true);
            if(_parent_index > -1)
            {
               Utility.ActionChild = _finished_callback;
            }
            else
            {
               Utility.ActionParent = _finished_callback;
            }
         }
      }

      private void DoSavedInstance(Bundle in_state)
      {
         // A null bundle means a first creation, and every field keeps the value set by the
         // constructor.
         if (in_state != null)
         {
            try
            {
               _is_searching_location = in_state.GetBoolean("is_location_search", false);
               bool is_callback_exist = in_state.GetBoolean("is_callback_exist", false);
               // Read without a default; OnSaveInstanceState always writes this key, so it is
               // present in any bundle that it produced.
               _parent_index = in_state.GetInt("parent_screen_index");
               _is_save_exit = in_state.GetBoolean("is_save_eixt", false);
               _status_text = in_state.GetString("status_text", string.Empty);
               string photo_path = in_state.GetString("photo_file", string.Empty);
               if (!string.IsNullOrEmpty(photo_path))
               {
                  _photo_file = new File(photo_path);
               }

               // The slot is chosen by the restored _parent_index, matching the choice made when
               // the callback was stored.
               if (is_callback_exist)
               {
                  if (_parent_index > -1)
                  {
                     _finished_callback = Utility.ActionChild;
                  }
                  else
                  {
                     _finished_callback = Utility.ActionParent;
                  }
               }
            }
            catch(System.Exception e)
            {
               // Any failure while restoring clears the search flag, so OnResume does not reopen
               // the location dialog from partly restored state; the other fields keep whatever
               // had been read.
               _is_searching_location = false;
               Utility.Log("DoSavedInstance: " + e.ToString());
            }
         }
      }

      private View GetEndScreen(LayoutInflater inflater, ViewGroup container)
      {
         // A page with a parent belongs to a repeat sub-form and gets the single save or back
         // button; top-level forms get the instance-name page with save choices.
         if (_parent_index > -1)
         {
            return GetEndScreenFinish(inflater, container);
         }
         return GetEndScreenMain(inflater, container);
      }

      private View GetEndScreenMain(LayoutInflater inflater, ViewGroup container)
      {
         Android.Views.View fragment_view = inflater.Inflate(Resource.Layout.FormPagerFragment_End, container, false);
         _edit_text = fragment_view.FindViewById<EditText>(Resource.Id.instance_edit_text);

         // IsReadOnly is a nullable flag: null is treated as a new form, so the instance name
         // stays empty and the editor stays enabled; a value means an existing instance whose name
         // is shown.
         if (GetFormScreenManager().IsReadOnly != null)
         {
            _edit_text.Text = GetFormScreenManager().FormInstanceName;
         }
         if (GetFormScreenManager().IsReadOnly != null)
         {
            _edit_text.Enabled = !GetFormScreenManager().IsReadOnly.Value;
         }
         if (GetFormScreenManager().IsReadOnly != null && GetFormScreenManager().IsReadOnly == true)
         {
            Button btn_view_form = fragment_view.FindViewById<Button>(Resource.Id.view_button);
            btn_view_form.Visibility = ViewStates.Visible;
            // In read-only mode saving is replaced by a view button that only runs the finish
            // callback, logging when none was supplied.
            btn_view_form.Click += (object sender, System.EventArgs e) =>
            {
               if (_finished_callback != null)
               {
                  _finished_callback();
               }
               else
               {
                  Utility.Log("_callback is null");
               }
            };
         }
         else
         {
            // Editable forms get the dashboard with save-and-continue and save-and-exit, which
            // differ only in the flag passed to SaveForm.
            fragment_view.FindViewById<DashboardLayout>(Resource.Id.main_dashboard).Visibility = ViewStates.Visible;
            Button save_continue_btn = fragment_view.FindViewById<Button>(Resource.Id.save_continue_button);
            Button save_exit_btn = fragment_view.FindViewById<Button>(Resource.Id.save_exit_button);
            save_continue_btn.Click += OnBtnSaveContinue;
            save_exit_btn.Click += OnBtnSaveExit;
         }

         // Only the default text is set when nothing else has been placed here; OnCreateView
         // copies it into the label view.
         if (string.IsNullOrEmpty(_string_holder))
         {
            _string_holder = GetString(Resource.String.btn_end_form_default_text);
         }
         return fragment_view;
      }

      private View GetEndScreenFinish(LayoutInflater inflater, ViewGroup container)
      {
         Android.Views.View fragment_view = inflater.Inflate(Resource.Layout.FormPagerFragment_EndFinish, container, false);
         // Read-only sub-forms only offer a back button that runs the callback; editable ones save
         // the parent repeat screen through OnBtnFormFinish.
         if (GetFormScreenManager().IsReadOnly != null && GetFormScreenManager().IsReadOnly == true)
         {
            Button back_btn = fragment_view.FindViewById<Button>(Resource.Id.back_button);
            back_btn.Visibility = ViewStates.Visible;
            back_btn.Click += (object sender, System.EventArgs e) =>
            {
               if(_finished_callback != null)
               {
                  _finished_callback();
               }
               return;
            };
         }
         else
         {
            Button save_btn = fragment_view.FindViewById<Button>(Resource.Id.save_button);
            save_btn.Visibility = ViewStates.Visible;
            // Sub-form pages use their own default label text, distinct from the main end page.
            if (string.IsNullOrEmpty(_string_holder))
            {
               _string_holder = GetString(Resource.String.btn_end_sub_screen_default_text);
            }
            save_btn.Click += OnBtnFormFinish;
         }
         return fragment_view;
      }

      private View GetStartScreen(LayoutInflater inflater, ViewGroup container)
      {
         Android.Views.View fragment_view = inflater.Inflate(Resource.Layout.FormPagerFragment_Start, container, false);
         Button start_button = fragment_view.FindViewById<Button>(Resource.Id.start_form_button);

         return fragment_view;
      }

      private View GetNotImplementedScreen(LayoutInflater inflater, ViewGroup container)
      {
         return inflater.Inflate(Resource.Layout.FormPagerFragment_NotImplemented, container, false);
      }

      private View GetGpsScreen(LayoutInflater inflater, ViewGroup container)
      {
         Android.Views.View fragment_view = inflater.Inflate(Resource.Layout.FormPagerFragment_GpsLocation, container, false);
         // The button starts a location search; read-only forms disable it so stored coordinates
         // cannot be replaced.
         _btn_holder = fragment_view.FindViewById<Button>(Resource.Id.start_gps_button);
         _btn_holder.Click += OnBtnGetLocationClicked;

         if (GetFormScreenManager().IsReadOnly != null)
         {
            _btn_holder.Enabled = !GetFormScreenManager().IsReadOnly.Value;
         }

         return fragment_view;
      }

      private View GetScanScreen(LayoutInflater inflater, ViewGroup container)
      {
         Android.Views.View fragment_view = inflater.Inflate(Resource.Layout.FormPagerFragment_CodeScan, container, false);
         // The result text view is looked up by the id used on the location layout; SetScanText
         // later fills it with the scanned value.
         _text_view_holder = fragment_view.FindViewById<TextView>(Resource.Id.gps_resulttext_textview);
         _text_view_holder.SetTextAppearance(Android.App.Application.Context, Resource.Style.button_small_white_text);
         _btn_holder = fragment_view.FindViewById<Button>(Resource.Id.start_scan_button);
         _btn_holder.Click += OnBtnCodeScanClicked;

         if (GetFormScreenManager().IsReadOnly != null)
         {
            _btn_holder.Enabled = !GetFormScreenManager().IsReadOnly.Value;
         }

         return fragment_view;
      }

      private View GetInputNumberScreen(LayoutInflater inflater, ViewGroup container)
      {
         // The same layout serves number and text input; each builder finds its own editor by id
         // and makes only that one visible.
         Android.Views.View fragment_view = inflater.Inflate(Resource.Layout.FormPagerFragment_InputNumber, container, false);
         _edit_text = fragment_view.FindViewById<EditText>(Resource.Id.input_editext);
         _edit_text.Visibility = ViewStates.Visible;

         if (GetFormScreenManager().IsReadOnly != null)
         {
            _edit_text.Enabled = !GetFormScreenManager().IsReadOnly.Value;
         }

         // Every edit goes through OnInputTextChanged, which stores the text and notifies
         // dependent screens.
         _edit_text.AfterTextChanged += OnInputTextChanged;

         return fragment_view;
      }

      private View GetInputTextScreen(LayoutInflater inflater, ViewGroup container)
      {
         Android.Views.View fragment_view = inflater.Inflate(Resource.Layout.FormPagerFragment_InputNumber, container, false);
         // The text editor in the shared layout is found by the input_text id, unlike the number
         // builder which uses input_editext.
         _edit_text = fragment_view.FindViewById<EditText>(Resource.Id.input_text);
         _edit_text.Visibility = ViewStates.Visible;

         if (GetFormScreenManager().IsReadOnly != null)
         {
            _edit_text.Enabled = !GetFormScreenManager().IsReadOnly.Value;
         }

         _edit_text.AfterTextChanged += OnInputTextChanged;

         return fragment_view;
      }

      private View GetInputListScreen(LayoutInflater inflater, ViewGroup container)
      {
         Android.Views.View fragment_view = inflater.Inflate(Resource.Layout.FormPagerFragment_Input_List, container, false);
         DoInputList(fragment_view);

         return fragment_view;
      }

      private View GetSingleChoiceScreen(LayoutInflater inflater, ViewGroup container)
      {
         Android.Views.View fragment_view = inflater.Inflate(Resource.Layout.FormPagerFragment_SubScreen_List, container, false);
         _list_view = fragment_view.FindViewById<ListView>(Resource.Id.main_listview);
         // The adapter gets both indices so it can read options from the right manager; single
         // choice mode lets the ListView keep at most one row checked.
         _single_choice_adapter = new SingleChoiceAdapter(this.Activity, _list_view, _parent_index, _index);
         _list_view.Adapter = _single_choice_adapter;
         _list_view.ChoiceMode = ChoiceMode.Single;
         _list_view.ItemClick += OnSingleChoiceClicked;

         return fragment_view;
      }

      private View GetSingleChoiceListScreen(LayoutInflater inflater, ViewGroup container)
      {
         Android.Views.View fragment_view = inflater.Inflate(Resource.Layout.FormPagerFragment_SubScreen_List, container, false);
         _list_view = fragment_view.FindViewById<ListView>(Resource.Id.main_listview);
         // List variants set no choice mode or item click handler here, unlike the plain single
         // and multiple choice pages.
         _list_view.Adapter = new SingleChoiceListAdapter(Android.App.Application.Context, _parent_index, _index);

         return fragment_view;
      }

      private View GetMultiChoiceScreen(LayoutInflater inflater, ViewGroup container)
      {
         Android.Views.View fragment_view = inflater.Inflate(Resource.Layout.FormPagerFragment_SubScreen_List, container, false);
         _list_view = fragment_view.FindViewById<ListView>(Resource.Id.main_listview);
         _list_view.Adapter = new MultiChoiceAdapter(this.Activity, _list_view, _parent_index, _index);
         // Multiple choice mode lets several rows be checked; OnMultiChoiceClicked passes the full
         // checked set to the model after each tap.
         _list_view.ChoiceMode = ChoiceMode.Multiple;
         _list_view.ItemClick += OnMultiChoiceClicked;

         return fragment_view;
      }

      private View GetMultiChoiceListScreen(LayoutInflater inflater, ViewGroup container)
      {
         Android.Views.View fragment_view = inflater.Inflate(Resource.Layout.FormPagerFragment_SubScreen_List, container, false);
         _list_view = fragment_view.FindViewById<ListView>(Resource.Id.main_listview);
         _list_view.Adapter = new MultiChoiceListAdapter(Android.App.Application.Context, _parent_index, _index);

         return fragment_view;
      }

      private View GetCascadeScreen(LayoutInflater inflater, ViewGroup container)
      {
         Android.Views.View fragment_view = inflater.Inflate(Resource.Layout.FormPagerFragment_SubScreen_List, container, false);
         _list_view = fragment_view.FindViewById<ListView>(Resource.Id.main_listview);
         _list_view.Adapter = new SingleChoiceAdapter(this.Activity, _list_view, _parent_index, _index);
         _list_view.ChoiceMode = ChoiceMode.Single;
         _list_view.ItemClick += OnSingleChoiceClicked;

         return fragment_view;
      }

      private View GetRepeatScreen(LayoutInflater inflater, ViewGroup container)
      {
         // The repeat page's editor holds the number of sub-records to create and has no change
         // handler; OnBtnStartSubScreen reads it only when the button is pressed.
         Android.Views.View fragment_view = inflater.Inflate(Resource.Layout.FormPagerFragment_Repeat, container, false);
         _edit_text = fragment_view.FindViewById<EditText>(Resource.Id.input_editext);

         if (GetFormScreenManager().IsReadOnly != null)
         {
            _edit_text.Enabled = !GetFormScreenManager().IsReadOnly.Value;
         }

         _text_view_holder = fragment_view.FindViewById<TextView>(Resource.Id.sub_record_amount_text);
         _text_view_holder.Typeface = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "RobotoCondensed-Bold.ttf");
         _btn_holder = fragment_view.FindViewById<Button>(Resource.Id.start_sub_screen_button);
         _btn_holder.Click += OnBtnStartSubScreen;
         // Read-only forms relabel the button for viewing; SetRepeatValues only changes the label
         // when the form is editable.
         if (GetFormScreenManager().IsReadOnly != null && GetFormScreenManager().IsReadOnly == true)
         {
            _btn_holder.Text = GetString(Resource.String.btn_view_sub_screen_default_text);
         }

         return fragment_view;
      }

      private View GetSignatureScreen(LayoutInflater inflater, ViewGroup container)
      {
         Android.Views.View fragment_view = inflater.Inflate(Resource.Layout.FormPagerFragment_Signature, container, false);
         // The signature button is a local, not _btn_holder; only the image view is kept, for
         // SetImageView.
         Button btn_holder = fragment_view.FindViewById<Button>(Resource.Id.start_signature_button);
         _image_view = fragment_view.FindViewById<ImageView>(Resource.Id.photo_resultimage_view);
         btn_holder.Click += OnBtnGetSignatureClicked;

         if (GetFormScreenManager().IsReadOnly != null)
         {
            btn_holder.Enabled = !GetFormScreenManager().IsReadOnly.Value;
         }

         return fragment_view;
      }

      private View GetPhotoScreen(LayoutInflater inflater, ViewGroup container)
      {
         Android.Views.View fragment_view = inflater.Inflate(Resource.Layout.FormPagerFragment_Photo, container, false);
         Button btn_take_holder = fragment_view.FindViewById<Button>(Resource.Id.take_picture_button);
         Button btn_add_holder = fragment_view.FindViewById<Button>(Resource.Id.add_picture_button);
         _image_view = fragment_view.FindViewById<ImageView>(Resource.Id.photo_resultimage_view);

         // Tapping the photo opens annotation only when the screen allows it and the form is
         // editable, meaning IsReadOnly is null or false.
         if (GetFormScreenManager().FormScreenList[_index].CanAnnotate())
         {
            if (GetFormScreenManager().IsReadOnly == null || GetFormScreenManager().IsReadOnly == false)
            {
               _image_view.Clickable = true;
               _image_view.Click += OnPhotoClicked;
            }
         }

         btn_take_holder.Click += OnBtnTakePhotoClicked;
         btn_add_holder.Click += OnBtnAddPhotoClicked;

         if (GetFormScreenManager().IsReadOnly != null)
         {
            btn_take_holder.Enabled = !GetFormScreenManager().IsReadOnly.Value;
            btn_add_holder.Enabled = !GetFormScreenManager().IsReadOnly.Value;
         }

         return fragment_view;
      }

      private View GetInfoScreen(LayoutInflater inflater, ViewGroup container)
      {
         Android.Views.View fragment_view = inflater.Inflate(Resource.Layout.FormPagerFragment_Info, container, false);
         _text_view_holder = fragment_view.FindViewById<TextView>(Resource.Id.info_textview);
         _text_view_holder.Text = GetFormScreenManager().FormScreenList[_index].InfoText;
         _text_view_holder.Typeface = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "RobotoCondensed-Bold.ttf");

         return fragment_view;
      }

      private View GetAckScreen(LayoutInflater inflater, ViewGroup container)
      {
         Android.Views.View fragment_view = inflater.Inflate(Resource.Layout.FormPagerFragment_Ack, container, false);
         // Each tap stores the new checked state in the model and swaps the checkbox text between
         // the checked and unchecked strings.
         _btn_chk_ack = fragment_view.FindViewById<CheckBox>(Resource.Id.ack_checkbox);
         _btn_chk_ack.Click += (object sender, System.EventArgs e) => 
         {
            GetFormScreenManager().FormScreenList[_index].IsInputCheckSet(_btn_chk_ack.Checked);
            if (_btn_chk_ack.Checked)
            {
               _btn_chk_ack.Text = GetString(Resource.String.ack_check);
            }
            else
            {
               _btn_chk_ack.Text = GetString(Resource.String.ack_uncheck);
            }
         };

         if (GetFormScreenManager().IsReadOnly != null)
         {
            // Read-only forms disable the checkbox; OnResume still sets its state from the model.
            _btn_chk_ack.Enabled = !GetFormScreenManager().IsReadOnly.Value;
         }

         return fragment_view;
      }

      private View GetDateScreen(LayoutInflater inflater, ViewGroup container)
      {
         Android.Views.View fragment_view = inflater.Inflate(Resource.Layout.FormPagerFragment_Date, container, false);
         // Date and time pages share one layout holding both pickers, and each builder makes only
         // its own picker visible.
         _date_picker_holder = fragment_view.FindViewById<DatePicker>(Resource.Id.date_picker_view);
         _date_picker_holder.Visibility = ViewStates.Visible;

         if (GetFormScreenManager().IsReadOnly != null)
         {
            _date_picker_holder.Enabled = !GetFormScreenManager().IsReadOnly.Value;
         }

         return fragment_view;
      }

      private View GetTimeScreen(LayoutInflater inflater, ViewGroup container)
      {
         Android.Views.View fragment_view = inflater.Inflate(Resource.Layout.FormPagerFragment_Date, container, false);
         _time_picker_holder = fragment_view.FindViewById<TimePicker>(Resource.Id.time_picker_view);
         _time_picker_holder.Visibility = ViewStates.Visible;

         if (GetFormScreenManager().IsReadOnly != null)
         {
            _time_picker_holder.Enabled = !GetFormScreenManager().IsReadOnly.Value;
         }

         // The 24-hour view avoids AM and PM, so the picker's hour matches the 0 to 23 hour stored
         // by SetTime.
         _time_picker_holder.SetIs24HourView(Java.Lang.Boolean.True);

         return fragment_view;
      }

      private void OnBtnGetLocationClicked(object sender, System.EventArgs event_args)
      {
         // Pressing the button is the same path OnResume takes when restoring an open search.
         LocationStartSearch();
      }

      private void OnBtnCodeScanClicked(object sender, System.EventArgs event_args)
      {
         // Scan, signature and annotate activities receive the screen and parent indices to locate
         // the screen; OnResume re-reads the model when this page returns.
         Intent intent = new Intent(Android.App.Application.Context, typeof(FormScanActivity));
         intent.PutExtra("screen_index", _index);
         intent.PutExtra("parent_screen_index", _parent_index);
         StartActivity(intent);
      }

      private void OnBtnGetSignatureClicked(object sender, System.EventArgs event_args)
      {
         Intent intent = new Intent(Android.App.Application.Context, typeof(FormSignatureActivity));
         intent.PutExtra("screen_index", _index);
         intent.PutExtra("parent_screen_index", _parent_index);
         StartActivity(intent);
      }

      private void OnInputTextChanged(object sender, Android.Text.AfterTextChangedEventArgs event_args)
      {
         // Only a value that the model accepts triggers the cascade, so rejected input does not
         // refresh dependent screens.
         if (GetFormScreenManager().FormScreenList[_index].IsInputDataSet(_edit_text.Text))
         {
            OnWidgetValueChanged(GetFormScreenManager().FormScreenList[_index].ScreenID);
         }
      }

      private void OnInputListTextChanged(object sender, Android.Text.AfterTextChangedEventArgs event_args)
      {
         // One handler serves every row of a list page, so the row is worked out from the id of
         // the editor that raised the event.
         EditText edit_text = (EditText)sender;
         if (edit_text == null)
         {
            return;
         }

         int item_index = -1;
         int child_index = -1;
         // The id was built by Utility.CreateViewID(option_index, 2) in CreateView; ResolveViewID
         // gives back the option index used to store the text.
         Utility.ResolveViewID(edit_text.Id, ref item_index, ref child_index);
         GetFormScreenManager().FormScreenList[_index].IsInputListDataSet(item_index, edit_text.Text);
      }

      private void OnSingleChoiceClicked(object sender, Android.Widget.AdapterView.ItemClickEventArgs event_args)
      {
         // In read-only mode the tap is undone by setting the row to whatever the model holds for
         // that position.
         if (GetFormScreenManager().IsReadOnly != null && GetFormScreenManager().IsReadOnly == true)
         {
            _list_view.SetItemChecked(event_args.Position, GetFormScreenManager().FormScreenList[_index].IsSingleChoiceIndexChecked(event_args.Position));
            return;
         }
         // Checked ids are read after the ListView has applied the tap, so the tapped row is
         // present only if it is now checked.
         long[] checked_indices = _list_view.GetCheckItemIds();
         if (IsChecked(event_args.Position, checked_indices))
         {
            // The model may refuse the choice, in which case the row is unchecked again; an
            // accepted choice notifies dependent screens.
            if (!GetFormScreenManager().FormScreenList[_index].IsSingleChoiceSet(event_args.Position))
            {
               _list_view.SetItemChecked(event_args.Position, false);
            }
            else
            {
               OnWidgetValueChanged(GetFormScreenManager().FormScreenList[_index].ScreenID);
            }
         }
      }

      private void OnMultiChoiceClicked(object sender, Android.Widget.AdapterView.ItemClickEventArgs event_args)
      {
         // Read-only pages reset the tapped row from the model, as on the single-choice page.
         if (GetFormScreenManager().IsReadOnly != null && GetFormScreenManager().IsReadOnly == true)
         {
            _list_view.SetItemChecked(event_args.Position, GetFormScreenManager().FormScreenList[_index].IsMultiChoiceIndexChecked(event_args.Position));
            return;
         }
         long[] checked_indices = _list_view.GetCheckItemIds();
         // The whole checked set goes to the model; when it is refused, only the tapped row is
         // unchecked, leaving the others as they were.
         if (!GetFormScreenManager().FormScreenList[_index].IsMultiChoiceSet(checked_indices))
         {
            _list_view.SetItemChecked(event_args.Position, false);
         }
      }

      private void OnBtnStartSubScreen(object sender, System.EventArgs eventArgs)
      {
         // An empty editor does nothing; text that is not a whole number parses to 0 and reaches
         // the error dialog below.
         if (string.IsNullOrEmpty(_edit_text.Text))
         {
            return;
         }

         int in_count = 0;

         try
         {
            // "3" gives 3 sub-records, while "abc" or an overflowing value throws, is logged and
            // becomes 0.
            in_count = Convert.ToInt32(_edit_text.Text);
         }
         catch (System.Exception ex)
         {
            in_count = 0;
            Utility.Log("OnBtnStartSubScreen: " + ex.ToString());
         }

         // Zero and negative counts are refused, so at least one sub-record is always requested.
         if (in_count < 1)
         {
            DialogUtils.ShowErrorDialog(View.Context, GetString(Resource.String.invalid_repeat_value), null, false);
            return;
         }
         // The async manager runs one job at a time, so a second request while it is busy only
         // shows an info dialog.
         if(!Utility.AsyncMgr.IsManagerBusy)
         {
            StartDialog(GetString(Resource.String.btn_wait_button_repeat_pop_text));
            // The result comes back through OnManagerEvent to HandleCreateRepeatAsyncEvent, which
            // opens the sub-form pager for this screen.
            Utility.AsyncMgr.InitSubScreen(_my_caller_id, GetFormScreenManager().FormScreenList[_index], in_count, GetFormScreenManager().IsReadOnly);
         }
         else
         {
            DialogUtils.ShowInfoDialog(View.Context, GetString(Resource.String.info_busy_text), null, true);
         }
      }

      private void OnBtnTakePhotoClicked(object sender, System.EventArgs eventArgs)
      {
         // Without an app that handles image capture, starting the intent would find no target, so
         // the user gets an error dialog instead.
         if (!IsPhotoAppExist())
         {
            DialogUtils.ShowErrorDialog(View.Context, GetString(Resource.String.no_photo_app), null, false);
            return;
         }

         DoImageCapture();
      }

      private void OnPhotoClicked(object sender, System.EventArgs eventArgs)
      {
         Intent intent = new Intent(Android.App.Application.Context, typeof(FormAnnotateActivity));
         intent.PutExtra("screen_index", _index);
         intent.PutExtra("parent_screen_index", _parent_index);
         StartActivity(intent);
      }

      private void OnBtnAddPhotoClicked(object sender, System.EventArgs eventArgs)
      {
         DoImageGet();
      }

      private void OnBtnSaveContinue(object sender, System.EventArgs eventArgs)
      {
         // Save-and-continue passes false, so after a successful save FinishFormSave starts a new
         // FormPagerActivity.
         SaveForm(false);
      }

      private void OnBtnSaveExit(object sender, System.EventArgs eventArgs)
      {
         SaveForm(true);
      }

      private void OnBtnFormFinish(object sender, System.EventArgs eventArgs)
      {
         // Saves the repeat screen that owns this sub-form; the result goes to
         // HandleSaveRepeatAsyncEvent, which runs the finish callback.
         if (!Utility.AsyncMgr.IsManagerBusy)
         {
            StartDialog(GetString(Resource.String.btn_wait_button_save_pop_text));
            // The parent screen is taken from the top-level manager directly, since _parent_index
            // indexes that list.
            Utility.AsyncMgr.SaveSubScreen(_my_caller_id, TALVAVAN.Managers.DBManager.FormManagerScreen.FormScreenList[_parent_index]);
         }
         else
         {
            DialogUtils.ShowInfoDialog(View.Context, GetString(Resource.String.info_busy_text), null, true);
         }
      }

      private void DoInputList(Android.Views.View fragment_view)
      {
         // Rows are stacked inside a RelativeLayout; the first goes below the hint text and each
         // later one below the previous row.
         RelativeLayout holder = fragment_view.FindViewById<RelativeLayout>(Resource.Id.input_list_holder);
         int previous_view_id = fragment_view.FindViewById<TextView>(Resource.Id.screen_hint_textview).Id;
         Android.Views.View view = null;

         // With no options the loop adds nothing and only the label and hint show; with three
         // options, rows 0, 1 and 2 are chained one below the next.
         for (int i = 0; i < GetFormScreenManager().FormScreenList[_index].Options.Count; i++)
         {
            view = CreateView(GetFormScreenManager().FormScreenList[_index].Options[i], i, previous_view_id);
            previous_view_id = view.Id;
            holder.AddView(view);
         }
      }

      private Android.Views.View CreateView (string option_string, int option_index, int previous_view_id)
      {
         LayoutInflater inflater = (LayoutInflater)Android.App.Application.Context.GetSystemService(Android.App.Application.LayoutInflaterService);
         // Inflated with no parent, so layout parameters are set by hand just below.
         Android.Views.View list_item = inflater.Inflate(Resource.Layout.FormPagerFragment_Input_List_Item, null, false);

         // Ids from Utility.CreateViewID with slots 0, 1 and 2 identify the row, its label and its
         // editor for each option index.
         list_item.Id = Utility.CreateViewID(option_index, 0);
         RelativeLayout.LayoutParams holder_layout_params = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.WrapContent);
         // The Below rule uses the previous row's id, which is why DoInputList passes each new
         // row's id on to the next call.
         holder_layout_params.AddRule(LayoutRules.Below, previous_view_id);
         holder_layout_params.BottomMargin = 25;
         list_item.LayoutParameters = holder_layout_params;

         TextView label = list_item.FindViewById<TextView>(Resource.Id.list_item_label);
         label.Id = Utility.CreateViewID(option_index, 1);
         label.Text = option_string;

         EditText input;
         if(GetFormScreenManager().FormScreenList[_index].WidgetType.Equals("textInputList"))
         {
            input = list_item.FindViewById<EditText>(Resource.Id.input_text);
         }
         else
         {
            input = list_item.FindViewById<EditText>(Resource.Id.input_editext);
         }

         input.Visibility = ViewStates.Visible;
         
         if (GetFormScreenManager().IsReadOnly != null)
         {
            input.Enabled = !GetFormScreenManager().IsReadOnly.Value;
         }

         // The id is set before the handler is attached and before the text is assigned, so the
         // handler can always resolve the row.
         input.Id = Utility.CreateViewID(option_index, 2);

         // Attaching the handler before setting Text means the initial assignment also fires it
         // and stores the same value back through IsInputListDataSet.
         input.AfterTextChanged += OnInputListTextChanged;
         input.Text = GetFormScreenManager().FormScreenList[_index].GetInputListData(option_index);

         return list_item;
      }

      private void SetRepeatValues()
      {
         if (_edit_text == null)
         {
            return;
         }

         // A positive count that the model marks as already set locks the editor: RepeatCount 3
         // with IsRepeatCountSet true shows a disabled "3".
         if ((GetFormScreenManager().FormScreenList[_index].RepeatCount != null && GetFormScreenManager().FormScreenList[_index].RepeatCount > 0)
            && (GetFormScreenManager().FormScreenList[_index].IsRepeatCountSet != null && GetFormScreenManager().FormScreenList[_index].IsRepeatCountSet == true))
         {
            _edit_text.Enabled = false;
            _edit_text.Text = System.Convert.ToString(GetFormScreenManager().FormScreenList[_index].RepeatCount);
         }
         else
         {
            // Otherwise the editor stays editable and shows the stored count, or "0" when none is
            // stored.
            if (GetFormScreenManager().FormScreenList[_index].RepeatCount != null)
            {
               _edit_text.Text = System.Convert.ToString(GetFormScreenManager().FormScreenList[_index].RepeatCount);
            }
            else
            {
               _edit_text.Text = "0";
            }
         }
         // The record count is formatted into the resource string, for example 2 records created
         // so far.
         _text_view_holder.Text = GetString(Resource.String.record_amount_info, GetFormScreenManager().FormScreenList[_index].GetRecordCount());

         // When editable, the button reads edit when records already exist and start when there
         // are none; read-only keeps the view label set in GetRepeatScreen.
         if ((GetFormScreenManager().IsReadOnly == null || GetFormScreenManager().IsReadOnly == false))
         {
            if (GetFormScreenManager().FormScreenList[_index].GetRecordCount() > 0)
            {
               _btn_holder.Text = GetString(Resource.String.btn_edit_repeat_text);
            }
            else
            {
               _btn_holder.Text = GetString(Resource.String.btn_start_repeat_text);
            }
         }
      }

      private bool IsPhotoAppExist()
      {
         // MatchDefaultOnly limits the query to activities that can take the implicit capture
         // intent.
         Intent intent = new Intent(MediaStore.ActionImageCapture);
         IList<ResolveInfo> capture_apps = Android.App.Application.Context.PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly);
         if( capture_apps != null && capture_apps.Count > 0)
         {
            return true;
         }
         return false;
      }

      private void DoImageCapture()
      {
         Intent intent = new Intent(MediaStore.ActionImageCapture);
         string attachment_filename = string.Empty;
         string attachment_filepath = string.Empty;
         string widget_type = string.Empty;
         // Reads the screen's current attachment, if any, to decide the target file name.
         GetFormScreenManager().FormScreenList[_index].GetAttachment(ref attachment_filename, ref attachment_filepath, ref widget_type);

         if (string.IsNullOrEmpty(attachment_filename))
         {
            // With no attachment yet, a new name such as "talvavan_photo_<guid>.jpeg" is made; an
            // existing name is reused so the camera writes over the old file.
            attachment_filename = string.Format("{0}_{1}_{2}.jpeg", "talvavan", "photo", System.Guid.NewGuid());
         }
         _photo_file = new File(Utility.AttachmentsDir, attachment_filename);

         // The camera saves to this file URI, which is why OnActivityResult reads _photo_file
         // instead of the returned intent.
         intent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(_photo_file));

         StartActivityForResult(intent, RESULT_IMAGE_CAPTURE);
      }

      private void SetImageView()
      {
         try
         {
            // Bitmaps are cached per page index in Utility, so repeated resumes reuse the decoded
            // image until OnStop removes it.
            Bitmap image_bitmap = Utility.GetBitmapInHolder(_index);
            if (image_bitmap == null)
            {
               string attachment_filename = string.Empty;
               string attachment_filepath = string.Empty;
               string widget_type = string.Empty;
               GetFormScreenManager().FormScreenList[_index].GetAttachment(ref attachment_filename, ref attachment_filepath, ref widget_type);
               // No attachment name means nothing to show, and the image view keeps what it had.
               if (string.IsNullOrEmpty(attachment_filename))
               {
                  return;
               }

               // An attachment stored with a name but no path is looked up in the attachments
               // directory.
               if (string.IsNullOrEmpty(attachment_filepath))
               {
                  _photo_file = new File(Utility.AttachmentsDir, attachment_filename);
                  attachment_filepath = _photo_file.Path;
               }

               // The image is decoded scaled to the screen's width and height and cached for later
               // resumes.
               image_bitmap = BitmapHelpers.GetScaledBitmap(attachment_filepath, Resources.DisplayMetrics.WidthPixels, Resources.DisplayMetrics.HeightPixels); //need to scale things down
               Utility.SetBitmapInHolder(_index, image_bitmap);
            }

            if (image_bitmap != null)
            {
               _image_view.SetImageBitmap(image_bitmap);
            }
         }
         catch (System.Exception e)
         {
            // A failure to read or decode shows a short toast and is logged, leaving the page
            // usable.
            Utility.ToastShort(GetString(Resource.String.fail_set_photo));
            Utility.Log("SetImageView:" + e.ToString());
         }
      }

      private void DeletePreviousPhoto()
      {
         string attachment_filename = string.Empty;
         string attachment_filepath = string.Empty;
         string widget_type = string.Empty;
         GetFormScreenManager().FormScreenList[_index].GetAttachment(ref attachment_filename, ref attachment_filepath, ref widget_type);

         // Without an attachment name there is no earlier file to delete.
         if (string.IsNullOrEmpty(attachment_filename))
         {
            return;
         }

         try
         {
            // The file is located by name in the attachments directory, and the stored attachment
            // path is not consulted here.
            File file = new File(Utility.AttachmentsDir, attachment_filename);
            file.Delete();
         }
         catch (System.Exception e)
         {
            Utility.Log("DeletePreviousPhoto: " + e.ToString());
         }
      }

      private bool IsSimilarImage(string new_image_path)
      {
         string attachment_filename = string.Empty;
         string attachment_filepath = string.Empty;
         string widget_type = string.Empty;
         GetFormScreenManager().FormScreenList[_index].GetAttachment(ref attachment_filename, ref attachment_filepath, ref widget_type);

         // When only a name is stored, the path is built in the attachments directory, so name
         // "a.jpeg" compares as AttachmentsDir/a.jpeg.
         if (string.IsNullOrEmpty(attachment_filepath) && !string.IsNullOrEmpty(attachment_filename))
         {
            File file = new File(Utility.AttachmentsDir, attachment_filename);
            attachment_filepath = file.Path; 
         }

         // Exact string comparison of paths; the same file reached through a different path string
         // counts as different.
         if(new_image_path.Equals(attachment_filepath))
         {
            return true;
         }
         return false;
      }

      private void DoImageGet()
      {
         // Opens any app that offers content of an image type; the chosen item arrives in
         // OnActivityResult with RESULT_IMAGE_GET.
         Intent intent = new Intent(Intent.ActionGetContent);
         intent.SetType("image/*");
         StartActivityForResult(intent, RESULT_IMAGE_GET);
      }

      private void SetGPSText()
      {
         System.Text.StringBuilder sb = new System.Text.StringBuilder();
         double? longitude = null;
         double? latitude = null;
         double? altitude = null;
         double? accuracy = null;
         double? speed = null;
         string provider = null;
         GetFormScreenManager().FormScreenList[_index].GetLocationData(ref latitude, ref longitude, ref altitude, ref accuracy, ref speed, ref provider);
         if (longitude != null && latitude != null)
         {
            sb.Append("<b><font color=#0F243E>");
            sb.Append(this.GetString(Resource.String.lat_info));
            sb.Append(": " + latitude.ToString() + "<br>");
            sb.Append(this.GetString(Resource.String.long_info));
            sb.Append(": " + longitude.ToString() + "<br>");
            sb.Append(this.GetString(Resource.String.elev_info));
            sb.Append(": " + altitude.ToString() + " m <br>");
            sb.Append(this.GetString(Resource.String.acc_info));
            sb.Append(": " + accuracy.ToString() + " m <br>");
            sb.Append("</font></b>");
            _text_view_holder = View.FindViewById<TextView>(Resource.Id.gps_resulttext_textview);
            _text_view_holder.TextFormatted = Html.FromHtml(sb.ToString());
            if (_text_view_holder.Visibility == ViewStates.Gone)
            {
               _text_view_holder.Visibility = ViewStates.Visible;
            }
            View.FindViewById<TextView>(Resource.Id.start_gps_button).Text = this.GetString(Resource.String.btn_set_location);
         }
      }

      private void SetScanText()
      {
         // The label prefix is loaded from resources the first time and kept for later calls.
         if(string.IsNullOrEmpty(_text_holder))
         {
            _text_holder = GetString(Resource.String.result_hint_holder_default_text);
         }

         string data_string = GetFormScreenManager().FormScreenList[_index].GetInputData();
         // An empty stored value clears the result text and keeps the current button label.
         if (string.IsNullOrEmpty(data_string))
         {
            _text_view_holder.Text = string.Empty;
            return;
         }

         System.Text.StringBuilder sb = new System.Text.StringBuilder();
         sb.Append("<b><font color=#0F243E>");
         sb.Append(_text_holder + ":");
         sb.Append("<i><u>");
         // The scanned value is HTML-encoded so characters such as '<' or '&' show as text when
         // Html.FromHtml parses the markup.
         sb.Append(System.Net.WebUtility.HtmlEncode(data_string));
         sb.Append("</u></i>");
         sb.Append("</font></b>");
         _text_view_holder.TextFormatted = Html.FromHtml(sb.ToString());
         // Once a value exists the button takes its other label, signalling that a rescan replaces
         // it.
         _btn_holder.Text = GetString(Resource.String.btn_set_default_text);
      }

      private void SetLocationText()
      {
         System.Text.StringBuilder sb = new System.Text.StringBuilder();
         double? longitude = null;
         double? latitude = null;
         double? altitude = null;
         double? accuracy = null;
         double? speed = null;
         string provider = null;
         // Nothing changes on screen unless both latitude and longitude are stored; the remaining
         // values may be null.
         GetFormScreenManager().FormScreenList[_index].GetLocationData(ref latitude, ref longitude, ref altitude, ref accuracy, ref speed, ref provider);
         if (longitude != null && latitude != null)
         {
            sb.Append("<b><font color=#0F243E>");
            sb.Append(this.GetString(Resource.String.lat_info));
            // Each value goes through Utility.DecimalToString with 2 as its second argument before
            // being put into the markup.
            sb.Append(": " + Utility.DecimalToString(latitude, 2) + "<br>");
            sb.Append(this.GetString(Resource.String.long_info));
            sb.Append(": " + Utility.DecimalToString(longitude, 2) + "<br>");
            sb.Append(this.GetString(Resource.String.elev_info));
            sb.Append(": " + Utility.DecimalToString(altitude, 2) + " m <br>");
            sb.Append(this.GetString(Resource.String.acc_info));
            sb.Append(": " + Utility.DecimalToString(accuracy, 2) + " m <br>");
            sb.Append(this.GetString(Resource.String.speed_info));
            sb.Append(": " + Utility.DecimalToString(speed, 2) + " <br>");
            sb.Append(this.GetString(Resource.String.provider_info));
            sb.Append(": " + provider + "<br>");
            sb.Append("</font></b>");
            // GetGpsScreen never assigns this holder, so the result view is looked up here from
            // the page's own view.
            _text_view_holder = View.FindViewById<TextView>(Resource.Id.gps_resulttext_textview);
            _text_view_holder.TextFormatted = Html.FromHtml(sb.ToString());
            if (_text_view_holder.Visibility == ViewStates.Gone)
            {
               _text_view_holder.Visibility = ViewStates.Visible;
            }
            View.FindViewById<TextView>(Resource.Id.start_gps_button).Text = this.GetString(Resource.String.btn_set_location);
         }
      }

      private void LocationShowIntent()
      {
         Intent intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
         StartActivity(intent);
      }

      private void LocationInitManager()
      {
         // Rebuilt on every search start, so a provider enabled since the last attempt is found.
         _location_manager = (LocationManager)this.View.Context.GetSystemService(Android.Content.Context.LocationService);
         Criteria criteria = new Criteria() {Accuracy = Accuracy.Fine};
         IList<string> acceptable_locationProviders = _location_manager.GetProviders(criteria, true);

         // The first fine-accuracy provider among those currently enabled is used; with none, the
         // empty name makes the caller offer the location settings.
         if (acceptable_locationProviders.Any())
         {
            _location_provider = acceptable_locationProviders.First();
         }
         else
         {
            _location_provider = string.Empty;
         }
      }

      private void LocationStartSearch()
      {
         // Set before anything else, so a re-creation while the dialog is open reopens the search
         // in OnResume.
         _is_searching_location = true;
         LocationInitManager();
         if (string.IsNullOrEmpty(_location_provider))
         {
            // With no provider, an info dialog offers LocationShowIntent, which opens the system
            // location settings.
            DialogUtils.ShowInfoDialog(View.Context, "GPS Radio not detected. Tap to enable GPS radio or click back to cancel.", LocationShowIntent, true);
            return;
         }
         // The dialog receives the manager and index so it can store a fix on this screen, and
         // LocationStopSearch to call when it ends.
         DialogLocation dialog_location = new DialogLocation(
            View.Context, 
            GetFormScreenManager(), 
            _index, 
            _location_manager, 
            _location_provider,
            LocationStopSearch);
         dialog_location.ShowLocationDialog();
      }

      private void LocationStopSearch()
      {
         // Clears the flag so OnResume does not reopen the dialog, drops the manager reference and
         // redraws the stored location.
         _is_searching_location = false;
         if (_location_manager != null)
         {
            _location_manager = null;
         }
         SetLocationText();
      }

      private void LocactionDoMock()
      {
         double? latitude = System.Math.Round(Utility.NextDouble(127, 150), 4);
         double? longitude = System.Math.Round(Utility.NextDouble(-127, -150), 4);
         double? altitude = Utility.NextInt(1, 5);
         double? accuracy = System.Math.Round(Utility.NextDouble(100, 670), 2);
         double? speed = System.Math.Round(Utility.NextDouble(100, 670), 2);
         string provider = "gps";
         if (GetFormScreenManager().FormScreenList[_index].IsLocationDataSet(latitude, longitude, accuracy, altitude, speed, provider))
         {
            SetGPSText();
         }
      }

      private void SetDate()
      {
         int? year_data = null;
         int? month_data = null;
         int? day_data = null;
         GetFormScreenManager().FormScreenList[_index].GetDateData(ref year_data, ref month_data, ref day_data);

         // A missing part means no date is stored, and today's date is used instead.
         if (year_data == null || month_data == null || day_data == null)
         {
            year_data = DateTime.Now.Year;
            month_data = DateTime.Now.Month;
            day_data = DateTime.Now.Day;
         }

         // The date is written back even when it was defaulted, so an untouched date page stores
         // today's date.
         GetFormScreenManager().FormScreenList[_index].IsDateDataSet(year_data.Value, month_data.Value , day_data.Value);
         // DatePicker months start at 0 while the model keeps 1 to 12, so March (3) is passed as
         // 2; the listener writes later changes to the model.
         _date_picker_holder.Init(year_data.Value, month_data.Value - 1, day_data.Value, new OnDateChangedListener(GetFormScreenManager(), _index));
      }

      private void SetTime()
      {
         int? hour_data = null;
         int? min_data = null;
         int? sec_data = null;
         GetFormScreenManager().FormScreenList[_index].GetTimeData(ref hour_data, ref min_data, ref sec_data);

         // A missing part means no time is stored, and the current time is used.
         if (hour_data == null || min_data == null || sec_data == null)
         {
            hour_data = DateTime.Now.Hour;
            min_data = DateTime.Now.Minute;
            sec_data = DateTime.Now.Second;
         }

         _time_picker_holder.CurrentHour = hour_data == null ? null : new Java.Lang.Integer(hour_data.Value);
         _time_picker_holder.CurrentMinute = min_data == null ? null : new Java.Lang.Integer(min_data.Value);
         // Written back even when defaulted; the seconds are stored although the picker shows only
         // hours and minutes.
         GetFormScreenManager().FormScreenList[_index].IsTimeDataSet(hour_data.Value, min_data.Value, sec_data.Value);
         // The listener receives the manager and index so later picker changes go straight to the
         // model.
         _time_picker_holder.SetOnTimeChangedListener(new OnTimeChangedListener(GetFormScreenManager(), _index));
      }

      private void SaveForm(bool is_exit)
      {
         if (!Utility.AsyncMgr.IsManagerBusy)
         {
            StartDialog(GetString(Resource.String.btn_wait_button_save_pop_text));
            // The exit choice is kept in a field and saved in the bundle, because the save result
            // arrives later in HandleSaveAsyncEvent, possibly after re-creation.
            _is_save_exit = is_exit;
            // The instance name typed on the end page is sent with the save request.
            Utility.AsyncMgr.SaveForm(_my_caller_id, _edit_text.Text);
         }
         else
         {
            DialogUtils.ShowInfoDialog(View.Context, GetString(Resource.String.info_busy_text), null, true);
         }
      }

      private void FinishFormSave(bool is_exit)
      {
         Android.Content.Intent intent = null;
         try
         {
            // Continue starts a fresh FormPagerActivity after saving.
            if (!is_exit)
            {
               intent = new Android.Content.Intent(View.Context, typeof(FormPagerActivity));
               StartActivity(intent);
            }
            else 
            {
               // Exit from a new form (IsReadOnly null) returns to the form definition list; exit
               // from an editable existing form (false) runs the finish callback.
               if (is_exit && GetFormScreenManager().IsReadOnly == null)
               {
                     intent = new Android.Content.Intent(View.Context, typeof(FormDefListActivity));
                  StartActivity(intent);
               }
               else if (is_exit && GetFormScreenManager().IsReadOnly == false)
               {
                  if (_finished_callback != null)
                  {
                     _finished_callback();
                  }
               }
            }
         }
         catch (System.Exception e)
         {
            Utility.Log("FinishFormSave: " + e.ToString());
         }
      }

      private void SaveErrorCallback()
      {
         // Leaving after a failed save returns to the form definition list.
         Android.Content.Intent intent = new Android.Content.Intent(View.Context, typeof(FormDefListActivity));
         StartActivity(intent);
      }

      private bool IsChecked(long index, long[] checked_indices)
      {
         // -1 (an invalid position) and a null or empty array all count as not checked; otherwise
         // the array is scanned for an equal value.
         if (index == -1 || checked_indices == null || checked_indices.Length < 1)
         {
            return false;
         }

         for (int i = 0; i < checked_indices.Length; i++)
         {
            if (checked_indices[i].Equals(index))
            {
               return true;
            }
         }
         return false;
      }

      private bool IsChecked(int index, List<int> checked_indices)
      {
         if (index == -1 || checked_indices == null || checked_indices.Count < 1)
         {
            return false;
         }

         for (int i = 0; i < checked_indices.Count; i++)
         {
            if (checked_indices[i].Equals(index))
            {
               return true;
            }
         }
         return false;
      }

      private void UnCheckAll()
      {
         if (_list_view == null)
         {
            return;
         }

         for (int i = 0; i < _list_view.ChildCount; i++)
         {
            _list_view.SetItemChecked(i, false);
         }
      }

      private void OnWidgetValueChanged(string screen_id)
      {
         if (string.IsNullOrEmpty(screen_id))
         {
            return;
         }
         
         // The manager returns the indices of screens whose options depend on the changed screen;
         // an empty list ends the update here.
         List<int> indices = GetFormScreenManager().DoCascadeValueChange(_index, screen_id);
         if (indices.Count < 1)
         {
            return;
         }

         FormPagerFragment fragment = null;
         foreach (int index in indices)
         {
            try
            {
               // FragmentRef holds only pages the adapter has created, so a null entry is skipped.
               fragment = _form_pager_adapter.FragmentRef[index];

               if (fragment == null)
               {
                  continue;
               }
               // Errors are caught per page and logged, so one bad index does not stop the
               // remaining pages from refreshing.
               fragment.UpdateListOptions();
            }
            catch (System.Exception e)
            {
               Utility.Log("OnWidgetValueChanged: " + e.ToString());
            }
         }
      }

      public void UpdateListOptions()
      {
         // Tells the adapter to reload its options, then drops the cached drawing and toggles
         // visibility to force the list to redraw.
         if (_list_view != null)
         {
            ((BaseAdapter)_list_view.Adapter).NotifyDataSetChanged();
            _list_view.DestroyDrawingCache();
            _list_view.Visibility = ViewStates.Invisible;
            _list_view.Visibility = ViewStates.Visible;
         }
      }

      private FormScreenManager GetFormScreenManager()
      {
         // Sub-form pages read the manager nested in the parent repeat screen of the top-level
         // form; all other pages use the top-level manager.
         if(_parent_index > -1)
         {
            return TALVAVAN.Managers.DBManager.FormManagerScreen.FormScreenList[_parent_index].FormManagerScreen;
         }
         return TALVAVAN.Managers.DBManager.FormManagerScreen;
      }

      #region DIALOG RESOURCES
      private void StartDialog(string status_text)
      {
         // Each call creates a new dialog helper and records the status text that OnResume and
         // OnSaveInstanceState use to restore the dialog.
         _dialog_util = new DialogUtils();
         _status_text = status_text;
         _dialog_util.ShowLoadingDialog(this.View.Context, status_text);
      }

      private void DismissDialog()
      {
         if(_dialog_util != null)
         {
            _dialog_util.DismissDialog();
         }
      }

      private void OnManagerEvent(object sender, AsyncMgrEventArgs event_args)
      {
         // Every page subscribes to the same manager event, so events for other caller ids are
         // ignored here.
         if(!event_args.CallerID.Equals(_my_caller_id))
         {
            return;
         }

         DismissDialog();

         switch(GetFormScreenManager().FormScreenList[_index].WidgetType)
         {
            case "formEnd":
               // End pages tell a sub-form save from a main form save by event code; repeat pages
               // react only to repeat-creation events.
               if(event_args.EventCode == Utility.AsyncSaveRepeat)
               {
                  HandleSaveRepeatAsyncEvent(event_args);
               }
               else
               {
                  HandleSaveAsyncEvent(event_args);
               }
               break;
            case "repeat":
               if (event_args.EventCode == Utility.AsyncCreateRepeat)
               {
                  HandleCreateRepeatAsyncEvent(event_args);
               }
               break;
            default:
               break;
         }
      }

      private void HandleSaveAsyncEvent(AsyncMgrEventArgs event_args)
      {
         // Success finishes by the stored exit choice; failure and error each ask, with a
         // different message, whether to leave, and SaveErrorCallback is the dialog's second
         // callback.
         if(event_args.EventType.Equals(ASYNC_MGR_EVENT_TYPE.SUCCESS))
         {
            FinishFormSave(_is_save_exit);
         }
         else if (event_args.EventType.Equals(ASYNC_MGR_EVENT_TYPE.FAILURE))
         {
            DialogUtils.ShowChoiceDialog(this.View.Context, string.Empty, GetString(Resource.String.dialog_form_not_saved_exit), GetString(Resource.String.options_yes_text), GetString(Resource.String.options_no_text), null, SaveErrorCallback);
         }
         else if (event_args.EventType.Equals(ASYNC_MGR_EVENT_TYPE.ERROR))
         {
            DialogUtils.ShowChoiceDialog(this.View.Context, string.Empty, GetString(Resource.String.dialog_form_not_saved_error), GetString(Resource.String.options_yes_text), GetString(Resource.String.options_no_text), null, SaveErrorCallback);
         }
      }

      private void HandleCreateRepeatAsyncEvent(AsyncMgrEventArgs event_args)
      {
         try
         {
            if (event_args.EventType.Equals(ASYNC_MGR_EVENT_TYPE.SUCCESS))
            {
               Android.Content.Intent intent = new Android.Content.Intent(View.Context, typeof(FormPagerActivity));
               // The new pager receives this screen's index as its parent index, so its pages read
               // from the nested manager of this repeat screen.
               intent.PutExtra("parent_screen_index", _index);
               StartActivity(intent);
            }
            else if (event_args.EventType.Equals(ASYNC_MGR_EVENT_TYPE.FAILURE))
            {
               DialogUtils.ShowErrorDialog(this.View.Context, GetString(Resource.String.fail_start_repeat), null, false);
            }
         }
         catch (System.Exception e)
         {
            Utility.Log("HandleCreateRepeatAsyncEvent:" + e.ToString());
         }
      }

      private void HandleSaveRepeatAsyncEvent(AsyncMgrEventArgs event_args)
      {
         try
         {
            if (event_args.EventType.Equals(ASYNC_MGR_EVENT_TYPE.SUCCESS))
            {
               // A successful sub-form save runs the finish callback; a failure shows an error
               // dialog, and any exception is logged.
               if (_finished_callback != null)
               {
                  _finished_callback();
               }
            }
            else if (event_args.EventType.Equals(ASYNC_MGR_EVENT_TYPE.FAILURE))
            {
               DialogUtils.ShowErrorDialog(this.View.Context, GetString(Resource.String.fail_start_repeat), null, false);
            }
         }
         catch (System.Exception e)
         {
            Utility.Log("HandleSaveRepeatAsyncEvent:" + e.ToString());
         }
      }

      #endregion
   }
}
