/*
 * Shows the screens of a form as pages of a FormViewPager. It works either on the top-level form,
 * DBManager.FormManagerScreen, or on the sub-form of one parent screen; GetFormScreenManager picks
 * which from _parent_screen_index. The nullable IsReadOnly flag decides where back and a finished
 * save lead: null leads to the forms screen, false to the instance list, and true to the instance
 * list without asking. A left swipe off a page with invalid input raises an error dialog. The
 * error state is kept across recreation through the instance-state bundle and shown again in
 * OnResume, and closing the dialog returns the pager to that page.
 */
using System;
using System.Linq;
using Android.App;
using Android.Support.V4.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Support.V4.View;
using TALVAVAN.Adapters;
using TALVAVAN.Utilities;
using TALVAVAN.Managers;
using TALVAVAN.ProtoBuffers;

namespace TALVAVAN.Activities
{
    [Activity(Label = "Form Screen Fragment Activity")]
    public class FormPagerActivity : BaseFragmentActivity
    {        
        FormViewPager _form_view_pager;
        /// <summary>
        /// Page whose invalid input triggered the error dialog, or -1 when no error is pending.
        /// </summary>
        int _screen_index = -1;
        /// <summary>
        /// -1 means the top-level form. Otherwise it is the index in the top-level FormScreenList
        /// of the screen whose sub-form is paged here.
        /// </summary>
        int _parent_screen_index = -1;
        /// <summary>
        /// True while an input-error dialog should be showing. It is saved with the instance state
        /// so the dialog can be shown again.
        /// </summary>
        bool _is_error_view = false;
        string _title_text = string.Empty;
        FormPagerAdapter _form_screen_adapter = null;

        public const string MY_ACTIVITY_ID = "FormPagerActivity";

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            
            // Must run first, because DoTitleText, GetFormScreenManager and the adapter check
            // below all depend on _parent_screen_index and _form_screen_adapter.
            SetSavedInstance(bundle);            
            SetContentView(Resource.Layout.MainActivity);

            View delButton = FindViewById<ImageView>(Resource.Id.form_list_del_button);
            // The shared header's delete button is not used on this screen.
            delButton.Visibility = ViewStates.Gone;

            View backButton = FindViewById<ImageView>(Resource.Id.form_list_back_button);
            backButton.Click += OnBtnBackClicked;

            DoTitleText();
            TextView txt_view_title = FindViewById<TextView>(Resource.Id.form_list_title);
            txt_view_title.Text = _title_text;
                                                    
            // Pager wiring is done only when the adapter has at least one page. Otherwise the
            // empty-form message is shown.
            if (_form_screen_adapter.Count > 0)
            {
                _form_view_pager = FindViewById<FormViewPager>(Resource.Id.player_pager);
                _form_view_pager.Adapter = _form_screen_adapter;
                _form_view_pager.AddOnPageChangeListener(new ViewPagerListener(_parent_screen_index, _form_view_pager));
                // Motion events drive input validation and keyboard hiding in OnPagerMotionEvent.
                _form_view_pager.OnMotionEvent += OnPagerMotionEvent;
            }
            else
            {
                // should never get here.
                View tv = FindViewById<TextView>(Resource.Id.empty_form_message);
                tv.Visibility = ViewStates.Visible;
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            Utility.AsyncMgr.OnManagerEvent -= new AsyncMgrEventHandler(OnAsyncManagerEvent);
            Utility.AsyncMgr.OnManagerEvent += new AsyncMgrEventHandler(OnAsyncManagerEvent);

            // Shows the pending input-error dialog again before the busy dialog is restored.
            DoErrorView();

            if (Utility.AsyncMgr.AmIBusy(MY_ACTIVITY_ID))
            {
                // Reattaches the busy dialog to a partial save this screen started that is still
                // running.
                StartBusyDialog(GetString(Resource.String.str_saving));
            }
        }

        protected override void OnPause()
        {
            base.OnPause();            
            StopBusyDialog();
            Utility.AsyncMgr.OnManagerEvent -= new AsyncMgrEventHandler(OnAsyncManagerEvent);
        }

        protected override void OnSaveInstanceState(Bundle out_state)
        {
            base.OnSaveInstanceState(out_state);
            // These three values are read back in SetSavedInstance when the activity is recreated.
            out_state.PutInt("parent_screen_index", _parent_screen_index);
            out_state.PutInt("screen_index", _screen_index);
            out_state.PutBoolean("is_error_view", _is_error_view);
        }

        public override void OnBackPressed()
        {
            // Hardware back and the header back button follow the same rules.
            if (_parent_screen_index < 0)
            {
                DoMainScreenBack();
            }
            else
            {
                DoSubScreenBack();
            }            
        }
        
