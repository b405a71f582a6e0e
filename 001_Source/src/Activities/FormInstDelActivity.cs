/*
 * Lets the user check several form instances from DBManager.FormInstListShadow and delete them in
 * one background request. Row 0 works as a select-all toggle over the other rows. The delete
 * button confirms first. DeleteFormInst then maps the checked row ids to shadow entries and queues
 * them on Utility.AsyncMgr under MY_ACTIVITY_ID. The screen listens only between OnResume and
 * OnPause. When its event arrives, it rebuilds the list from the shadow, clears every check, and
 * shows the outcome or the empty message.
 */
using System;
using System.Collections.Generic;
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

namespace TALVAVAN.Activities
{
    [Activity(Label = "My Activity")]

    public class FormInstDelActivity : BaseActivity
    {
        /// <summary>
        /// The list runs in multiple-choice mode. Checked item ids are treated as row positions and
        /// as indexes into FormInstListShadow.
        /// </summary>
        private ListView _list_form_details;
        private FormInstDelAdapter _form_list_adapter;
        /// <summary>
        /// Caller tag matched by AmIBusy and OnAsyncManagerEvent, so only this screen's deletes are
        /// handled here.
        /// </summary>
        public const string MY_ACTIVITY_ID = "FormInstDelActivity";
        private TextView _txt_empty_message;
        //------------------------------------------------------
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            this.SetContentView(Resource.Layout.activity_form_def_list);
            this.FindViewById<TextView>(Resource.Id.text_title).Text = this.GetString(Resource.String.button_delete_instances);

            this.FindViewById<LinearLayout>(Resource.Id.listitem_form_and_btns_layout).Visibility = ViewStates.Visible;

            this.FindViewById<ImageView>(Resource.Id.img_back).Click += this.OnBtnBackClicked;

            View btn_delete = this.FindViewById<ImageView>(Resource.Id.img_delete_selected);
            btn_delete.Visibility = ViewStates.Visible;
            btn_delete.Click += this.OnBtnDeleteClicked;

            this._list_form_details =
                (ListView)this.FindViewById(Resource.Id.formlist_listview_formdetails);

            this._list_form_details.Visibility = ViewStates.Visible;
            this._list_form_details.ChoiceMode = ChoiceMode.Multiple;

            // The adapter reads the shared shadow list and is replaced after each delete.
            this._form_list_adapter = new FormInstDelAdapter(this, this._list_form_details, DBManager.FormInstListShadow);
            this._list_form_details.Adapter = this._form_list_adapter;

            this._list_form_details.ItemClick += this.OnMultiChoiceClicked;

