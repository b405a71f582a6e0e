/*
 * Builds the JSON instance for one form screen from a FormWidgetParameters description, pairing a
 * per-widget JSON schema with a generic "basic screen" record defined in the FormSchema. A public
 * MakeScreenObject call first asks GetWidgetSchema for the widget's schema, then GetBasicScreen
 * fills the shared screen fields (ids, display labels, type, required flag, serialized widget
 * schema, options, binding, cascade, info, date and time settings) with helper builders for arrays
 * and option objects. The result is wrapped as a formScreenDef object whose main screen is named
 * "mainScreen". Repeat widgets recurse through GetSubScreens, which leaves the child schemas and
 * child screens in instance fields that GetWidgetSchema and MakeScreenObject read afterwards, so
 * those fields are state shared between steps of one call.
 */
using System;
using System.Collections.Generic;
using JsonEngine;

namespace FormScreenEngine
{	
	/// <summary>
	/// Form screen instance class.
	/// </summary>
	public class FormScreenInstance
	{
		/// <summary>
		/// Source of every schema looked up here: BasicScreenObject for the screen fields, and
		/// ObjectVerbose (and its Definitions) for options, dates, times and the wrapper objects.
		/// </summary>
		private FormSchema _form_schema = null;
		/// <summary>
		/// Created on first use in GetBasicScreen and then reused for every later screen built by
		/// this instance; it is only used to serialize widget schemas to text.
		/// </summary>
		private JsonSchemaEngine _json_schema_engine = null;
		/// <summary>
		/// Child widget schemas of the latest repeat widget, filled by GetSubScreens and passed by
		/// GetWidgetSchema to GetRepeatScreenSchema; null when that repeat had no children.
		/// </summary>
		private List<JsonSchemaObject> _json_schema_list = null;
		/// <summary>
		/// Child screen instances of the latest repeat widget, which MakeScreenObject attaches as
		/// subScreenList. The "repeat" branch always reassigns it, and it is only read when
		/// widgetType is "repeat", so the value read is the one just rebuilt in the same call.
		/// </summary>
		private List<JsonInstanceObject> _json_instance_list = null;
		
		/// <summary>
		/// The schema is stored as given; every builder below dereferences it, so it must be
		/// non-null before a screen is made.
		/// </summary>
		public FormScreenInstance (FormSchema form_schema)
		{
			_form_schema = form_schema;
		}
		
