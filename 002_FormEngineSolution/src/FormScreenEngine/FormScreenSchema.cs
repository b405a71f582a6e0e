/*
 * Builds, once per instance, a JSON schema that describes a form and its screens, using
 * JsonEngine's JsonSchemaObject tree and JsonSchemaEngine for serialization. The constructor
 * creates the engine and calls SetFormSchema. That method registers the screen and date/time
 * definitions on a root object, adds the form-level properties, and finally produces a verbose
 * copy by deserializing the compact string. The public properties lazily cache serialized strings
 * and named sub-objects. Compact lookups read the hand-built tree, while MainScreen and
 * ScreenListSchema read the verbose copy. Every accessor therefore depends on SetFormSchema having
 * run first.
 */
using System;

using JsonEngine;

namespace FormScreenEngine
{		
	public class FormSchema
	{		
		/// <summary>
		/// Root of the hand-built schema tree; every other cached field is derived from it.
		/// </summary>
		private JsonSchemaObject _form_schema_object;
		private JsonSchemaObject _basic_screen_def_object;
		private JsonSchemaObject _main_screen_object;
		/// <summary>
		/// Tree obtained by deserializing the compact string, so lookups on it see what the engine
		/// parsed rather than the objects built in code.
		/// </summary>
		private JsonSchemaObject _form_schema_object_verbose;
		private JsonSchemaObject _form_schema_screen_list;

		private string _form_schema_string;
		private string _form_schema_string_verbose;

		private JsonSchemaEngine _json_schema_engine;
		
		
		
