/*
 * Turns a JSON form definition into an ordered list of screen objects and builds the schemas used
 * to save what the user enters. The first constructor parses the definition, wraps the real
 * screens between a start screen and an end screen, and registers cascade links between screens.
 * During filling, SkipScreen and DoCascadeValueChange hide screens and refresh dependent options,
 * and these can switch required flags in the live input schema. At save time, GetPartialForm
 * serializes against a relaxed shadow schema. GetCompleteForm also adds device and timing
 * metadata, collects media attachment URIs, and may encrypt the result; SetFormValues reloads a
 * saved instance into the screens.
 */
using System;
using System.Collections.Generic;
using System.Text;
using JsonEngine;
using FormScreenEngine;
using TALVAVAN.Utilities;
using TALVAVAN.ProtoBuffers;
using TALVAVAN.DBUtilities;
using FormEngine.Security;
using Android.Telephony;
using Android.App;

//*************************************************************************************
// Form Widget Manager, manages the form widget list, json schema and instance
// holds mapping of widget schema and instance.
// 

namespace TALVAVAN.Managers
{

    /// <summary>
    /// Holds the per-form state shared by all methods: the screen list, three parallel input
    /// schemas, cascade links, the metadata screen and save identity. DoStartMetaData should run
    /// when filling starts so that the timing metadata computed by GetCompleteForm has a real start
    /// time.
    /// </summary>
    public class FormScreenManager
    {

        //*****************************************************************************************
        // Public Variables
        //*****************************************************************************************
        /// <summary>
        /// Form screen ovject list
        /// </summary>
        private List<FormScreenObject> _form_screen_list;
        /// <summary>
        /// Index 0 is the start screen and the last entry is the end screen when built by the first
        /// constructor; methods that gather values iterate only between them.
        /// </summary>
        public List<FormScreenObject> FormScreenList { get { return _form_screen_list; } }
        public string FormID { get { return _form_id; } }
        public string FormName { get { return _form_name; } }
        /// <summary>
        /// Generated lazily as the form name, an underscore and a new GUID, then cached.
        /// SetFormValues replaces it with a saved name, and ResetFormScreens clears it so the next
        /// read generates a fresh one.
        /// </summary>
        public String FormInstanceName
        {
            get
            {
                if (String.IsNullOrEmpty(_form_instance_name))
                {
                    _form_instance_name = FormName + "_" + Utility.GetGuid();
                }

                return _form_instance_name;
            }
        }