		/// <summary>
		/// Maps widgetType to the schema that the widget's answer must satisfy. An unknown
		/// widgetType matches no case and returns null, which GetBasicScreen then rejects. Some
		/// cases also write back into widget_parameters, so callers see a changed screenID, display
		/// list or required flag after the call.
		/// </summary>
		private JsonSchemaObject GetWidgetSchema (FormWidgetParameters widget_parameters)
		{
			//
			// check input arguments
			//
			if (widget_parameters == null || String.IsNullOrEmpty (widget_parameters.widgetType)) {
				throw new ArgumentException ("GetWidgetSchema: Invalid Form Widget Parameters");
			}
			
			//
			// get the information form the widget parameters
			//
			JsonSchemaObject json_widget_object = null;
			
			// switch over the widget type and make the required screen
			switch (widget_parameters.widgetType) {
			case "location":
				json_widget_object = FormWidgetSchema.GetGPSWidgetSchema (widget_parameters.screenID, widget_parameters.maximumAccuracy, widget_parameters.isInputRequired);
				break;
			// Scanned codes are stored as a plain string, the same generic string schema that
			// "date-time" uses below.
			case "codeScan":
				json_widget_object = FormWidgetSchema.GetGenericStringSchema (widget_parameters.screenID, widget_parameters.isInputRequired);
				break;
			// Draw, signature, audio and video all share the file schema, so they differ only by
			// the widgetType stored in the basic screen.
			case "draw":
				json_widget_object = FormWidgetSchema.GetFileSchema (widget_parameters.screenID, widget_parameters.isInputRequired);
				break;
			case "signature":
				json_widget_object = FormWidgetSchema.GetFileSchema (widget_parameters.screenID, widget_parameters.isInputRequired);
				break;
			case "textInput":
				json_widget_object = FormWidgetSchema.GetInputTextSchema (widget_parameters.screenID, widget_parameters.minimumLength, widget_parameters.maximumLength, 
					widget_parameters.pattern, widget_parameters.isInputRequired);
				break;
			// The list variants pass options but not isInputRequired, so for them the required
			// flag appears only in the basic screen's inputRequired field.
			case "textInputList":
				json_widget_object = FormWidgetSchema.GetInputTextListSchema (widget_parameters.screenID, widget_parameters.minimumLength, widget_parameters.maximumLength,
					widget_parameters.pattern, widget_parameters.options);
				break;
			// Number and integer widgets share one builder and are told apart only by the
			// JSON_TYPE passed; the same holds for the two list variants below.
			case "numberInput":
				json_widget_object = FormWidgetSchema.GetInputNumberSchema (widget_parameters.screenID, JSON_TYPE.NUMBER,
					widget_parameters.minimumValue, widget_parameters.maximumValue, widget_parameters.multipleOf, widget_parameters.isInputRequired);
				break;
			case "numberInputList":
				json_widget_object = FormWidgetSchema.GetInputNumberListSchema (widget_parameters.screenID, JSON_TYPE.NUMBER, widget_parameters.minimumValue,
					widget_parameters.maximumValue, widget_parameters.multipleOf, widget_parameters.options);
				break;
			case "integerInput":
				json_widget_object = FormWidgetSchema.GetInputNumberSchema (widget_parameters.screenID, JSON_TYPE.INTEGER,
					widget_parameters.minimumValue, widget_parameters.maximumValue, widget_parameters.multipleOf, widget_parameters.isInputRequired);
				break;
			case "integerInputList":
				json_widget_object = FormWidgetSchema.GetInputNumberListSchema (widget_parameters.screenID, JSON_TYPE.INTEGER, widget_parameters.minimumValue,
					widget_parameters.maximumValue, widget_parameters.multipleOf, widget_parameters.options);
				break;
			case "multipleChoiceList":
				json_widget_object = FormWidgetSchema.GetMultipleChoiceListSchema (widget_parameters.screenID, widget_parameters.optionLabels, 
					widget_parameters.options, widget_parameters.minimumItems, widget_parameters.isInputRequired);
				break;
			case "multipleChoice":
				json_widget_object = FormWidgetSchema.GetMultipleChoiceSchema (widget_parameters.screenID, widget_parameters.options,
					widget_parameters.minimumItems, widget_parameters.maximumItems, widget_parameters.isInputRequired);
				break;
			case "singleChoice":
				json_widget_object = FormWidgetSchema.GetSingleChoiceSchema (widget_parameters.screenID, widget_parameters.options, widget_parameters.isInputRequired);
				break;
			case "singleChoiceList":
				json_widget_object = FormWidgetSchema.GetSingleChoiceListSchema (widget_parameters.screenID, widget_parameters.optionLabels, widget_parameters.options, widget_parameters.isInputRequired);
				break;
			// Date and time schemas take no isInputRequired; gtEqToday also reappears in the
			// dateOption object that GetBasicScreen adds for "date" screens.
			case "date":
				json_widget_object = FormWidgetSchema.GetDateSchema (widget_parameters.screenID,
					widget_parameters.gtEqToday, widget_parameters.saveAsUTC);
				break;
			case "time":
				json_widget_object = FormWidgetSchema.GetTimeSchema (widget_parameters.screenID,
					widget_parameters.saveAsUTC);
				break;
			case "date-time":
				json_widget_object = FormWidgetSchema.GetGenericStringSchema (widget_parameters.screenID, widget_parameters.isInputRequired);
				break;
			case "audio":
				json_widget_object = FormWidgetSchema.GetFileSchema (widget_parameters.screenID, widget_parameters.isInputRequired);
				break;
			case "photo":
				json_widget_object = FormWidgetSchema.GetPhotoSchema (widget_parameters.screenID, widget_parameters.annottatePhoto, widget_parameters.isInputRequired);
				break;
			case "video":
				json_widget_object = FormWidgetSchema.GetFileSchema (widget_parameters.screenID, widget_parameters.isInputRequired);
				break;
			case "acknowledge":
				json_widget_object = FormWidgetSchema.GetGenericBoolSchema (widget_parameters.screenID, widget_parameters.isInputRequired);
				break;
			// Metadata screens have no user-given id or label, so a fresh GUID id and a single
			// "en" display entry with a GUID label are generated; without them GetBasicScreen
			// would throw on the empty id or empty display list. The schema call comes first and
			// does not use screenID.
			case "metaData":
				json_widget_object = FormWidgetSchema.GetMetaDataSchema (widget_parameters.metaDataList, widget_parameters.saveAsUTC);
				widget_parameters.screenID = FormScreenUtility.GetGuid ();
				widget_parameters.screenDisplayObject = new List<DisplayObject> ();
				widget_parameters.screenDisplayObject.Add (new DisplayObject () { DisplayCode = "en", DisplayLabel = FormScreenUtility.GetGuid () });
				break;
			// Order matters: GetSubScreens must run first because it fills _json_schema_list,
			// which GetRepeatScreenSchema receives, and it also sets _json_instance_list for
			// MakeScreenObject. Each child goes through GetWidgetSchema and GetBasicScreen in
			// turn; with a null or empty formScreenList both fields become null.
			case "repeat":
				_json_instance_list = GetSubScreens (widget_parameters.formScreenList);
				json_widget_object = FormWidgetSchema.GetRepeatScreenSchema (widget_parameters.screenID, widget_parameters.repeatCount, _json_schema_list);
				break;
			// Form start and end markers get a generated id and label like metaData, and the null
			// screen schema from GetNullScreenSchema.
			case "formStart":
				widget_parameters.screenID = FormScreenUtility.GetGuid ();
				widget_parameters.screenDisplayObject = new List<DisplayObject> ();
				widget_parameters.screenDisplayObject.Add (new DisplayObject () { DisplayCode = "en", DisplayLabel = FormScreenUtility.GetGuid () });
				json_widget_object = FormWidgetSchema.GetNullScreenSchema ();
				break;
			case "formEnd":
				widget_parameters.screenID = FormScreenUtility.GetGuid ();
				widget_parameters.screenDisplayObject = new List<DisplayObject> ();
				widget_parameters.screenDisplayObject.Add (new DisplayObject () { DisplayCode = "en", DisplayLabel = FormScreenUtility.GetGuid () });
				json_widget_object = FormWidgetSchema.GetNullScreenSchema ();
				break;
			// The info schema is built from InfoObjectList, then the required flag is forced
			// false, so the basic screen records inputRequired false for info screens whatever the
			// caller set.
			case "info":
				json_widget_object = FormWidgetSchema.GetInfoSchema (widget_parameters.screenID, widget_parameters.InfoObjectList);
				widget_parameters.isInputRequired = false;//hard coded false
				break;
			case "cascade":
				json_widget_object = FormWidgetSchema.GetCascadeObject(widget_parameters.screenID);
				break;
			}	
			return json_widget_object;
		}
		