		public FormSchema()
		{
			_json_schema_engine = new JsonSchemaEngine(-1);
			
			SetFormSchema();
		}
				
		
		/// <summary>
		/// Serializes on first use and caches the result. Because SetFormSchema already reads this
		/// property, later changes made through ObjectCompact are not reflected here.
		/// </summary>
		public string StringCompact
		{
			get
			{
				if (string.IsNullOrEmpty(_form_schema_string))
				{
					_form_schema_string = _json_schema_engine.Serialize(_form_schema_object);
				}
				return _form_schema_string;
			}
		}
		
		
		public JsonSchemaObject ObjectCompact
		{
			get
			{
				return _form_schema_object;
			}
		}

		
		public JsonSchemaObject ObjectVerbose
		{
			get
			{
				return _form_schema_object_verbose;
			}
		}
		
		
		/// <summary>
		/// On first access this re-deserializes StringCompact and replaces
		/// _form_schema_object_verbose with the new tree. MainScreen or ScreenListSchema values
		/// cached before that point still refer to the earlier tree.
		/// </summary>
		public string StringVerbose
		{
			get
			{
				if (string.IsNullOrEmpty(_form_schema_string_verbose))
				{
					_form_schema_object_verbose = _json_schema_engine.Deserialize(StringCompact);
					_form_schema_string_verbose = _json_schema_engine.Serialize(_form_schema_object_verbose);
				}
				return _form_schema_string_verbose;
			}
		}
		
		
		public JsonSchemaObject BasicScreenObject
		{
			get
			{
				if (_basic_screen_def_object == null)
				{
					_basic_screen_def_object = JsonSchemaObject.FindSchemaObjectByName("basicScreenDef", ObjectCompact.Definitions);
				}
				return _basic_screen_def_object;
			}
		}
		
		
		/// <summary>
		/// Two-step lookup in the verbose tree: first the formScreens entry, then mainScreen inside
		/// whatever that search returned.
		/// </summary>
		public JsonSchemaObject MainScreen
		{
			get
			{
				if (_main_screen_object == null)
				{
					JsonSchemaObject form_screens = JsonSchemaObject.FindSchemaObjectByName("formScreens", ObjectVerbose);
					_main_screen_object = JsonSchemaObject.FindSchemaObjectByName("mainScreen", form_screens);										
				}
				return _main_screen_object;
			}
		}		
		
		
		/// <summary>
		/// Shares its lookup with the first step of MainScreen, but caches the result separately.
		/// </summary>
		public JsonSchemaObject ScreenListSchema
		{
			get
			{
				if (_form_schema_screen_list == null)
				{
					_form_schema_screen_list = JsonSchemaObject.FindSchemaObjectByName("formScreens", ObjectVerbose);					
				}
				return _form_schema_screen_list;
			}
		}
		
		
		/// <summary>
		/// Assembles the whole root schema. The definitions are added before the properties, and
		/// the verbose copy is made last, only after the tree is complete.
		/// </summary>
		private void SetFormSchema()
		{
			_form_schema_object = new JsonSchemaObject(
				JSON_VERSION.V4
				, "JSON Form Schema"
				, "This is version 1 of JSON Form Schema"
				, "JsonFormSchema_v1"
				, false
				, 1
				, null
			);
			
			// Four definitions are registered here; the pointers built below and in
			// GetDateoptions/GetTimeoptions refer to them only by name.
			_form_schema_object.AddDefinition(FormScreenObject());
			_form_schema_object.AddDefinition(ScreenObject());
			_form_schema_object.AddDefinition(FormScreenUtility.DateFormatSchema(false));
			_form_schema_object.AddDefinition(FormScreenUtility.TimeFormatSchema(false));
			
			JsonSchemaObject form_name = new JsonSchemaObject(
				"formName"	
				, JSON_TYPE.STRING
				, string.Empty
				, true
			);
			
			JsonSchemaObject form_id = new JsonSchemaObject(
				"formID"	
				, JSON_TYPE.STRING
				, string.Empty
				, true
			);
			
			JsonSchemaObject form_description = new JsonSchemaObject(
				"formDescription"	
				, JSON_TYPE.STRING
				, string.Empty
				, false
			);
			
			JsonSchemaObject form_public_key = new JsonSchemaObject(
				"formPublicKey"	
				, JSON_TYPE.STRING
				, string.Empty
				, false
			);
			
			JsonSchemaObject can_save_partial = new JsonSchemaObject(
				"canSavePartial"	
				, JSON_TYPE.BOOLEAN
				, string.Empty
				, false
			);
			
			JsonSchemaObject form_screen = new JsonSchemaObject(
				"formScreen"
				, JSON_POINTER_TYPE.DEFINITIONS
				, FormScreenObject().ObjectName
				, string.Empty
				, false
			);
			
			JsonSchemaObject form_navigation_start_screen_id = new JsonSchemaObject(
				"formNameScreenID"	
				, JSON_TYPE.STRING
				, string.Empty
				, false
			);
			
			// Array-style entry that holds the formScreen pointer as its single item.
			JsonSchemaObject form_screens = new JsonSchemaObject(
				"formScreens"	
				, null
				, null
				, true 
				, false
				, string.Empty
				, false
			);
			
			form_screens.AddObject(form_screen);
			
			_form_schema_object.AddObject(form_name);
			_form_schema_object.AddObject(form_id);
			_form_schema_object.AddObject(form_description);
			_form_schema_object.AddObject(form_public_key);
			_form_schema_object.AddObject(can_save_partial);
			_form_schema_object.AddObject(form_navigation_start_screen_id);
			_form_schema_object.AddObject(form_screens);
			
			// Reading StringCompact here serializes the finished tree and fills
			// _form_schema_string as a side effect.
			_form_schema_object_verbose = _json_schema_engine.Deserialize(this.StringCompact);
		}
			
		
		
