/*
 * Lets the user pick saved form instances from DBManager.FormInstListShadow in a multiple-choice
 * list and back them up to disk through the shared async manager. The "out_activity" intent extra
 * sets the mode. IS_BACKUP shows the backup button and title, and both back paths go to the backup
 * or the upload definition screen depending on that value. Row 0 works as a select-all row that
 * the click handler keeps in step with the other rows. After the user confirms, BackupForms
 * collects the checked rows and starts WriteToDisk, and OnAsyncManagerEvent reports the result as
 * a toast. A set of progress-dialog helpers rebuilds the adapter from the shadow list and shows
 * delete-complete or delete-cancel toasts.
 */
using System;
using System.Collections.Generic;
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

namespace TALVAVAN.Activities
{
    [Activity(Label = "My Activity")]
    public class FormInstOutActivity : BaseActivity
    {
        ListView _list_form_details;
        /// <summary>
        /// Replaced rather than refreshed whenever UpdateAdapter runs.
        /// </summary>
        FormInstDelAdapter _form_list_adapter = null;
        TextView _txt_empty_message;
        /// <summary>
        /// -1 when the extra is missing. In that case neither back handler navigates, and hardware
        /// back does only the base handling.
        /// </summary>
        int _intent_out = -1;

        public const string MY_ACTIVITY_ID = "FormInstOutActivity";
        /// <summary>
        /// Set by DoProgressDialog so that OnPause, StopProgressDialog and ClickCallback can
        /// dismiss the same dialog.
        /// </summary>
        private DialogUtils _dialog_utils = null;
   
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.FormList);

            View back_ground = FindViewById<LinearLayout>(Resource.Id.form_list_header_ll);
            back_ground.Visibility = ViewStates.Visible;

            TextView txt_view_title = FindViewById<TextView>(Resource.Id.form_list_title);

            // Compared against Utility.IS_BACKUP and Utility.IS_UPLOAD to choose the title, the
            // button and the back target.
            _intent_out = Intent.GetIntExtra("out_activity", -1);

            _txt_empty_message = FindViewById<TextView>(Resource.Id.form_list_empty);
            _txt_empty_message.Text = GetString(Resource.String.str_selection_error);

            if (_intent_out == Utility.IS_BACKUP)
            {
                txt_view_title.Text = GetString(Resource.String.str_menu_1_backup);
                
                View button = FindViewById<ImageView>(Resource.Id.form_list_backup_button);
                button.Visibility = ViewStates.Visible;
                button.Click += OnBtnBackupClicked;
            }

            View backButton = FindViewById<ImageView>(Resource.Id.form_list_back_button);
            backButton.Click += OnBtnBackClicked;

            _list_form_details = (ListView)FindViewById(Resource.Id.form_list);
            _list_form_details.Visibility = ViewStates.Visible;
            // Multiple choice lets OnMultiChoiceClicked and BackupForms read the checked rows
            // through GetCheckItemIds.
            _list_form_details.ChoiceMode = ChoiceMode.Multiple;