		/// <summary>
		/// Assembles the generic screen record: each field schema is found by name in
		/// BasicScreenObject, paired with a value in a fixed order, and the list becomes the
		/// instance for BasicScreenObject. Required inputs are checked first and optional sections
		/// are appended only when their inputs are present. widget_parameters itself is not
		/// null-checked here; the public callers run GetWidgetSchema first, which throws on null.
		/// </summary>
		private JsonInstanceObject GetBasicScreen (FormWidgetParameters widget_parameters, JsonSchemaObject json_widget_object)
		{
			//
			// check the input
			//
			if (String.IsNullOrEmpty (widget_parameters.screenID)) {
				throw new ArgumentException ("FormScreenInstance: The screen id cannot be null/empty");
			}
			
			if (widget_parameters.screenDisplayObject == null || widget_parameters.screenDisplayObject.Count < 1) {
				
				throw new ArgumentException ("FormScreenInstance: The screen label cannot be null/empty");
			}
			
			if (String.IsNullOrEmpty (widget_parameters.widgetType)) {
				throw new ArgumentException ("FormScreenInstance: The widget type parameter cannot be null/empty");
			}
			
			if (json_widget_object == null) {
				throw new ArgumentException ("FormScreenInstance: The json widget object cannot be null");
			}
			
			//
			// prepare the basic screen json object
			//
			// create some lists
			List<JsonInstanceObject> json_basic_screen_list = new List<JsonInstanceObject> ();
			List<JsonInstanceObject> json_single_object_list = new List<JsonInstanceObject> ();
			// get the screen group
			JsonSchemaObject json_single_schema = null;
			JsonSchemaObject json_single_sub_schema = null;
			
			//
			// deal with the basic screen information, only required fields
			//
			
			// screen group id
			if (!String.IsNullOrEmpty (widget_parameters.screenGroupID)) {
				json_single_schema =  JsonSchemaObject.FindSchemaObjectByName ("screenGroupID", _form_schema.BasicScreenObject);
				json_basic_screen_list.Add (new JsonInstanceObject (json_single_schema, widget_parameters.screenGroupID));
			}
			
			// screen id
			if (!String.IsNullOrEmpty (widget_parameters.screenID)) {
				json_single_schema = JsonSchemaObject.FindSchemaObjectByName ("screenID", _form_schema.BasicScreenObject);
				json_basic_screen_list.Add (new JsonInstanceObject (json_single_schema, widget_parameters.screenID));
			}
			
			// screen display array
			json_single_schema = JsonSchemaObject.FindSchemaObjectByName ("screenDisplayArray", _form_schema.BasicScreenObject);
			// The display array schema holds its item schema at index 0; that item's localeCode,
			// screenLabel and screenHint children shape each display entry.
			JsonSchemaObject json_display_object = json_single_schema.ObjectList [0];
			// get the elements in the object
			JsonSchemaObject json_src_code = JsonSchemaObject.FindSchemaObjectByName ("localeCode", json_display_object);
			JsonSchemaObject json_src_label = JsonSchemaObject.FindSchemaObjectByName ("screenLabel", json_display_object);
			JsonSchemaObject json_src_hint = JsonSchemaObject.FindSchemaObjectByName ("screenHint", json_display_object);
			// there is only one default screen
			List<JsonInstanceObject> json_display_list = new List<JsonInstanceObject> ();
			json_single_object_list.Clear ();
			// One array item per DisplayObject; for example two entries "en"/"Name" and "fr"/"Nom"
			// give a two-item screenDisplayArray. A hint is added only when non-empty, so an item
			// has two or three fields.
			foreach(DisplayObject display_object in widget_parameters.screenDisplayObject){
				json_single_object_list.Clear ();
				json_single_object_list.Add (new JsonInstanceObject (json_src_code, display_object.DisplayCode));
				json_single_object_list.Add (new JsonInstanceObject (json_src_label, display_object.DisplayLabel));
				if(!String.IsNullOrEmpty(display_object.DisplayHint)) json_single_object_list.Add (new JsonInstanceObject (json_src_hint, display_object.DisplayHint));
				json_display_list.Add(new JsonInstanceObject(json_display_object, json_single_object_list));
			}
			// The array instance uses the screenDisplayArray schema itself, while each item above
			// used the inner item schema.
			json_basic_screen_list.Add (new JsonInstanceObject (json_single_schema, json_display_list));
			
			// clean up the lists
			json_display_list.Clear ();
			json_single_object_list.Clear ();
			
			// screen type
			json_single_schema = JsonSchemaObject.FindSchemaObjectByName ("screenwidgetType", _form_schema.BasicScreenObject);
			json_basic_screen_list.Add (new JsonInstanceObject (json_single_schema, widget_parameters.widgetType));
			
			// input required
			json_single_schema = JsonSchemaObject.FindSchemaObjectByName ("inputRequired", _form_schema.BasicScreenObject);
			json_basic_screen_list.Add (new JsonInstanceObject (json_single_schema, widget_parameters.isInputRequired));
			
			// screen schema
			if (_json_schema_engine == null) {
				// this is set to -1 because it does not require invoke JSON limitation validation so performance is better here
				_json_schema_engine = new JsonSchemaEngine (-1);
			}
			
			// The widget schema is stored as serialized text, not as a nested object, so the
			// screen carries the rules for its own answer. In the MakeScreenObject overload with a
			// schema list, the schema's required flag has already been cleared before this
			// serialization.
			json_single_schema = JsonSchemaObject.FindSchemaObjectByName ("widgetSchema", _form_schema.BasicScreenObject);
			json_basic_screen_list.Add (new JsonInstanceObject (json_single_schema, _json_schema_engine.Serialize (json_widget_object)));
			
			// options
			if (widget_parameters.options != null) {
				json_basic_screen_list.Add (GetArrayObject ("options", widget_parameters.options));
			}

			// option labels
			if (widget_parameters.optionLabels != null) {
				json_basic_screen_list.Add (GetArrayObject ("optionLabels", widget_parameters.optionLabels));
			}
			
			// cascade options
			if(!string.IsNullOrEmpty(widget_parameters.cascadeOptionScreenID) && !string.IsNullOrEmpty(widget_parameters.cascadeWidgetName) && widget_parameters.cascadeOptions!= null && widget_parameters.cascadeOptions.Count > 0){
				json_single_object_list.Clear();
				json_single_schema =  JsonSchemaObject.FindSchemaObjectByName ("cascadeOptions", _form_schema.BasicScreenObject);
				json_basic_screen_list.Add (Getcascadeoptions(widget_parameters.cascadeOptionScreenID, widget_parameters.cascadeWidgetName, json_single_schema, widget_parameters.cascadeOptions));
			}
			

			// screen binding
			if (!String.IsNullOrEmpty (widget_parameters.bindScreenID) && widget_parameters.bindScreenValues != null) {
				json_single_object_list.Clear ();
				
				json_single_schema = JsonSchemaObject.FindSchemaObjectByName ("screenBindObject", _form_schema.BasicScreenObject);
				json_single_sub_schema = JsonSchemaObject.FindSchemaObjectByName ("screenID", json_single_schema);
				json_single_object_list.Add (new JsonInstanceObject (json_single_sub_schema, widget_parameters.bindScreenID));
				
				json_single_sub_schema = JsonSchemaObject.FindSchemaObjectByName ("widgetName", json_single_schema);
				if(!String.IsNullOrEmpty(widget_parameters.bindWidgetName)) json_single_object_list.Add (new JsonInstanceObject (json_single_sub_schema, widget_parameters.bindWidgetName));
				else json_single_object_list.Add(new JsonInstanceObject(json_single_sub_schema, widget_parameters.bindScreenID));
				json_single_sub_schema = JsonSchemaObject.FindSchemaObjectByName ("widgetValue", json_single_schema);
				json_single_object_list.Add (GetArrayObject (json_single_sub_schema.ObjectName, widget_parameters.bindScreenValues, JSON_TYPE.STRING));
				json_single_sub_schema = JsonSchemaObject.FindSchemaObjectByName("bindScreenOperator", json_single_schema);
				json_single_object_list.Add (new JsonInstanceObject (json_single_sub_schema, widget_parameters.bindScreenOpt));
				json_basic_screen_list.Add (new JsonInstanceObject (json_single_schema, json_single_object_list));
			}
			
			//
			// deal with optional screen settings
			//
			
			// info page
			if (widget_parameters.widgetType.Equals ("info")) {
				json_single_schema = JsonSchemaObject.FindSchemaObjectByName ("infoDisplayArray", _form_schema.BasicScreenObject);
				JsonSchemaObject json_info_object = json_single_schema.ObjectList [0];
				// get the elements in the object
				json_src_code = JsonSchemaObject.FindSchemaObjectByName ("localeCode", json_info_object);
				JsonSchemaObject json_src_text = JsonSchemaObject.FindSchemaObjectByName ("localeText", json_info_object);
				// there is only one default screen
				json_display_list.Clear ();
				json_single_object_list.Clear ();
				foreach(InfoObject info_object in widget_parameters.InfoObjectList){
					json_single_object_list.Clear ();
					json_single_object_list.Add (new JsonInstanceObject (json_src_code, info_object.DisplayCode));
					json_single_object_list.Add (new JsonInstanceObject (json_src_text, info_object.DisplayText));
					json_display_list.Add (new JsonInstanceObject (json_info_object, json_single_object_list));
				}
				json_basic_screen_list.Add (new JsonInstanceObject (json_single_schema, json_display_list));
			}
			
			// date setting
			if (widget_parameters.widgetType.Equals ("date")) {
				json_basic_screen_list.Add (GetDateoptions (widget_parameters.minDate, widget_parameters.maxDate, widget_parameters.gtEqToday));
			}
			
			// time setting
			if (widget_parameters.widgetType.Equals ("time")) {
				if (widget_parameters.maxTime != null || widget_parameters.minTime != null) {
					json_basic_screen_list.Add (GetTimeoptions (widget_parameters.minTime, widget_parameters.maxTime));
				}
			}
			
			// send in the json array to create the json instance object
			return new JsonInstanceObject (_form_schema.BasicScreenObject, json_basic_screen_list);
		}
		
