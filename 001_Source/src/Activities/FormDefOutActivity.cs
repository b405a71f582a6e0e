/*
 * Lets the user pick a form definition for sharing or export, with the mode read from the
 * "out_activity" intent extra. The list comes from DBManager.FormDefList and is built once in
 * OnCreate. Tapping a row asks Utility.AsyncMgr, tagged with MY_ACTIVITY_ID, to load that form's
 * instances with DBConstants.TRUE. The screen listens only between OnResume and OnPause. On
 * success with a non-empty FormInstList, it opens FormInstOutActivity and forwards the same mode.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Widget;
using Android.OS;
using Android.Views;
using Android.Content.PM;

using TALVAVAN;
using TALVAVAN.Adapters;
using TALVAVAN.ProtoBuffers;
using TALVAVAN.Utilities;
using TALVAVAN.Managers;
using TALVAVAN.DBUtilities;

namespace TALVAVAN.Activities
{
    [Activity(Label = "My Activity")]

    public class FormDefOutActivity : BaseActivity
    {
        private TextView _txt_view_title;
        private FormOutAdapter _form_details_adapter;
        private ListView _list_form_details;
        public const string MY_ACTIVITY_ID = "FormDefOutActivity";
        /// <summary>
        /// Mode from the launching intent, -1 when absent. It sets the title and is passed on
        /// unchanged to FormInstOutActivity.
        /// </summary>
        private int _intent_out = -1;
        //-----------------------------------------------------------------------------
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            this.SetContentView(Resource.Layout.activity_form_def_list);

            this._txt_view_title = this.FindViewById<TextView>(Resource.Id.text_title);

            this._intent_out = this.Intent.GetIntExtra("out_activity", -1);

            // Only IS_UPLOAD and IS_BACKUP change the title; any other value keeps the layout's
            // default title.
            if (this._intent_out == Utility.IS_UPLOAD)
            {
                this._txt_view_title.Text = this.GetString(Resource.String.out_activity_title_share);
            }
            else if (this._intent_out == Utility.IS_BACKUP)
            {
                this._txt_view_title.Text = this.GetString(Resource.String.out_activity_title_export);
            }

            this._list_form_details = (ListView)FindViewById(Resource.Id.formlist_listview_formdetails);
            this._list_form_details.ItemClick += this.OnListItemClicked;
            
            this.FindViewById<ImageView>(Resource.Id.img_back).Click += this.OnBtnBackClicked;

            //-------------------------------------------------------------
            this.DoViewUpdate();
        }
        //-----------------------------------------------------------------
        protected override void OnPause()
        {
            base.OnPause();

            this.StopBusyDialog();
            Utility.AsyncMgr.OnManagerEvent -= this.OnAsyncManagerEvent;
        }
        //-----------------------------------------------------------------------------
        protected override void OnResume() 
        {
            base.OnResume();
            // Removing first keeps a single subscription across repeated resumes.
            Utility.AsyncMgr.OnManagerEvent -= this.OnAsyncManagerEvent;
            Utility.AsyncMgr.OnManagerEvent += this.OnAsyncManagerEvent;

            // Re-shows the busy dialog closed in OnPause if this screen's load is still running.
            if (Utility.AsyncMgr.AmIBusy(MY_ACTIVITY_ID))
            {
                this.StartBusyDialog(this.GetString(Resource.String.progress_msg_loading));
            }
        }
        //----------------------------------------------------------------------------
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            this.GoToHome();
        }
        //----------------------------------------------------------------------------
        private void OnListItemClicked(object sender, AdapterView.ItemClickEventArgs eventArgs)
        {
            // Every row, including row 0, is treated as a form.
            GetInstance(_form_details_adapter[eventArgs.Position].FormID);
        }

        private void GetInstance(string form_id)
        {
            // A busy manager gets an info dialog instead of a new request.
            if (!Utility.AsyncMgr.IsManagerBusy)
            {
                this.StartBusyDialog(this.GetString(Resource.String.progress_msg_loading));
                Utility.AsyncMgr.SetInstance(FormDefOutActivity.MY_ACTIVITY_ID, form_id, DBConstants.TRUE);
            }
            else
            {
                DialogUtils.ShowInfoDialog(this, this.GetString(Resource.String.app_msg_async_busy), null, true);
            }
        }
        //----------------------------------------------------------------------------
        private void OnBtnBackClicked(object sender, System.EventArgs eventArgs)
        {
            this.GoToHome();
        }
        //----------------------------------------------------------------------------
        private void DoViewUpdate()
        {
            // With no definitions the method returns and leaves the list as the layout set it.
            if (DBManager.FormDefList == null || DBManager.FormDefList.Count() < 1)
            {
                return;
            }

            this._list_form_details.Visibility = ViewStates.Visible;
            // This is called only from OnCreate, so the list is not refreshed when the screen
            // resumes.
            this._form_details_adapter = new FormOutAdapter(this, this._list_form_details, DBManager.FormDefList);
            this._list_form_details.Adapter = this._form_details_adapter;
        }
        //------------------------------------------------------------------------
        private void OnAsyncManagerEvent(object sender, AsyncMgrEventArgs event_args)
        {
            if (!event_args.CallerID.Equals(FormDefOutActivity.MY_ACTIVITY_ID))
            {
                return;
            }

            this.StopBusyDialog();

            try 
            {
                if (event_args.EventType == ASYNC_MGR_EVENT_TYPE.SUCCESS) 
                {
                    // Success with no instances shows a toast and stays on this screen.
                    if (DBManager.FormInstList == null || DBManager.FormInstList.Count() < 1) 
                    {
                        Utility.ToastShort(this.GetString(Resource.String.activity_form_inst_list_instmsg));
                        return;
                    }

                    Intent intent = new Intent(this, typeof(FormInstOutActivity));
                    // Forwards the share or export mode so the next screen acts the same way.
                    intent.PutExtra("out_activity", this._intent_out);
                    this.StartActivity(intent);
                } 
                else if (event_args.EventType == ASYNC_MGR_EVENT_TYPE.FAILURE) 
                {
                    Utility.ToastShort(this.GetString(Resource.String.app_msg_async_failure));
                }
            }
            catch (Exception e) 
            {
                Utility.Log("OnAsyncManagerEvent:" + e.ToString());
            }
        }
    }
}