        private void SetSavedInstance(Bundle in_state)
        {
            try
            {
                if (in_state != null)
                {
                    // saved state.
                    _parent_screen_index = in_state.GetInt("parent_screen_index");
                    _screen_index = in_state.GetInt("screen_index");
                    _is_error_view = in_state.GetBoolean("is_error_view");                 
                }
                else
                {
                    // On a fresh start only the parent index comes from the intent. The extra's
                    // default is -1, so the top-level form is used when it is missing.
                    // _screen_index and _is_error_view keep their defaults.
                    _parent_screen_index = Intent.GetIntExtra("parent_screen_index", -1);
                }                                     

                // get ready to fill view pager.
                _form_screen_adapter = new FormPagerAdapter(_parent_screen_index, SupportFragmentManager, ThisFinish);
            }
            catch (Exception e)
            {
                Utility.Log(e.ToString());
            }
        }

        private void OnBtnBackClicked(object sender, EventArgs eventArgs)
        {
            if (_parent_screen_index < 0)
            {
                DoMainScreenBack();
            }
            else
            {
                DoSubScreenBack();
            }            
        }

        private void DoMainScreenBack()
         {             
             // null is a form without an instance yet. When partial saving is allowed, the
             // three-choice dialog maps yes to SavePartialForm, no to GoToForms, and cancel to
             // staying on the screen. Otherwise a yes/no dialog leaves on yes.
             if (GetFormScreenManager().IsReadOnly == null)
             {
                 if (DBManager.FormManagerScreen.SaveFormPartial == true)
                 {
                     DialogUtils.Show3ChoiceDialog(
                     this,
                     string.Empty,
                     GetString(Resource.String.str_save_partial),
                     GetString(Resource.String.str_yes),
                     GetString(Resource.String.str_no),
                     GetString(Resource.String.str_cancel),
                     SavePartialForm,
                     GoToForms,
                     null);
                 }
                 else
                 {
                     DialogUtils.ShowChoiceDialog(
                     this,
                     string.Empty,
                     GetString(Resource.String.str_back),
                     GetString(Resource.String.str_yes),
                     GetString(Resource.String.str_no),
                     GoToForms,
                     null);
                 }
             }
             else if (GetFormScreenManager().IsReadOnly == true)
             {
                 // Read-only instances have nothing to save, so back goes straight to the instance
                 // list.
                 GoToInst();
             }
             else if (GetFormScreenManager().IsReadOnly == false)
             {
                 // false is an existing instance open for editing. The prompts are the same as
                 // above, but leaving goes to GoToInst.
                 if (DBManager.FormManagerScreen.SaveFormPartial == true)
                 {
                     DialogUtils.Show3ChoiceDialog(
                     this,
                     string.Empty,
                     GetString(Resource.String.str_save_partial),
                     GetString(Resource.String.str_yes),
                     GetString(Resource.String.str_no),
                     GetString(Resource.String.str_cancel),
                     SavePartialForm,
                     GoToInst,
                     null);
                 }
                 else
                 {
                     DialogUtils.ShowChoiceDialog(
                     this,
                     string.Empty,
                     GetString(Resource.String.str_back),
                     GetString(Resource.String.str_yes),
                     GetString(Resource.String.str_no),
                     GoToInst,
                     null);
                 }
             }
         }

         private void DoSubScreenBack()
         {             
             // An editable sub-form asks before closing. A read-only one closes at once. Either
             // way only this activity finishes.
             if (GetFormScreenManager().IsReadOnly == null || GetFormScreenManager().IsReadOnly == false)
             {
                 DialogUtils.ShowChoiceDialog(
                     this,
                     string.Empty,
                     GetString(Resource.String.str_back),
                     GetString(Resource.String.str_yes),
                     GetString(Resource.String.str_no),
                     () => { Finish(); },
                     null);

                 return;
             }

             Finish();
         }

        private void GoToInst()
        {
            Intent fList = null;

            // The instance list is shown only when it has entries. Otherwise the form definition
            // list opens.
            if (DBManager.FormInstList != null && DBManager.FormInstList.Count > 0)
            {
                fList = new Intent(this, typeof(FormInstListActivity));
            }
            else
            {
                fList = new Intent(this, typeof(FormDefListActivity));
            }

            StartActivity(fList);
        }

        private void SavePartialForm()
        {            
            // Only one async job runs at a time. The save result arrives through
            // OnAsyncManagerEvent.
            if (!Utility.AsyncMgr.IsManagerBusy)
            {
                StartBusyDialog(GetString(Resource.String.str_saving));
                Utility.AsyncMgr.SavePartialForm(MY_ACTIVITY_ID, GetFormScreenManager());               
            }
            else
            {
                DialogUtils.ShowInfoDialog(this, GetString(Resource.String.str_busy), null, true);
            }            
        }