		// get the sub screens
		private List<JsonInstanceObject> GetSubScreens (List<FormWidgetParameters> form_screen_list)
		{
			// if the input is invalid, return null screen to avoid crashing app
			if (form_screen_list == null || form_screen_list.Count < 1) {
				// The schema list is reset as well, so GetRepeatScreenSchema never receives the
				// children of an earlier repeat widget.
				_json_schema_list = null;
				return null;
			}
			
			// instantiate the list
			_json_schema_list = new List<JsonSchemaObject> ();
			// create the return array
			List<JsonInstanceObject> json_instance_list = new List<JsonInstanceObject> ();
			
			// get the json screen object for each form widget parameters
			JsonSchemaObject json_single_schema = null;
			JsonInstanceObject json_single_instance = null;
			foreach (FormWidgetParameters widget_param in form_screen_list) {
				// get the corresponding screen for the parameter
				json_single_schema = this.GetWidgetSchema (widget_param);
				// save the schema object
				_json_schema_list.Add(json_single_schema);
				
				// Child screens are named, then renamed to empty on the next line so they appear
				// as unnamed array items inside subScreenList.
				json_single_instance = this.GetBasicScreen (widget_param, json_single_schema);
				// clear the object name, these nested objects will be clear
				JsonInstanceObject.SetObjectName (String.Empty, json_single_instance);
				// add it to the array		
				json_instance_list.Add (json_single_instance);
			}
			
			// return the list
			return json_instance_list;
		}
		