		/// <summary>
		/// Builds a new formScreenDef tree on each call. It is public and is also called twice
		/// inside SetFormSchema.
		/// </summary>
		public JsonSchemaObject FormScreenObject()
		{
			JsonSchemaObject form_screen_def = new JsonSchemaObject(
				"formScreenDef"
				, 1
				, 2
				, false
				, string.Empty
				, false
			);
			
			// Points to the basicScreenDef definition by name, taken from a freshly built
			// ScreenObject.
			JsonSchemaObject main_screen = new JsonSchemaObject(
				"mainScreen"
				, JSON_POINTER_TYPE.DEFINITIONS
				, ScreenObject().ObjectName
				, string.Empty
				, false
			);
			
			form_screen_def.AddObject(main_screen);
			
			JsonSchemaObject sub_screen = new JsonSchemaObject(
				"subScreenList"	
				, null
				, null
				, true
				, false
				, string.Empty
				, false
			);
						
			// The same main_screen reference is passed both to form_screen_def and to sub_screen's
			// item list.
			sub_screen.AddObject(main_screen);
			form_screen_def.AddObject(sub_screen);
			
			return form_screen_def;
		}
		
		
		/// <summary>
		/// Describes a single screen. Its members come from locally built properties, from
		/// FormScreenUtility values, and from the Get* helpers below, added in a fixed order.
		/// </summary>
		private JsonSchemaObject ScreenObject()
		{
			JsonSchemaObject basic_screen_def = new JsonSchemaObject(
				"basicScreenDef"
				, JSON_TYPE.OBJECT
				, "The Basic Screen Object"
				, false
			);
			
			JsonSchemaObject screen_group_id = new JsonSchemaObject(
				"screenGroupID"	
				, JSON_TYPE.STRING
				, string.Empty
				, false
			);
			
			// Gives screenGroupID the default "Default" when no value is supplied.
			screen_group_id.SetDefaultValue("Default");
			
			basic_screen_def.AddObject(screen_group_id);
			
			JsonSchemaObject screen_id = new JsonSchemaObject(
				"screenID"	
				, JSON_TYPE.STRING
				, string.Empty
				, true
			);
			
			basic_screen_def.AddObject(screen_id);
			
			JsonSchemaObject screen_display_object = JsonSchemaObject.CopyObject(FormScreenUtility.ScreenDisplayObjectArray);
			
			basic_screen_def.AddObject(screen_display_object);
			
			JsonSchemaObject widget_type = new JsonSchemaObject(
				"screenwidgetType"	
				, JSON_TYPE.STRING
				, string.Empty
				, true
			);
			
			// Restricts screenwidgetType to the values in FormScreenUtility.widgetTypes.
			widget_type.AddEnumList(FormScreenUtility.widgetTypes, -1);
				
			basic_screen_def.AddObject(widget_type);
			
			JsonSchemaObject input_required = new JsonSchemaObject(
				"inputRequired"	
				, JSON_TYPE.BOOLEAN
				, string.Empty
				, true
			);
			
			basic_screen_def.AddObject(input_required);
			
			JsonSchemaObject widget_schema = new JsonSchemaObject(
				"widgetSchema"	
				, JSON_TYPE.STRING
				, string.Empty
				, true
			);
			
			basic_screen_def.AddObject(widget_schema);
			
			
			basic_screen_def.AddObject(GetoptionsSchema());
			basic_screen_def.AddObject(GetoptionsLabelSchema());
			basic_screen_def.AddObject(GetcascadeoptionsSchema());			
			// Passing false keeps the pointer names consistent with the date and time definitions
			// that SetFormSchema registers with false.
			basic_screen_def.AddObject(GetDateoptions(false));
			basic_screen_def.AddObject(GetTimeoptions(false));			
			basic_screen_def.AddObject(GetScreenBindSchema());
			basic_screen_def.AddObject(GetScreenErrorSchema());			
						
			basic_screen_def.AddObject(FormScreenUtility.InfoDisplayArray);
			
			return basic_screen_def;
		}
		
		
		/// <summary>
		/// Describes a condition that ties a screen to a widget value on another screen, given by
		/// screenID, widgetName, widgetValue and an operator.
		/// </summary>
		private JsonSchemaObject GetScreenBindSchema()
		{
			JsonSchemaObject screen_bind_object = new JsonSchemaObject(
					"screenBindObject"
					, JSON_TYPE.OBJECT
					, "This Object contains values that binds one screen to the value of another"
					, false
			);
			
			JsonSchemaObject screen_id = new JsonSchemaObject(
				"screenID"	
				, JSON_TYPE.STRING
				, string.Empty
				, true			
			);
			

			JsonSchemaObject widget_name = new JsonSchemaObject(
				"widgetName"	
				, JSON_TYPE.STRING
				, string.Empty
				, true			
			);
			
			// Unlike the other array-style entries, this one passes true as its last argument. Its
			// single item is an unnamed string schema.
			JsonSchemaObject widget_value = new JsonSchemaObject(
				"widgetValue"	
				, null
				, null
				, true
				, false
				, string.Empty
				, true
			);
			
			widget_value.AddObject( new JsonSchemaObject(string.Empty, JSON_TYPE.STRING, string.Empty, false));

			JsonSchemaObject bind_screen_operator = new JsonSchemaObject(
				"bindScreenOperator"	
				, JSON_TYPE.STRING
				, string.Empty
				, false
			);
			
			// Restricts bindScreenOperator to FormScreenUtility.BindOperators.
			bind_screen_operator.AddEnumList(FormScreenUtility.BindOperators, 0);
			
			screen_bind_object.AddObject(screen_id);
			screen_bind_object.AddObject(widget_name);
			screen_bind_object.AddObject(widget_value);
			screen_bind_object.AddObject(bind_screen_operator);
			
			return screen_bind_object;
		}
		
		
		/// <summary>
		/// Builds an unnamed array with one anonymous item and hands it to the cascadeOptions
		/// constructor. It then adds screenID and widgetName as named members beside it.
		/// </summary>
		private JsonSchemaObject GetcascadeoptionsSchema()
		{			
			
			JsonSchemaObject options = new JsonSchemaObject(
				string.Empty
				, null
				, null
				, true
				, false
				, string.Empty
				, false
			);
					
			
			options.AddObject(FormScreenUtility.GetSchemaAnon(string.Empty));
			
			JsonSchemaObject screen_id = new JsonSchemaObject(
				"screenID"	
				, JSON_TYPE.STRING
				, string.Empty
				, true
			);
			
			JsonSchemaObject widget_name = new JsonSchemaObject(
				"widgetName"	
				, JSON_TYPE.STRING
				, string.Empty
				, true
			);
			
			JsonSchemaObject cascade_options = new JsonSchemaObject(
				"cascadeOptions"	
				, null
				, null
				, options
				, string.Empty
				, false
			);
			
			cascade_options.AddObject(screen_id);
			cascade_options.AddObject(widget_name);
			
			return cascade_options;
		}
		
		
		