        /// <summary>
        /// Null means not decided. SetFormValues sets it from the saved completion flag, and it is
        /// passed to each widget when values are restored.
        /// </summary>
        public bool? IsReadOnly { get; private set; }
        /// <summary>
        /// A form counts as encrypted only when its definition carried a non-empty formPublicKey;
        /// GetCompleteForm then wraps the serialized instance.
        /// </summary>
        public bool IsEncryptedForm
        {
            get
            {
                if (String.IsNullOrEmpty(_form_public_key))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        //*****************************************************************************************
        // Private Variables
        //*****************************************************************************************
        private List<string> _attachement_list;
        /// <summary>
        /// Keyed by the screen-list index of a cascade screen; the value names the trigger screen
        /// ID and widget whose value selects that screen's options.
        /// </summary>
        private Dictionary<Int32, CascadeObjectHolder> _cascade_lists;
        private TelephonyManager _telephony_mgr;
        /// <summary>
        /// Written instead of a telephony value when the device returns null or empty for it.
        /// </summary>
        private const String _default_metadata_value = "N/A";
        /// <summary>
        /// The metaData screen is kept here and never put in the screen list, so it is never shown.
        /// Its schema still enters both input schemas.
        /// </summary>
        private FormScreenObject _metadata_object;
        /// <summary>
        /// Live schema used for complete saves. Required flags of bound screens are switched off
        /// and restored in place by BindToSkip.
        /// </summary>
        JsonSchemaObject _input_schema;
        /// <summary>
        /// Snapshot taken after construction, used only to restore a screen's original required
        /// flags once it is shown again.
        /// </summary>
        JsonSchemaObject _original_input_schema;
        /// <summary>
        /// Same objects as the input schema but with required cleared, so partial saves and reloads
        /// of unfinished instances do not fail on missing required values.
        /// </summary>
        JsonSchemaObject _shadow_input_schema;
        DateTime _start_date_time;
        /// <summary>
        /// Guards DoStartMetaData so the start time is captured once per fill; ResetFormScreens
        /// clears it.
        /// </summary>
        Boolean _is_start_meta_data_set = false;

        String _form_id;
        String _form_name;
        String _form_instance_name;
        /// <summary>
        /// Stays -1 unless SetFormValues loads a saved instance's primary key. It is passed
        /// unchanged into every FormInstanceBuf built here.
        /// </summary>
        Int64 _pry_key_id = -1;
        JsonInstanceObject _json_instance_object;
        JsonInstanceEngine _json_instance_engine;
        String _form_public_key = String.Empty;

        //*****************************************************************************************
        // Public Functions
        //*****************************************************************************************

        /// <summary>
        /// Init Form Screen Manager with Form Definition (json)
        /// </summary>
        /// <param name="form_id">Form id</param>
        /// <param name="form_instance_string">Form instance string</param>
        public FormScreenManager(String form_id, String form_instance_string)
        {
            // Must run first: it creates the instance engine and an empty screen list that the
            // parsing below depends on.
            InitFormVar(form_id);
            try
            {
                // The definition itself is parsed as an instance of the verbose form-definition
                // schema.
                _json_instance_object = _json_instance_engine.Deserialize(FormScreenUtility.FormSchemaDef.ObjectVerbose, form_instance_string);
                // formName is dereferenced directly, so a definition without it throws and lands
                // in the catch below.
                _form_name = JsonInstanceObject.FindInstanceObjectByName("formName", _json_instance_object).ObjectStringValue;
                // check if form supports encryption
                JsonInstanceObject obj_form_pub_key = JsonInstanceObject.FindInstanceObjectByName("formPublicKey", _json_instance_object);
                // Optional; when present, the complete saves are encrypted with this key.
                if (obj_form_pub_key != null)
                {
                    _form_public_key = obj_form_pub_key.ObjectStringValue;
                }
                JsonInstanceObject obj_allow_partial = JsonInstanceObject.FindInstanceObjectByName("canSavePartial", _json_instance_object);
                if (obj_allow_partial != null)
                {
                    // Optional override of the public SaveFormPartial field, which otherwise stays
                    // true.
                    SaveFormPartial = obj_allow_partial.ObjectBooleanValue;
                }

                FormScreenObject form_screen_object = null;
                JsonInstanceObject screen_obj_list = JsonInstanceObject.FindInstanceObjectByName("formScreens", _json_instance_object);
                // Two separate schema roots are fetched so that the input and shadow schemas can
                // diverge in their required flags.
                _input_schema = FormScreenUtility.GetPartialInputSchema(_form_name, _form_id);
                _shadow_input_schema = FormScreenUtility.GetPartialInputSchema(_form_name, _form_id);
                // The start screen occupies index 0, so the first real screen gets index 1.
                _form_screen_list.Add(new FormScreenObject(FormScreenUtility.GetStartScreen()));
                JsonSchemaObject new_input_object = null;

                //make a list of form screen objects
                foreach (JsonInstanceObject instance_obj in screen_obj_list.ObjectList)
                {
                    form_screen_object = new FormScreenObject(instance_obj);
                    // Passing the current count before adding makes the cascade key equal to the
                    // index this screen will get. With only the start screen present, a cascade
                    // screen is registered under index 1.
                    DoCascade(_form_screen_list.Count, form_screen_object);

                    if (form_screen_object.WidgetType.Equals("metaData"))
                    {
                        _metadata_object = form_screen_object;
                    }
                    else
                    {
                        _form_screen_list.Add(form_screen_object);
                    }

                    // Every screen, including metaData, contributes its widget schema. The input
                    // schema gets its own copy, while the shadow schema gets a further copy whose
                    // required flags are cleared.
                    new_input_object = JsonSchemaObject.CopyObject(form_screen_object.WidgetSchema);
                    _input_schema.AddObject(JsonSchemaObject.CopyObject(new_input_object));
                    JsonSchemaObject.ReplaceObjectIsRequired(false, new_input_object);
                    _shadow_input_schema.AddObject(new_input_object);
                }
                // Taken after all screens are added so BindToSkip can restore any screen's
                // original required state.
                _original_input_schema = JsonSchemaObject.CopyObject(_input_schema);
                _form_screen_list.Add(new FormScreenObject(FormScreenUtility.GetEndScreen()));
            }
            catch (Exception e)
            {
                // Any parse failure leaves an empty screen list, which callers see through
                // FormScreenList. Earlier state such as the form name may already be set.
                _form_screen_list = new List<FormScreenObject>();
                Utility.Log("FormScreenManager: " + e.ToString());
            }
        }

        /// <summary>
        /// Init Screen Manager with screen objects (json deserialized objects)
        /// </summary>
        /// <param name="form_screen_list"></param>
        public FormScreenManager(String form_name, List<FormScreenObject> form_screen_list, Boolean? is_readonly)
        {
            // With a null or empty list the constructor returns without setting any field,
            // including the screen list.
            if (form_screen_list == null || form_screen_list.Count < 1)
            {
                return;
            }

            _form_name = form_name;
            // The caller's list is used directly and gets the end screen appended. No start screen
            // is added and no schemas, instance engine or cascade links are built.
            _form_screen_list = form_screen_list;
            _form_screen_list.Add(new FormScreenObject(FormScreenUtility.GetEndScreen()));

            IsReadOnly = is_readonly;
        }

        /// <summary>
        /// Set form's values from a saved form instance
        /// </summary>
        public void SetFormValues(FormInstanceBuf form_instance_buf)
        {
            // Complete instances reopen read-only and incomplete ones editable; any other stored
            // value leaves IsReadOnly as it was.
            if (form_instance_buf.IsComplete == DBConstants.TRUE)
            {
                IsReadOnly = true;
            }
            else if (form_instance_buf.IsComplete == DBConstants.FALSE)
            {
                IsReadOnly = false;
            }

            _pry_key_id = form_instance_buf.PrimaryKey;
            _form_instance_name = form_instance_buf.FormName;

            // Needed when the object came from the second constructor, which never creates an
            // engine.
            if (_json_instance_engine == null)
            {
                _json_instance_engine = new JsonInstanceEngine(-1);
            }

            // Deserialized against the shadow schema so unfinished instances missing required
            // values still parse. Each top-level object is matched to the first screen whose
            // schema name is equal, skipping the end screen.
            foreach (JsonInstanceObject instance_obj in _json_instance_engine.Deserialize(_shadow_input_schema, form_instance_buf.Instance).ObjectList)
            {
                for (Int32 i = 0; i < _form_screen_list.Count - 1; i++)
                {
                    if (_form_screen_list[i].WidgetSchema != null)
                    {
                        if (!String.IsNullOrEmpty(_form_screen_list[i].WidgetSchema.ObjectName) && instance_obj.ObjectName.Equals(_form_screen_list[i].WidgetSchema.ObjectName))
                        {
                            //it is either screen obj
                            if (_form_screen_list[i].WidgetType.Equals("cascade"))
                            {
                                //if it is a cascade obj, set cascast options
                                if (_cascade_lists != null && _cascade_lists.ContainsKey(i))
                                {
                                    // The trigger screen's current value is read at this moment,
                                    // so it must already have been restored by an earlier object
                                    // for the dependent options to be rebuilt.
                                    Int32 index = FindScreenIndex(_cascade_lists[i].ScreenID, _form_screen_list);
                                    String trigger_value = _form_screen_list[index].GetWidgetValueStrByName(_cascade_lists[i].WidgetName);
                                    if (trigger_value != null)
                                    {
                                        _form_screen_list[i].SetCascadeOptions(trigger_value);
                                    }

                                }
                            }

                            // Options are set before the value so a restored cascade selection
                            // refers to an option that exists.
                            _form_screen_list[i].SetWidgetValue(instance_obj, IsReadOnly);
                            // Stops after the first matching screen, so a duplicate schema name
                            // only fills the earliest screen.
                            break;
                        }
                    }
                }
            }
        }

        public void SetIsReadonly(Boolean? is_readonly)
        {
            IsReadOnly = is_readonly;
        }

        /// <summary>
        /// Public, writable field defaulting to true. The first constructor overwrites it from
        /// canSavePartial when the definition has it.
        /// </summary>
        public Boolean? SaveFormPartial = true;

        /// <summary>
        /// Find a screen index for a Screen ID
        /// </summary>
        /// <param name="screen_id">Screen ID</param>
        /// <returns>Index</returns>
        private Int32 FindScreenIndex(String screen_id, List<FormScreenObject> form_screen_list)
        {
            // Returns the first screen whose ScreenID equals the given one, or -1 for empty input
            // or no match.
            if (String.IsNullOrEmpty(screen_id) || form_screen_list == null || form_screen_list.Count < 1)
            {
                return -1;
            }

            for (Int32 i = 0; i < form_screen_list.Count; i++)
            {
                if (form_screen_list[i].ScreenID.Equals(screen_id))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Find a screen object for a Screen ID
        /// </summary>
        /// <param name="screen_id">Screen ID</param>
        /// <returns>Screen object</returns>
        private FormScreenObject FindScreenObject(String screen_id, List<FormScreenObject> form_screen_list)
        {
            // Same search as FindScreenIndex but returns the object itself, or null.
            if (String.IsNullOrEmpty(screen_id) || form_screen_list == null || form_screen_list.Count < 1)
            {
                return null;
            }

            for (Int32 i = 0; i < form_screen_list.Count; i++)
            {
                if (form_screen_list[i].ScreenID.Equals(screen_id))
                {
                    return form_screen_list[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Returns widget's instance value(json) for a screen index
        /// </summary>
        /// <param name="screen_id">Screen ID</param>
        /// <returns>String: widget's instance value</returns>
        public String GetInstanceValue(String screen_id)
        {
            // An unknown screen ID yields an empty string rather than null.
            FormScreenObject form_screen_object = FindScreenObject(screen_id, _form_screen_list);
            if (form_screen_object == null)
            {
                return String.Empty;
            }

            String instance_value = String.Empty;
            try
            {
                // Errors while converting the widget value are logged and turned into an empty
                // string.
                instance_value = Convert.ToString(form_screen_object.WidgetInstance.ObjectValue);
            }
            catch (Exception e)
            {
                instance_value = String.Empty;
                Utility.Log("GetInstanceValue: " + e.ToString());
            }

            return instance_value;
        }

        /// <summary>
        /// Returns true if a screen needs must be skipped
        /// </summary>
        /// <param name="screen_index">Screen index</param>
        /// <returns>Boolean</returns>
        public Boolean SkipScreen(Int32 screen_index)
        {
            // Either a bind rule or the cascade check can hide a screen. A hidden screen's value
            // is reset so stale answers are not saved with the form.
            FormScreenObject form_screen_object = _form_screen_list[screen_index];
            Boolean need_skip = BindToSkip(form_screen_object) || form_screen_object.IsCascadeToSkip(_input_schema);

            if (need_skip)
            {
                form_screen_object.ResetWidgetValue();
            }
            return need_skip;
        }

        private Boolean BindToSkip(FormScreenObject form_screen_object)
        {
            // A screen with no complete bind rule (screen ID, values and widget name) is never
            // skipped by binding.
            if (form_screen_object == null || String.IsNullOrEmpty(form_screen_object.BindScreenID) || form_screen_object.BindWidgetValues == null || String.IsNullOrEmpty(form_screen_object.BindWidgetName))
            {
                return false;
            }

            // A bind rule pointing to an unknown screen hides the screen.
            Int32 bind_to_screen_index = FindScreenIndex(form_screen_object.BindScreenID);

            if (bind_to_screen_index == -1)
            {
                return true;
            }

            Boolean need_skip = true;
            FormScreenObject screen_object = _form_screen_list[bind_to_screen_index];
            if(screen_object == null)
            {
                return true;
            }

            //just set to equals if no value is set in bind operator field
            string bind_operator = form_screen_object.BindOperator;
            // An empty bind operator is treated as equality.
            if (String.IsNullOrEmpty(bind_operator)) bind_operator = "=";
            need_skip = !screen_object.IsShowScreen(form_screen_object.BindWidgetValues, bind_operator);
            // For required screens the live schema is kept in step with visibility. While hidden,
            // the required flag is cleared on the object and all its children. When shown, a fresh
            // copy from the original schema replaces it at the same position, bringing the
            // required flags back.
            if (form_screen_object.WidgetSchema.IsRequired)
            {
                JsonSchemaObject json_schema_object = JsonSchemaObject.FindSchemaObjectByName(form_screen_object.WidgetSchema.ObjectName, _input_schema);
                if (json_schema_object != null)
                {
                    if (need_skip)
                    {
                        SetRequiredFalse(json_schema_object);
                    }
                    else
                    {
                        json_schema_object = JsonSchemaObject.CopyObject(JsonSchemaObject.FindSchemaObjectByName(form_screen_object.WidgetSchema.ObjectName, _original_input_schema));
                        _input_schema.ObjectList[FindObjectIndex(json_schema_object.ObjectName, _input_schema.ObjectList)] = json_schema_object;
                    }
                }
            }
            return need_skip;
        }

        /// <summary>
        /// Clears required on this object, then recurses depth-first through every child object
        /// list.
        /// </summary>
        private void SetRequiredFalse(JsonSchemaObject json_schema_object)
        {
            if (json_schema_object == null)
            {
                return;
            }

            JsonSchemaObject.ReplaceObjectIsRequired(false, json_schema_object);

            if (json_schema_object.ObjectList == null || json_schema_object.ObjectList.Count < 1)
            {
                return;
            }
            
            foreach (JsonSchemaObject schema_obj in json_schema_object.ObjectList)
            {
                SetRequiredFalse(schema_obj);
            }
        }

        /// <summary>
        /// find the index of a object for an object name in an Object List
        /// </summary>
        /// <param name="object_name">Object name to look for</param>
        /// <param name="object_list">Object list</param>
        /// <returns>Index</returns>
        public Int32 FindObjectIndex(String object_name, List<JsonSchemaObject> object_list)
        {
            // Linear search for the first matching name; returns -1 for empty name, null or empty
            // list, or no match. Null names in the list just do not match.
            if (String.IsNullOrEmpty(object_name) || object_list == null || object_list.Count < 1)
            {
                return -1;
            }

            Int32 result = -1;

            for (Int32 i = 0; i < object_list.Count; i++)
            {
                if (object_name.Equals(object_list[i].ObjectName))
                {
                    result = i;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// find the index of a screen for a ScreenID
        /// </summary>
        /// <param name="screen_id">Screen ID</param>
        /// <returns>index</returns>
        public Int32 FindScreenIndex(String screen_id)
        {
            // Searches the manager's own screen list.
            return FindScreenIndex(screen_id, _form_screen_list);
        }

        /// <summary>
        /// Do cascade
        /// </summary>
        /// <param name="index">index of screen</param>
        /// <param name="form_screen_object">Form Screen Object</param>
        private void DoCascade(Int32 index, FormScreenObject form_screen_object)
        {
            // Only cascade screens with both a trigger screen ID and a trigger widget name are
            // registered; the dictionary is created on first use. Add would throw on a repeated
            // index.
            if (form_screen_object == null || !form_screen_object.WidgetType.Equals("cascade"))
            {
                return;
            }

            if (String.IsNullOrEmpty(form_screen_object.CascadeScreenID) || String.IsNullOrEmpty(form_screen_object.CascadeWidgetName))
            {
                return;
            }

            if (_cascade_lists == null)
            {
                _cascade_lists = new Dictionary<Int32, CascadeObjectHolder>();
            }

            _cascade_lists.Add(index, new CascadeObjectHolder(form_screen_object.CascadeScreenID, form_screen_object.CascadeWidgetName));
        }

        /// <summary>
        /// Actual cascade for selection change
        /// </summary>
        /// <param name="screen_index">screen index</param>
        /// <param name="screen_id">Screen ID</param>
        public List<Int32> DoCascadeValueChange(Int32 screen_index, String screen_id)
        {
            // Returns the indices of the dependent screens whose options were rebuilt, so the
            // caller knows which screens changed. Invalid arguments or no cascade links give an
            // empty list.
            List<Int32> result = new List<Int32>();
            if (String.IsNullOrEmpty(screen_id) || screen_index < 0 || _cascade_lists == null || _cascade_lists.Count < 1)
            {
                return result;
            }

            foreach (KeyValuePair<Int32, CascadeObjectHolder> pair in _cascade_lists)
            {
                // screen_index is expected to point at the screen identified by screen_id; the
                // trigger value is read from it.
                if (pair.Value.ScreenID.Equals(screen_id))
                {
                    string trigger_value = _form_screen_list[screen_index].GetWidgetValueStrByName(pair.Value.WidgetName);
                    
                    // An empty trigger value leaves that dependent screen's options untouched and
                    // out of the result.
                    if(!String.IsNullOrEmpty(trigger_value))
                    {
                        _form_screen_list[pair.Key].SetCascadeOptions(trigger_value);
                        result.Add(pair.Key);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Meta Data section
        /// </summary>
        private void DoMetaData()
        {
            if (_metadata_object == null)
            {
                return;
            }

            // Builds one value per metadata field named in the metadata schema. Fields that yield
            // null, such as unknown names or failed lookups, are left out before the values are
            // stored on the metadata screen.
            StringBuilder builder = new StringBuilder();
            List<JsonInstanceObject> groupObjectList = new List<JsonInstanceObject>();
            JsonInstanceObject metaObject = null;
            foreach (JsonSchemaObject schemaObject in _metadata_object.WidgetSchema.ObjectList)
            {
                metaObject = GetMetaDataValue(schemaObject);
                if(metaObject != null)
                {
                    groupObjectList.Add(metaObject);
                }
            }

            _metadata_object.SetMetaData(groupObjectList);
        }

        private JsonInstanceObject GetMetaDataValue(JsonSchemaObject json_schema_object)
        {
            if (json_schema_object == null)
            {
                return null;
            }

            JsonInstanceObject result = null;
            List<JsonInstanceObject> groupObjectList = new List<JsonInstanceObject>();
            JsonSchemaObject schemaObject = null;
            DateTime date_instance;
            String metadata_value = String.Empty;
            // Each case assigns result only at its end, so an exception in any case is logged and
            // null is returned.
            try
            {
                switch (json_schema_object.ObjectName)
                {
                    case "deviceID":
                        // Each telephony property is read through the lazily cached
                        // TelephonyManager and replaced by the N/A value when empty.
                        metadata_value = !String.IsNullOrEmpty(GetTelephoneMgr().DeviceId) ? GetTelephoneMgr().DeviceId : _default_metadata_value;
                        result = new JsonInstanceObject(json_schema_object, metadata_value);
                        break;
                    case "timeSpan":
                        // Elapsed time since DoStartMetaData, split into components. For example,
                        // 90061 elapsed seconds give 1 day, 1 hour, 1 minute and 1 second. If
                        // DoStartMetaData never set the start, the default DateTime is used.
                        long elapsed_ticks = DateTime.Now.Ticks - _start_date_time.Ticks;
                        TimeSpan time_span = new TimeSpan(elapsed_ticks);

                        schemaObject = JsonSchemaObject.FindSchemaObjectByName("days", json_schema_object.ObjectList);
                        groupObjectList.Add(new JsonInstanceObject(schemaObject, time_span.Days));

                        schemaObject = JsonSchemaObject.FindSchemaObjectByName("hours", json_schema_object.ObjectList);
                        groupObjectList.Add(new JsonInstanceObject(schemaObject, time_span.Hours));

                        schemaObject = JsonSchemaObject.FindSchemaObjectByName("minutes", json_schema_object.ObjectList);
                        groupObjectList.Add(new JsonInstanceObject(schemaObject, time_span.Minutes));

                        schemaObject = JsonSchemaObject.FindSchemaObjectByName("seconds", json_schema_object.ObjectList);
                        groupObjectList.Add(new JsonInstanceObject(schemaObject, time_span.Seconds));

                        result = new JsonInstanceObject(json_schema_object, groupObjectList);
                        break;
                    case "subscriberID":
                        metadata_value = !String.IsNullOrEmpty(GetTelephoneMgr().SubscriberId) ? GetTelephoneMgr().SubscriberId : _default_metadata_value;
                        result = new JsonInstanceObject(json_schema_object, metadata_value);
                        break;
                    case "simSerial":
                        metadata_value = !String.IsNullOrEmpty(GetTelephoneMgr().SimSerialNumber) ? GetTelephoneMgr().SimSerialNumber : _default_metadata_value;
                        result = new JsonInstanceObject(json_schema_object, metadata_value);
                        break;
                    case "phoneNum":
                        metadata_value = !String.IsNullOrEmpty(GetTelephoneMgr().Line1Number) ? GetTelephoneMgr().Line1Number : _default_metadata_value;
                         result = new JsonInstanceObject(json_schema_object, metadata_value);
                        break;
                    case "endDate":
                        // An optional child saveAsUtc with a true default value converts the
                        // current time to UTC; otherwise local time is used.
                        schemaObject = JsonSchemaObject.FindSchemaObjectByName("saveAsUtc", json_schema_object.ObjectList);

                        if (schemaObject == null || schemaObject.DefaultInstanceObject == null || schemaObject.DefaultInstanceObject.ObjectBooleanValue == false)
                        {
                            date_instance = DateTime.Now;
                        }
                        else
                        {
                            date_instance = DateTime.Now.ToUniversalTime();
                        }

                        // Only the date parts are stored: year, month and day as separate child
                        // values.
                        schemaObject = JsonSchemaObject.FindSchemaObjectByName("dateYear", json_schema_object.ObjectList);
                        groupObjectList.Add(new JsonInstanceObject(schemaObject, date_instance.Date.Year));

                        schemaObject = JsonSchemaObject.FindSchemaObjectByName("dateMonth", json_schema_object.ObjectList);
                        groupObjectList.Add(new JsonInstanceObject(schemaObject, date_instance.Date.Month));

                        schemaObject = JsonSchemaObject.FindSchemaObjectByName("dateDay", json_schema_object.ObjectList);
                        groupObjectList.Add(new JsonInstanceObject(schemaObject, date_instance.Date.Day));

                        result = new JsonInstanceObject(json_schema_object, groupObjectList);
                        break;
                    case "startDate":
                        schemaObject = JsonSchemaObject.FindSchemaObjectByName("saveAsUtc", json_schema_object.ObjectList);

                        // Same UTC choice as endDate, applied to the captured start time instead
                        // of the current time.
                        if (schemaObject == null || schemaObject.DefaultInstanceObject == null || schemaObject.DefaultInstanceObject.ObjectBooleanValue == false)
                        {
                            date_instance = _start_date_time;
                        }
                        else
                        {
                            date_instance = _start_date_time.ToUniversalTime();
                        }

                        schemaObject = JsonSchemaObject.FindSchemaObjectByName("dateYear", json_schema_object.ObjectList);
                        groupObjectList.Add(new JsonInstanceObject(schemaObject, date_instance.Year));

                        schemaObject = JsonSchemaObject.FindSchemaObjectByName("dateMonth", json_schema_object.ObjectList);
                        groupObjectList.Add(new JsonInstanceObject(schemaObject, date_instance.Month));

                        schemaObject = JsonSchemaObject.FindSchemaObjectByName("dateDay", json_schema_object.ObjectList);
                        groupObjectList.Add(new JsonInstanceObject(schemaObject, date_instance.Day));

                        result = new JsonInstanceObject(json_schema_object, groupObjectList);
                        break;
                }
            }
            catch (Exception e)
            {
                Utility.Log("GetMetaDataValue: " + e.ToString());
            }

            return result;
        }

        /// <summary>
        /// Set Start date/timt for calculating time spend
        /// </summary>
        public void DoStartMetaData()
        {
            // Sets the start once per fill, and only if the metadata asks for startDate or
            // timeSpan.
            if (_metadata_object == null || _is_start_meta_data_set)
            {
                return;
            }

            if (JsonSchemaObject.FindSchemaObjectByName("startDate", _metadata_object.WidgetSchema.ObjectList) != null || JsonSchemaObject.FindSchemaObjectByName("timeSpan", _metadata_object.WidgetSchema.ObjectList) != null)
            {
                _start_date_time = DateTime.Now;
                _is_start_meta_data_set = true;
            }
        }

        /// <summary>
        /// Retriev device's telephon manager
        /// </summary>
        /// <returns></returns>
        private TelephonyManager GetTelephoneMgr()
        {
            // Fetched from the Android application context on first use and cached for later
            // metadata reads.
            if (_telephony_mgr == null)
            {
                _telephony_mgr = (TelephonyManager)Application.Context.GetSystemService(Android.Content.Context.TelephonyService);
            }
            return _telephony_mgr;
        }

        /// <summary>
        /// Init form widgt manager properties
        /// </summary>
        private void InitFormVar(String form_id)
        {
            // Resets all per-form state before a definition is parsed; only the first constructor
            // calls it.
            _form_id = form_id;
            _attachement_list = null;
            _shadow_input_schema = null;
            IsReadOnly = null;
            _pry_key_id = -1;
            _input_schema = null;
            _metadata_object = null;
            _form_instance_name = String.Empty;
            _json_instance_engine = new JsonInstanceEngine(-1);
            _form_screen_list = new List<FormScreenObject>();
            _is_start_meta_data_set = false;
            _form_public_key = String.Empty;
        }

        public void ResetFormScreens()
        {
            IsReadOnly = null;
            _attachement_list = null;
            _pry_key_id = -1;
            _is_start_meta_data_set = false;

            // Fewer than three screens means there are no real screens between start and end, so
            // there is nothing to reset. The flags above are still cleared.
            if (_form_screen_list == null || _form_screen_list.Count < 3)
            {
                return;
            }

            // Resets values on the real screens only; the start and end screens and all schemas
            // are kept.
            for (Int32 i = 1; i < _form_screen_list.Count - 1; i++)
            {
                    _form_screen_list[i].ResetScreenValue();
            }

            _form_instance_name = null;
        }

        /// <summary>
        /// get the complete form (encrypted if the form has a public key)
        /// </summary>
        /// <returns></returns>
        public FormInstanceBuf GetCompleteForm(String form_name)
        {
            // Runs first so the metadata screen's instance holds the end date and elapsed time
            // before it is collected.
            DoMetaData();

            List<JsonInstanceObject> input_object_list = new List<JsonInstanceObject>();

            // Collects screens between start and end that have a value. Attachments are also
            // gathered from each inner screen of a repeat screen, since those do not appear in the
            // outer list.
            for (Int32 i = 1; i < _form_screen_list.Count - 1; i++)
            {
                if (_form_screen_list[i].WidgetInstance != null)
                {
                    input_object_list.Add(_form_screen_list[i].WidgetInstance);
                    DoAttachmentList(_form_screen_list[i]);
                    if (_form_screen_list[i].WidgetType.Equals("repeat") && _form_screen_list[i].FormManagerScreen != null)
                    {
                        //a repeat screen
                        foreach (FormScreenObject inner_screen_obj in _form_screen_list[i].FormManagerScreen._form_screen_list)
                        {
                            DoAttachmentList(inner_screen_obj);
                        }
                    }
                }
            }
            // The metadata value is appended after all screen values.
            if (_metadata_object != null)
            {
                input_object_list.Add(_metadata_object.WidgetInstance);
            }

            FormInstanceBuf form_instance_buf = null;
            try
            {
                // Built against the live input schema, whose required flags reflect the screens
                // currently shown.
                JsonInstanceObject main_instance_object = new JsonInstanceObject(_input_schema, input_object_list);
                String instance = _json_instance_engine.Serialize(main_instance_object);
                if (!string.IsNullOrEmpty(_form_public_key))
                {
                    // With a public key, the plain JSON is replaced by a serialized object holding
                    // the encrypted data, its signature and the key.
                    EncryptedObject encrypted_object = SecUtiltity.MakeEncrypted(_form_public_key, instance);
                    instance = MakeCryptInstance(encrypted_object);
                }
                // The attachment list accumulates across calls until ResetFormScreens clears it.
                form_instance_buf = new FormInstanceBuf(_pry_key_id, _form_id, instance, _attachement_list);
                form_instance_buf.IsComplete = DBConstants.TRUE;
                // A new GUID is assigned on every call. The caller's name wins; otherwise
                // FormInstanceName is used, which may generate one.
                form_instance_buf.Fguid = Utility.GetGuid();
                form_instance_buf.FormName = !String.IsNullOrEmpty(form_name) ? form_name : FormInstanceName;
            }
            catch (Exception e)
            {
                form_instance_buf = null;
                Utility.Log("GetCompleteForm: " + e.ToString());
            }

            return form_instance_buf;
        }

        /// <summary>
        /// Get the partial form instance (unencrypted)
        /// </summary>
        /// <returns></returns>
        public FormInstanceBuf GetPartialForm()
        {
            // Unlike a complete save, no metadata, attachments or encryption are included.
            List<JsonInstanceObject> input_object_list = new List<JsonInstanceObject>();

            for (Int32 i = 1; i < _form_screen_list.Count - 1; i++)
            {
                if (_form_screen_list[i].WidgetInstance != null)
                {
                    input_object_list.Add(_form_screen_list[i].WidgetInstance);
                }
            }

            // Returns null when no screen has a value yet, so nothing empty is stored.
            if (input_object_list.Count < 1)
            {
                return null;
            }

            FormInstanceBuf form_instance_buf = null;
            try
            {
                // Uses the shadow schema so missing required answers do not block the save.
                JsonInstanceObject main_instance_object = new JsonInstanceObject(_shadow_input_schema, input_object_list);
                String instance = _json_instance_engine.Serialize(main_instance_object);
                form_instance_buf = new FormInstanceBuf(_pry_key_id, _form_id, instance, null);
                form_instance_buf.IsComplete = DBConstants.FALSE;
                form_instance_buf.FormName = FormInstanceName;
            }
            catch (Exception e)
            {
                form_instance_buf = null;
                Utility.Log("GetPartialForm: " + e.ToString());
            }

            return form_instance_buf;
        }

        /// <summary>
        /// Build attachment list for sideloading
        /// </summary>
        /// <param name="form_screen_object">Form screen object</param>
        private void DoAttachmentList(FormScreenObject form_screen_object)
        {
            if (form_screen_object == null)
            {
                return;
            }

            // Only photo, video, audio and signature widgets can carry a file.
            if (!form_screen_object.WidgetType.Equals("photo") && !form_screen_object.WidgetType.Equals("video") && !form_screen_object.WidgetType.Equals("audio") && !form_screen_object.WidgetType.Equals("signature"))
            {
                return;
            }

            String uri = String.Empty;
            String content_type = String.Empty;
            String form_path = String.Empty;

            // The widget fills the output values; only the URI is kept, and an empty URI adds
            // nothing.
            form_screen_object.GetAttachment(ref uri, ref content_type, ref form_path);
            if (String.IsNullOrEmpty(uri))
            {
                return;
            }

            if (_attachement_list == null)
            {
                _attachement_list = new List<String>();
            }

            _attachement_list.Add(uri);
        }

        public String MakeCryptInstance(EncryptedObject encrypted_object)
        {
            // Null input gives an empty string rather than a serialized object.
            if (encrypted_object == null)
            {
                return String.Empty;
            }

            List<JsonInstanceObject> input_object_list = new List<JsonInstanceObject>();
            
            // The three fields are looked up by name in the crypt schema and filled from the
            // encrypted object, then serialized with this manager's engine.
            JsonSchemaObject crypt_schema = FormScreenUtility.CryptSchema;
            JsonSchemaObject crypt_field_schema = JsonSchemaObject.FindSchemaObjectByName("encryptedData", crypt_schema);

            input_object_list.Add(new JsonInstanceObject(crypt_field_schema, encrypted_object.EncryptedData));

            crypt_field_schema = JsonSchemaObject.FindSchemaObjectByName("dataSignature", crypt_schema);

            input_object_list.Add(new JsonInstanceObject(crypt_field_schema, encrypted_object.DataSignature));

            crypt_field_schema = JsonSchemaObject.FindSchemaObjectByName("publicKey", crypt_schema);

            input_object_list.Add(new JsonInstanceObject(crypt_field_schema, encrypted_object.PublicKey));

            JsonInstanceObject main_instance_object = new JsonInstanceObject(crypt_schema, input_object_list);

            return _json_instance_engine.Serialize(main_instance_object);
        }
    }

    /// <summary>
    /// A helper class to hold cascase related info
    /// </summary>
    class CascadeObjectHolder
    {
        /// <summary>
        /// Immutable pair naming the trigger screen and the widget inside it for one cascade
        /// screen.
        /// </summary>
        private String _screen_id;
        public String ScreenID { get { return _screen_id; } }

        private String _widget_name;
        public String WidgetName { get { return _widget_name; } }

        public CascadeObjectHolder(String screen_id, String widget_name)
        {
            // If either part is null or empty, both fields stay null.
            if (String.IsNullOrEmpty(screen_id) || String.IsNullOrEmpty(widget_name))
            {
                return;
            }

            _screen_id = screen_id;
            _widget_name = widget_name;
        }
    }
}