		// make the screen
		public JsonInstanceObject MakeScreenObject (FormWidgetParameters widget_parameters, ref List<JsonSchemaObject> schema_list)
		{
			// get the widget schema
			JsonSchemaObject json_widget_schema = this.GetWidgetSchema (widget_parameters);
			// safe check against empty schema list
			if (schema_list == null) {
				schema_list = new List<JsonSchemaObject> ();
			}
			// change the schema default to not required
			JsonSchemaObject.ReplaceObjectIsRequired(false, json_widget_schema);
			schema_list.Add (json_widget_schema);
			// create a basic screen
			JsonInstanceObject json_basic_screen = this.GetBasicScreen (widget_parameters, json_widget_schema);
			// name the object as the main screen
			JsonInstanceObject.SetObjectName ("mainScreen", json_basic_screen);
			// create the list of basic screens to add
			List<JsonInstanceObject> json_instance_list = new List<JsonInstanceObject> ();
			json_instance_list.Add (json_basic_screen);
			
			// create the main object
			JsonSchemaObject json_single_schema = JsonSchemaObject.FindSchemaObjectByName ("formScreenDef", _form_schema.ObjectVerbose.Definitions);
			// the sub screen is for repeating screens
			JsonInstanceObject json_form_screen_object =null;
			// For repeat widgets _json_instance_list was set by GetWidgetSchema earlier in this
			// same call; a repeat with no children adds no subScreenList.
			if (widget_parameters.widgetType.Equals ("repeat") && _json_instance_list != null && _json_instance_list.Count > 0) {
				JsonInstanceObject json_subscreen = new JsonInstanceObject (
					JsonSchemaObject.FindSchemaObjectByName ("subScreenList", _form_schema.ObjectVerbose.Definitions), _json_instance_list);
				json_instance_list.Add (json_subscreen);
			}
			// the rest of the screens
			json_form_screen_object = new JsonInstanceObject (json_single_schema, json_instance_list);
			
			// clear the name of this object
			JsonInstanceObject.SetObjectName (String.Empty, json_form_screen_object);
			
			return json_form_screen_object;
		}
		
		// another instance of the above
		public JsonInstanceObject MakeScreenObject (FormWidgetParameters widget_parameters)
		{
			// get the widget schema
			JsonSchemaObject json_widget_schema = this.GetWidgetSchema (widget_parameters);
			// create a basic screen
			JsonInstanceObject json_basic_screen = this.GetBasicScreen (widget_parameters, json_widget_schema);
			// name the object as the main screen
			JsonInstanceObject.SetObjectName ("mainScreen", json_basic_screen);
			// create the list of basic screens to add
			List<JsonInstanceObject> json_instance_list = new List<JsonInstanceObject> ();
			json_instance_list.Add (json_basic_screen);
			
			// create the main object
			JsonSchemaObject json_single_schema = JsonSchemaObject.FindSchemaObjectByName ("formScreenDef", _form_schema.ObjectVerbose.Definitions);
			// the sub screen is for repeating screens
			JsonInstanceObject json_form_screen_object =null;
			if (widget_parameters.widgetType.Equals ("repeat") && _json_instance_list != null && _json_instance_list.Count > 0) {
				JsonInstanceObject json_subscreen = new JsonInstanceObject (
					JsonSchemaObject.FindSchemaObjectByName ("subScreenList", _form_schema.ObjectVerbose.Definitions), _json_instance_list);
				json_instance_list.Add (json_subscreen);
			}
			// the rest of the screens
			json_form_screen_object = new JsonInstanceObject (json_single_schema, json_instance_list);
			
			// clear the name of this object
			JsonInstanceObject.SetObjectName (String.Empty, json_form_screen_object);
			
			return json_form_screen_object;
		}
		
