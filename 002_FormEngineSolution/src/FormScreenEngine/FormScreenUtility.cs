/*
 * Collects the key names, widget type names and locale codes that form screens use in JSON, and
 * builds JsonEngine schema pieces from them. Many lists and schema objects are built on the first
 * read of a static property, cached in a private static field, and then handed out as that same
 * instance, so a caller that changes one changes it for every later caller. The screen checks
 * IsRepeatableScreen and IsBindableScreen first call IsValidwidgetType, which tests against the
 * widgetTypes list, and throw on unknown types. Date and time schemas and the partial input schema
 * are rebuilt on each call. The encrypted dump puts one shared nested schema inside a fresh root
 * and can be serialized through JsonSchemaEngine. Start and end screens come from one shared
 * FormScreenInstance over the cached FormSchema, with fresh GUIDs on each call.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using JsonEngine;

namespace FormScreenEngine
{
	/// <summary>
	/// Has only static members: string constants naming JSON keys and widget types, cached lists
	/// and schema objects built from those constants, and helpers that classify, parse or validate
	/// values against the lists.
	/// </summary>
	public class FormScreenUtility
	{
        // GeoLocation Json Object constants
		public const string JSON_GPS_OBJECT_NAME = "geoLocation";
		/// <summary>
		/// Keys for the fields inside the geoLocation object; each is used as exact text, so
		/// renaming one changes every schema or lookup built from it.
		/// </summary>
		public const string JSON_GPS_LONGITUDE_NAME = "longitude";
		public const string JSON_GPS_LATITUDE_NAME = "latitude";
		public const string JSON_GPS_ALTITUDE_NAME = "altitude";
		public const string JSON_GPS_BEARING_NAME = "bearing";
		public const string JSON_GPS_ACCURACY_NAME = "accuracy";
		public const string JSON_GPS_PROVIDER_NAME = "provider";

        // Date format c constants
		public const string JSON_DATE_YEAR_NAME = "dateYear";
		/// <summary>
		/// Used by DateFormatSchema as the names of its year, month and day children.
		/// </summary>
		public const string JSON_DATE_MONTH_NAME = "dateMonth";
		public const string JSON_DATE_DAY_NAME = "dateDay";

        // Time format Json constants
		public const string JSON_TIME_DEF_NAME = "timeFormatDef";
		/// <summary>
		/// JSON_TIME_DEF_NAME names the object TimeFormatSchema builds, and the hour, minute and
		/// seconds keys name its children.
		/// </summary>
		public const string JSON_TIME_HOUR_NAME = "timeHour";
        public const string JSON_TIME_MINUTE_NAME = "timeMinutes";
        public const string JSON_TIME_SECONDS_NAME = "timeSeconds";
        public const string JSON_TIME_MAX_NAME = "maxTime";
        public const string JSON_TIME_MIN_NAME = "minTime";

        // Repeat screen constants
        public const string JSON_REPEAT_COUNT = "count";

        // Meta Data constants
        public const string JSON_TIME_SPAN_DAYS_NAME = "days";
        /// <summary>
        /// Child names of the timeSpan object built by TimeSpanSchema, each created there as an
        /// integer field.
        /// </summary>
        public const string JSON_TIME_SPAN_HOUR_NAME = "hours";
        public const string JSON_TIME_SPAN_MINUTES_NAME = "minutes";
        public const string JSON_TIME_SPAN_SECONDS_NAME = "seconds";

        // MEDIA FILE STRINGS
        public const string JSON_FILE_NAME_STRING = "fileName";
        /// <summary>
        /// In this group, JSON_UTC_STRING is the boolean child that DateFormatSchema and
        /// TimeFormatSchema add, with its default taken from their save_as_utc argument.
        /// </summary>
        public const string JSON_FILE_PATH_STRING = "filePath";
        public const string JSON_FILE_OBJECT_STRING = "fileObject";
        public const string JSON_ANNOTATE_STRING = "annotate";
        public const string JSON_UTC_STRING = "saveAsUtc";

        // INPUT STRINGS
        public const string JSON_CASCADE_OPTIONS = "cascadeOptions";
        /// <summary>
        /// The encrypted data, data signature and public key keys name the three children of
        /// CryptSchema, and JSON_ENCRYPTED_DUMP_STRING names the object EncryptedDump wraps it in.
        /// JSON_META_DATA holds the same text as FORM_WIDGET_META_DATA_STRING.
        /// </summary>
        public const string JSON_OPTIONS_STRING = "options";
        public const string JSON_OPTION_LABELS_STRING = "optionLabels";
        public const string JSON_META_DATA = "metaData";
        public const string JSON_ENCRYPTED_DATA_STRING = "encryptedData";
        public const string JSON_DATA_SIGNATURE_STRING = "dataSignature";
        public const string JSON_PUBLIC_KEY_STRING = "publicKey";
        public const string JSON_DATA_DUMP_STRING = "dataDump";
        public const string JSON_ENCRYPTED_DUMP_STRING = "encryptedDump";

        // Date Format JSON constants
        public const string JSON_META_DEFAULT_VALUE = "Default";
        public const string JSON_DATE_OPTION_NAME = "dateOption";
        public const string JSON_DATE_FORMAT_NAME = "dateFormatDef";
        public const string JSON_DATE_MAX_NAME = "maxDate";
        public const string JSON_DATE_MIN_NAME = "minDate";
        public const string JSON_DATE_GT_EQ_TODAY_NAME = "gtEqToday";
        public const string JSON_TIME_OPTION_NAME = "timeOption";

        // DISPLAY ARRAY CONSTANTS
        public const string JSON_DISPLAY_CODE_STRING = "localeCode";
        /// <summary>
        /// JSON_DISPLAY_CODE_STRING is the locale code child in both display arrays and is limited
        /// to LocaleCodeList there; JSON_DISPLAY_TEXT_STRING is the text child of InfoDisplayArray
        /// entries.
        /// </summary>
        public const string JSON_DISPLAY_TEXT_STRING = "localeText";

        // FORM INFO CONSTANTS
        public const string FORM_SAVE_PARTIAL_STRING = "canSavePartial";

        // formSchema CONSTANTS

        public const string FORM_NAME_STRING = "formName";
        public const string FORM_ID_STRING = "formID";
        public const string FORM_DESCRIPTION_STRING = "formDescription";
        public const string FORM_PUBLIC_KEY_STRING = "formPublicKey";

        public const string FORM_SCREEN_BASIC_DEF_STRING = "basicScreenDef";
		public const string FORM_SCREEN_BASIC_STRING = "basicScreen";
        public const string FORM_SCREEN_MAIN_STRING = "mainScreen";
        public const string FORM_SCREEN_SUB_LIST_STRING = "subScreenList";
        public const string FORM_SCREEN_SUB_OBJECT_STRING = "subScreens";

		// screen Constants
		public const string FORM_SCREEN_STRING = "formScreen";
		public const string FORM_SCREEN_LIST_STRING = "formScreens";
		public const string FORM_SCREEN_DEF_STRING = "formScreenDef";
		public const string FORM_NAME_SCREEN_ID_STRING = "formNameScreenID";
		public const string FORM_SCREEN_GROUP_ID_STRING = "screenGroupID";
		public const string FORM_SCREEN_ID_STRING = "screenID";
		/// <summary>
		/// The label and hint keys name the children of each ScreenDisplayObjectArray entry, and
		/// the two display array keys below them name the arrays themselves.
		/// </summary>
		public const string FORM_SCREEN_LABEL_STRING = "screenLabel";
		public const string FORM_SCREEN_DISPLAY_ARRAY_STRING = "screenDisplayArray";
		public const string FORM_SCREEN_HINT_STRING = "screenHint";
		public const string FORM_SCREEN_WIDGET_TYPE_STRING = "screenwidgetType";
		public const string FORM_SCREEN_WIDGET_SCHEMA_STRING = "widgetSchema";
        public const string FORM_INFO_DISPLAY_ARRAY_STRING = "infoDisplayArray";
		public const string FORM_SCREEN_ERROR_ID_STRING = "errorID";
		public const string FORM_SCREEN_ERROR_MSG_STRING = "errorMessage";
		public const string FORM_SCREEN_ERROR_OBJ_STRING = "ScreenErrorObject";
		public const string FORM_SCREEN_INPUT_REQUIRED_STRING = "inputRequired";
		public const string FORM_SCREEN_WIDGET_NAME_STRING = "widgetName";
		public const string FORM_SCREEN_WIDGET_VALUE_STRING = "widgetValue";
		public const string FORM_SCREEN_BIND_OBJECT_STRING = "screenBindObject";
		public const string FORM_SCREEN_BIND_OPT_STRING = "bindScreenOperator";
		/// <summary>
		/// Bind operator texts, collected by BindOperators. The two-character ones are separate
		/// strings, not built from the single-character ones.
		/// </summary>
		public const string FORM_SCREEN_BIND_OPT_GT_STRING = ">";
		public const string FORM_SCREEN_BIND_OPT_LT_STRING = "<";
		public const string FORM_SCREEN_BIND_OPT_EQ_STRING = "=";
		public const string FORM_SCREEN_BIND_OPT_LTE_STRING = "<=";
		public const string FORM_SCREEN_BIND_OPT_GTE_STRING = ">=";
		public const string FORM_SCREEN_BIND_OPT_NTE_STRING = "<>";

		// Supported widgetTypes
		public const string FORM_WIDGET_GEO_LOCATION_STRING = "location";
		/// <summary>
		/// IsValidwidgetType accepts a widget type only if its text appears in the widgetTypes list
		/// below, so a new constant here also needs an entry there.
		/// </summary>
		public const string FORM_WIDGET_MULTI_CHOICE_STRING = "multipleChoice";
		public const string FORM_WIDGET_MULTI_CHOICE_LIST_STRING = "multipleChoiceList";
		public const string FORM_WIDGET_SINGLE_CHOICE_STRING = "singleChoice";
		public const string FORM_WIDGET_SINGLE_CHOICE_LIST_STRING = "singleChoiceList";
		public const string FORM_WIDGET_INPUT_TEXT_STRING = "textInput";
		public const string FORM_WIDGET_INPUT_TEXT_LIST_STRING = "textInputList";
		public const string FORM_WIDGET_INPUT_NUMBER_STRING = "numberInput";
		public const string FORM_WIDGET_INPUT_NUMBER_LIST_STRING = "numberInputList";
		public const string FORM_WIDGET_INPUT_INTEGER_STRING = "integerInput";
		public const string FORM_WIDGET_INPUT_INTEGER_LIST_STRING = "integerInputList";
		public const string FORM_WIDGET_AUDIO_STRING = "audio";
		public const string FORM_WIDGET_PHOTO_STRING = "photo";
		public const string FORM_WIDGET_VIDEO_STRING = "video";
		public const string FORM_WIDGET_DATE_STRING = "date";
        public const string FORM_WIDGET_DATE_TIME_STRING = "date-time";
		public const string FORM_WIDGET_TIME_STRING = "time";
		public const string FORM_WIDGET_CODE_SCAN_STRING = "codeScan";
		public const string FORM_WIDGET_DRAW_STRING = "draw";
		public const string FORM_WIDGET_SIGNATURE_STRING = "signature";
		public const string FORM_WIDGET_START_STRING = "formStart";
		public const string FORM_WIDGET_END_STRING = "formEnd";
		public const string FORM_WIDGET_INFO_STRING = "info";
		public const string FORM_WIDGET_META_DATA_STRING = "metaData";
		public const string FORM_WIDGET_ACK_STRING = "acknowledge";
		public const string FORM_WIDGET_NULL_STRING = "null";
        public const string FORM_WIDGET_CASCADE_STRING = "cascade";
        public const string FORM_WIDGET_REPEAT_STRING = "repeat";

		// Json Meta Data Values
		public const string FORM_META_DATA_SIM_SERIAL_STRING = "simSerial";
		/// <summary>
		/// Meta data names. MetaData lists all seven, and both IsValidMetaData(List&lt;string&gt;)
		/// and IsValidMetadata accept only these exact strings.
		/// </summary>
		public const string FORM_META_DATA_START_DATE_STRING = "startDate";
		public const string FORM_META_DATA_END_DATE_STRING = "endDate";
		public const string FORM_META_DATA_DEVICE_ID_STRING = "deviceID";
		public const string FORM_META_DATA_SUBSCRIBER_ID_STRING = "subscriberID";
		public const string FORM_META_DATA_PHONE_NUM_STRING = "phoneNum";
		public const string FORM_META_DATA_TIME_SPAN_STRING = "timeSpan";

		/// <summary>
		/// Cache for MetaData; it stays null until the getter first runs.
		/// </summary>
		static List<string> _meta_data_list;
		/// <summary>
		/// Builds the seven meta data names on the first read and returns the same List on every
		/// later read, so adding or removing entries through that reference changes what the meta
		/// data checks accept.
		/// </summary>
		public static List<string> MetaData
		{
			get 
			{ 
				if (_meta_data_list != null)
				{
					return _meta_data_list;
				}

				_meta_data_list = new List<string>();
				_meta_data_list.Add(FORM_META_DATA_SIM_SERIAL_STRING);
				_meta_data_list.Add(FORM_META_DATA_START_DATE_STRING);
				_meta_data_list.Add(FORM_META_DATA_END_DATE_STRING);
				_meta_data_list.Add(FORM_META_DATA_DEVICE_ID_STRING);
				_meta_data_list.Add(FORM_META_DATA_SUBSCRIBER_ID_STRING);
				_meta_data_list.Add(FORM_META_DATA_PHONE_NUM_STRING);
                _meta_data_list.Add(FORM_META_DATA_TIME_SPAN_STRING);

				return _meta_data_list;
			}
		}

		static List<string> _bind_opt_list;
		/// <summary>
		/// Uses the same caching pattern for the six operators, listed in the order =, &gt;, &gt;=,
		/// &lt;, &lt;=, &lt;&gt;, which is not the order the constants are declared in.
		/// </summary>
		public static List<string> BindOperators
		{
			get 
			{ 
				if (_bind_opt_list != null)
				{
					return _bind_opt_list;
				}

				_bind_opt_list = new List<string>();
				_bind_opt_list.Add(FormScreenUtility.FORM_SCREEN_BIND_OPT_EQ_STRING);
				_bind_opt_list.Add(FormScreenUtility.FORM_SCREEN_BIND_OPT_GT_STRING);
				_bind_opt_list.Add(FormScreenUtility.FORM_SCREEN_BIND_OPT_GTE_STRING);
				_bind_opt_list.Add(FormScreenUtility.FORM_SCREEN_BIND_OPT_LT_STRING);
				_bind_opt_list.Add(FormScreenUtility.FORM_SCREEN_BIND_OPT_LTE_STRING);
				_bind_opt_list.Add(FormScreenUtility.FORM_SCREEN_BIND_OPT_NTE_STRING);

				return _bind_opt_list;
			}
		}

        static List<string> _widget_types_list;
		/// <summary>
		/// Lowercase-named list of 27 widget type strings. IsValidwidgetType scans it, so this list
		/// decides which types the checks in this class accept.
		/// </summary>
		public static List<string> widgetTypes
		{
			get 
			{ 
				if (_widget_types_list != null)
				{
					return _widget_types_list;
				}

				_widget_types_list = new List<string>();
                _widget_types_list.Add(FormScreenUtility.FORM_WIDGET_GEO_LOCATION_STRING);
                _widget_types_list.Add(FormScreenUtility.FORM_WIDGET_MULTI_CHOICE_STRING);
                _widget_types_list.Add(FormScreenUtility.FORM_WIDGET_MULTI_CHOICE_LIST_STRING);
                _widget_types_list.Add(FormScreenUtility.FORM_WIDGET_SINGLE_CHOICE_STRING);
                _widget_types_list.Add(FormScreenUtility.FORM_WIDGET_SINGLE_CHOICE_LIST_STRING);
                _widget_types_list.Add(FormScreenUtility.FORM_WIDGET_INPUT_TEXT_STRING);
                _widget_types_list.Add(FormScreenUtility.FORM_WIDGET_INPUT_TEXT_LIST_STRING);
                _widget_types_list.Add(FormScreenUtility.FORM_WIDGET_INPUT_NUMBER_STRING);
                _widget_types_list.Add(FormScreenUtility.FORM_WIDGET_INPUT_NUMBER_LIST_STRING);
                _widget_types_list.Add(FormScreenUtility.FORM_WIDGET_INPUT_INTEGER_STRING);
                _widget_types_list.Add(FormScreenUtility.FORM_WIDGET_INPUT_INTEGER_LIST_STRING);
                _widget_types_list.Add(FormScreenUtility.FORM_WIDGET_PHOTO_STRING);
                _widget_types_list.Add(FormScreenUtility.FORM_WIDGET_VIDEO_STRING);
                _widget_types_list.Add(FormScreenUtility.FORM_WIDGET_DATE_STRING);
                _widget_types_list.Add(FormScreenUtility.FORM_WIDGET_TIME_STRING);
                _widget_types_list.Add(FormScreenUtility.FORM_WIDGET_DATE_TIME_STRING);
                _widget_types_list.Add(FormScreenUtility.FORM_WIDGET_CODE_SCAN_STRING);
                _widget_types_list.Add(FormScreenUtility.FORM_WIDGET_DRAW_STRING);
                _widget_types_list.Add(FormScreenUtility.FORM_WIDGET_SIGNATURE_STRING);
                _widget_types_list.Add(FormScreenUtility.FORM_WIDGET_START_STRING);
                _widget_types_list.Add(FormScreenUtility.FORM_WIDGET_END_STRING);
                _widget_types_list.Add(FormScreenUtility.FORM_WIDGET_INFO_STRING);
                _widget_types_list.Add(FormScreenUtility.FORM_WIDGET_ACK_STRING);
                _widget_types_list.Add(FormScreenUtility.FORM_WIDGET_META_DATA_STRING);
                _widget_types_list.Add(FormScreenUtility.FORM_WIDGET_NULL_STRING);
                _widget_types_list.Add(FormScreenUtility.FORM_WIDGET_CASCADE_STRING);
                _widget_types_list.Add(FormScreenUtility.FORM_WIDGET_REPEAT_STRING);

				return _widget_types_list;
			}
		}

        static List<FormWidgetType> _widget_object_list;
        /// <summary>
        /// Pairs 21 types with display names. Video, date-time, draw, formStart, formEnd and null
        /// are in widgetTypes but not here, so a type can pass IsValidwidgetType without having an
        /// entry or a Name in this list.
        /// </summary>
        public static List<FormWidgetType> WidgetTypes
        {
            get
            {
                if (_widget_object_list != null)
                {
                    return _widget_object_list;
                }

                _widget_object_list = new List<FormWidgetType>();
                _widget_object_list.Add(new FormWidgetType() { ID = FormScreenUtility.FORM_WIDGET_GEO_LOCATION_STRING, Name = "Location" });
                _widget_object_list.Add(new FormWidgetType() { ID = FormScreenUtility.FORM_WIDGET_MULTI_CHOICE_STRING, Name = "Multiple Choice" });
                _widget_object_list.Add(new FormWidgetType() { ID = FormScreenUtility.FORM_WIDGET_MULTI_CHOICE_LIST_STRING, Name = "Multiple Choice List" });
                _widget_object_list.Add(new FormWidgetType() { ID = FormScreenUtility.FORM_WIDGET_SINGLE_CHOICE_STRING, Name = "Single Choice" });
                _widget_object_list.Add(new FormWidgetType() { ID = FormScreenUtility.FORM_WIDGET_SINGLE_CHOICE_LIST_STRING, Name = "Single Choice List" });
                _widget_object_list.Add(new FormWidgetType() { ID = FormScreenUtility.FORM_WIDGET_INPUT_TEXT_STRING, Name = "Text Input" });
                _widget_object_list.Add(new FormWidgetType() { ID = FormScreenUtility.FORM_WIDGET_INPUT_TEXT_LIST_STRING, Name = "Text Input List" });
                _widget_object_list.Add(new FormWidgetType() { ID = FormScreenUtility.FORM_WIDGET_INPUT_NUMBER_STRING, Name = "Numeric Input" });
                _widget_object_list.Add(new FormWidgetType() { ID = FormScreenUtility.FORM_WIDGET_INPUT_NUMBER_LIST_STRING, Name = "Numeric Input List" });
                _widget_object_list.Add(new FormWidgetType() { ID = FormScreenUtility.FORM_WIDGET_INPUT_INTEGER_STRING, Name = "Integer Input" });
                _widget_object_list.Add(new FormWidgetType() { ID = FormScreenUtility.FORM_WIDGET_INPUT_INTEGER_LIST_STRING, Name = "Integer Input List" });
                _widget_object_list.Add(new FormWidgetType() { ID = FormScreenUtility.FORM_WIDGET_PHOTO_STRING, Name = "Photo" });
                _widget_object_list.Add(new FormWidgetType() { ID = FormScreenUtility.FORM_WIDGET_DATE_STRING, Name = "Date" });
                _widget_object_list.Add(new FormWidgetType() { ID = FormScreenUtility.FORM_WIDGET_TIME_STRING, Name = "Time" });
                _widget_object_list.Add(new FormWidgetType() { ID = FormScreenUtility.FORM_WIDGET_CODE_SCAN_STRING, Name = "Code Scan" });
                _widget_object_list.Add(new FormWidgetType() { ID = FormScreenUtility.FORM_WIDGET_SIGNATURE_STRING, Name = "Signature" });
                _widget_object_list.Add(new FormWidgetType() { ID = FormScreenUtility.FORM_WIDGET_INFO_STRING, Name = "Information" });
                _widget_object_list.Add(new FormWidgetType() { ID = FormScreenUtility.FORM_WIDGET_ACK_STRING, Name = "Acknowledgement" });
                _widget_object_list.Add(new FormWidgetType() { ID = FormScreenUtility.FORM_WIDGET_META_DATA_STRING, Name = "Meta Data" });
                _widget_object_list.Add(new FormWidgetType() { ID = FormScreenUtility.FORM_WIDGET_CASCADE_STRING, Name = "Cascade" });
                _widget_object_list.Add(new FormWidgetType() { ID = FormScreenUtility.FORM_WIDGET_REPEAT_STRING, Name = "Repeat Screen" });

                return _widget_object_list;
            }
        }



		/// <summary>
		/// Throws a plain Exception for any type not in widgetTypes, including null or empty. Every
		/// valid type is repeatable except repeat, cascade and metaData: for example, photo and
		/// formEnd return true and cascade returns false.
		/// </summary>
		public static bool IsRepeatableScreen(string widget_type)
		{
			if (!IsValidwidgetType(widget_type))
			{
				throw new Exception("IsRepeatableScreen: The Widget Type is Invalid");
			}

			// string.Equals here is ordinal and case-sensitive. A value such as "Repeat" never
			// gets this far, because it already failed the validity check above.
			if (widget_type.Equals(FormScreenUtility.FORM_WIDGET_REPEAT_STRING) ||
				widget_type.Equals(FormScreenUtility.FORM_WIDGET_CASCADE_STRING) ||
				widget_type.Equals(FormScreenUtility.FORM_WIDGET_META_DATA_STRING))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Throws for unknown types, as IsRepeatableScreen does. Returns true only for
		/// singleChoice, textInput, numberInput, integerInput, date, time, codeScan and cascade,
		/// and false for everything else, including list variants such as textInputList and
		/// multipleChoice.
		/// </summary>
		public static bool IsBindableScreen(string widget_type)
		{
			if (!IsValidwidgetType(widget_type))
			{
				throw new Exception("IsBindableScreen: The Widget Type is Invalid");
			}

			if (widget_type.Equals(FormScreenUtility.FORM_WIDGET_SINGLE_CHOICE_STRING) ||
				widget_type.Equals(FormScreenUtility.FORM_WIDGET_INPUT_TEXT_STRING) ||
				widget_type.Equals(FormScreenUtility.FORM_WIDGET_INPUT_NUMBER_STRING) ||
				widget_type.Equals(FormScreenUtility.FORM_WIDGET_INPUT_INTEGER_STRING) ||
				widget_type.Equals(FormScreenUtility.FORM_WIDGET_DATE_STRING) ||
				widget_type.Equals(FormScreenUtility.FORM_WIDGET_TIME_STRING) ||
				widget_type.Equals(FormScreenUtility.FORM_WIDGET_CODE_SCAN_STRING) ||
				widget_type.Equals(FormScreenUtility.FORM_WIDGET_CASCADE_STRING))
			{
				return true;
			}

			return false;
		}

        static FormSchema _form_schema_def;
        /// <summary>
        /// Creates one FormSchema on the first read and shares it; the FormScreenInstance used by
        /// GetStartScreen and GetEndScreen is built over this same object.
        /// </summary>
        public static FormSchema FormSchemaDef
        {
            get
            {
                if (_form_schema_def == null)
                {
                    _form_schema_def = new FormSchema();
                }
                return _form_schema_def;
            }
        }

        /// <summary>
        /// Returns a new root schema on each call, built from the form name and id, so callers can
        /// add children without touching other schemas; GetEncryptedDump builds on it.
        /// </summary>
        public static JsonEngine.JsonSchemaObject GetPartialInputSchema(string form_name, string form_id)
        {
            return new JsonSchemaObject(JSON_VERSION.V4, form_name, string.Empty, form_id, 
                                                                        true, null, null);
        }

        static JsonEngine.JsonSchemaObject _crypt_schema;
        /// <summary>
        /// Built once with three string children: encrypted data, signature and public key. The
        /// pair 3, 3 equals the number of children created with a final true argument, the same
        /// pairing the other composite schemas in this class keep, so adding a child here means
        /// revisiting both numbers.
        /// </summary>
        public static JsonEngine.JsonSchemaObject CryptSchema
        {
            get
            {
                if (_crypt_schema == null)
                {
                    _crypt_schema = new JsonSchemaObject(string.Empty, 3, 3, false, "This is is the schema for encrypted data", false);
                    _crypt_schema.AddObject(new JsonEngine.JsonSchemaObject(FormScreenUtility.JSON_ENCRYPTED_DATA_STRING, JsonEngine.JSON_TYPE.STRING, string.Empty, true));
                    _crypt_schema.AddObject(new JsonEngine.JsonSchemaObject(FormScreenUtility.JSON_DATA_SIGNATURE_STRING, JsonEngine.JSON_TYPE.STRING, string.Empty, true));
                    _crypt_schema.AddObject(new JsonEngine.JsonSchemaObject(FormScreenUtility.JSON_PUBLIC_KEY_STRING, JsonEngine.JSON_TYPE.STRING, string.Empty, true));
                }
                
                return _crypt_schema;
            }
        }

        static JsonEngine.JsonSchemaObject _encrypted_dump;
        /// <summary>
        /// Private cache that wraps the shared CryptSchema. Every dump built by GetEncryptedDump
        /// gets this same instance, so all dumps hold one nested schema object and a change to it
        /// shows up in each.
        /// </summary>
        static JsonEngine.JsonSchemaObject EncryptedDump
        {
            get
            {
                if (_encrypted_dump == null)
                {
                    _encrypted_dump = new JsonSchemaObject(FormScreenUtility.JSON_ENCRYPTED_DUMP_STRING, null, null, false, true, string.Empty, false);
                    _encrypted_dump.AddObject(CryptSchema);
                }
                
                return _encrypted_dump;
            }
        }

        /// <summary>
        /// Combines a fresh partial input root for the form with the shared EncryptedDump child;
        /// the root is new on each call, but the child is not.
        /// </summary>
        public static JsonSchemaObject GetEncryptedDump(string form_name, string form_id)
        {
            JsonEngine.JsonSchemaObject dump = GetPartialInputSchema(form_name, form_id);
            dump.AddObject(EncryptedDump);
            return dump;
        }

        /// <summary>
        /// Rebuilds the dump root for the given name and id, then serializes it with a new
        /// JsonSchemaEngine and returns the text.
        /// </summary>
        public static string GetEncryptedDumpString(string form_name, string form_id)
        {
            JsonEngine.JsonSchemaObject dump = GetEncryptedDump(form_name, form_id);
            JsonEngine.JsonSchemaEngine schema_engine = new JsonSchemaEngine();
            return schema_engine.Serialize(dump);
        }

        static JsonEngine.JsonSchemaObject _time_span_schema;
        /// <summary>
        /// Cached timeSpan object with integer children days, hours, minutes and seconds, in that
        /// order; the pair 4, 4 equals the four children, all created with true.
        /// </summary>
        public static JsonEngine.JsonSchemaObject TimeSpanSchema
        {
            get
            {
                if (_time_span_schema == null)
                {
                    _time_span_schema = new JsonSchemaObject(FormScreenUtility.FORM_META_DATA_TIME_SPAN_STRING, 
                                                             4, 4, false, string.Empty, true);
                    JsonSchemaObject day_object = new JsonSchemaObject(FormScreenUtility.JSON_TIME_SPAN_DAYS_NAME, 
                                                             JsonEngine.JSON_TYPE.INTEGER, string.Empty, true);
                    JsonSchemaObject hour_object = new JsonSchemaObject(FormScreenUtility.JSON_TIME_SPAN_HOUR_NAME,
                                                             JsonEngine.JSON_TYPE.INTEGER, string.Empty, true);
                    JsonSchemaObject min_object = new JsonSchemaObject(FormScreenUtility.JSON_TIME_SPAN_MINUTES_NAME,
                                                             JsonEngine.JSON_TYPE.INTEGER, string.Empty, true);
                    JsonSchemaObject sec_object = new JsonSchemaObject(FormScreenUtility.JSON_TIME_SPAN_SECONDS_NAME, 
                                                             JsonEngine.JSON_TYPE.INTEGER, string.Empty, true);
                    _time_span_schema.AddObject(day_object);
                    _time_span_schema.AddObject(hour_object);
                    _time_span_schema.AddObject(min_object);
                    _time_span_schema.AddObject(sec_object);
                }

                return _time_span_schema;
            }
        }

		/// <summary>
		/// Built anew on each call instead of cached, because the default of the saveAsUtc child
		/// depends on save_as_utc; a cached copy would keep the first caller's flag for everyone.
		/// </summary>
		public static JsonEngine.JsonSchemaObject DateFormatSchema(bool save_as_utc)
		{
			// The pair 3, 4 follows the children: three created with a final true argument (year,
			// month, day), and four in all once saveAsUtc, created with false, is added.
			JsonEngine.JsonSchemaObject date_format_def = new JsonEngine.JsonSchemaObject(FormScreenUtility.JSON_DATE_FORMAT_NAME, 3, 4, false, string.Empty, true);
			// Year is created with 0 and 9999, month with 1 and 12, and day with 1 and 31, which
			// match the calendar range of each field.
			JsonEngine.JsonSchemaObject year_object = new JsonEngine.JsonSchemaObject(FormScreenUtility.JSON_DATE_YEAR_NAME, JsonEngine.JSON_TYPE.INTEGER, 0, 9999, null, string.Empty, true);
			JsonEngine.JsonSchemaObject month_object = new JsonEngine.JsonSchemaObject(FormScreenUtility.JSON_DATE_MONTH_NAME, JsonEngine.JSON_TYPE.INTEGER, 1, 12, null, string.Empty, true);
			JsonEngine.JsonSchemaObject day_object = new JsonEngine.JsonSchemaObject(FormScreenUtility.JSON_DATE_DAY_NAME, JsonEngine.JSON_TYPE.INTEGER, 1, 31, null, string.Empty, true);
			date_format_def.AddObject(year_object);
			date_format_def.AddObject(month_object);
			date_format_def.AddObject(day_object);
            JsonEngine.JsonSchemaObject utc_object = new JsonEngine.JsonSchemaObject(FormScreenUtility.JSON_UTC_STRING, JsonEngine.JSON_TYPE.BOOLEAN, string.Empty, false);
            // The flag is set after construction as a default value, so the schema has the same
            // shape whether save_as_utc is true or false.
            utc_object.SetDefaultValue(save_as_utc);
            date_format_def.AddObject(utc_object);
			return date_format_def;
		}

		/// <summary>
		/// Follows the same per-call pattern as DateFormatSchema, with hour, minute and seconds
		/// children plus saveAsUtc; seconds is created with false as its last argument, unlike hour
		/// and minute.
		/// </summary>
		public static JsonEngine.JsonSchemaObject TimeFormatSchema(bool save_as_utc)
		{
			// The pair 2, 4 follows the children: hour and minute are created with true, and there
			// are four children in all, counting seconds and saveAsUtc.
			JsonEngine.JsonSchemaObject time_format_def = new JsonEngine.JsonSchemaObject(FormScreenUtility.JSON_TIME_DEF_NAME, 2, 4, false, string.Empty, false);
			// Hour is created with 0 and 23, and minute and seconds with 0 and 59, matching a
			// 24-hour clock.
			JsonEngine.JsonSchemaObject hour_object = new JsonEngine.JsonSchemaObject(FormScreenUtility.JSON_TIME_HOUR_NAME, JsonEngine.JSON_TYPE.INTEGER, 0, 23, null, string.Empty, true);
            JsonEngine.JsonSchemaObject minute_object = new JsonEngine.JsonSchemaObject(FormScreenUtility.JSON_TIME_MINUTE_NAME, JsonEngine.JSON_TYPE.INTEGER, 0, 59, null, string.Empty, true);
            JsonEngine.JsonSchemaObject seconds_object = new JsonEngine.JsonSchemaObject(FormScreenUtility.JSON_TIME_SECONDS_NAME, JsonEngine.JSON_TYPE.INTEGER, 0, 59, null, string.Empty, false);
			time_format_def.AddObject(hour_object);
			time_format_def.AddObject(minute_object);
            time_format_def.AddObject(seconds_object);
            JsonEngine.JsonSchemaObject utc_object = new JsonEngine.JsonSchemaObject(FormScreenUtility.JSON_UTC_STRING, JsonEngine.JSON_TYPE.BOOLEAN, string.Empty, false);
            utc_object.SetDefaultValue(save_as_utc);
            time_format_def.AddObject(utc_object);
			return time_format_def;
		}

		static List<FormLocale> _form_locale_list;
		/// <summary>
		/// Cached list of 19 locales, each pairing a display name with a two-letter code.
		/// LocaleCodeList and both display arrays derive from it, but a locale added to the
		/// returned list at run time, after those caches were first read, does not reach them.
		/// </summary>
		public static List<FormLocale> FormLocaleList
		{
			get 
			{ 
				if (_form_locale_list == null)
				{
					_form_locale_list = new List<FormLocale>();
					_form_locale_list.Add(new FormLocale() { Name = "Armenian", Code = "hy" });
					_form_locale_list.Add(new FormLocale() { Name = "Dutch", Code = "nl" });
					_form_locale_list.Add(new FormLocale() { Name = "English", Code = "en" });
					_form_locale_list.Add(new FormLocale() { Name = "Esperanto", Code = "eo" });
					_form_locale_list.Add(new FormLocale() { Name = "French", Code = "fr" });
					_form_locale_list.Add(new FormLocale() { Name = "Georgian", Code = "ka" });
					_form_locale_list.Add(new FormLocale() { Name = "German ", Code = "de" });
					_form_locale_list.Add(new FormLocale() { Name = "Greek", Code = "el" });
					_form_locale_list.Add(new FormLocale() { Name = "Italian", Code = "it" });
					_form_locale_list.Add(new FormLocale() { Name = "Japanese", Code = "ja" });
					_form_locale_list.Add(new FormLocale() { Name = "Korean", Code = "ko" });
					_form_locale_list.Add(new FormLocale() { Name = "Kurdish", Code = "ku" });
					_form_locale_list.Add(new FormLocale() { Name = "Persian ", Code = "fa" });
					_form_locale_list.Add(new FormLocale() { Name = "Polish", Code = "pl" });
					_form_locale_list.Add(new FormLocale() { Name = "Portuguese", Code = "pt" });
					_form_locale_list.Add(new FormLocale() { Name = "Russian", Code = "ru" });
					_form_locale_list.Add(new FormLocale() { Name = "Spanish", Code = "es" });
					_form_locale_list.Add(new FormLocale() { Name = "Swedish", Code = "sv" });
					_form_locale_list.Add(new FormLocale() { Name = "Turkish", Code = "tr" });
				}

				return _form_locale_list;
			}
		}

		static List<string> _locale_code_list;
		/// <summary>
		/// Projects FormLocaleList to its codes once, keeping the same order; with the current list
		/// that gives 19 codes, starting hy, nl, en.
		/// </summary>
		public static List<string> LocaleCodeList
		{
			get
			{
				if (_locale_code_list == null)
				{
					_locale_code_list = new List<string>();
					foreach (FormLocale form_locale in FormLocaleList)
					{
						_locale_code_list.Add(form_locale.Code);
					}
				}

				return _locale_code_list;
			}
		}

		static JsonEngine.JsonSchemaObject _screen_display_object_array;
		/// <summary>
		/// Cached array schema of per-locale display entries, each with a localeCode limited to
		/// LocaleCodeList, a screenLabel, and a screenHint created with false.
		/// </summary>
		public static JsonEngine.JsonSchemaObject ScreenDisplayObjectArray
		{
			get
			{
                if (_screen_display_object_array == null)
				{
					JsonEngine.JsonSchemaObject label_object = new JsonEngine.JsonSchemaObject(FormScreenUtility.FORM_SCREEN_LABEL_STRING, JsonEngine.JSON_TYPE.STRING, string.Empty, true);
					JsonEngine.JsonSchemaObject hint_object = new JsonEngine.JsonSchemaObject(FormScreenUtility.FORM_SCREEN_HINT_STRING, JsonEngine.JSON_TYPE.STRING, string.Empty, false);
					JsonEngine.JsonSchemaObject display_code_object = new JsonEngine.JsonSchemaObject(FormScreenUtility.JSON_DISPLAY_CODE_STRING, JsonEngine.JSON_TYPE.STRING, string.Empty, true);
					// Reading LocaleCodeList here also fills _locale_code_list, which the array
					// construction below reads directly. Moving this call after that line, or
					// removing it, would leave the field null on first use and throw
					// NullReferenceException.
					display_code_object.AddEnumList(LocaleCodeList);

					// The pair 2, 3 follows the children: code and label are created with true,
					// hint with false, three children in all.
					JsonEngine.JsonSchemaObject display_object = new JsonEngine.JsonSchemaObject(string.Empty, 2, 3, false, string.Empty, true);
					display_object.AddObject(display_code_object);
					display_object.AddObject(label_object);
                    display_object.AddObject(hint_object);

					// Passes 1 and the locale count, which is 19 with the current list, so the
					// upper number grows with FormLocaleList.
					_screen_display_object_array = new JsonEngine.JsonSchemaObject(FormScreenUtility.FORM_SCREEN_DISPLAY_ARRAY_STRING, 1, _locale_code_list.Count, true, false, string.Empty, false);
					_screen_display_object_array.AddObject(display_object);
				}

				return _screen_display_object_array;
			}
		}

		static JsonEngine.JsonSchemaObject _info_display_array;
		/// <summary>
		/// Built the same way as ScreenDisplayObjectArray, but each entry holds only localeCode and
		/// localeText, both created with true, hence the pair 2, 2 below.
		/// </summary>
		public static JsonEngine.JsonSchemaObject InfoDisplayArray
		{
			get
			{
				if (_info_display_array == null)
				{
					JsonEngine.JsonSchemaObject info_object = new JsonEngine.JsonSchemaObject(FormScreenUtility.JSON_DISPLAY_TEXT_STRING, JsonEngine.JSON_TYPE.STRING, string.Empty, true);
					JsonEngine.JsonSchemaObject display_code_object = new JsonEngine.JsonSchemaObject(FormScreenUtility.JSON_DISPLAY_CODE_STRING, JsonEngine.JSON_TYPE.STRING, string.Empty, true);
					display_code_object.AddEnumList(LocaleCodeList);

					JsonEngine.JsonSchemaObject display_object = new JsonEngine.JsonSchemaObject(string.Empty, 2, 2, false, string.Empty, true);
					display_object.AddObject(display_code_object);
					display_object.AddObject(info_object);

					// Reads _locale_code_list directly, which the LocaleCodeList call above
					// guarantees is filled by this point.
					_info_display_array = new JsonEngine.JsonSchemaObject(FormScreenUtility.FORM_INFO_DISPLAY_ARRAY_STRING, 1, _locale_code_list.Count, true, false, string.Empty, false);
					_info_display_array.AddObject(display_object);
				}

				return _info_display_array;
			}
		}

        /// <summary>
        /// Picks the narrowest JSON type that every string in the list parses as, trying integer,
        /// then number, then boolean, and falling back to string. Integer comes first because any
        /// text Int64.TryParse accepts, Double.TryParse accepts too. For example, ["1","2"] gives
        /// INTEGER, ["1","2.5"] NUMBER, ["true","False"] BOOLEAN and ["1","yes"] STRING; null or
        /// empty lists fail every check and give STRING.
        /// </summary>
        public static JsonEngine.JSON_TYPE GetListJsonType(List<string> value_list)
        {
            if (IsIntegerList(value_list))
            {
                return JsonEngine.JSON_TYPE.INTEGER;
            }

            if (IsNumberList(value_list))
            {
                return JsonEngine.JSON_TYPE.NUMBER;
            }

            if (IsBoolList(value_list))
            {
                return JsonEngine.JSON_TYPE.BOOLEAN;
            }

            return JsonEngine.JSON_TYPE.STRING;
        }

        /// <summary>
        /// Returns true only if the list is non-empty and every entry parses as a 64-bit integer
        /// under the current culture. The loop stops at the first failure: ["3","4.0"] fails on
        /// "4.0", and ["99999999999999999999"] fails because the value overflows.
        /// </summary>
        static bool IsIntegerList(List<string> value_list)
        {
            if (value_list == null || value_list.Count < 1)
            {
                return false;
            }

            bool all_parsed = true;
            long li = -1;
            foreach (string value in value_list)
            {
                // all_parsed is overwritten on each pass, so after the loop it holds the result
                // for the last entry tried, which is either the failing one or the final entry.
                all_parsed = Int64.TryParse(value, out li);
                if (!all_parsed)
                {
                    break;
                }
            }

            return all_parsed;
        }

        /// <summary>
        /// Same shape as IsIntegerList, using Double.TryParse, which reads decimal and group
        /// separators from the current culture, so the same text can be accepted or rejected
        /// depending on that culture.
        /// </summary>
        static bool IsNumberList(List<string> value_list)
        {
            if (value_list == null || value_list.Count < 1)
            {
                return false;
            }

            bool all_parsed = true;
            double dl = -1;
            foreach (string value in value_list)
            {
                all_parsed = Double.TryParse(value, out dl);
                if (!all_parsed)
                {
                    break;
                }
            }

            return all_parsed;
        }

        /// <summary>
        /// bool.TryParse accepts only "true" or "false", in any letter case and with surrounding
        /// white space, so "1", "0" or "yes" make the list fail.
        /// </summary>
        static bool IsBoolList(List<string> value_list)
        {
            if (value_list == null || value_list.Count < 1)
            {
                return false;
            }

            bool all_parsed = true;
            bool bl = false;
            foreach (string value in value_list)
            {
                all_parsed = bool.TryParse(value, out bl);
                if (!all_parsed)
                {
                    break;
                }
            }

            return all_parsed;
        }

        /// <summary>
        /// Converts all entries or none: null or empty input gives null, and so does any entry
        /// bool.TryParse rejects. For example, ["true","x"] gives null, not [true].
        /// </summary>
        public static List<bool> GetBoolList(List<string> value_list)
        {
            if (value_list == null || value_list.Count < 1)
            {
                return null;
            }

            bool bl = false;
            List<bool> new_list = new List<bool>();
            foreach (string value in value_list)
            {
                // Setting new_list to null before breaking makes the method return null and drops
                // the values already added.
                if (!bool.TryParse(value, out bl))
                {
                    new_list = null;
                    break;
                }

                new_list.Add(bl);
            }

            return new_list;
        }

        /// <summary>
        /// Integer counterpart of GetBoolList, returning 64-bit values: ["5","-2"] gives [5, -2],
        /// while ["5","2.0"] gives null.
        /// </summary>
        public static List<long> GetIntegerList(List<string> value_list)
        {
            if (value_list == null || value_list.Count < 1)
            {
                return null;
            }

            long li = -1;
            List<long> new_list = new List<long>();
            foreach (string value in value_list)
            {
                if (!long.TryParse(value, out li))
                {
                    new_list = null;
                    break;
                }

                new_list.Add(li);
            }

            return new_list;
        }

        /// <summary>
        /// Number counterpart of GetBoolList. Integer text is accepted as well, so ["1","2.5"]
        /// gives [1.0, 2.5]; null, empty or any unparsable entry gives null.
        /// </summary>
        public static List<double> GetNumberList(List<string> value_list)
        {
            if (value_list == null || value_list.Count < 1)
            {
                return null;
            }

            double dl = -1;
            List<double> new_list = new List<double>();
            foreach (string value in value_list)
            {
                if (!double.TryParse(value, out dl))
                {
                    new_list = null;
                    break;
                }

                new_list.Add(dl);
            }

            return new_list;
        }

        /// <summary>
        /// Matches the full Type.ToString() text of four list types: lists of nullable Boolean,
        /// nullable Int32 and nullable Double, and List&lt;string&gt;. Anything else, including
        /// List&lt;bool&gt; and the List&lt;long&gt; that GetIntegerList returns, gives false. A
        /// null argument throws NullReferenceException, because Equals is called on it.
        /// </summary>
        public static bool IsNullableType(string system_type_string)
        {
            if (system_type_string.Equals("System.Collections.Generic.List`1[System.Nullable`1[System.Boolean]]") ||
                system_type_string.Equals("System.Collections.Generic.List`1[System.Nullable`1[System.Int32]]") ||
                system_type_string.Equals("System.Collections.Generic.List`1[System.Nullable`1[System.Double]]") ||
                system_type_string.Equals("System.Collections.Generic.List`1[System.String]"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Maps a value's runtime type to a JSON type: null gives NULL, bool gives BOOLEAN, int
        /// gives INTEGER, double gives NUMBER and string gives STRING. Every other type, including
        /// long, float and decimal, reaches the default branch and yields INVALID; for example, 5L
        /// from a GetIntegerList result gives INVALID.
        /// </summary>
        public static JsonEngine.JSON_TYPE GeJsonType(object object_value)
        {
            if (object_value == null)
            {
                return JsonEngine.JSON_TYPE.NULL;
            }

            JsonEngine.JSON_TYPE json_type = JSON_TYPE.INVALID;
            // Switches on the full type name. A boxed int reports "System.Int32", and a nullable
            // int holding a value boxes to its underlying int, so it matches too.
            switch (object_value.GetType().ToString())
            {
                default:
                    break;
                case "System.Boolean":
                    json_type = JSON_TYPE.BOOLEAN;
                    break;
                case "System.Int32":
                    json_type = JSON_TYPE.INTEGER;
                    break;
                case "System.Double":
                    json_type = JSON_TYPE.NUMBER;
                    break;
                case "System.String":
                    json_type = JSON_TYPE.STRING;
                    break;
            }

            return json_type;
        }

        /// <summary>
        /// Returns a fresh list on each call holding four named schemas in the order string,
        /// number, integer, boolean, so each caller that attaches them owns its own objects.
        /// </summary>
        public static List<JsonEngine.JsonSchemaObject> GetPrimitiveObjects()
        {
            List<JsonEngine.JsonSchemaObject> obj_list = new List<JsonSchemaObject>();
            JsonEngine.JsonSchemaObject string_object = new JsonEngine.JsonSchemaObject("stringObject", JsonEngine.JSON_TYPE.STRING, string.Empty, true);
            JsonEngine.JsonSchemaObject number_object = new JsonEngine.JsonSchemaObject("numberObject", JsonEngine.JSON_TYPE.NUMBER, string.Empty, true);
            JsonEngine.JsonSchemaObject integer_object = new JsonEngine.JsonSchemaObject("integerObject", JsonEngine.JSON_TYPE.INTEGER, string.Empty, true);
            JsonEngine.JsonSchemaObject bool_object = new JsonEngine.JsonSchemaObject("boolObject", JsonEngine.JSON_TYPE.BOOLEAN, string.Empty, true);
            obj_list.Add(string_object);
            obj_list.Add(number_object);
            obj_list.Add(integer_object);
            obj_list.Add(bool_object);

            return obj_list;
        }

        /// <summary>
        /// Wraps a new set of the four primitives under the given name with the ANYOF constraint
        /// type.
        /// </summary>
        public static JsonEngine.JsonSchemaObject GetSchemaAnon(string object_name)
        {
            JsonEngine.JsonSchemaObject anon_object = new JsonEngine.JsonSchemaObject(object_name, 
                                                                        JsonEngine.JSON_CONSTRAINT_TYPE.ANYOF,
                                                                        string.Empty, true);
            anon_object.AddObjects(FormScreenUtility.GetPrimitiveObjects());
            return anon_object;
        }

        /// <summary>
        /// Same as GetSchemaAnon but with ONEOF. Each builds new primitives, so the two results
        /// never share child objects.
        /// </summary>
        public static JsonEngine.JsonSchemaObject GetSchemaAnonOneOf(string object_name)
        {
            JsonEngine.JsonSchemaObject anon_object = new JsonEngine.JsonSchemaObject(object_name, 
                                                                        JsonEngine.JSON_CONSTRAINT_TYPE.ONEOF,
                                                                        string.Empty, true);
            anon_object.AddObjects(FormScreenUtility.GetPrimitiveObjects());
            return anon_object;
        }

        /// <summary>
        /// Returns true only when both lists are non-empty and every name in meta_data_list equals
        /// the ObjectStringValue of at least one stored instance. Order and duplicates do not
        /// matter: ["deviceID","deviceID"] passes if any stored value is "deviceID". Each name
        /// scans the whole store, and a null name throws NullReferenceException on Equals.
        /// </summary>
        public static bool IsValidMetaData(List<string> meta_data_list, List<JsonEngine.JsonInstanceObject> meta_data_store)
        {
            if (meta_data_store == null || meta_data_store.Count < 1 || meta_data_list == null || meta_data_list.Count < 1)
            {
                return false;
            }

            bool meta_data_found = false;
            foreach (string meta_data_name in meta_data_list)
            {
                // Reset for each name so that a match found for an earlier name cannot carry over.
                meta_data_found = false;
                foreach (JsonEngine.JsonInstanceObject json_object in meta_data_store)
                {
                    if (meta_data_name.Equals(json_object.ObjectStringValue))
                    {
                        meta_data_found = true;
                        break;
                    }
                }

                if (!meta_data_found)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same all-must-match check, but against the seven fixed names in MetaData instead of a
        /// store: ["startDate","timeSpan"] gives true, and ["startDate","StartDate"] gives false
        /// because the comparison is case-sensitive.
        /// </summary>
        public static bool IsValidMetaData(List<string> meta_data_list)
        {
            if (meta_data_list == null || meta_data_list.Count < 1)
            {
                return false;
            }

            bool meta_data_found = false;
            foreach (string meta_data_name in meta_data_list)
            {
                meta_data_found = false;
                foreach (string json_name in FormScreenUtility.MetaData)
                {
                    if (meta_data_name.Equals(json_name))
                    {
                        meta_data_found = true;
                        break;
                    }
                }

                if (!meta_data_found)
                {
                    return false;
                }
            }
            return true;
        }

		/// <summary>
		/// Checks a single name and, unlike the list forms, returns false for null as well as empty
		/// input instead of throwing.
		/// </summary>
		public static bool IsValidMetadata(string meta_data)
		{
            if (string.IsNullOrEmpty(meta_data))
            {
                return false;
            }

            foreach (string meta_data_value in MetaData)
            {
                if (meta_data.Equals(meta_data_value))
                {
                    return true;
                }
            }

            return false;
		}

        /// <summary>
        /// Tests membership in widgetTypes with an ordinal, case-sensitive comparison. Null or
        /// empty returns false, so IsRepeatableScreen and IsBindableScreen reject such input with
        /// their own exception rather than a NullReferenceException.
        /// </summary>
        public static bool IsValidwidgetType(string widget_type)
        {
            if (string.IsNullOrEmpty(widget_type))
            {
                return false;
            }

            foreach (string widget_value in widgetTypes)
            {
                if (widget_type.Equals(widget_value))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns a new random GUID as text in the default 36-character hyphenated form.
        /// </summary>
        public static string GetGuid()
        {
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Shared instance built over FormSchemaDef on its first use by either GetStartScreen or
        /// GetEndScreen; both methods check it, so either can be called first.
        /// </summary>
        static FormScreenInstance _form_screen_instance;
        /// <summary>
        /// Makes a formStart screen whose screenID is a new GUID, with one display entry coded "en"
        /// whose label is a second, separate GUID, so each call yields new ids.
        /// </summary>
        public static JsonEngine.JsonInstanceObject GetStartScreen()
        {
			if (_form_screen_instance == null)
			{
				_form_screen_instance = new FormScreenInstance(FormScreenUtility.FormSchemaDef);
			}

            FormWidgetParameters widget_parameters = new FormWidgetParameters(FormScreenUtility.FORM_WIDGET_START_STRING);
            widget_parameters.screenID = FormScreenUtility.GetGuid();
            widget_parameters.screenDisplayObject = new List<DisplayObject>();
            // "en" is among the codes in LocaleCodeList, the set the display array schema limits
            // localeCode to.
            widget_parameters.screenDisplayObject.Add(new DisplayObject(){ DisplayCode = "en", DisplayLabel = FormScreenUtility.GetGuid() });
            return _form_screen_instance.MakeScreenObject(widget_parameters);
        }

        /// <summary>
        /// Same as GetStartScreen except for the widget type: it passes formEnd to
        /// FormWidgetParameters instead of formStart.
        /// </summary>
        public static JsonEngine.JsonInstanceObject GetEndScreen()
        {
            if (_form_screen_instance == null)
            {
                _form_screen_instance = new FormScreenInstance(FormScreenUtility.FormSchemaDef);
            }

            FormWidgetParameters widget_parameters = new FormWidgetParameters(FormScreenUtility.FORM_WIDGET_END_STRING);
            widget_parameters.screenID = FormScreenUtility.GetGuid();
            widget_parameters.screenDisplayObject = new List<DisplayObject>();
            widget_parameters.screenDisplayObject.Add(new DisplayObject() { DisplayCode = "en", DisplayLabel = FormScreenUtility.GetGuid() });
            return _form_screen_instance.MakeScreenObject(widget_parameters);
        }



	} // CLASS  =============
}