            _form_list_adapter = new FormInstDelAdapter(this, _list_form_details, DBManager.FormInstListShadow);
            _list_form_details.Adapter = _form_list_adapter;
            _list_form_details.ItemClick += OnMultiChoiceClicked;
        }

        protected override void OnResume()
        {
            base.OnResume();
            Utility.AsyncMgr.OnManagerEvent -= new AsyncMgrEventHandler(OnAsyncManagerEvent);
            Utility.AsyncMgr.OnManagerEvent += new AsyncMgrEventHandler(OnAsyncManagerEvent);

            // Reattaches the busy dialog if a backup started by this screen is still running.
            if (Utility.AsyncMgr.AmIBusy(MY_ACTIVITY_ID))
            {
                StartBusyDialog(GetString(Resource.String.str_backup));
            }
        }
        
        protected override void OnPause()
        {
            base.OnPause();

            // A progress dialog left open would outlive the paused screen, so it is dismissed
            // here.
            if (_dialog_utils != null)
            {
                _dialog_utils.DismissDialog();
            }

            StopBusyDialog();
            Utility.AsyncMgr.OnManagerEvent -= new AsyncMgrEventHandler(OnAsyncManagerEvent);
        }

        public override void OnBackPressed()
        {
			// The base back handling runs first, then the screen for the current mode is opened.
			base.OnBackPressed ();

            if (_intent_out == Utility.IS_BACKUP)
            {
                GoToBackUpDef();
            }
            else if (_intent_out == Utility.IS_UPLOAD)
            {
                GoToUploadDef();
            }
        }

        private void OnBtnBackClicked(object sender, EventArgs eventArgs)
        {
            if (_intent_out == Utility.IS_BACKUP)
            {
                GoToBackUpDef();
            }
            else if (_intent_out == Utility.IS_UPLOAD)
            {
                GoToUploadDef();
            }
        }

        /// <summary>
        /// Keeps row 0 in step as a select-all row. Example with rows 0 to 4: tapping row 0 so it
        /// becomes checked checks rows 1 to 4. Tapping row 2 then unchecks it, leaving 4 checked
        /// IDs, which is fewer than 5, so row 0 is unchecked and the handler returns. Checked item
        /// IDs are compared with positions, so the adapter's IDs must equal row positions.
        /// </summary>
        private void OnMultiChoiceClicked(object sender, ListView.ItemClickEventArgs event_args)
        {
	        if (event_args.Position != 0 && _list_form_details.GetCheckItemIds().Length < _list_form_details.Adapter.Count)
	        {
                _list_form_details.SetItemChecked(0, false);
		        return;
            }

            // Becomes true when the tapped position is among the checked IDs. Every row from 1 on
            // is then set to that state.
            bool flag_set = false;
            var items = _list_form_details.GetCheckItemIds();
            foreach (var i in items)
            {
		        if (i == event_args.Position)
		        {
			        flag_set = true;
                    break;
                        }
                            }

            for (int index = 1; index < _list_form_details.Adapter.Count; index++ )
            {
                _list_form_details.SetItemChecked(index, flag_set);
                }
            }

        /// <summary>
        /// Clears every row, row 0 included.
        /// </summary>
        private void UnCheckAll()
                        {
            for (int i = 0; i < _list_form_details.Adapter.Count; i++)
            {
                _list_form_details.SetItemChecked(i, false);
            }
        }

        private void OnBtnBackupClicked(object sender, EventArgs eventArgs)
        {
            // With nothing checked, the button does nothing and shows no message.
            if (_list_form_details.GetCheckItemIds().Length < 1)
            {
                return;
            }

            // "Yes" runs BackupForms. "No" passes null, so that choice only closes the dialog.
            DialogUtils.ShowChoiceDialog(
                this,
                GetString(Resource.String.str_menu_1_backup),
                GetString(Resource.String.str_backup_msg),
                GetString(Resource.String.str_yes),
                GetString(Resource.String.str_no),
                BackupForms,
                null);
        }

        private void ShowEmptyFormMessage()
        {            
            // Each view is null-checked so this can run whatever state the views are in.
            if (_list_form_details != null)
            {
                _list_form_details.Visibility = ViewStates.Invisible;
            }

            if (_txt_empty_message != null)
            {
                _txt_empty_message.Visibility = ViewStates.Visible;
            }
        }

        private void BackupForms()
        {
            List<FormInstanceBuf> form_insts = new List<FormInstanceBuf>();
            var checked_items = _list_form_details.GetCheckItemIds();

            // IDs are used as indexes into FormInstListShadow. ID 0 is the select-all row and is
            // skipped, so the shadow list's entry 0 is never backed up.
            foreach (var item in checked_items)
            {
                if (item > 0)
                {
                    form_insts.Add(DBManager.FormInstListShadow[(int)item]);
                }
            }

            // If only row 0 was checked, nothing is written and no message is shown.
            if (form_insts.Count < 1)
            {
                return;
            }

            // Only one async job runs at a time. When the manager is busy, the user gets a busy
            // message and the backup is not queued.
            if (!Utility.AsyncMgr.IsManagerBusy)
            {
                StartBusyDialog(GetString(Resource.String.str_backup));
                Utility.AsyncMgr.WriteToDisk(MY_ACTIVITY_ID, form_insts);
            }
            else
            {
                DialogUtils.ShowInfoDialog(this, GetString(Resource.String.str_busy), null, true);
            }
        }

        /// <summary>
        /// Reloads each selected instance in full by primary key and form name, then writes it to
        /// Utility.BackupDir under the form name with a "json" extension. Instances that fail to
        /// load are skipped.
        /// </summary>
        private void WritingToDisk(List<FormInstanceBuf> form_list)
        {
            FormInstanceBuf instance_set = null;

            foreach (FormInstanceBuf instance in form_list)
            {
                // get entire form from pry key.
                instance_set = DBManager.GetFormInst(instance.PrimaryKey, instance.FormName);
                if (instance_set != null)
                {
                    Utility.WriteToDisk(Utility.BackupDir, instance_set.FormName, instance_set.Instance, "json");
                }
            }
        }

        // ---------------------------------------------------------------------
        // Async Manager Event 
        // ---------------------------------------------------------------------
        private void OnAsyncManagerEvent(object sender, AsyncMgrEventArgs event_args)
        {
            // The async manager is shared by several screens, so only this screen's own events are
            // handled.
            if (!event_args.CallerID.Equals(MY_ACTIVITY_ID))
            {
                return;
            }

            StopBusyDialog();

            try
            {
                // Success and failure each produce only a toast. The list and its check marks are
                // left as they are.
                if (event_args.EventType == ASYNC_MGR_EVENT_TYPE.SUCCESS)
                {
                    Utility.ToastShort(GetString(Resource.String.str_write_success));
                }
                else if (event_args.EventType == ASYNC_MGR_EVENT_TYPE.FAILURE)
                {
                    Utility.ToastShort(GetString(Resource.String.str_save_file_err));
                }
            }
            catch (Exception e)
            {
                Utility.Log("OnAsyncManagerEvent:" + e.ToString());
            }
        }

        /// <summary>
        /// Passed to ShowProgressDialog as a callback. It rebuilds the list, then reports that the
        /// delete is complete.
        /// </summary>
        private void Complete()
        {
            UpdateAdapter();
            Utility.ToastShort(GetString(Resource.String.str_delete_complete));
        }

        /// <summary>
        /// Also a progress-dialog callback. It rebuilds the list, and only when a dialog exists
        /// does it dismiss that dialog and show the delete-cancel toast.
        /// </summary>
        private void ClickCallback()
        {
            UpdateAdapter();

            if (_dialog_utils != null)
            {
                _dialog_utils.DismissDialog();
                Utility.ToastShort(GetString(Resource.String.str_delete_cancel));
            }
        }

        private void UpdateAdapter()
        {
            // A null shadow list hides the list and shows the empty message. A non-null list, even
            // an empty one, gets a fresh adapter.
            if (DBManager.FormInstListShadow == null)
            {                
                ShowEmptyFormMessage();
            }
            else
            {
                _form_list_adapter = new FormInstDelAdapter(this, _list_form_details, DBManager.FormInstListShadow);
                _list_form_details.Adapter = _form_list_adapter;
            }
        }

        private void StopProgressDialog()
        {
            if (_dialog_utils != null)
            {
                _dialog_utils.DismissDialog();
            }
        }

        private void DoProgressDialog(int current_progress)
        {
            // A new DialogUtils is created on every call, and only the latest one is kept for
            // dismissal.
            _dialog_utils = new DialogUtils(this);

            // The progress value is inserted into the message, formatted by DecimalToString with 2
            // as its second argument.
            string msg = GetString(Resource.String.str_delete_progress, new Java.Lang.Object[] { Utility.DecimalToString((double)current_progress, 2) });
            _dialog_utils.ShowProgressDialog(
                msg, 
                current_progress, 
                ClickCallback, 
                Complete, 
                false);
        }
    }
}