            this._txt_empty_message = this.FindViewById<TextView>(Resource.Id.textview_del_list_empty_message);
            this._txt_empty_message.Text = this.GetString(Resource.String.act_form_ins_list_empty);

        }
        //---------------------------------------------------------------------------
        protected override void OnResume()
        {
            base.OnResume();
            // Remove-then-add keeps one handler attached however often the screen resumes.
            Utility.AsyncMgr.OnManagerEvent -= this.OnAsyncManagerEvent;
            Utility.AsyncMgr.OnManagerEvent += this.OnAsyncManagerEvent;

            // A delete still running from before the pause gets its busy dialog back.
            if (Utility.AsyncMgr.AmIBusy(FormInstDelActivity.MY_ACTIVITY_ID))
            {
                this.StartBusyDialog(this.GetString(Resource.String.progress_msg_deleting));
            }
        }
        //---------------------------------------------------------------------------
        protected override void OnPause()
        {
            base.OnPause();

            this.StopBusyDialog();
            // No manager events reach this screen until the next OnResume.
            Utility.AsyncMgr.OnManagerEvent -= this.OnAsyncManagerEvent;
        }
        //-------------------------------------------------------------------
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            this.GoToInst();
        }
        //--------------------------------------------------------------------
        private void ShowEmptyFormMessage()
        {
            if (this._list_form_details != null)
            {
                // Invisible keeps the list's space in the layout while the message is shown.
                this._list_form_details.Visibility = ViewStates.Invisible;
            }

            if (this._txt_empty_message != null)
            {
                this._txt_empty_message.Visibility = ViewStates.Visible;
            }
        }
        //------------------------------------------------------------------
        private void OnMultiChoiceClicked(object sender, AdapterView.ItemClickEventArgs event_args)
        {
            // Clicking any row other than 0 while not every row is checked unchecks the row 0
            // toggle and stops. Example with 3 rows after select-all: unchecking row 1 leaves ids
            // {0,2}; 2 < 3, so row 0 is unchecked.
            if (event_args.Position != 0 && 
                _list_form_details.GetCheckItemIds().Length < _list_form_details.Adapter.Count)
            {
                this._list_form_details.SetItemChecked(0, false);
                return;
            }

            bool value = false;

            // Finds the clicked row's checked state after the click. For row 0 that state is
            // copied to every other row below.
            foreach(long checked_id in _list_form_details.GetCheckItemIds())
            {
                if(checked_id == event_args.Position)
                {
                    value = true;
                    break;
                }
            }

            // Starts at 1 so the toggle row keeps the state the click gave it.
            for (int id = 1; id < _list_form_details.Adapter.Count; id++)
            {
                _list_form_details.SetItemChecked(id, value);
            }
        }
        //--------------------------------------------------------------------
        private void UnCheckAll()
        {
            // Starts at 0 so the toggle row is cleared too.
            for (int id = 0; id < _list_form_details.Adapter.Count; id++)
            {
                _list_form_details.SetItemChecked(id, false);
            }
        }
        //------------------------------------------------------------------
        private void OnBtnDeleteClicked(object sender, System.EventArgs eventArgs)
        {
            // With nothing checked there is no dialog. A lone row 0 check passes here but queues
            // nothing in DeleteFormInst.
            if (this._list_form_details.GetCheckItemIds().Length < 1)
            {
                return;
            }

            // DeleteFormInst is the confirm callback, and the cancel callback is null.
            DialogUtils.ShowChoiceDialog(
                this, this.GetString(Resource.String.button_delete_instances), this.GetString(Resource.String.act_form_ins_del_msg),
                this.GetString(Resource.String.button_dialog_ok), this.GetString(Resource.String.button_dialog_cancel),
                this.DeleteFormInst, null);
        }
        //-----------------------------------------------------------------
        private void DeleteFormInst()
        {
            List<FormInstanceBuf> delete_forms = new List<FormInstanceBuf>();

            foreach (long id in _list_form_details.GetCheckItemIds())
            {
                // Id 0 is never queued; each other id is cast to int and used as a shadow-list
                // index.
                if (id > 0)
                {
                    delete_forms.Add(DBManager.FormInstListShadow[(int)id]);
                }
            }

            if (delete_forms.Count < 1)
            {
                return;
            }

            // If the manager is busy with any task, an info dialog is shown and the checks stay
            // for a retry.
            if (!Utility.AsyncMgr.IsManagerBusy)
            {
                this.StartBusyDialog(this.GetString(Resource.String.progress_msg_deleting));
                Utility.AsyncMgr.InstDelete(FormInstDelActivity.MY_ACTIVITY_ID, delete_forms);
            }
            else
            {
                DialogUtils.ShowInfoDialog(this, this.GetString(Resource.String.app_msg_async_busy), null, true);
            }
        }
        //-------------------------------------------------------------------
        private void OnBtnBackClicked(object sender, System.EventArgs eventArgs)
        {
            this.GoToInst();
        }
        //----------------------------------------------------------------
        private void OnAsyncManagerEvent(object sender, AsyncMgrEventArgs event_args)
        {
            if (!event_args.CallerID.Equals(FormInstDelActivity.MY_ACTIVITY_ID))
            {
                return;
            }

            this.StopBusyDialog();

            // Runs before the outcome is checked, so failures also get a fresh list and cleared
            // checks. This stops old positions from being reused.
            if (this._list_form_details != null)
            {
                this._form_list_adapter = new FormInstDelAdapter(this, this._list_form_details, DBManager.FormInstListShadow);
                this._list_form_details.Adapter = this._form_list_adapter;
                this.UnCheckAll();
            }

            try
            {
                if (event_args.EventType == ASYNC_MGR_EVENT_TYPE.SUCCESS)
                {
                    Utility.ToastShort(this.GetString(Resource.String.toast_msg_def_deleted));

                    // Null or under two entries leaves nothing deletable, since entry 0 is never
                    // queued, so the empty message replaces the list.
                    if (DBManager.FormInstListShadow == null ||
                        DBManager.FormInstListShadow != null &&
                        DBManager.FormInstListShadow.Count < 2)
                    {
                        this.ShowEmptyFormMessage();
                    }
                }
                else if (event_args.EventType == ASYNC_MGR_EVENT_TYPE.FAILURE)
                {
                    Utility.ToastShort(this.GetString(Resource.String.toast_msg_delete_failed));
                }
            }
            catch (Exception e)
            {
                Utility.Log("OnAsyncManagerEvent:" + e.ToString());
            }
        }
    }
}