		/// <summary>
		/// An options array whose single item comes from FormScreenUtility.GetSchemaAnon with an
		/// empty name.
		/// </summary>
		private JsonSchemaObject GetoptionsSchema()
		{			
			
			JsonSchemaObject options = new JsonSchemaObject(
				"options"
				, null
				, null
				, true 
				, false
				, string.Empty
				, false
			);
			
			
			options.AddObject(FormScreenUtility.GetSchemaAnon(string.Empty));
			
			return options;
		}
		
		
		/// <summary>
		/// Same shape as GetoptionsSchema, but named optionLabels.
		/// </summary>
		private JsonSchemaObject GetoptionsLabelSchema()
		{
			
			JsonSchemaObject options = new JsonSchemaObject(
				"optionLabels"	
				, null
				, null
				, true 
				, false
				, string.Empty
				, false
			);
			
			options.AddObject(FormScreenUtility.GetSchemaAnon(string.Empty));

			return options;
		}
		
		/// <summary>
		/// Both maxDate and minDate are pointers to the same date definition, resolved by name. The
		/// save_as_utc flag only affects which name is computed.
		/// </summary>
		private JsonSchemaObject GetDateoptions(bool save_as_utc)
		{
			
			JsonSchemaObject date_options = new JsonSchemaObject(
				"dateOption"	
				, null
				, null
				, false 
				, string.Empty
				, false
			);
			
			JsonSchemaObject max_date = new JsonSchemaObject(
				"maxDate"	
				, JSON_POINTER_TYPE.DEFINITIONS
				, FormScreenUtility.DateFormatSchema(save_as_utc).ObjectName
				, string.Empty
				, false
			);
			
			date_options.AddObject(max_date);
			
			JsonSchemaObject min_date = new JsonSchemaObject(
				"minDate"	
				, JSON_POINTER_TYPE.DEFINITIONS
				, FormScreenUtility.DateFormatSchema(save_as_utc).ObjectName
				, string.Empty
				, false
			);
			
			date_options.AddObject(min_date);
			
			// Stored as a plain boolean, with no pointer.
			JsonSchemaObject gtEqToday = new JsonSchemaObject(
				"gtEqToday"
				, JSON_TYPE.BOOLEAN
				, string.Empty
				, false
			);
			
			date_options.AddObject(gtEqToday);
			
			return date_options;
		}
		
		
		/// <summary>
		/// Time counterpart of GetDateoptions, with maxTime and minTime pointing to the time
		/// definition; it has no boolean member.
		/// </summary>
		private JsonSchemaObject GetTimeoptions(bool save_as_utc)
		{
			
			JsonSchemaObject time_options = new JsonSchemaObject(
				"timeOption"	
				, null
				, null
				, false 
				, string.Empty
				, false
			);
				
			JsonSchemaObject max_time = new JsonSchemaObject(
				"maxTime"	
				, JSON_POINTER_TYPE.DEFINITIONS
				, FormScreenUtility.TimeFormatSchema(save_as_utc).ObjectName
				, string.Empty
				, false
			);
			
			time_options.AddObject(max_time);
			
			JsonSchemaObject min_time = new JsonSchemaObject(
				"minTime"	
				, JSON_POINTER_TYPE.DEFINITIONS
				, FormScreenUtility.TimeFormatSchema(save_as_utc).ObjectName
				, string.Empty
				, false
			);
			
			time_options.AddObject(min_time);
			
			return time_options;
		}
		
		
		/// <summary>
		/// Describes an error entry made of two string members, errorID and errorMessage.
		/// </summary>
		private JsonSchemaObject GetScreenErrorSchema()
		{		
		
			JsonSchemaObject screen_error_object = new JsonSchemaObject(
					"ScreenErrorObject"
					, JSON_TYPE.OBJECT
					, "This error message object"
					, false
			);
			
			JsonSchemaObject error_id = new JsonSchemaObject(
				"errorID"	
				, JSON_TYPE.STRING
				, string.Empty
				, true			
			);
			

			JsonSchemaObject error_message = new JsonSchemaObject(
				"errorMessage"	
				, JSON_TYPE.STRING
				, string.Empty
				, true			
			);
			
			screen_error_object.AddObject(error_id);
			screen_error_object.AddObject(error_message);
			
			return screen_error_object;
		}
		
		
		/// <summary>
		/// Builds a geoLocation object with longitude, latitude, altitude, provider and accuracy
		/// members. Each member uses the overload that takes three double? arguments, all passed as
		/// null.
		/// </summary>
		private JsonSchemaObject GetGpsObjectSchema()
		{
			
			JsonSchemaObject gps_object = new JsonSchemaObject(
					"geoLocation"
					, JSON_TYPE.OBJECT
					, string.Empty
					, false
			);
			
			JsonSchemaObject longitude = new JsonSchemaObject(
				"longitude"	
				, JSON_TYPE.NUMBER
				, (double?)null
				, (double?)null
				, (double?)null			
				, string.Empty
				, true			
			);
			
			JsonSchemaObject latitude = new JsonSchemaObject(
				"latitude"	
				, JSON_TYPE.NUMBER
				, (double?)null
				, (double?)null
				, (double?)null				
				, string.Empty
				, true			
			);
			
			JsonSchemaObject altitude = new JsonSchemaObject(
				"altitude"	
				, JSON_TYPE.NUMBER
				, (double?)null
				, (double?)null
				, (double?)null				
				, string.Empty
				, true			
			);
			
			JsonSchemaObject provider = new JsonSchemaObject(
				"provider"	
				, JSON_TYPE.STRING
				, (double?)null
				, (double?)null
				, (double?)null				
				, string.Empty
				, true			
			);
			
			JsonSchemaObject accuracy = new JsonSchemaObject(
				"accuracy"	
				, JSON_TYPE.NUMBER
				, (double?)null
				, (double?)null
				, (double?)null				
				, string.Empty
				, true			
			);
			
			gps_object.AddObject(longitude);
			gps_object.AddObject(latitude);
			gps_object.AddObject(altitude);
			gps_object.AddObject(provider);
			gps_object.AddObject(accuracy);
			
			return gps_object;
		}
		
		
		
				
	}//End FormSchema

}