        private void OnPagerMotionEvent(object sender, ViewPagerEventArgs event_args)
        {
            // Only a LEFT swipe checks the page at PagerItemIndex. The keyboard is hidden on every
            // motion event, valid or not.
            if (event_args.SwipeDirection == SWIPE_DIRECTION.LEFT && !GetFormScreenManager().FormScreenList[event_args.PagerItemIndex].IsValidInput())
            {
                ShowError(event_args.PagerItemIndex);                
            }
			
            HideKeyBoard(_form_view_pager.CurrentItem);
        }

        // ---------------------------------------------------------------------
        // Async Manager Event 
        // ---------------------------------------------------------------------
        private void OnAsyncManagerEvent(object sender, AsyncMgrEventArgs event_args)
        {
            if (!event_args.CallerID.Equals(MY_ACTIVITY_ID))
            {
                return;
            }

            StopBusyDialog();            

            try
            {                
                // The destination follows IsReadOnly. It stays null for a read-only form, so none
                // of the branches below navigates in that case.
                Action GoTo = null;
                if (GetFormScreenManager().IsReadOnly == null)
                {
                    GoTo = GoToForms;                    
                }
                else if (GetFormScreenManager().IsReadOnly == false)
                {
                    GoTo = GoToInst;
                }

                if (event_args.EventType == ASYNC_MGR_EVENT_TYPE.SUCCESS)
                {
                    if (GetFormScreenManager().IsReadOnly == null)
                    {
                        GoTo();
                    }
                    else if (GetFormScreenManager().IsReadOnly == false)
                    {
                        GoTo();
                    }
                }
                else if (event_args.EventType == ASYNC_MGR_EVENT_TYPE.FAILURE)
                {
                    // On failure, "yes" passes null and only closes the dialog, leaving the user
                    // on the form. "No" runs GoTo.
                    DialogUtils.ShowChoiceDialog(
                    this,
                    string.Empty,                    
                    GetString(Resource.String.str_save_conflict_msg),
                    GetString(Resource.String.str_yes),
                    GetString(Resource.String.str_no),
                    null,
                    GoTo);                    
                }
                else if (event_args.EventType == ASYNC_MGR_EVENT_TYPE.VOID)
                {
                    // The VOID event shows an error message, then runs GoTo once the dialog is
                    // dismissed.
                    DialogUtils.ShowInfoDialog(this, GetString(Resource.String.str_err_update), GoTo, false);
                }
            }
            catch (Exception e)
            {
                Utility.Log("OnAsyncManagerEvent:" + e.ToString());
            }
        }

        // ---------------------------------------------------------------------
        // EVENT MESSAGES 
        // ---------------------------------------------------------------------
        private void SetErrorView(int screen_index)
        {
            _is_error_view = true;
            _screen_index = screen_index;
        }

        /// <summary>
        /// Hands the recorded page back through the ref parameter and resets the stored page to -1,
        /// so the error is consumed only once.
        /// </summary>
        private void UnSetErrorView(ref int screen_index)
        {
            _is_error_view = false;
            screen_index = _screen_index;
            _screen_index = -1;
        }

        private void DoErrorView()
        {
            // Both the flag and a valid page are needed, since _screen_index stays -1 unless an
            // error was recorded.
            if (_is_error_view && _screen_index > -1)
            {
                ShowError(_screen_index);                
            }
        }

        private void ShowError(int page_index)
        {
            // The state is recorded before the dialog appears, so a recreation while the dialog is
            // open saves it and OnResume shows it again.
            SetErrorView(page_index);                       
            DialogUtils.ShowErrorDialog(this, GetString(Resource.String.str_dialog_input_error), ErrorClickCallback);
        }

        private void ErrorClickCallback()
        {
            int index = -1;
            UnSetErrorView(ref index);
            // The pager moves back to the faulty page only when the index is set and is not equal
            // to the page count.
            if (index > -1 && index != GetFormScreenManager().FormScreenList.Count)
            {
                _form_view_pager.CurrentItem = index;
            }
        }

