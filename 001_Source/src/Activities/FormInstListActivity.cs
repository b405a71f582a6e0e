/*
 * Lists the saved instances of the current form from DBManager.FormInstList and titles the screen
 * with the form's name. Tapping a row asks the shared async manager to load that instance, and the
 * manager's success event opens the form view. The screen subscribes to manager events in OnResume
 * and unsubscribes in OnPause, so events raised while it is paused are not handled here. On
 * resume, AmIBusy re-shows the busy dialog if a load this screen started is still running.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using Android.OS;
using TALVAVAN.Managers;
using TALVAVAN.Adapters;
using TALVAVAN.Utilities;
using TALVAVAN.ProtoBuffers;
using TALVAVAN.DBUtilities;

namespace TALVAVAN.Activities
{
    /// <summary>
    /// SingleTask keeps at most one instance of this activity in its task. OnResume rebuilds the
    /// list each time the screen returns.
    /// </summary>
    [Activity(Label = "FormInst Activity", LaunchMode = Android.Content.PM.LaunchMode.SingleTask)]
    public class FormInstListActivity : BaseActivity
    {
        TextView _txt_view_title;
        ListView _list_form_details;
        /// <summary>
        /// Stays empty when there is no form name, so the title shows blank.
        /// </summary>
        string _title_text = string.Empty;

        /// <summary>
        /// Caller ID handed to the async manager. OnAsyncManagerEvent ignores events that carry any
        /// other ID.
        /// </summary>
        public const string MY_ACTIVITY_ID = "FormInstListActivity";

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.FormList);
            // Must run before the title view is filled below, because it sets _title_text.
            DoTitleText();

            _txt_view_title = FindViewById<TextView>(Resource.Id.form_list_title);
            _txt_view_title.Text = _title_text;

            // The FormList layout is also used by FormInstOutActivity. This screen is the one that
            // turns the delete button on.
            View delButton = FindViewById<ImageView>(Resource.Id.form_list_del_button);
            delButton.Visibility = ViewStates.Visible;
            delButton.Click += OnBtnDeleteClicked;

            View backButton = FindViewById<ImageView>(Resource.Id.form_list_back_button);
            backButton.Click += OnBtnBackClicked;

            _list_form_details = (ListView)FindViewById(Resource.Id.form_list);
            _list_form_details.Visibility = ViewStates.Visible;
            _list_form_details.ItemClick += OnListItemClicked;
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Removing the handler before adding it keeps a single subscription if OnResume runs
            // again. A delegate built from the same method and target compares equal, so the
            // removal matches.
            Utility.AsyncMgr.OnManagerEvent -= new AsyncMgrEventHandler(OnAsyncManagerEvent);
            Utility.AsyncMgr.OnManagerEvent += new AsyncMgrEventHandler(OnAsyncManagerEvent);

            // Reattaches the busy dialog to a load that was started before the activity was paused
            // or recreated.
            if (Utility.AsyncMgr.AmIBusy(MY_ACTIVITY_ID))
            {
                StartBusyDialog(GetString(Resource.String.str_loading));
            }

            // The adapter is rebuilt on every resume so the rows reflect the current FormInstList.
            SetListView();
        }

        protected override void OnPause()
        {
            base.OnPause();
            StopBusyDialog();
            Utility.AsyncMgr.OnManagerEvent -= new AsyncMgrEventHandler(OnAsyncManagerEvent);
        }

        public override void OnBackPressed()
        {
			// After the base back handling, the forms screen is opened explicitly.
			base.OnBackPressed ();
			GoToForms ();
        }

        private void OnBtnDeleteClicked(object sender, EventArgs eventArgs)
        {
            // The check uses FormInstListShadow, not FormInstList. A null or empty shadow list
            // shows an info dialog instead of opening the delete screen.
            if (DBManager.FormInstListShadow == null || DBManager.FormInstListShadow.Count < 1)
            {
                DialogUtils.ShowInfoDialog(this, GetString(Resource.String.str_empty), null, true);
                return;
            }

            GoToDelInst();
        }

        private void OnBtnBackClicked(object sender, EventArgs eventArgs)
        {
            GoToForms();
        }

        private void OnListItemClicked(object sender, ListView.ItemClickEventArgs eventArgs)
        {
            // The row position indexes FormInstList directly, which is the same list SetListView
            // gave the adapter.
            FormInstanceBuf form_inst = DBManager.FormInstList[eventArgs.Position];

            // A completed instance of an encrypted form is not opened. An info dialog is shown
            // instead.
            if (DBManager.FormManagerScreen.IsEncryptedForm && form_inst.IsComplete == DBConstants.TRUE)
            {
                DialogUtils.ShowInfoDialog(this, GetString(Resource.String.str_view_complete), null, true);
                return;
            }

            ViewForm(form_inst.PrimaryKey, form_inst.FormName);
        }

        private void ViewForm(long form_pry_key, string form_name)
        {
            // Only one async job runs at a time. When the manager is busy, a message is shown and
            // nothing is queued.
            if (!Utility.AsyncMgr.IsManagerBusy)
            {
                StartBusyDialog(GetString(Resource.String.str_loading));
                // The outcome arrives through OnAsyncManagerEvent with this activity's ID.
                Utility.AsyncMgr.InitFormInst(MY_ACTIVITY_ID, form_pry_key, form_name);
            }
            else
            {
                DialogUtils.ShowInfoDialog(this, GetString(Resource.String.str_busy), null, true);
            }
        }

        private void DoTitleText()
        {
            if (DBManager.FormManagerScreen != null && !string.IsNullOrEmpty(DBManager.FormManagerScreen.FormName))
            {
                _title_text = DBManager.FormManagerScreen.FormName;
            }
        }

        private void SetListView()
        {
            // When the list is null, the previous adapter, or none, stays in place.
            if (DBManager.FormInstList != null)
            {
                _list_form_details.Adapter = new FormInstListAdapter(this, _list_form_details, DBManager.FormInstList);
            }
        }

        // ---------------------------------------------------------------------
        // Async Manager Event 
        // ---------------------------------------------------------------------

        private void OnAsyncManagerEvent(object sender, AsyncMgrEventArgs event_args)
        {
            // The async manager is shared by several screens, so events started by other screens
            // are dropped here.
            if (!event_args.CallerID.Equals(MY_ACTIVITY_ID))
            {
                return;
            }

            // The dialog is closed for every event type, including types neither branch below
            // handles.
            StopBusyDialog();

            try
            {
                if (event_args.EventType == ASYNC_MGR_EVENT_TYPE.SUCCESS)
                {
                    // database should have form instance now.
                    GotToFormView();
                }
                else if (event_args.EventType == ASYNC_MGR_EVENT_TYPE.FAILURE)
                {
                    // On failure only a toast appears and the list stays as it is.
                    Utility.ToastShort(GetString(Resource.String.str_def_form_not_found));
                }
            }
            catch (Exception e)
            {
                // Exceptions from navigation are logged and swallowed, so the activity keeps
                // running.
                Utility.Log("OnAsyncManagerEvent:" + e.ToString());
            }
        }
    }
}
