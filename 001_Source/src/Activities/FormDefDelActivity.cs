/*
 * Lets the user check several form definitions from DBManager.FormDefListShadow and delete them in
 * one background request. Row 0 works as a select-all toggle, and the other rows check one by one.
 * The delete button asks for confirmation first. DeleteForms then turns the checked row ids into
 * shadow-list entries and gives them to the shared Utility.AsyncMgr under this screen's caller id.
 * The screen listens for manager events only between OnResume and OnPause. When its own event
 * arrives, it rebuilds the list, clears every check, and reports the outcome.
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

    public class FormDefDelActivity : BaseActivity
    {
        /// <summary>
        /// The list runs in multiple-choice mode. Its checked item ids are compared with row
        /// positions and used as indexes into DBManager.FormDefListShadow, so the adapter's ids
        /// must equal positions.
        /// </summary>
        private ListView _list_form_details;
        private FormDefDelAdapter _form_info_adapter;
        /// <summary>
        /// Tag sent with every async request from this screen. AmIBusy and OnManagerEvent match on
        /// it, so the screen reacts only to its own deletes.
        /// </summary>
        private const string _my_caller_id = "FormDefDelActivity";
        private TextView _txt_empty_message;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            this.SetContentView(Resource.Layout.activity_form_def_list);
            this.FindViewById<TextView>(Resource.Id.text_title).Text = this.GetString(Resource.String.button_delete_form);

            this.FindViewById<LinearLayout>(Resource.Id.listitem_form_and_btns_layout).Visibility = ViewStates.Visible;


            this.FindViewById<ImageView>(Resource.Id.img_back).Click += this.OnBtnBackClicked;

            View btn_delete = this.FindViewById<ImageView>(Resource.Id.img_delete_selected);
            btn_delete.Visibility = ViewStates.Visible;
            btn_delete.Click += this.OnBtnDeleteClicked;

            this._txt_empty_message = this.FindViewById<TextView>(Resource.Id.textview_del_list_empty_message);
            this._txt_empty_message.Text = this.GetString(Resource.String.activity_form_list_message);
            

            this._list_form_details =
                (ListView)this.FindViewById(Resource.Id.formlist_listview_formdetails);

            this._list_form_details.Visibility = ViewStates.Visible;
            this._list_form_details.ChoiceMode = ChoiceMode.Multiple;

            // The adapter is built straight over the shared shadow list and is replaced, not
            // patched, after each delete.
            this._form_info_adapter = new FormDefDelAdapter(this, this._list_form_details, DBManager.FormDefListShadow);
            this._list_form_details.Adapter = this._form_info_adapter;

            this._list_form_details.ItemClick += this.OnMultiChoiceClicked;
        }
        //---------------------------------------------------------------------------
        protected override void OnResume()
        {
            base.OnResume();
            // Removing a handler that is not attached does nothing, so remove-then-add leaves
            // exactly one subscription however often OnResume runs.
            Utility.AsyncMgr.OnManagerEvent -= this.OnManagerEvent;
            Utility.AsyncMgr.OnManagerEvent += this.OnManagerEvent;

            // A delete started before the pause may still be running, so the busy dialog closed in
            // OnPause is shown again while it runs.
            if (Utility.AsyncMgr.AmIBusy(FormDefDelActivity._my_caller_id))
            {
                this.StartBusyDialog(this.GetString(Resource.String.progress_msg_deleting));
            }
        }
        //---------------------------------------------------------------------------
        protected override void OnPause()
        {
            base.OnPause();

            this.StopBusyDialog();
            // From here until the next OnResume, manager events do not reach this screen.
            Utility.AsyncMgr.OnManagerEvent -= this.OnManagerEvent;
        }
        //----------------------------------------------------------------------------
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            this.GoToForms();
        }
        //----------------------------------------------------------------------------
        private void OnMultiChoiceClicked(object sender, AdapterView.ItemClickEventArgs event_args)
        {
            // A click on any row but 0 normally just unchecks the row 0 toggle. Example with 4
            // rows, all checked: unchecking row 2 leaves ids {0,1,3}; 3 < 4, so row 0 is unchecked
            // and the method returns.
            if (event_args.Position != 0 &&
                _list_form_details.GetCheckItemIds().Length < _list_form_details.Adapter.Count)
            {
                this._list_form_details.SetItemChecked(0, false);
                return;
            }

            // Becomes the clicked row's checked state after the click. For row 0 it is the
            // toggle's new state, which is then copied to every other row.
            bool value = false;

            foreach(long checked_id in _list_form_details.GetCheckItemIds())
            {
                if(checked_id == event_args.Position)
                {
                    value = true;
                    break;
                }
            }

            // Starts at 1 so row 0 keeps the state the click just gave it.
            for (int id = 1; id < _list_form_details.Adapter.Count; id++)
            {
                _list_form_details.SetItemChecked(id, value);
            }
        }
        //----------------------------------------------------------------------------
        private void OnBtnDeleteClicked(object sender, EventArgs eventArgs)
        {
            // With nothing checked, no dialog is shown. A lone check on row 0 passes this test,
            // but DeleteForms then finds nothing to queue.
            if (this._list_form_details.GetCheckItemIds().Length < 1) 
            {
                return;
            }

            // DeleteForms is the confirm callback, and the cancel callback is null.
            DialogUtils.ShowChoiceDialog(
                this, this.GetString(Resource.String.button_delete_form), this.GetString(Resource.String.act_form_def_del_msg), 
                this.GetString(Resource.String.button_dialog_ok), this.GetString(Resource.String.button_dialog_cancel),
                this.DeleteForms, null);
        }
        
        
        //------------------------------------------------------------------------
        private void OnBtnBackClicked(object sender, System.EventArgs eventArgs)
        {
            this.GoToForms();
        }
        //-------------------------------------------------------------------------
        private void UnCheckAll()
        {

            // Starts at 0, unlike the select-all loop, so the row 0 toggle is cleared as well.
            for (int id = 0; id < _list_form_details.Adapter.Count; id++)
            {
                _list_form_details.SetItemChecked(id, false);
            }
        }
        //-------------------------------------------------------------------------
        private void DeleteForms()
        {
            List<FormDefinitionBuf> delete_forms = new List<FormDefinitionBuf>();

            // Id 0 is skipped, so the first shadow entry is never queued. Every other checked id
            // is cast to int and used as a shadow-list index.
            foreach (long id in _list_form_details.GetCheckItemIds())
            {
                if(id > 0)
                {
                    delete_forms.Add(DBManager.FormDefListShadow[(int)id]);
                }
            }

            // Only row 0 was checked, so there is nothing to delete and no request is made.
            if (delete_forms.Count < 1)
            {
                return;
            }

            // If the shared manager is busy with any task, nothing is queued and an info dialog is
            // shown. The checks stay as they were, so the user can retry.
            if (!Utility.AsyncMgr.IsManagerBusy) 
            {
                this.StartBusyDialog(this.GetString(Resource.String.progress_msg_deleting));
                Utility.AsyncMgr.DefDelete(FormDefDelActivity._my_caller_id, delete_forms);
            } 
            else 
            {
                DialogUtils.ShowInfoDialog(this, this.GetString(Resource.String.app_msg_async_busy), null, true);
            }
        }
        //----------------------------------------------------------------------------
        private void ShowEmptyFormMessage()
        {
            if (this._list_form_details != null)
            {
                // Invisible rather than Gone, so the list keeps its space in the layout.
                this._list_form_details.Visibility = ViewStates.Invisible;
            }

            if (this._txt_empty_message != null)
            {
                this._txt_empty_message.Visibility = ViewStates.Visible;
            }
        }
        //---------------------------------------------------------------------------
        private void OnManagerEvent(object sender, AsyncMgrEventArgs event_args)
        {
            // Events raised for other screens' requests are ignored.
            if (!event_args.CallerID.Equals(FormDefDelActivity._my_caller_id))
            {
                return;
            }

            // Runs on success and failure alike. The adapter is rebuilt from the current shadow
            // list and all checks are cleared, so old row positions cannot feed a second delete.
            if (this._list_form_details != null)
            {
                this._form_info_adapter = new FormDefDelAdapter(this, this._list_form_details, DBManager.FormDefListShadow);
                this._list_form_details.Adapter = this._form_info_adapter;
                this.UnCheckAll();
            }

            this.StopBusyDialog();

            if (event_args.EventType == ASYNC_MGR_EVENT_TYPE.SUCCESS)
            {
                Utility.ToastShort(this.GetString(Resource.String.toast_msg_def_deleted));

                // Means null or fewer than two entries. Only the first entry, which this screen
                // never deletes, may remain, so the empty message takes the list's place.
                if (DBManager.FormDefListShadow == null || 
                    DBManager.FormDefListShadow != null && 
                    DBManager.FormDefListShadow.Count < 2)
                {
                    this.ShowEmptyFormMessage();
                }
            }
            else if (event_args.EventType == ASYNC_MGR_EVENT_TYPE.FAILURE)
            {
                Utility.ToastShort(this.GetString(Resource.String.toast_msg_delete_failed));
            }
        }
    }
}