        // ---------------------------------------------------------------------
         // TITLE 
         // ---------------------------------------------------------------------
         private void DoTitleText()
         {
             // The top-level form takes its title from FormManagerScreen. A sub-form uses its own
             // manager's FormName.
             if (_parent_screen_index == -1 && DBManager.FormManagerScreen != null && !string.IsNullOrEmpty(DBManager.FormManagerScreen.FormName))
             {
                 _title_text = DBManager.FormManagerScreen.FormName;
             }
             else if (_parent_screen_index > -1)
             {
                 _title_text = GetFormScreenManager().FormName;
             }

            int length = 0;

            // for small screen devices.
            if (GetScreenOrientation() == ScreenOrientation.Landscape || GetScreenOrientation() == ScreenOrientation.ReverseLandscape)
            {
                length = 30;
            }
            else 
            {
                length = 20;
            }

            // Example: a 25-character name in portrait keeps its first 20 characters plus "...",
            // giving 23 characters. In landscape the limit is 30, so the name is left whole.
            if (!string.IsNullOrEmpty(_title_text) && _title_text.Length > length)
            {	        
		        _title_text = _title_text.Substring(0, length);
		        _title_text += "...";
             }
         }

         // ---------------------------------------------------------------------
         //  SUB SCREEN MANAGMENT LOGIC 
         // ---------------------------------------------------------------------
         private void ThisFinish()
         {
             // A sub-form clears Utility.ActionChild and closes only itself. The top-level form
             // clears Utility.ActionParent and opens the list chosen by GoToInst.
             if (_parent_screen_index > -1)
             {                 
                 Utility.ActionChild = null;
                 Finish();
             }
             else
             {                 
                 Utility.ActionParent = null;                 
                 GoToInst();
             }
         }

         // ---------------------------------------------------------------------
         // EVENT MESSAGES  
         // ---------------------------------------------------------------------
         private void HideKeyBoard(int current_screen_index)
         {             
             InputMethodManager input_method = (InputMethodManager)GetSystemService(Context.InputMethodService);
             View current_focus_view = CurrentFocus;
             // When nothing has focus, a new View is created so the call still has a view to take
             // a window token from.
             if (current_focus_view == null)
             {			        
                    current_focus_view = new View(this);
             }

             input_method.HideSoftInputFromWindow(current_focus_view.WindowToken, HideSoftInputFlags.None);
         }
        
        private FormScreenManager GetFormScreenManager()
        {
            // A sub-form's manager sits on the parent screen entry of the top-level
            // FormScreenList.
            if (_parent_screen_index > -1)
            {
                return DBManager.FormManagerScreen.FormScreenList[_parent_screen_index].FormManagerScreen;
            }
            return DBManager.FormManagerScreen;
        }

        private ScreenOrientation GetScreenOrientation()
        {
            ScreenOrientation orientation;

            SurfaceOrientation rotation = WindowManager.DefaultDisplay.Rotation;
            DisplayMetrics display_metrics = new DisplayMetrics();

            WindowManager.DefaultDisplay.GetMetrics(display_metrics);
            // Detects whether the device's natural orientation is portrait. Example: a phone at
            // Rotation90 with width greater than height takes the first branch and gives
            // Landscape. A tablet at Rotation0 with width greater than height fails both tests and
            // gets Landscape from the second switch.
            if (((rotation == SurfaceOrientation.Rotation0 || rotation == SurfaceOrientation.Rotation180) &&
                    display_metrics.HeightPixels > display_metrics.WidthPixels) ||
                ((rotation == SurfaceOrientation.Rotation90 || rotation == SurfaceOrientation.Rotation270) &&
                    display_metrics.WidthPixels > display_metrics.HeightPixels))
            {
                switch (rotation)
                {
                    case SurfaceOrientation.Rotation0:
                        orientation = ScreenOrientation.Portrait;
                        break;
                    case SurfaceOrientation.Rotation90:
                        orientation = ScreenOrientation.Landscape;
                        break;
                    case SurfaceOrientation.Rotation180:
                        orientation = ScreenOrientation.ReversePortrait;
                        break;
                    case SurfaceOrientation.Rotation270:
                        orientation = ScreenOrientation.ReverseLandscape;
                        break;
                    default:
                        orientation = ScreenOrientation.Portrait;
                        break;
                }
            }
            else
            {
                // For devices whose natural orientation is landscape, each rotation maps to the
                // orientation a quarter turn away from the portrait-device mapping.
                switch (rotation)
                {
                    case SurfaceOrientation.Rotation0:
                        orientation = ScreenOrientation.Landscape;
                        break;
                    case SurfaceOrientation.Rotation90:
                        orientation = ScreenOrientation.Portrait;
                        break;
                    case SurfaceOrientation.Rotation180:
                        orientation = ScreenOrientation.ReverseLandscape;
                        break;
                    case SurfaceOrientation.Rotation270:
                        orientation = ScreenOrientation.ReversePortrait;
                        break;
                    default:
                        orientation = ScreenOrientation.Landscape;
                        break;
                }
            }

            return orientation;
        }
    }
}
