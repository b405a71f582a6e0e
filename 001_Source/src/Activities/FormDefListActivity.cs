/*
 * Shows the form definitions in DBManager.FormDefListShadow and starts the background tasks that
 * act on them. Row 0 opens a file picker whose JSON result is loaded through Utility.AsyncMgr. A
 * tap on any other row opens that form for filling. A long press on other rows offers fill or load
 * instances with a completeness flag. Every request carries MY_ACTIVITY_ID. OnAsyncManagerEvent,
 * subscribed from OnCreate until OnDestroy, routes replies by EventCode to the load, definition or
 * instance handler. _selected_menu_item picks the busy-dialog text and survives recreation through
 * saved state.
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
    /// <summary>
    /// SingleTask keeps one instance of this activity in its task, so a later launch brings the
    /// existing one forward instead of stacking a new one.
    /// </summary>
    [Activity(Label = "FormList Activity", LaunchMode=LaunchMode.SingleTask)]

    public class FormDefListActivity : BaseActivity
    {
        private Button _btn_get_forms;
        private TextView _txt_empty_message;
        private TextView _txt_view_title;
        private FormDefListAdapter _form_details_adapter;
        private ListView _list_form_details;
        public const string MY_ACTIVITY_ID = "FormDefListActivity";
        /// <summary>
        /// Id of the last chosen action, used by DoDialog. -1 means none, which gives an empty busy
        /// message.
        /// </summary>
        private int _selected_menu_item = -1;
        //--------------------------------------------------------------------
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            
            this.SetContentView(Resource.Layout.activity_form_def_list);

            // Restores _selected_menu_item before OnResume can call DoDialog with it.
            this.DoSavedInstance(bundle);
            
            this._txt_view_title = this.FindViewById<TextView>(Resource.Id.text_title);
            this._txt_view_title.Text = this.GetString(Resource.String.button_new_forms);

            View btn_delete = this.FindViewById<ImageView>(Resource.Id.img_delete);
            btn_delete.Visibility = ViewStates.Visible;
            btn_delete.Click += this.OnBtnDeleteClicked;

            this.FindViewById<ImageView>(Resource.Id.img_back).Click += this.OnBtnBackClicked;

            this._btn_get_forms = this.FindViewById<Button>(Resource.Id.btn_form_get);
            this._txt_empty_message = this.FindViewById<TextView>(Resource.Id.textview_form_list_empty_message);

            this._btn_get_forms.Click += this.OnBtnGetFormsClicked;

            this._list_form_details =
                (ListView)this.FindViewById(Resource.Id.formlist_listview_formdetails);

            // Long presses on the list go through OnCreateContextMenu and then
            // OnContextItemSelected.
            this.RegisterForContextMenu(this._list_form_details);
            this._list_form_details.ItemClick += this.OnListItemClicked;

            // Subscribed once here and removed only in OnDestroy, so this screen still gets its
            // events while paused. Remove-then-add avoids a duplicate handler.
            Utility.AsyncMgr.OnManagerEvent -= this.OnAsyncManagerEvent;
            Utility.AsyncMgr.OnManagerEvent += this.OnAsyncManagerEvent;
        }
        //---------------------------------------------------------------------------
        protected override void OnSaveInstanceState(Bundle out_state)
        {
            base.OnSaveInstanceState(out_state);
            // Saved under the same "menu_item" key that DoSavedInstance reads.
            out_state.PutInt("menu_item", this._selected_menu_item);
        }
        //---------------------------------------------------------------------------
        private void DoSavedInstance(Bundle in_state)
        {
            if (in_state != null)
            {
                // Falls back to -1 when the key is missing.
                this._selected_menu_item = in_state.GetInt("menu_item", -1);
            }
        }
        //---------------------------------------------------------------------------
        protected override void OnResume() 
        {
            base.OnResume();

            // A request from this screen is still running, so only the busy dialog is restored.
            if (Utility.AsyncMgr.AmIBusy(FormDefListActivity.MY_ACTIVITY_ID))
            {
                this.DoDialog();
            }
            else
            {
                //the running task rewrites the list: its event updates the view
                this.DoViewUpdate();
            }
            this.SetVisibility(true);
        }
        //---------------------------------------------------------------------------
        protected override void OnPause()
        {
            base.OnPause();
            this.SetVisibility(false);
            // Closes the dialog but stays subscribed. A result that arrives while paused is still
            // handled, and OnResume re-shows the dialog only if the task is still busy.
            this.StopBusyDialog();
        }
        //---------------------------------------------------------------------------
        protected override void OnDestroy()
        {
            base.OnDestroy();
            Utility.AsyncMgr.OnManagerEvent -= this.OnAsyncManagerEvent; //unbind: the handler bound in OnCreate
        }
         
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            this.GoToHome();
        }
        //------------------------------------------------------------------------
        private void ShowEmptyFormMessage()
        {
            if (this._list_form_details != null)
            {
                this._list_form_details.Visibility = ViewStates.Invisible;
            }

            if (this._btn_get_forms != null && this._txt_empty_message != null)
            {
                // A single chained assignment makes both the message and the get-forms button
                // visible, offering a way to load a first form.
                this._txt_empty_message.Visibility = this._btn_get_forms.Visibility = ViewStates.Visible;
            }
        }
        //------------------------------------------------------------------------
        private void HideEmptyFormMessage()
        {
            if (this._list_form_details != null)
            {
                this._list_form_details.Visibility = ViewStates.Visible;
            }

            if (this._btn_get_forms != null && this._txt_empty_message != null)
            {
                // Gone removes both views from the layout while the list is shown.
                this._txt_empty_message.Visibility = this._btn_get_forms.Visibility = ViewStates.Gone;
            }
        }
        //---------------------------------------------------------------
        private void DoViewUpdate()
        {
            // The list is shown only with more than one entry; null or a single entry counts as
            // empty. This matches the delete screen, which treats under two entries as empty.
            if (DBManager.FormDefListShadow != null && 
                DBManager.FormDefListShadow.Count > 1)
            {
                this.HideEmptyFormMessage();
            
                if (this._form_details_adapter == null)
                {
                    this._list_form_details.Visibility = ViewStates.Visible;
                    // Both branches build a fresh adapter over the current shadow list, so each
                    // update reflects whatever the last task wrote there.
                    this._form_details_adapter =
                        new FormDefListAdapter(this, this._list_form_details, DBManager.FormDefListShadow);
                    this._list_form_details.Adapter = this._form_details_adapter;
                }
                else
                {
                    this._form_details_adapter =
                        new FormDefListAdapter(this, this._list_form_details, DBManager.FormDefListShadow);
                    this._list_form_details.Adapter = this._form_details_adapter;
                }
            }
            else
            {
                this.ShowEmptyFormMessage();
            }

            
        }
        //----------------------------------------------------------------------------
        private void OnBtnGetFormsClicked(object sender, EventArgs eventArgs)
        {
            this.GetForm();
        }
        //----------------------------------------------------------------------------
        private void OnBtnDeleteClicked(object sender, System.EventArgs eventArgs)
        {
            // Opens the delete screen whenever the shadow list has any entry; only a null or empty
            // list gets the info dialog.
            if (DBManager.FormDefListShadow == null || 
                DBManager.FormDefListShadow.Count < 1)
            {
                DialogUtils.ShowInfoDialog(this, this.GetString(Resource.String.toast_msg_no_form), null, true);
                return;
            }

            this.GoToDelDef();
        }
        //------------------------------------------------------------------------------
        private void OnBtnBackClicked(object sender, System.EventArgs eventArgs)
        {
            this.GoToHome();
        }
        //------------------------------------------------------------------------------
        private void OnListItemClicked(object sender, AdapterView.ItemClickEventArgs eventArgs)
        {
            this._selected_menu_item = Resource.Id.menu_get_instance_2;

            // Row 0 is the entry for loading a new form from a file, not a form itself.
            if (eventArgs.Position == 0)
            {
                this.GetForm();
                return;   
            }

            // Recorded before FillForm because DoDialog reads it to choose the "opening" message.
            this._selected_menu_item = Resource.Id.menu_fill_form;
            // The adapter's indexer returns the item at that row, and its FormID identifies the
            // definition to open.
            this.FillForm(this._form_details_adapter[eventArgs.Position].FormID);
        }
        //------------------------------------------------------------------------------
        public override bool OnContextItemSelected(IMenuItem item)
        {
            return this.DetailContextMenu(item);
        }       
        ////------------------------------------------------------------------------------
        private bool DetailContextMenu(IMenuItem item)
        {
            AdapterView.AdapterContextMenuInfo info = (AdapterView.AdapterContextMenuInfo)item.MenuInfo;

            // A row with no FormID runs none of the actions and just returns the base result.
            if (string.IsNullOrEmpty(this._form_details_adapter[info.Position].FormID))
            {
                return base.OnOptionsItemSelected(item);
            }

            switch (item.ItemId)
            {
                case Resource.Id.menu_fill_form:
                    this._selected_menu_item = Resource.Id.menu_fill_form;
                    this.FillForm(this._form_details_adapter[info.Position].FormID);
                    break;
                case Resource.Id.menu_get_instance_1:
                    this._selected_menu_item = Resource.Id.menu_get_instance_1;
                    // DBConstants.TRUE and FALSE are passed as is_complete; the two menu entries
                    // differ only in this flag.
                    this.GetInstance(this._form_details_adapter[info.Position].FormID, DBConstants.TRUE);
                    break;
                case Resource.Id.menu_get_instance_2:
                    this._selected_menu_item = Resource.Id.menu_get_instance_2;
                    this.GetInstance(this._form_details_adapter[info.Position].FormID, DBConstants.FALSE);
                    break;
            }

            // Every handled item also returns base.OnOptionsItemSelected's result.
            return base.OnOptionsItemSelected(item);
        }
        //------------------------------------------------------------------------------
        public override void OnCreateContextMenu(IContextMenu menu, View v, IContextMenuContextMenuInfo menu_info)
        {
            var inflater = this.MenuInflater;
            
            // Only rows after 0 get the submenu, so a long press on row 0 shows no menu.
            if (((AdapterView.AdapterContextMenuInfo)menu_info).Position > 0)
            {
                inflater.Inflate(Resource.Menu.menu_form_def_submenu, menu);
            }
        }
        //------------------------------------------------------------------------------
        private void GetForm()
        {
            // ACTION_GET_CONTENT with a JSON MIME type lets the user pick a file. The result comes
            // back to OnActivityResult with request code 0.
            Intent intent = new Intent(Intent.ActionGetContent);
            intent.SetType("application/json");
            this.StartActivityForResult(intent, 0);
        }
        //------------------------------------------------------------------------------
        protected override void OnActivityResult(int requestCode,Result resultCode,Intent data)
        {
            // requestCode and resultCode are not checked. A cancelled pick reaches here with no
            // data and gets the invalid-path toast.
            base.OnActivityResult(requestCode,resultCode,data);

            if (data == null || data.Data == null)
            {
                Utility.ToastLong("Invalid file path");
                return;
            }

            string uri_string = data.Data.ToString();
            string [] uri_tokens = uri_string.Replace("%20", " ").Split(':');
            
            if (uri_tokens == null || uri_tokens.Length < 2)
            {
                Utility.ToastLong("Invalid file path");
                return;
            }

            // One check covers every task: a busy manager means no load is started.
            if (!Utility.AsyncMgr.IsManagerBusy)
            {
                // Uses its own saving message instead of DoDialog, so _selected_menu_item has no
                // effect here.
                this.StartBusyDialog(this.GetString(Resource.String.progress_msg_saving));
                Utility.AsyncMgr.LoadFromDisk(FormDefListActivity.MY_ACTIVITY_ID, uri_tokens[1]);
            }
            else
            {
                DialogUtils.ShowInfoDialog(this, this.GetString(Resource.String.app_msg_async_busy), null, true);
            }
        }
        //------------------------------------------------------------------------------
        public string ReadFileText(string file_uri)
        {
            // The empty string is always overwritten. The method returns the file's whole text, or
            // null on any exception.
            string file_text = string.Empty;

            try
            {
                file_text = System.IO.File.ReadAllText(file_uri);
            }
            catch
            {
                file_text = null;
            }

            return file_text;
        }
        //-------------------------------------------------------------------------
        private void FillForm(string form_id)
        {
            
            // DoDialog shows the message for whatever _selected_menu_item holds, so callers set it
            // before calling in.
            if (!Utility.AsyncMgr.IsManagerBusy)
            {
                this.DoDialog();
                Utility.AsyncMgr.InitFormDef(FormDefListActivity.MY_ACTIVITY_ID, form_id);
            }
            else
            {
                DialogUtils.ShowInfoDialog(this, this.GetString(Resource.String.app_msg_async_busy), null, true);
            }
        }
        //-------------------------------------------------------------------
        private void GetInstance(string form_id, int is_complete)
        {
            if (!Utility.AsyncMgr.IsManagerBusy)
            {
                this.DoDialog();
                // Asks the manager to load the instances of form_id filtered by is_complete. The
                // reply arrives as an event whose code is neither 10 nor -1.
                Utility.AsyncMgr.SetInstance(FormDefListActivity.MY_ACTIVITY_ID, form_id, is_complete);
            }
            else
            {
                DialogUtils.ShowInfoDialog(this, this.GetString(Resource.String.app_msg_async_busy), null, true);
            }
        }
        //--------------------------------------------------------------------
        private void OnAsyncManagerEvent(object sender, AsyncMgrEventArgs event_args)
        {
            if (!event_args.CallerID.Equals(FormDefListActivity.MY_ACTIVITY_ID))
            {
                return;
            }

            // Closed before dispatch so the dialog goes away on success and failure alike.
            this.StopBusyDialog();

            // Routing is by EventCode alone: 10 goes to the load handler, -1 to the definition
            // handler, and every other code to the instance handler.
            if (event_args.EventCode == 10)
            {
                this.HandleAsyncLoadEvent(event_args);
            }
            else if (event_args.EventCode != -1)
            {
                this.HandleAsyncInstanceEvent(event_args);
            }
            else
            {
                this.HandleAsyncDefinitionEvent(event_args);
            }          
        }
        //--------------------------------------------------------------------
        private void HandleAsyncInstanceEvent(AsyncMgrEventArgs event_args)
        {
            try
            {
                if (event_args.EventType == ASYNC_MGR_EVENT_TYPE.SUCCESS)
                {
                    // A successful load that found no instances opens nothing. Codes 1 and 0 each
                    // pick their own toast, and any other code shows none.
                    if (DBManager.FormInstList == null || DBManager.FormInstList.Count < 1)
                    {
                        if (event_args.EventCode == 1)
                        {
                            Utility.ToastShort(this.GetString(Resource.String.activity_form_inst_list_instmsg));
                        }
                        else if (event_args.EventCode == 0)
                        {
                            Utility.ToastShort(this.GetString(Resource.String.activity_form_inst_list_instmsg_2));
                        }
                        return;
                    }

                    // FormInstListActivity is opened only when instances exist.
                    Intent intent = new Intent(this, typeof(FormInstListActivity));
                    this.StartActivity(intent);
                }
                else if (event_args.EventType == ASYNC_MGR_EVENT_TYPE.FAILURE)
                {
                    Utility.ToastShort(this.GetString(Resource.String.app_msg_async_failure));
                }
            }
            catch (Exception e)
            {
                Utility.Log("HandleAsyncInstanceEvent:" + e.ToString());
            }
        }
        //--------------------------------------------------------------------
        private void HandleAsyncDefinitionEvent(AsyncMgrEventArgs event_args)
        {
            try
            {
                if (event_args.EventType == ASYNC_MGR_EVENT_TYPE.SUCCESS)
                {
                    // The definition was prepared, so navigation goes straight to the form view.
                    this.GotToFormView();
                }
                else if (event_args.EventType == ASYNC_MGR_EVENT_TYPE.FAILURE)
                {
                    Utility.ToastShort(this.GetString(Resource.String.app_msg_async_failure));
                }
            }
            catch (Exception e)
            {
                Utility.Log("HandleAsyncInstanceEvent:" + e.ToString());
            }
        }
        //---------------------------------------------------------------------
        private void HandleAsyncLoadEvent(AsyncMgrEventArgs event_args)
        {
            try
            {
                if (event_args.EventType == ASYNC_MGR_EVENT_TYPE.SUCCESS)
                {
                    // After a successful load the shadow list has been rewritten, so the list is
                    // rebuilt from it.
                    this.DoViewUpdate();
                }
                else if (event_args.EventType == ASYNC_MGR_EVENT_TYPE.FAILURE)
                {
                    Utility.ToastShort(this.GetString(Resource.String.db_manager_msg_error_form_to_load));
                }
            }
            catch (Exception e)
            {
                Utility.Log("HandleAsyncLoadEvent:" + e.ToString());
            }
        }
        //--------------------------------------------------------------------
        private void SetVisibility(bool is_visible)
        {
        }
        //--------------------------------------------------------------------
        private void DoDialog()
        {
            string message = string.Empty;

            // Both instance actions share the loading message. -1 or any other id leaves the
            // message empty.
            switch (this._selected_menu_item)
            {
                case Resource.Id.menu_fill_form:
                    message = this.GetString(Resource.String.progress_msg_opening);
                    break;
                case Resource.Id.menu_get_instance_1:
                    message = this.GetString(Resource.String.progress_msg_loading);
                    break;
                case Resource.Id.menu_get_instance_2:
                    message = this.GetString(Resource.String.progress_msg_loading);
                    break;
            }

            this.StartBusyDialog(message);
        }
    }
}