		/// <summary>
		/// Turns a list of strings into a named JSON array whose schema is found by object_name in
		/// ObjectVerbose. With json_type left INVALID the element type is detected from the
		/// strings; a given type is used as is. Returns null when no type is found or the named
		/// schema is missing.
		/// </summary>
		private JsonInstanceObject GetArrayObject (string object_name, List<string> list_object, JSON_TYPE json_type = JSON_TYPE.INVALID)
		{
			// detect the type of objects in the string, if not wanted
			JSON_TYPE object_type = JSON_TYPE.INVALID;
			if (json_type == JSON_TYPE.INVALID) {
				object_type = FormScreenUtility.GetListJsonType (list_object);
			} else {
				object_type = json_type;
			}
			
			// invalid type, no need to process
			if (object_type == JSON_TYPE.INVALID) {
				return null;
			}
			
			// get the JSON schema for this array
			JsonSchemaObject json_schema_object = JsonSchemaObject.FindSchemaObjectByName (object_name, _form_schema.ObjectVerbose);
			if (json_schema_object == null) {
				return null;
			}

			// create the schema for the array objects
			JsonSchemaObject json_schema_array_object = new JsonSchemaObject (String.Empty, object_type, String.Empty, false);
			
			List<JsonInstanceObject> json_instance_array_object = new List<JsonInstanceObject> ();
			// get the JSON object created from the array, according to its type
			switch (object_type) {
			case JSON_TYPE.BOOLEAN:
				List<bool> bool_list = FormScreenUtility.GetBoolList (list_object);
				foreach (bool b in bool_list) {
					json_instance_array_object.Add (new JsonInstanceObject (json_schema_array_object, b));
				}
				break;
			case JSON_TYPE.INTEGER:
				List<long> long_list = FormScreenUtility.GetIntegerList (list_object);
				foreach (long l in long_list) {
					json_instance_array_object.Add (new JsonInstanceObject (json_schema_array_object, l));
				}
				break;
			case JSON_TYPE.NUMBER:
				List<double> double_list = FormScreenUtility.GetNumberList (list_object);
				foreach (double dbl in double_list) {
					json_instance_array_object.Add (new JsonInstanceObject (json_schema_array_object, dbl));
				}
				break;
			case JSON_TYPE.STRING:
				foreach (string s in list_object) {
					json_instance_array_object.Add (new JsonInstanceObject (json_schema_array_object, s));
				}
				break;
			}
			
			return new JsonInstanceObject (json_schema_object, json_instance_array_object);
		}

		/// <summary>
		/// Builds the cascadeOptions object: screenID and widgetName first, then one property per
		/// dictionary key, each shaped by the schema's AdditionalPropertiesObject. For example
		/// {"north": ["a","b"]} adds a property named "north" holding the array ["a","b"]. Every
		/// argument and each needed sub-schema is checked first, and any missing piece throws.
		/// </summary>
		private JsonInstanceObject Getcascadeoptions(string screen_id, string widget_name, JsonSchemaObject json_option_schema, Dictionary<string, List<string>> cascade_options){
			if (string.IsNullOrEmpty (screen_id))
				throw new Exception ("Getcascadeoptions: The screen id cannot be null/empty");
			if (string.IsNullOrEmpty (widget_name))
				throw new Exception ("Getcascadeoptions: The widget_name cannot be null/empty");
			if (cascade_options == null) 
				throw new Exception ("Getcascadeoptions: The cascade options cannot be null/empty");
			if (json_option_schema == null)
				throw new Exception ("Getcascadeoptions: The JSON option schema cannot be null");
			if (json_option_schema.ObjectType != JSON_TYPE.OBJECT)
				throw new Exception ("Getcascadeoptions: The JSON option schema must be of type OBJECT");
			if (json_option_schema.AdditionalPropertiesObject == null) 
				throw new Exception ("Getcascadeoptions: The JSON option schema additional property cannot be null");
			//first object of cascade schema is a screenid
			List<JsonInstanceObject> root_list = new List<JsonInstanceObject> ();
			JsonSchemaObject screen_schema  = JsonSchemaObject.FindSchemaObjectByName("screenID", json_option_schema);
			if (screen_schema == null)
				throw new Exception ("Getcascadeoptions: The JSON option schema must include a property named screenID");
			root_list.Add(new JsonInstanceObject(screen_schema, screen_id));
			//second object of cascade schema is a widget name
			JsonSchemaObject widget_name_schema  = JsonSchemaObject.FindSchemaObjectByName("widgetName", json_option_schema);
			if (widget_name_schema == null)
				throw new Exception ("Getcascadeoptions: The JSON option schema must include a property named widgetName");
			root_list.Add(new JsonInstanceObject(widget_name_schema, widget_name));

			// Keys become property names in dictionary enumeration order, each with its own array;
			// since values here are List<string>, Getoptions always takes its string branch for
			// this caller.
			foreach (KeyValuePair<string, List<string>> list in cascade_options) {
				root_list.Add(Getoptions(list.Key, list.Value, json_option_schema.AdditionalPropertiesObject));
			}
			return new JsonInstanceObject (json_option_schema, root_list);
		}

