/*
 * Runs database and file work for forms on background tasks, one operation at a time, and reports
 * each result as an event on the synchronization context captured at construction. Each public
 * method checks IsManagerBusy and its arguments, and returns silently if the manager is busy or an
 * argument is null, empty or out of range. Otherwise it marks the manager busy under the caller's
 * ID and starts a private Do method with Task.Run. Every Do method ends by calling FireEvent with
 * SUCCESS, FAILURE, ERROR or VOID, and the posted callback clears the busy state before invoking
 * OnManagerEvent. Callers use AmIBusy to tell whether the pending work is theirs, and FreeManager
 * to clear the state without an event.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using TALVAVAN.ProtoBuffers;
using TALVAVAN.Utilities;
using JsonEngine;

namespace TALVAVAN.Managers
{
    public class AsyncTaskManager
    {
        /// <summary>
        /// Holds the context that was current when the constructor ran; FireEvent posts through it,
        /// so the manager should be constructed on the thread that is meant to receive
        /// OnManagerEvent.
        /// </summary>
        private SynchronizationContext _sync_context;

        /// <summary>
        /// Holds the caller ID of the running operation, which is copied into the event that
        /// operation fires; it is empty when the manager is idle.
        /// </summary>
        private string _caller_id = string.Empty;

        /// <summary>
        /// Set before each Task.Run and cleared only in the posted event callback or in
        /// FreeManager, so while one operation runs, every other start request is dropped with no
        /// event.
        /// </summary>
        public bool IsManagerBusy { get; private set; }

        public AsyncTaskManager()
        {
            _sync_context = SynchronizationContext.Current;
        }

        public void SaveForm(string caller_id, string form_name)
        {
            // A request made while busy returns without queuing or notifying, so the caller has to
            // check IsManagerBusy, or wait for the pending event, and then retry.
            if (IsManagerBusy)
                return;
            SetBusy(true, caller_id);
            Task.Run(() => DoSave(form_name));
        }
        private void DoSave(string form_name)
        {
            FormInstanceBuf form = null;

            try
            {
                // The flag is read before InitFormScreen is called below and then set again on
                // DBManager.FormManagerScreen, so the value from before that call is restored
                // after it.
                bool? is_readonly = DBManager.FormManagerScreen.IsReadOnly;

                form = DBManager.FormManagerScreen.GetCompleteForm(form_name);
                // A missing form buffer is reported as ERROR and a database write that returns
                // false as FAILURE; a thrown exception also ends as ERROR.
                if (form == null)
                {
                    Utility.Log("DoSave: Unable to get completed form buffer");
                    FireEvent(new AsyncMgrEventArgs(_caller_id, ASYNC_MGR_EVENT_TYPE.ERROR, -1));
                    return;
                }
                if (!DBManager.SetFormInstance(form))
                {
                    Utility.Log("DoSave: Unable to save form to database");
                    FireEvent(new AsyncMgrEventArgs(_caller_id, ASYNC_MGR_EVENT_TYPE.FAILURE, -1));
                    return;
                }
                DBManager.InitFormScreen(DBManager.FormManagerScreen.FormID);
                DBManager.FormManagerScreen.SetIsReadonly(is_readonly);
                FireEvent(new AsyncMgrEventArgs(_caller_id, ASYNC_MGR_EVENT_TYPE.SUCCESS, -1));
            }
            catch (Exception e)
            {
                Utility.Log("DoSave: " + e.ToString());
                FireEvent(new AsyncMgrEventArgs(_caller_id, ASYNC_MGR_EVENT_TYPE.ERROR, -1));
            }
        }

        public void InitSubScreen(string caller_id, FormScreenObject form_screen_object, int repeat_count, bool? is_readonly)
        {
            if (IsManagerBusy)
                return;
            SetBusy(true, caller_id);
            Task.Run(() => DoSubScreen(form_screen_object, repeat_count, is_readonly));
        }
        private void DoSubScreen(FormScreenObject form_screen_object, int repeat_count, bool? is_readonly)
        {
            bool good = false;

            try
            {
                form_screen_object.DoSubScreens(repeat_count, is_readonly);
                good = true;
            }
            catch (Exception e)
            {
                Utility.Log("DoSubScreen: " + e.ToString());
                good = false;
            }
            // Success means only that DoSubScreens returned without throwing; both outcomes carry
            // Utility.AsyncCreateRepeat as the event value instead of -1.
            if (good)
            {
                FireEvent(new AsyncMgrEventArgs(_caller_id, ASYNC_MGR_EVENT_TYPE.SUCCESS, Utility.AsyncCreateRepeat));
            }
            else
            {
                FireEvent(new AsyncMgrEventArgs(_caller_id, ASYNC_MGR_EVENT_TYPE.FAILURE, Utility.AsyncCreateRepeat));
            }
        }

        public void SaveSubScreen(string caller_id, FormScreenObject form_screen_object)
        {
            if (IsManagerBusy)
                return;
            SetBusy(true, caller_id);
            Task.Run(() => DoSaveSubScreen(form_screen_object));
        }
        private void DoSaveSubScreen(FormScreenObject form_screen_object)
        {
            bool good = false;

            try
            {
                form_screen_object.SaveSubScreens();
                good = true;
            }
            catch (Exception e)
            {
                Utility.Log("DoSaveSubScreen: " + e.ToString());
                good = false;
            }
            // Success means SaveSubScreens returned without throwing; both outcomes carry
            // Utility.AsyncSaveRepeat as the event value.
            if (good)
            {
                FireEvent(new AsyncMgrEventArgs(_caller_id, ASYNC_MGR_EVENT_TYPE.SUCCESS, Utility.AsyncSaveRepeat));
            }
            else
            {
                FireEvent(new AsyncMgrEventArgs(_caller_id, ASYNC_MGR_EVENT_TYPE.FAILURE, Utility.AsyncSaveRepeat));
            }
        }

        public void DefDelete(string caller_id, List<FormDefinitionBuf> delete_list)
        {
            // A null or empty list is refused the same way as a busy manager, with no event and no
            // busy state set.
            if (IsManagerBusy ||
                delete_list == null ||
                delete_list.Count < 1)
                return;
            SetBusy(true, caller_id);
            Task.Run(() => DoDefDelete(delete_list));
        }
        private void DoDefDelete(List<FormDefinitionBuf> delete_list)
        {
            bool good = false;

            try
            {
                // The outcome is DeleteFormDefs' own return value, and an exception counts as
                // false.
                good = DBManager.DeleteFormDefs(delete_list);
            }
            catch (Exception e)
            {
                Utility.Log("DoDefDelete: " + e.ToString());
                good = false;
            }
            if (good)
            {
                FireEvent(new AsyncMgrEventArgs(_caller_id, ASYNC_MGR_EVENT_TYPE.SUCCESS, -1));
            }
            else
            {
                FireEvent(new AsyncMgrEventArgs(_caller_id, ASYNC_MGR_EVENT_TYPE.FAILURE, -1));
            }
        }

        public void SetInstance(string caller_id, string form_id, int is_complete)
        {
            // A null or empty form ID is refused with no event.
            if (IsManagerBusy ||
                string.IsNullOrEmpty(form_id))
                return;
            SetBusy(true, caller_id);
            Task.Run(() => DoInstance(form_id, is_complete));
        }
        private void DoInstance(string form_id, int is_complete)
        {
            bool good = false;

            try
            {
                // SetFormInstList returns nothing here, so any call that does not throw counts as
                // success; is_complete is echoed back as the event value on both outcomes.
                DBManager.SetFormInstList(form_id, is_complete);
                good = true;
            }
            catch (Exception e)
            {
                Utility.Log("DoInstance: " + e.ToString());
                good = false;
            }
            if (good)
            {
                FireEvent(new AsyncMgrEventArgs(_caller_id, ASYNC_MGR_EVENT_TYPE.SUCCESS, is_complete));
            }
            else
            {
                FireEvent(new AsyncMgrEventArgs(_caller_id, ASYNC_MGR_EVENT_TYPE.FAILURE, is_complete));
            }
        }

        public void InitFormDef(string caller_id, string form_id)
        {
            // A null or empty form ID is refused with no event.
            if (IsManagerBusy ||
                string.IsNullOrEmpty(form_id))
                return;
            SetBusy(true, caller_id);
            Task.Run(() => DoInitFormDef(form_id));
        }
        private void DoInitFormDef(string form_id)
        {
            bool good = false;

            try
            {
                DBManager.InitFormScreen(form_id);
                good = true;
            }
            catch (Exception e)
            {
                Utility.Log("DoInitFormDef: " + e.ToString());
                good = false;
            }
            if (good)
            {
                FireEvent(new AsyncMgrEventArgs(_caller_id, ASYNC_MGR_EVENT_TYPE.SUCCESS, -1));
            }
            else
            {
                FireEvent(new AsyncMgrEventArgs(_caller_id, ASYNC_MGR_EVENT_TYPE.FAILURE, -1));
            }
        }

        public void InsertForm(string caller_id, List<FormDefinitionBuf> form_def_list)
        {
            if (IsManagerBusy ||
                form_def_list == null ||
                form_def_list.Count < 1)
                return;
            SetBusy(true, caller_id);
            Task.Run(() => DoInsertForm(form_def_list));
        }
        private void DoInsertForm(List<FormDefinitionBuf> form_def_list)
        {
            bool good = false;

            try
            {
                // The outcome is InsertFormDef's return value for the whole list, and an exception
                // counts as false.
                good = DBManager.InsertFormDef(form_def_list);
            }
            catch (Exception e)
            {
                Utility.Log("DoInsertForm: " + e.ToString());
                good = false;
            }
            if (good)
            {
                FireEvent(new AsyncMgrEventArgs(_caller_id, ASYNC_MGR_EVENT_TYPE.SUCCESS, -1));
            }
            else
            {
                FireEvent(new AsyncMgrEventArgs(_caller_id, ASYNC_MGR_EVENT_TYPE.FAILURE, -1));
            }
        }

        public void InstDelete(string caller_id, List<FormInstanceBuf> form_inst_list)
        {
            if (IsManagerBusy ||
                form_inst_list == null ||
                form_inst_list.Count < 1)
                return;
            SetBusy(true, caller_id);
            Task.Run(() => DoInstDelete(form_inst_list));
        }
        private void DoInstDelete(List<FormInstanceBuf> form_inst_list)
        {
            bool good = false;

            try
            {
                // The outcome is DeleteFormInst's return value, and an exception counts as false.
                good = DBManager.DeleteFormInst(form_inst_list);
            }
            catch (Exception e)
            {
                Utility.Log("DoInstDelete: " + e.ToString());
                good = false;
            }
            if (good)
            {
                FireEvent(new AsyncMgrEventArgs(_caller_id, ASYNC_MGR_EVENT_TYPE.SUCCESS, -1));
            }
            else
            {
                FireEvent(new AsyncMgrEventArgs(_caller_id, ASYNC_MGR_EVENT_TYPE.FAILURE, -1));
            }
        }

        public void InitFormInst(string caller_id, long form_pry_key, string form_name)
        {
            // A negative primary key or an empty form name is refused with no event, while a key
            // of zero is accepted.
            if (IsManagerBusy ||
                string.IsNullOrEmpty(form_name) ||
                form_pry_key < 0)
                return;
            SetBusy(true, caller_id);
            Task.Run(() => DoInitFormInst(form_pry_key, form_name));
        }
        private void DoInitFormInst(long form_pry_key, string form_name)
        {
            bool good = false;

            try
            {
                // Each form instance is looked up again by primary key and form name so that the
                // stored instance text is written, not the passed-in buffer.
                good = DBManager.SetValuesInForm(form_pry_key, form_name);
            }
            catch (Exception e)
            {
                Utility.Log("DoInitFormInst: " + e.ToString());
                good = false;
            }
            if (good)
            {
                FireEvent(new AsyncMgrEventArgs(_caller_id, ASYNC_MGR_EVENT_TYPE.SUCCESS, -1));
            }
            else
            {
                FireEvent(new AsyncMgrEventArgs(_caller_id, ASYNC_MGR_EVENT_TYPE.FAILURE, -1));
            }
        }

        public void WriteToDisk(string caller_id, List<FormInstanceBuf> form_inst_list)
        {
            if (IsManagerBusy ||
                form_inst_list == null ||
                form_inst_list.Count < 1)
                return;
            SetBusy(true, caller_id);
            Task.Run(() => DoWriteToDisk(form_inst_list));
        }
        private void DoWriteToDisk(List<FormInstanceBuf> form_list)
        {
            bool good = false;

            try
            {
                FormInstanceBuf form = null;
                // good starts true and only a failed write can turn it false; forms that
                // GetFormInst cannot find are skipped without changing it.
                good = true;

                foreach (FormInstanceBuf f in form_list)
                {
                    form = DBManager.GetFormInst(f.PrimaryKey, f.FormName);
                    if (form != null)
                    {
                        // WriteToDisk is called before "&& good", so it still runs for the
                        // remaining forms after a failure; for example, if the second of three
                        // writes fails, the third is still written and the event is FAILURE.
                        good = Utility.WriteToDisk(Utility.BackupDir, form.FormName, form.Instance, "json") && good;
                    }
                }
            }
            catch (Exception e)
            {
                Utility.Log("DoWriteToDisk: " + e.ToString());
                good = false;
            }
            if (good)
            {
                FireEvent(new AsyncMgrEventArgs(_caller_id, ASYNC_MGR_EVENT_TYPE.SUCCESS, -1));
            }
            else
            {
                FireEvent(new AsyncMgrEventArgs(_caller_id, ASYNC_MGR_EVENT_TYPE.FAILURE, -1));
            }
        }

        public void LoadFromDisk(string caller_id, string form_uri)
        {
            if (IsManagerBusy ||
                string.IsNullOrEmpty(form_uri))
                return;
            SetBusy(true, caller_id);
            Task.Run(() => DoLoadFromDisk(form_uri));
        }
        private void DoLoadFromDisk(string form_uri)
        {
            bool good = false;

            try
            {
                // The whole file is read and deserialised; formName and formID are looked up in
                // the parsed tree and stored with the raw JSON, a key of -1 and the current long
                // date string.
                string json = System.IO.File.ReadAllText(form_uri);
                JsonInstanceEngine engine = new JsonInstanceEngine(-1);
                JsonInstanceObject root = engine.Deserialize(FormScreenEngine.FormScreenUtility.FormSchemaDef.ObjectVerbose, json);
                string form_title = JsonInstanceObject.FindInstanceObjectByName(
                    "formName", root).ObjectStringValue;
                string form_id = JsonInstanceObject.FindInstanceObjectByName(
                    "formID", root).ObjectStringValue;
                good = DBManager.InsertFormDef(new FormDefinitionBuf(-1, form_id, form_title, DateTime.Now.ToLongDateString(), json));
            }
            catch (Exception e)
            {
                Utility.Log("DoLoadFromDisk: " + e.ToString());
                good = false;
            }
            // Both outcomes pass 10 as the event value, and any exception while reading, parsing
            // or inserting is logged and reported as FAILURE.
            if (good)
            {
                FireEvent(new AsyncMgrEventArgs(_caller_id, ASYNC_MGR_EVENT_TYPE.SUCCESS, 10));
            }
            else
            {
                FireEvent(new AsyncMgrEventArgs(_caller_id, ASYNC_MGR_EVENT_TYPE.FAILURE, 10));
            }
        }

        public void SavePartialForm(string caller_id, Managers.FormScreenManager form_screen_manager)  
        {
            if (IsManagerBusy || form_screen_manager == null)
                return;
            SetBusy(true, caller_id);
            Task.Run(() => DoSavePartialForm(form_screen_manager));
        }
        private void DoSavePartialForm(Managers.FormScreenManager form_screen_manager)
        {
            // Holds a three-state result: null when GetPartialForm returns no form, so nothing is
            // written and a VOID event fires; otherwise the value returned by SetFormInstance; and
            // false on any exception.
            bool? good = null;
            FormInstanceBuf form = null;

            try
            {
                form = form_screen_manager.GetPartialForm();
                if (form != null)
                    good = DBManager.SetFormInstance(form);
                // InitFormScreen runs with the manager's FormID even when no form was saved or the
                // save returned false, and the read-only flag read just before is then set on
                // DBManager.FormManagerScreen.
                bool? is_readonly = form_screen_manager.IsReadOnly;
                DBManager.InitFormScreen(form_screen_manager.FormID);
                DBManager.FormManagerScreen.SetIsReadonly(is_readonly);
            }
            catch (Exception ex)
            {
                Utility.Log("DoSavePartialForm:" + ex.ToString());
                good = false;
            }
            if (good == true)
            {
                FireEvent(new AsyncMgrEventArgs(_caller_id, ASYNC_MGR_EVENT_TYPE.SUCCESS, -1));
                return;
            }
            if (good == false)
            {
                FireEvent(new AsyncMgrEventArgs(_caller_id, ASYNC_MGR_EVENT_TYPE.FAILURE, -1));
                return;
            }
            FireEvent(new AsyncMgrEventArgs(_caller_id, ASYNC_MGR_EVENT_TYPE.VOID, -1));
        }

        public event AsyncMgrEventHandler OnManagerEvent;
        /// <summary>
        /// Only the posting happens on the worker thread; the busy reset and the handler call run
        /// later inside the posted callback, in that order, so a handler can start a new operation
        /// right away.
        /// </summary>
        private void FireEvent(AsyncMgrEventArgs event_args)
        {
            // A null argument returns before posting, so it neither resets the busy state nor
            // notifies anyone.
            if (event_args == null)
                return;
            //fire the event on the UI thread            
            _sync_context.Post((object dummy) =>
            {
                try
                {
                    SetBusy(false, string.Empty);
                    // Exceptions from the handler, including the one raised when no handler is
                    // subscribed, are logged and swallowed so they do not escape the posted
                    // callback.
                    OnManagerEvent(this, event_args);
                }
                catch (Exception ex)
                {
                    Utility.Log("Async Manager FireEvent:" + ex.ToString());
                }
            }, null);
        }

        /// <summary>
        /// Returns true only while busy and when both IDs are non-empty and equal by ordinal
        /// comparison; for example, while busy for "list", AmIBusy("list") is true, and
        /// AmIBusy("edit") and AmIBusy("") are false.
        /// </summary>
        public bool AmIBusy(string caller_id)
        {
            if (!string.IsNullOrEmpty(_caller_id) &&
                !string.IsNullOrEmpty(caller_id) &&
                caller_id.Equals(_caller_id) &&
                this.IsManagerBusy)
                return true;
            return false;
        }

        /// <summary>
        /// The busy flag and the caller ID always change together; FireEvent passes false and an
        /// empty ID, so the idle state it leaves matches the one FreeManager leaves.
        /// </summary>
        private void SetBusy(bool is_busy, string caller_id)
        {
            IsManagerBusy = is_busy;
            _caller_id = caller_id;
        }

        /// <summary>
        /// Clears the busy state without stopping the running task; that task still fires its event
        /// later, and the event then carries an empty caller ID unless another operation has set a
        /// new one in the meantime.
        /// </summary>
        public void FreeManager()
        {
            IsManagerBusy = false;
            _caller_id = string.Empty;
        }
    }
}