		/// <summary>
		/// Wraps one option list as an array property named option_name. The element type is chosen
		/// from the list's runtime type name, covering nullable bool, int and double lists and
		/// string lists; int values are widened to long?. Every item uses the array schema's first
		/// item schema.
		/// </summary>
		private JsonInstanceObject Getoptions (string option_name, object option_list, JsonSchemaObject options_schema)
		{
			// safe check before entering this function
			if (option_list == null) {
				throw new ArgumentException ("SetCascadeOption: The array items cannot be null");
			}

			if (string.IsNullOrEmpty (option_name)) {
				throw new ArgumentException ("SetCascadeOption: The array items cannot be null/empty");
			}

			if (options_schema == null) {
				throw new ArgumentException ("SetCascadeOption: The option JSON schema cannot be null");
			}

			if (options_schema.ObjectType != JSON_TYPE.ARRAY) {
				throw new ArgumentException ("SetCascadeOption: The option JSON schema must be of array type");
			}

			if (options_schema.ObjectList == null || options_schema.ObjectList.Count < 1) {
				throw new ArgumentException ("SetCascadeOption: The option JSON schema object list cannot be null/empty");
			}
			// create the object list to store all the options
			List<JsonInstanceObject> json_list = new List<JsonInstanceObject> ();

			// take the correct action according to the object list type
			// this is cruedly implemented, but let it be for now because I cannot think of a better way around this
			switch (option_list.GetType().ToString()) {
			case "System.Collections.Generic.List`1[System.Nullable`1[System.Boolean]]":
				foreach (bool? b in (List<bool?>)option_list) {
					json_list.Add (new JsonInstanceObject (options_schema.ObjectList [0], b));
				}
				break;
			case "System.Collections.Generic.List`1[System.Nullable`1[System.Int32]]":
				foreach (int? i in (List<int?>)option_list) {
					json_list.Add (new JsonInstanceObject (options_schema.ObjectList [0], (long?)i));
				}
				break;
			case "System.Collections.Generic.List`1[System.Nullable`1[System.Double]]":
				foreach (double? d in (List<double?>)option_list) {
					json_list.Add (new JsonInstanceObject (options_schema.ObjectList [0], d));
				}
				break;
			case "System.Collections.Generic.List`1[System.String]":
				foreach (string s in (List<string>)option_list) {
					json_list.Add (new JsonInstanceObject (options_schema.ObjectList [0], s));
				}
				break;
			}

			// safe check, none of the type matches
			if (json_list == null || json_list.Count < 1) {
				throw new ArgumentException ("SetCascadeOption: The option list is invalid");
			}

			// The array schema is passed through CopyObject and the result is renamed, so each
			// dictionary key such as "north" becomes its own property name.
			JsonSchemaObject potential_choices = JsonSchemaObject.CopyObject(options_schema);
			// change the name 
			JsonSchemaObject.ReplaceObjectName(option_name, potential_choices);
			return new JsonInstanceObject (potential_choices, json_list);
		}
		
		/// <summary>
		/// Builds the dateOption object from an optional minDate and maxDate, each holding year,
		/// month and day integers, followed by gtEqToday, which is always present. Returns null if
		/// the dateOption schema or a needed bound schema is missing. For example a min_date with
		/// Year, Month and Day set becomes minDate {dateYear, dateMonth, dateDay}.
		/// </summary>
		private JsonInstanceObject GetDateoptions (DateParamClass min_date, DateParamClass max_date, bool gt_eq_today)
		{
			// get the schema for date options
			JsonSchemaObject json_date_schema = JsonSchemaObject.FindSchemaObjectByName ("dateOption", _form_schema.ObjectVerbose);
			if (json_date_schema == null) {
				return null;
			}
			
			// create some helper objects
			JsonSchemaObject json_single_schema = null;
			JsonSchemaObject json_single_sub_schema = null;
			List<JsonInstanceObject> date_object_list = new List<JsonInstanceObject> ();
			List<JsonInstanceObject> single_date_object_list = new List<JsonInstanceObject> ();
			
			// check for min_date/max_date separately
			if (min_date != null) {
				json_single_schema = JsonSchemaObject.FindSchemaObjectByName ("minDate", json_date_schema);
				if (json_single_schema == null) {
					return null;
				}
				
				// create a array and return the object
				json_single_sub_schema = JsonSchemaObject.FindSchemaObjectByName ("dateYear", json_single_schema);
				// Date parts are cast to long? because integer JSON values here are held as long,
				// as in GetArrayObject's integer branch.
				single_date_object_list.Add (new JsonInstanceObject (json_single_sub_schema, (long?)min_date.Year));
				json_single_sub_schema = JsonSchemaObject.FindSchemaObjectByName ("dateMonth", json_single_schema);
				single_date_object_list.Add (new JsonInstanceObject (json_single_sub_schema, (long?)min_date.Month));
				json_single_sub_schema = JsonSchemaObject.FindSchemaObjectByName ("dateDay", json_single_schema);
				single_date_object_list.Add (new JsonInstanceObject (json_single_sub_schema, (long?)min_date.Day));
				date_object_list.Add (new JsonInstanceObject (json_single_schema, single_date_object_list));
			}
			
			// same for the maximum date
			if (max_date != null) {
				// The same helper list is reused for the maximum bound, cleared first so it
				// gathers only maxDate's three parts.
				single_date_object_list.Clear ();
				json_single_schema = JsonSchemaObject.FindSchemaObjectByName ("maxDate", json_date_schema);
				if (json_single_schema == null) {
					return null;
				}
				
				// create a array and return the object
				json_single_sub_schema = JsonSchemaObject.FindSchemaObjectByName ("dateYear", json_single_schema);
				single_date_object_list.Add (new JsonInstanceObject (json_single_sub_schema, (long?)max_date.Year));
				json_single_sub_schema = JsonSchemaObject.FindSchemaObjectByName ("dateMonth", json_single_schema);
				single_date_object_list.Add (new JsonInstanceObject (json_single_sub_schema, (long?)max_date.Month));
				json_single_sub_schema = JsonSchemaObject.FindSchemaObjectByName ("dateDay", json_single_schema);
				single_date_object_list.Add (new JsonInstanceObject (json_single_sub_schema, (long?)max_date.Day));
				date_object_list.Add (new JsonInstanceObject (json_single_schema, single_date_object_list));
			}
			
			// add the gt_eq_today
			json_single_sub_schema = JsonSchemaObject.FindSchemaObjectByName ("gtEqToday", json_date_schema);
			date_object_list.Add (new JsonInstanceObject (json_single_sub_schema, gt_eq_today));
			
			// now we have the date option array
			// get an binding object
			return new JsonInstanceObject (json_date_schema, date_object_list);
		}
		
		/// <summary>
		/// Works like GetDateoptions for timeOption: minTime and maxTime each hold hour, minutes
		/// and seconds as long?, with no extra flag, so with neither bound the object would be
		/// empty; GetBasicScreen calls this only when a bound exists. Returns null if a needed
		/// schema is missing.
		/// </summary>
		private JsonInstanceObject GetTimeoptions (TimeParamClass min_time, TimeParamClass max_time)
		{
			// get the schema for time options
			JsonSchemaObject json_time_schema = JsonSchemaObject.FindSchemaObjectByName ("timeOption", _form_schema.ObjectVerbose);
			if (json_time_schema == null) {
				return null;
			}
			
			// create some helper objects
			JsonSchemaObject json_single_schema = null;
			JsonSchemaObject json_single_sub_schema = null;
			List<JsonInstanceObject> time_object_list = new List<JsonInstanceObject> ();
			List<JsonInstanceObject> single_time_object_list = new List<JsonInstanceObject> ();
			
			// check for min_time/max_time separately
			if (min_time != null) {
				json_single_schema = JsonSchemaObject.FindSchemaObjectByName ("minTime", json_time_schema);
				if (json_single_schema == null) {
					return null;
				}
				
				// create a array and return the object
				json_single_sub_schema = JsonSchemaObject.FindSchemaObjectByName ("timeHour", json_single_schema);
				single_time_object_list.Add (new JsonInstanceObject (json_single_sub_schema, (long?)min_time.Hour));
				json_single_sub_schema = JsonSchemaObject.FindSchemaObjectByName ("timeMinutes", json_single_schema);
				single_time_object_list.Add (new JsonInstanceObject (json_single_sub_schema, (long?)min_time.Minute));
				json_single_sub_schema = JsonSchemaObject.FindSchemaObjectByName ("timeSeconds", json_single_schema);
				single_time_object_list.Add (new JsonInstanceObject (json_single_sub_schema, (long?)min_time.Seconds));
				time_object_list.Add (new JsonInstanceObject (json_single_schema, single_time_object_list));
			}
			
			// same for the maximum time
			if (max_time != null) {
				// Cleared first so it gathers only maxTime's three parts.
				single_time_object_list.Clear ();
				json_single_schema = JsonSchemaObject.FindSchemaObjectByName ("maxTime", json_time_schema);
				if (json_single_schema == null) {
					return null;
				}
				
				// create a array and return the object
				json_single_sub_schema = JsonSchemaObject.FindSchemaObjectByName ("timeHour", json_single_schema);
				single_time_object_list.Add (new JsonInstanceObject (json_single_sub_schema, (long?)max_time.Hour));
				json_single_sub_schema = JsonSchemaObject.FindSchemaObjectByName ("timeMinutes", json_single_schema);
				single_time_object_list.Add (new JsonInstanceObject (json_single_sub_schema, (long?)max_time.Minute));
				json_single_sub_schema = JsonSchemaObject.FindSchemaObjectByName ("timeSeconds", json_single_schema);
				single_time_object_list.Add (new JsonInstanceObject (json_single_sub_schema, (long?)max_time.Seconds));
				time_object_list.Add (new JsonInstanceObject (json_single_schema, single_time_object_list));
			}
			
			// now we have the time option array
			// get an binding object
			return new JsonInstanceObject (json_time_schema, time_object_list);
		}
	}
}
