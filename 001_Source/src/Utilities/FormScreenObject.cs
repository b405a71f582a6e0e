/*
 * Wraps one form screen definition held as JSON instance objects: it deserializes the screen's
 * widget schema and keeps the user's answer in _widget_instance as an instance that matches that
 * schema. Most widget kinds have a pair of methods. An Is...Set method checks raw UI input,
 * converts it and stores it, either directly or through the list holders, which build
 * _widget_instance only once every schema property has a value. A Get... method reads the value
 * back. Settings such as options, labels, bind and cascade parameters are read lazily from the
 * main screen object the first time a property is read, and are cached in fields, so reading a
 * property can change state. Show/hide checks compare this screen's value with another screen's
 * bound values using an operator string, and repeat widgets build a child FormScreenManager of
 * sub-screens whose values are folded back into one array instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Android.Locations;
using JsonEngine;
using TALVAVAN.Managers;
using FormScreenEngine;

namespace TALVAVAN.Utilities
{
	/// <summary>
	/// The class that represents the widget on the screen
	/// </summary>
	public class FormScreenObject
	{
		#region Members

		/// <summary>
		/// Maps each option name to the value entered or chosen for it in list widgets.
		/// SetInputListHolder and SetSingleListHolder fill it, or InitSingleListHolder rebuilds it
		/// from a loaded value, and it becomes _widget_instance only when it holds one entry per
		/// schema property.
		/// </summary>
		private Dictionary<string, JsonInstanceObject> _single_list_holder;
		/// <summary>
		/// For multiple-choice lists, maps an option name to a dictionary keyed by label text (or
		/// by value text when rebuilt) that holds the checked item instances. SetMultiListHolder
		/// removes an option key when its last label is unchecked.
		/// </summary>
		private Dictionary<string, Dictionary<string, JsonInstanceObject>> _multi_list_holder;
		/// <summary>
		/// Child manager for repeat widgets, created by DoSubScreens and cleared by
		/// ResetScreenValue. When it exists with a screen list, DoSubScreens can skip rebuilding if
		/// the repeat count is unchanged.
		/// </summary>
		private FormScreenManager _form_screen_manager;
		/// <summary>
		/// The current answer, or null when nothing valid is stored. Most setters null it on
		/// failure, which lets IsValidInput reject a required screen.
		/// </summary>
		private JsonInstanceObject _widget_instance;
		/// <summary>
		/// _screen_instance_def is a copy of the whole definition passed in and is searched for
		/// subScreenList. _main_screen_instance is its mainScreen child, or the definition itself
		/// when there is none, and every screen setting is read from it.
		/// </summary>
		private JsonInstanceObject _screen_instance_def;
		private JsonInstanceObject _main_screen_instance;
		private JsonSchemaObject _widget_schema;
		private JsonSchemaEngine _json_schema_engine;
		/// <summary>
		/// Scratch list reused by the location, date, time and attachment setters; each call
		/// replaces it before adding the child instances.
		/// </summary>
		private List<JsonInstanceObject> _json_instance_list;
		private List<string> _options;
		private List<string> _options_label;
		/// <summary>
		/// Null until IsRequired first reads inputRequired. The constructor reads IsRequired, so
		/// the field holds a value after construction.
		/// </summary>
		private bool? _is_input_required;
		/// <summary>
		/// Last read-only flag given to SetWidgetValue. DoSubScreens passes this field, not its own
		/// argument, to the child manager.
		/// </summary>
		private bool? _is_readonly;
		private JsonInstanceObject _cascade_options_schema;
		private string _screen_id = string.Empty;
		private string _screen_label = string.Empty;
		private string _screen_hint = string.Empty;
		private string _bind_screen_id = string.Empty;
		private string _bind_widget_name = string.Empty;
		private string _bind_operator = string.Empty;
		/// <summary>
		/// Number of sub-screen records last built by DoSubScreens; RepeatCount may overwrite it
		/// from the stored records or the schema's MaximumItems.
		/// </summary>
		private long? _repeat_count = 0;
		private string _cascade_screen_id = string.Empty;
		private string _cascade_widget_name = string.Empty;
		/// <summary>
		/// Left at default(DateTime) when dateOption lacks that bound, and IsDateDataSet treats the
		/// default value as no limit.
		/// </summary>
		private DateTime _max_date;
		private DateTime _min_date;
		/// <summary>
		/// Times sit on the fixed date below, so a comparison sees only the time of day.
		/// _default_time is midnight on that date and marks a bound as unset.
		/// </summary>
		private DateTime _max_time;
		private DateTime _min_time;
		private DateTime _default_time;
		/// <summary>
		/// Fixed year, month and day used for every time-only DateTime here, so time comparisons
		/// and UTC conversions all work on the same calendar day.
		/// </summary>
		private const int _temp_year = 7;
		private const int _temp_month = 7;
		private const int _temp_day = 7;
		/// <summary>
		/// Set from dateOption's gtEqToday. When true, IsDateDataSet rejects dates before the
		/// device's current date; null counts as off.
		/// </summary>
		private bool? _gt_eq_date = false;
		/// <summary>
		/// Cached MaximumValue of the schema's accuracy property; see LocationAccuracy.
		/// </summary>
		private double? _location_accuracy;
		private string _info_text;

		#endregion

		#region Properties

		public FormScreenManager FormManagerScreen
		{
			get { return _form_screen_manager; }
		}

		public JsonInstanceObject ScreenInstanceDef
		{
			get { return _screen_instance_def; }
		}

		/// <summary>
		/// Values from the bind object's widgetValue list. This is set only as a side effect of
		/// reading BindScreenID, BindWidgetName or BindOperator.
		/// </summary>
		public List<JsonInstanceObject> BindWidgetValues { get; private set; }

		public double? LocationAccuracy
		{
			get
			{
				// Takes the MaximumValue of the schema's accuracy property and caches it. If there
				// is none, null is returned and the search runs again on every read.
				if (!_location_accuracy.HasValue)
				{
					var temp_object = JsonSchemaObject.FindSchemaObjectByName ("accuracy", _widget_schema);
					if (temp_object != null) {
						if (temp_object.MaximumValue.HasValue) {
							_location_accuracy = temp_object.MaximumValue;
						}
					}
				}
				return _location_accuracy;
			}
		}

		public JsonInstanceObject WidgetInstance
		{
			get { return _widget_instance; }
		}

		public string BindScreenID
		{
			get
			{
				// While the value is empty, each read re-runs SetBindParams, which also fills the
				// other bind fields and BindWidgetValues. A screen without a bind object repeats
				// the search on every access.
				if (string.IsNullOrEmpty (_bind_screen_id)) {
					SetBindParams ();
				} 

				return _bind_screen_id;
			}
		}

		public string BindWidgetName
		{
			get
			{
				if (string.IsNullOrEmpty (_bind_widget_name)) {
					SetBindParams ();
				} 

				return _bind_widget_name;
			}
		}

		public string BindOperator
		{
			get
			{
				// The operator is optional in the bind object, so it can stay empty even after a
				// screen ID is found. The comparers in this class return false for an empty
				// operator.
				if (string.IsNullOrEmpty (_bind_operator)) {
					SetBindParams ();
				} 

				return _bind_operator;
			}
		}

		public string CascadeScreenID
		{
			get
			{
				// While the ID is empty, reading either cascade property runs SetCascadeParam, and
				// a successful run also replaces _options with a single empty entry. Read these
				// before SetCascadeOptions fills the options.
				if (string.IsNullOrEmpty (_cascade_screen_id)) {
					SetCascadeParam ();
				} 

				return _cascade_screen_id;
			}
		}

		public string CascadeWidgetName
		{
			get
			{
				if (string.IsNullOrEmpty (_cascade_widget_name)) {
					SetCascadeParam ();
				} 

				return _cascade_widget_name;
			}
		}

		public long? RepeatCount
		{
			get
			{
				// A stored value wins, and its record count is returned. Otherwise, only while the
				// count is still 0, the schema's MaximumItems is used. For example, no records and
				// maxItems 3 give 3, and later reads keep 3 even after the records are cleared.
				if (_widget_instance != null && _widget_instance.ObjectList != null) {
					_repeat_count = _widget_instance.ObjectList.Count;
				} else if (_repeat_count == 0) {
					if (_widget_schema.MaximumItems.HasValue) {
						_repeat_count = _widget_schema.MaximumItems;
					}
				}

				return _repeat_count;
			}
		}

		public bool? IsRepeatCountSet
		{
			get
			{
				// True exactly when the schema declares MaximumItems, whatever records are stored.
				if (_widget_schema.MaximumItems.HasValue) {
					return true;
				} 

				return false;
			}
		}

		public string ScreenID
		{
			get
			{
				// Cached once found; a missing screenID leaves it empty, and the search is
				// repeated on each read.
				if (string.IsNullOrEmpty (_screen_id)) {
					var temp_object = JsonInstanceObject.FindInstanceObjectByName ("screenID", _main_screen_instance);
					if (temp_object != null) {
						_screen_id = temp_object.ObjectStringValue;
					}
				}

				return _screen_id; 
			}
		}

		public string ScreenLabel
		{
			get{ return _screen_label; }
		}

		public string ScreenHint
		{
			get{ return _screen_hint; }
		}

		public string InfoText
		{
			get
			{
				if (string.IsNullOrEmpty (_info_text)) {
					SetInfoText ();
				}

				return _info_text;
			}
		}

		public string WidgetType
		{
			get 
			{
				// Not cached: every read searches the main screen object, and many methods read it
				// several times per call. A missing type gives an empty string, which matches none
				// of the type checks.
				var temp_object = JsonInstanceObject.FindInstanceObjectByName ("screenwidgetType", _main_screen_instance);
				if (temp_object != null) {
					return temp_object.ObjectStringValue;
				} 

				return "";
			}
		}

		public bool? IsRequired
		{
			get
			{
				if (!_is_input_required.HasValue) {
					// A missing inputRequired entry counts as not required.
					var temp_object = JsonInstanceObject.FindInstanceObjectByName ("inputRequired", _main_screen_instance);
					if (temp_object != null) {
						_is_input_required = temp_object.ObjectBooleanValue;
					} else {
						_is_input_required = false;
					}
				}

				return _is_input_required; 
			}
		}

		public List<string> Options
		{
			get 
			{
				// Built once on first read; ResetScreenValue, SetCascadeOptions and
				// SetCascadeParam replace it or set it to null. Several methods read the _options
				// field directly, so they see no options until this property or a cascade call has
				// filled it.
				if (_options == null) {
					SetOptions ();
				} 

				return _options;
			}
		}

		public List<string> OptionsLabel
		{
			get 
			{
				// Likewise built once. The list-choice methods check the _options_label field
				// directly and return false until this property has been read.
				if (_options_label == null) {
					SetOptionsLabel ();
				} 

				return _options_label;
			}
		}

		public JsonSchemaObject WidgetSchema
		{
			get { return _widget_schema; }
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="TALVAVAN.Utilities.FormScreenObject"/> class.
		/// </summary>
		/// <param name="json_screen_def">The JSON screen definition.</param>
		public FormScreenObject (JsonInstanceObject json_screen_def)
		{
			if (json_screen_def == null) {
				throw new System.ArgumentException ("FormScreenObject: The JSON screen def parameter cannot be null.");
			}

			// Settings may be nested under mainScreen; when that entry is missing, the definition
			// itself is used.
			_main_screen_instance = JsonInstanceObject.FindInstanceObjectByName ("mainScreen", json_screen_def);
			if (_main_screen_instance == null) {
				_main_screen_instance = json_screen_def;
			}

			_screen_instance_def = JsonInstanceObject.CopyObject(json_screen_def);

			var temp_object = JsonInstanceObject.FindInstanceObjectByName ("widgetSchema", _main_screen_instance);
			// Date and time limits are read before the widgetSchema check and outside the try
			// block. A malformed dateOption or timeOption therefore surfaces as its own exception
			// rather than as the ArgumentException raised below.
			if (WidgetType.Equals ("date")) {
				SetDateOption ();
			}
			if (WidgetType.Equals ("time")) {
				SetTimeOption ();
			}

			if (temp_object == null) {
				throw new System.ArgumentException ("FormScreenObject: The Widget Instance Object cannot be null.");
			}

			try {
				// The widgetSchema entry holds schema text, which is deserialized here. The
				// screen's inputRequired flag is then passed to ReplaceObjectIsRequired on the new
				// schema.
				_json_schema_engine = new JsonSchemaEngine (-1);
				_widget_schema = _json_schema_engine.Deserialize (temp_object.ObjectStringValue);

				JsonSchemaObject.ReplaceObjectIsRequired ((bool)IsRequired, _widget_schema);

				SetDisplayText ();
			} catch {
				// Any failure in deserializing, applying the required flag or reading the display
				// text is reported as one ArgumentException that names the screen ID.
				throw new System.ArgumentException ("FormScreenObject: Unable to deserialize the widget for the " + ScreenID + " Screen");
			}
		}

		#endregion

		#region Location

		/// <summary>
		/// Determines whether is location data is set the specified latitude longitude.
		/// </summary>
		/// <returns><c>true</c> if is location data set the specified latitude longitude; otherwise, <c>false</c>.</returns>
		/// <param name="latitude">Latitude.</param>
		/// <param name="longitude">Longitude.</param>
		/// <param name="altitude">Altitude.</param>
		/// <param name="accuracy">Accuracy.</param>
		/// <param name="bearing">Bearing.</param>
		/// <param name="provider">Provider.</param>
		public bool IsLocationDataSet (double? latitude, double? longitude, double? altitude, double? accuracy, double? bearing, string provider)
		{
			bool is_return = false;

			try {
				// Each of the six schema properties gets a child instance built from its argument.
				// If any lookup or construction throws, the whole value is dropped and false is
				// returned, so a failure leaves no location stored.
				_json_instance_list = new List<JsonInstanceObject> ();

				//Latitude
				var temp_schema_object = JsonSchemaObject.FindSchemaObjectByName ("latitude", _widget_schema.ObjectList);
				_json_instance_list.Add(new JsonInstanceObject (temp_schema_object, latitude));

				//Longitude
				temp_schema_object = JsonSchemaObject.FindSchemaObjectByName ("longitude", _widget_schema.ObjectList);
				_json_instance_list.Add(new JsonInstanceObject (temp_schema_object, longitude));

				//Altitude
				temp_schema_object = JsonSchemaObject.FindSchemaObjectByName ("altitude", _widget_schema.ObjectList);
				_json_instance_list.Add(new JsonInstanceObject (temp_schema_object, altitude));

				//Accuracy
				temp_schema_object = JsonSchemaObject.FindSchemaObjectByName ("accuracy", _widget_schema.ObjectList);
				_json_instance_list.Add(new JsonInstanceObject (temp_schema_object, accuracy));

				//Bearing
				temp_schema_object = JsonSchemaObject.FindSchemaObjectByName ("bearing", _widget_schema.ObjectList);
				_json_instance_list.Add(new JsonInstanceObject (temp_schema_object, bearing));

				//Provider
				temp_schema_object = JsonSchemaObject.FindSchemaObjectByName ("provider", _widget_schema.ObjectList);
				_json_instance_list.Add(new JsonInstanceObject (temp_schema_object, provider));

				_widget_instance = new JsonInstanceObject (_widget_schema, _json_instance_list);

				is_return = true;
			} catch {
				_widget_instance = null;
				is_return = false;
			}

			return is_return;
		}

		/// <summary>
		/// Gets the location data.
		/// </summary>
		/// <param name="latitude">Latitude.</param>
		/// <param name="longitude">Longitude.</param>
		/// <param name="altitude">Altitude.</param>
		/// <param name="accuracy">Accuracy.</param>
		/// <param name="bearing">Bearing.</param>
		/// <param name="provider">Provider.</param>
		public void GetLocationData (ref double? latitude, ref double? longitude, ref double? altitude, ref double? accuracy, ref double? bearing, ref string provider)
		{
			// With no stored value, the ref arguments are left as the caller passed them. The
			// lookups are not null-checked, so the stored instance must contain all six
			// properties, as IsLocationDataSet builds it.
			if (_widget_instance == null) {
				return;
			}

			var instance_object = JsonInstanceObject.FindInstanceObjectByName ("latitude", _widget_instance.ObjectList);
			latitude = instance_object.ObjectDoubleValue;

			instance_object = JsonInstanceObject.FindInstanceObjectByName ("longitude", _widget_instance.ObjectList);
			longitude = instance_object.ObjectDoubleValue;

			instance_object = JsonInstanceObject.FindInstanceObjectByName ("altitude", _widget_instance.ObjectList);
			altitude = instance_object.ObjectDoubleValue;

			instance_object = JsonInstanceObject.FindInstanceObjectByName ("accuracy", _widget_instance.ObjectList);
			accuracy = instance_object.ObjectDoubleValue;

			instance_object = JsonInstanceObject.FindInstanceObjectByName ("bearing", _widget_instance.ObjectList);
			bearing = instance_object.ObjectDoubleValue;

			instance_object = JsonInstanceObject.FindInstanceObjectByName ("provider", _widget_instance.ObjectList);
			provider = instance_object.ObjectStringValue;
		}

		#endregion Location

		/// <summary>
		/// Determines whether is DateData is set the specified year month day.
		/// </summary>
		/// <returns><c>true</c> if is DateData set the specified year month day; otherwise, <c>false</c>.</returns>
		/// <param name="year">Year.</param>
		/// <param name="month">Month.</param>
		/// <param name="day">Day.</param>
		public bool IsDateDataSet (int year, int month, int day)
		{
			bool is_return = false;

			// If the stored value already has this year, month and day, true is returned without
			// checking the limits again or converting to UTC.
			if (_widget_instance != null) {
				if (JsonInstanceObject.FindInstanceObjectByName ("dateYear", _widget_instance).ObjectIntegerValue.Equals (year)) {
					if (JsonInstanceObject.FindInstanceObjectByName ("dateMonth", _widget_instance).ObjectIntegerValue.Equals (month)) {
						if (JsonInstanceObject.FindInstanceObjectByName ("dateDay", _widget_instance).ObjectIntegerValue.Equals (day)) {
							return true;
						}
					}
				}
			}

			// The old value is discarded before validation, so a date rejected by the limits below
			// leaves the screen with no value and returns false.
			_widget_instance = null;
			// An impossible date, such as month 13, throws ArgumentOutOfRangeException here,
			// outside the try block, after the old value has already been cleared.
			DateTime temp_date = new DateTime (year, month, day);

			//Check if the date falls on min and max date
			if (_min_date != new DateTime () && _max_date != new DateTime ()) {
				if ((_min_date.Date > temp_date) || (_max_date.Date < temp_date)) {
					return is_return;
				}
			}
			// default(DateTime) marks an unset bound. Bounds are inclusive: a date equal to the
			// minimum or maximum passes, and a date one day before the minimum fails.
			if (_min_date != new DateTime () && _min_date.Date > temp_date) {
				return is_return;
			}

			if (_max_date != new DateTime () && _max_date.Date < temp_date) {
				return is_return;
			}

			//Check if the date is >= today
			if (_gt_eq_date != null && _gt_eq_date == true) {
				if (temp_date.Date < DateTime.Now.Date) {
					return is_return;
				}
			}

			// With saveAsUtc, local midnight of the chosen date is converted to UTC and its
			// calendar parts are stored, because ToUniversalTime treats an unspecified DateTime as
			// local. For example, at UTC+2 local midnight becomes 22:00 of the previous day, so
			// the stored day is one less.
			if (IsSaveAsUtc ()) {
				var temp_utc = temp_date.ToUniversalTime (); 
				year = temp_utc.Year;
				month = temp_utc.Month;
				day = temp_utc.Day;
			}

			try {
				_json_instance_list = new List<JsonInstanceObject> ();

				//Year
				var temp_schema_object = JsonSchemaObject.FindSchemaObjectByName ("dateYear", _widget_schema.ObjectList);
				// The parts are stored as long? integers in three child instances named dateYear,
				// dateMonth and dateDay.
				_json_instance_list.Add(new JsonInstanceObject (temp_schema_object, (long?)year));

				//Month
				temp_schema_object = JsonSchemaObject.FindSchemaObjectByName ("dateMonth", _widget_schema.ObjectList);
				_json_instance_list.Add(new JsonInstanceObject (temp_schema_object, (long?)month));

				//Day
				temp_schema_object = JsonSchemaObject.FindSchemaObjectByName ("dateDay", _widget_schema.ObjectList);
				_json_instance_list.Add(new JsonInstanceObject (temp_schema_object, (long?)day));

				_widget_instance = new JsonInstanceObject (_widget_schema, _json_instance_list);

				is_return = true;
			} catch {
				_widget_instance = null;
				is_return = false;
			}

			return is_return;
		}

		/// <summary>
		/// Gets the date data.
		/// </summary>
		/// <param name="year">Year.</param>
		/// <param name="month">Month.</param>
		/// <param name="day">Day.</param>
		public void GetDateData (ref int? year, ref int? month, ref int? day)
		{
			if (_widget_instance == null) {
				return;
			}

			try {
				// Missing parts make the lookups or .Value throw, and the catch turns that into
				// three nulls.
				year = (int?)JsonInstanceObject.FindInstanceObjectByName ("dateYear", _widget_instance).ObjectIntegerValue;
				month = (int?)JsonInstanceObject.FindInstanceObjectByName ("dateMonth", _widget_instance).ObjectIntegerValue;
				day = (int?)JsonInstanceObject.FindInstanceObjectByName ("dateDay", _widget_instance).ObjectIntegerValue;

				// The stored parts are treated as a UTC midnight, because ToLocalTime treats an
				// unspecified DateTime as UTC, and the local calendar parts of that instant are
				// returned.
				if (IsSaveAsUtc ()) {
					var temp_date = new DateTime(year.Value, month.Value, day.Value);
					var temp_local = temp_date.ToLocalTime ();
					year = temp_local.Year;
					month = temp_local.Month;
					day = temp_local.Day;
				}
			} catch {
				year = null;
				month = null;
				day = null;
			}
		}

		/// <summary>
		/// Determines whether is TimeData is set the specified hour minute seconds.
		/// </summary>
		/// <returns><c>true</c> if is TimeData set the specified hour minute seconds; otherwise, <c>false</c>.</returns>
		/// <param name="hour">Hour.</param>
		/// <param name="minute">Minute.</param>
		/// <param name="seconds">Seconds.</param>
		public bool IsTimeDataSet (int hour, int minute, int seconds)
		{
			bool is_return = false;

			// If the stored value already has this hour, minute and second, true is returned
			// without checking the limits again or converting to UTC.
			if (_widget_instance != null) {
				if (JsonInstanceObject.FindInstanceObjectByName ("timeHour", _widget_instance).ObjectIntegerValue.Equals (hour)) {
					if (JsonInstanceObject.FindInstanceObjectByName ("timeMinutes", _widget_instance).ObjectIntegerValue.Equals (minute)) {
						if (JsonInstanceObject.FindInstanceObjectByName ("timeSeconds", _widget_instance).ObjectIntegerValue.Equals (seconds)) {
							return true;
						}
					}
				}
			}

			_widget_instance = null;
			// The time is placed on the fixed date so comparisons see only the time of day. An
			// out-of-range hour, minute or second throws here, outside the try block.
			DateTime temp_date = new DateTime (_temp_year, _temp_month, _temp_day, hour, minute, seconds);

			//Check if the time falls on min and max time
			int? temp_int_min = null;
			int? temp_int_max = null;

			// A bound equal to _default_time counts as unset. This also covers a missing
			// timeOption, because then all three fields stay default(DateTime) and are equal. A
			// configured limit of exactly 00:00:00 therefore acts as no limit.
			if (DateTime.Compare (_min_time, _default_time) != 0) {
				temp_int_min = DateTime.Compare (_min_time, temp_date);
			}

			if (DateTime.Compare (_max_time, _default_time) != 0) {
				temp_int_max = DateTime.Compare (temp_date, _max_time);
			}

			// Bounds are inclusive. With minTime 08:00:00 and maxTime 17:00:00, 17:00:00 is
			// accepted, while 17:00:01 gives temp_int_max 1 and is rejected.
			if (temp_int_min != null && temp_int_max != null) {
				if ((temp_int_min > 0) || (temp_int_max > 0)) {
					return is_return;
				}
			}
			if (temp_int_min != null && temp_int_min > 0) {
				return is_return;
			}
			if (temp_int_max != null && temp_int_max > 0) {
				return is_return;
			}

			// With saveAsUtc, only the hour, minute and second of the converted value are stored;
			// for example, at UTC+2, 01:00:00 local is stored as 23:00:00.
			if (IsSaveAsUtc ()) {
				var temp_utc = temp_date.ToUniversalTime (); 
				hour = temp_utc.Hour;
				minute = temp_utc.Minute;
				seconds = temp_utc.Second;
			}

			try {
				_json_instance_list = new List<JsonInstanceObject> ();

				//hour
				var temp_schema_object = JsonSchemaObject.FindSchemaObjectByName ("timeHour", _widget_schema.ObjectList);
				_json_instance_list.Add(new JsonInstanceObject (temp_schema_object, (long?)hour));

				//minutes
				temp_schema_object = JsonSchemaObject.FindSchemaObjectByName ("timeMinutes", _widget_schema.ObjectList);
				_json_instance_list.Add(new JsonInstanceObject (temp_schema_object, (long?)minute));

				//seconds
				temp_schema_object = JsonSchemaObject.FindSchemaObjectByName ("timeSeconds", _widget_schema.ObjectList);
				_json_instance_list.Add(new JsonInstanceObject (temp_schema_object, (long?)seconds));

				_widget_instance = new JsonInstanceObject (_widget_schema, _json_instance_list);

				is_return = true;
			} catch {
				_widget_instance = null;
				is_return = false;
			}

			return is_return;
		}

		/// <summary>
		/// Gets the time data.
		/// </summary>
		/// <param name="hour">Hour.</param>
		/// <param name="minute">Minute.</param>
		/// <param name="seconds">Seconds.</param>
		public void GetTimeData (ref int? hour, ref int? minute, ref int? seconds)
		{
			if (_widget_instance == null) {
				return;
			}

			try {
				// Missing parts make the lookups or the casts fail, and the catch returns three
				// nulls.
				hour = (int?)JsonInstanceObject.FindInstanceObjectByName ("timeHour", _widget_instance).ObjectIntegerValue;
				minute = (int?)JsonInstanceObject.FindInstanceObjectByName ("timeMinutes", _widget_instance).ObjectIntegerValue;
				seconds = (int?)JsonInstanceObject.FindInstanceObjectByName ("timeSeconds", _widget_instance ).ObjectIntegerValue;

				// The stored parts are treated as UTC on the fixed date and converted to local
				// time; at UTC+2, 23:00:00 comes back as 01:00:00.
				if (IsSaveAsUtc ()) {
					var temp_date = new DateTime(_temp_year, _temp_month, _temp_day, hour.Value, minute.Value, seconds.Value);
					var temp_local = temp_date.ToLocalTime ();
					hour = temp_local.Hour;
					minute = temp_local.Minute;
					seconds = temp_local.Second;
				}
			} catch {
				hour = null;
				minute = null;
				seconds = null;
			}
		}

		/// <summary>
		/// Determines whether is the input data set the specified input_text.
		/// </summary>
		/// <returns><c>true</c> if is the input data set the specified input_text; otherwise, <c>false</c>.</returns>
		/// <param name="input_text">Input text.</param>
		public bool IsInputDataSet (string input_text)
		{
			bool is_return = false;

			try {
				if (_widget_schema.ObjectType == JSON_TYPE.NUMBER) {
					_widget_instance = new JsonInstanceObject (_widget_schema, System.Convert.ToDouble(input_text));
				} else if (_widget_schema.ObjectType == JSON_TYPE.INTEGER) {
					_widget_instance = new JsonInstanceObject (_widget_schema, (long?)System.Convert.ToInt32(input_text));
				} else {
					_widget_instance = new JsonInstanceObject (_widget_schema, WebUtility.HtmlEncode(input_text));
				}

				is_return = true;
			} catch {
				is_return = false;
				_widget_instance = null;
			}

			return is_return;
		}

		/// <summary>
		/// Gets the input data.
		/// </summary>
		/// <returns>The input data.</returns>
		public string GetInputData ()
		{
			if (_widget_instance == null) {
				return string.Empty;
			}

			string return_string = string.Empty;
			try {
				// Strings are HTML-decoded, which undoes the encoding applied by IsInputDataSet.
				// Other types go through Convert.ToString, so a stored double 12.5 comes back as
				// culture-formatted text.
				if (_widget_schema.ObjectType == JSON_TYPE.STRING) {
					return_string = WebUtility.HtmlDecode (_widget_instance.ObjectStringValue);
				} else {
					return_string = Convert.ToString (_widget_instance.ObjectValue);
				}
			} catch {
				return_string = string.Empty;
			}

			return return_string;
		}

		/// <summary>
		/// Determines whether is the input list data set the specified option_index input_text.
		/// </summary>
		/// <returns><c>true</c> if is the input list data set the specified option_index input_text; otherwise, <c>false</c>.</returns>
		/// <param name="option_index">Option index.</param>
		/// <param name="input_text">Input text.</param>
		public bool IsInputListDataSet (int option_index, string input_text)
		{
			// The index is checked against the cached _options field, not the Options property, so
			// this returns false until the options have been loaded.
			if (string.IsNullOrEmpty (input_text)) {
				return false;
			}

			if (option_index < 0) {
				return false;
			}

			if (_options == null || _options.Count < 1) {
				return false;
			}

			if (option_index > _options.Count - 1) {
				return false;
			}

			bool is_return = false;
			try {
				// A conversion failure happens after SetInputListHolder has removed this option's
				// previous entry and cleared _widget_instance, so false here also means the screen
				// has no complete value.
				SetInputListHolder (_options [option_index], input_text);

				is_return = true;
			} catch {
				is_return = false;
			}

			return is_return;
		}

		/// <summary>
		/// Gets the input list data.
		/// </summary>
		/// <returns>The input list data.</returns>
		/// <param name="option_index">Option index.</param>
		public string GetInputListData (int option_index)
		{
			if (_single_list_holder == null) {
				return string.Empty;
			}

			if (option_index < 0) {
				return string.Empty;
			}

			if (_options == null || _options.Count < 1) {
				return string.Empty;
			}

			if (option_index > _options.Count - 1) {
				return string.Empty;
			}

			if (!_single_list_holder.ContainsKey (_options [option_index])) {
				return string.Empty;
			}

			// GetStringValue HTML-decodes string entries, so the returned text matches what was
			// passed to IsInputListDataSet.
			string return_string = GetStringValue (_single_list_holder [_options[option_index]]);
			if (string.IsNullOrEmpty (return_string)) {
				return string.Empty;
			}

			return return_string;
		}

		/// <summary>
		/// Determines whether is input check set the specified check_state.
		/// </summary>
		/// <returns><c>true</c> if is input check set the specified check_state; otherwise, <c>false</c>.</returns>
		/// <param name="check_state">If set to <c>true</c> check_state.</param>
		public bool IsInputCheckSet (bool check_state)
		{
			bool is_return = false;
			try {
				// An unchecked box on a required screen stores nothing, so IsValidInput fails. On
				// an optional screen, false is stored as a real answer.
				if (!check_state && _widget_schema.IsRequired) {
					_widget_instance = null;
				} else {
					_widget_instance = new JsonInstanceObject (_widget_schema, check_state);
				}
				is_return = true;
			} catch {
				is_return = false;
				_widget_instance = null;
			}

			return is_return;
		}

		/// <summary>
		/// Gets the state of the check.
		/// </summary>
		/// <returns><c>true</c>, if check state was gotten, <c>false</c> otherwise.</returns>
		public bool GetCheckState ()
		{
			if (_widget_instance == null) {
				return false;
			}

			// A stored null boolean counts as unchecked.
			var temp_check_state = _widget_instance.ObjectBooleanValue;
			if (temp_check_state != null && (bool)temp_check_state) {
				return true;
			}

			return false;
		}

		/// <summary>
		/// Determines whether is single choice set the specified check state.
		/// </summary>
		/// <returns><c>true</c> if is single choice set the specified check state; otherwise, <c>false</c>.</returns>
		/// <param name="checked_index">Checked index.</param>
		public bool IsSingleChoiceSet (int checked_index)
		{
			// Only a negative index is rejected here. The caller must pass an index below the
			// option count; a larger one throws from the list indexer outside the try block.
			if (checked_index < 0 || _options == null || _options.Count < 1) {
				return false;
			}

			bool is_return = false;
			// A copy of the old value is kept so a conversion exception can restore it. An empty
			// option instead makes GetInstanceValue return null, which is stored and reported as
			// false.
			var temp_outside_obj = JsonInstanceObject.CopyObject (_widget_instance);
			var temp_option = _options [checked_index];

			try {
				// The whole widget schema types the value; GetInstanceValue explains how a schema
				// constraint can change the chosen type.
				_widget_instance = GetInstanceValue (_widget_schema, temp_option);
				is_return = _widget_instance != null;
			} catch {
				is_return = false;
				_widget_instance = JsonInstanceObject.CopyObject (temp_outside_obj);
			}

			return is_return;
		}

		/// <summary>
		/// Determines whether is single choice index checked the specified index.
		/// </summary>
		/// <returns><c>true</c> if is single choice index checked the specified index; otherwise, <c>false</c>.</returns>
		/// <param name="index">Index.</param>
		public bool IsSingleChoiceIndexChecked (int index)
		{
			if (_widget_instance == null || _options == null || _options.Count < 1 || (_options.Count - 1) < index) {
				return false;
			}

			// The option text is compared with GetInputData, which HTML-decodes strings and uses
			// Convert.ToString for other types. For example, the option "2.5" matches a stored
			// double 2.5 only when the current culture writes it that way.
			if (_options [index].Equals (GetInputData ())) {
				return true;
			}

			return false;
		}

		/// <summary>
		/// Determines whether is single choice list set the specified option index option label index.
		/// </summary>
		/// <returns><c>true</c> if is single choice list set the specified option index option label index; otherwise, <c>false</c>.</returns>
		/// <param name="option_index">Option index.</param>
		/// <param name="option_label_index">Option label index.</param>
		public bool IsSingleChoiceListSet (int option_index, int option_label_index)
		{
			// Both indices are checked against the cached option and label lists, which must
			// already have been loaded through Options and OptionsLabel.
			if (option_index < 0 || option_label_index < 0) {
				return false;
			} 

			if (_options == null || _options.Count < 1 ||
				_options_label == null || _options_label.Count < 1) {
				return false;
			} 

			if (option_index > _options.Count -1 || option_label_index > _options_label.Count -1) {
				return false;
			}

			bool is_return = false;
			try {
				// Unlike SetInputListHolder, the label text is stored here without HTML encoding.
				SetSingleListHolder (_options [option_index], _options_label [option_label_index]);
				is_return = true;
			} catch {
				is_return = false;
			}

			return is_return;
		}

		/// <summary>
		/// Determines whether is single choice list index checked the specified option index option label index.
		/// </summary>
		/// <returns><c>true</c> if is single choice list index checked the specified option index option label index; otherwise, <c>false</c>.</returns>
		/// <param name="option_index">Option index.</param>
		/// <param name="option_label_index">Option label index.</param>
		public bool IsSingleChoiceListIndexChecked (int option_index, int option_label_index)
		{
			if (_single_list_holder == null) {
				return false;
			}

			if (option_index < 0 || option_label_index < 0) {
				return false;
			} 

			if (_options == null || _options.Count < 1 ||
				_options_label == null || _options_label.Count < 1) {
				return false;
			} 

			if (option_index > _options.Count -1 || option_label_index > _options_label.Count -1) {
				return false;
			}

			if (!_single_list_holder.ContainsKey (_options [option_index])) {
				return false;
			}

			// GetStringValue turns a stored boolean into "True" or "False" and a number into
			// culture-formatted text. A label matches only if its text is written the same way.
			var temp_label = GetStringValue (_single_list_holder [_options [option_index]]);

			if (_options_label [option_label_index].Equals (temp_label)) {
				return true;
			}

			return false;
		}

		/// <summary>
		/// Determines whether is multi choice set the specified checked_indices.
		/// </summary>
		/// <returns><c>true</c> if is multi choice set the specified checked_indices; otherwise, <c>false</c>.</returns>
		/// <param name="checked_indices">Checked indices.</param>
		public bool IsMultiChoiceSet (long[] checked_indices)
		{
			// An empty selection clears the value and returns false, so a required multiple-choice
			// screen becomes invalid.
			if (checked_indices == null || checked_indices.Length < 1) {
				_widget_instance = null;
				return false;
			}

			bool is_return = false;
			var temp_outside_obj = JsonInstanceObject.CopyObject (_widget_instance);
			try {
				var return_value_list = new List<JsonInstanceObject> ();
				// Items are typed by the array's first item schema. The loop stops at the first
				// option that converts to null (an empty option) and keeps the earlier items. If
				// no items were collected, the previous value stays in place, and the result shows
				// whether it exists.
				var schema_object = _widget_schema.ObjectList[0];
				JsonInstanceObject temp_object = null;
				string temp_option = string.Empty;

				for (int i = 0; i < checked_indices.Length; i++) {
					// Each entry is an index into _options. An out-of-range index throws, and the
					// catch restores the copy taken above.
					temp_option = _options [(int)checked_indices [i]];
					temp_object = GetInstanceValue (schema_object, temp_option);

					if (temp_object == null) {
						break;
					}

					return_value_list.Add (temp_object);
				}

				if (return_value_list.Count > 0) {
					_widget_instance = new JsonInstanceObject (_widget_schema, return_value_list);
				}

				is_return = _widget_instance != null;
			} catch {
				is_return = false;
				_widget_instance = JsonInstanceObject.CopyObject (temp_outside_obj);
			}

			return is_return;
		}

		/// <summary>
		/// Determines whether is multi choice index checked the specified index.
		/// </summary>
		/// <returns><c>true</c> if is multi choice index checked the specified index; otherwise, <c>false</c>.</returns>
		/// <param name="index">Index.</param>
		public bool IsMultiChoiceIndexChecked (int index)
		{
			if (_widget_instance == null || _options == null || _options.Count < 1 || (_options.Count - 1) < index) {
				return false;
			}

			string temp_option_value;
			// Scans the stored items and compares their text with the option. For example, integer
			// items 1 and 3 give "1" and "3", so options "1" and "3" report checked.
			foreach (var json_instance_object in _widget_instance.ObjectList) {
				if (json_instance_object.ObjectType == JSON_TYPE.STRING) {
					temp_option_value = json_instance_object.ObjectStringValue;
				} else {
					temp_option_value = Convert.ToString (json_instance_object.ObjectValue);
				}
				if (temp_option_value != null && temp_option_value.Equals (_options [index])) {
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Determines whether is multi choice list set the specified option_index option_label_index and is_checked.
		/// </summary>
		/// <returns><c>true</c> if is multi choice list set the specified option_index option_label_index and is_checked; otherwise, <c>false</c>.</returns>
		/// <param name="option_index">Option index.</param>
		/// <param name="option_label_index">Option label index.</param>
		/// <param name="is_checked">If set to <c>true</c> is checked.</param>
		public bool IsMultiChoiceListSet (int option_index, int option_label_index, bool is_checked)
		{
			if (option_index < 0 || option_label_index < 0) {
				return false;
			} 

			if (_options == null || _options.Count < 1 ||
				_options_label == null || _options_label.Count < 1) {
				return false;
			} 

			if (option_index > _options.Count -1 || option_label_index > _options_label.Count -1) {
				return false;
			}

			bool is_return = false;
			try {
				// Checking adds the label under the option and unchecking removes it;
				// SetMultiListHolder decides when the widget value is rebuilt.
				SetMultiListHolder (_options [option_index], _options_label [option_label_index], is_checked);
				is_return = true;
			} catch {
				is_return = false;
			}

			return is_return;
		}

		/// <summary>
		/// Determines whether is multi choice list index checked the specified option_index option_label_index.
		/// </summary>
		/// <returns><c>true</c> if is multi choice list index checked the specified option_index option_label_index; otherwise, <c>false</c>.</returns>
		/// <param name="option_index">Option index.</param>
		/// <param name="option_label_index">Option label index.</param>
		public bool IsMultiChoiceListIndexChecked (int option_index, int option_label_index)
		{
			if (_multi_list_holder == null) {
				return false;
			}

			if (option_index < 0 || option_label_index < 0) {
				return false;
			} 

			if (_options == null || _options.Count < 1 ||
				_options_label == null || _options_label.Count < 1) {
				return false;
			} 

			if (option_index > _options.Count -1 || option_label_index > _options_label.Count -1) {
				return false;
			}

			if (!_multi_list_holder.ContainsKey (_options [option_index])) {
				return false;
			}

			// Looks for the label text in the option's inner dictionary. Keys come from labels
			// when set through IsMultiChoiceListSet, but from value text when rebuilt by
			// InitMultiListHolder.
			if (_multi_list_holder [_options [option_index]].Count > 0 &&
				_multi_list_holder [_options [option_index]].ContainsKey (_options_label [option_label_index])) {
				return true;
			}

			return false;
		}

		#region Set Properties

		private void SetOptions ()
		{
			// The list is replaced first, so a screen without options gets an empty list rather
			// than null, and Options does not call this again.
			_options = new List<string> ();

			var temp_object = JsonInstanceObject.FindInstanceObjectByName ("options", _main_screen_instance);
			if (temp_object == null) {
				return;
			}

			try {
				string temp_option = string.Empty;
				JSON_TYPE temp_type;
				// For array widgets the option's text form follows the item schema; for example,
				// an array of integers turns option value 4 into "4".
				if (_widget_schema.ObjectType == JSON_TYPE.ARRAY) {
					temp_type = _widget_schema.ObjectList [0].ObjectType;
				} else {
					temp_type = _widget_schema.ObjectType;
				}

				foreach (var json_instance_object in temp_object.ObjectList) {
					if (temp_type == JSON_TYPE.STRING) {
						temp_option = json_instance_object.ObjectStringValue;
					} else {
						temp_option = Convert.ToString (json_instance_object.ObjectValue);
					}

					_options.Add (temp_option);
				}
			} catch {
				// Any failure leaves an empty list, so the index-based setters then return false.
				_options = new List<string> ();
			}
		}

		private void SetOptionsLabel ()
		{
			var temp_object = JsonInstanceObject.FindInstanceObjectByName ("optionLabels", _main_screen_instance);
			_options_label = new List<string> ();
			if (temp_object == null) {
				return;
			}

			try {
				string temp_option = string.Empty;
				foreach (var json_instance_object in temp_object.ObjectList) {
					// Unlike SetOptions, the type test uses the widget schema itself. For an array
					// widget, every label therefore goes through Convert.ToString of the raw
					// value.
					if (_widget_schema.ObjectType == JSON_TYPE.STRING) {
						temp_option = json_instance_object.ObjectStringValue;
					} else {
						temp_option = Convert.ToString (json_instance_object.ObjectValue);
					}

					_options_label.Add (temp_option);
				}
			} catch {
				_options_label.Clear ();
			}
		}

		/// <summary>
		/// Sets the bind parameters.
		/// </summary>
		private void SetBindParams ()
		{
			// The screen ID and widgetValue are both required: if widgetValue is missing, the ID
			// is cleared again, so BindScreenID stays empty and later reads retry. The operator
			// and widget name are optional and are set only when present.
			var temp_object = JsonInstanceObject.FindInstanceObjectByName ("screenBindObject", _main_screen_instance);
			if (temp_object == null) {
				return;
			}

			var temp_inst_obj = JsonInstanceObject.FindInstanceObjectByName ("screenID", temp_object);
			if (temp_inst_obj == null) {
				return;
			}
			_bind_screen_id = temp_inst_obj.ObjectStringValue;

			temp_inst_obj = JsonInstanceObject.FindInstanceObjectByName ("widgetValue", temp_object);
			if (temp_inst_obj == null) {
				_bind_screen_id = string.Empty;
				return;
			}
			BindWidgetValues = temp_inst_obj.ObjectList;

			temp_inst_obj = JsonInstanceObject.FindInstanceObjectByName ("bindScreenOperator", temp_object);
			if (temp_inst_obj != null) {
				_bind_operator = temp_inst_obj.ObjectStringValue;
			}

			temp_inst_obj = JsonInstanceObject.FindInstanceObjectByName ("widgetName", temp_object);
			if (temp_inst_obj == null) {
				return;
			}
			_bind_widget_name = temp_inst_obj.ObjectStringValue;
		}

		private void SetCascadeParam ()
		{
			var temp_object = JsonInstanceObject.FindInstanceObjectByName ("cascadeOptions", _main_screen_instance);
			if (temp_object == null) {
				return;
			}
			// SetCascadeOptions later searches this copied cascadeOptions object for an entry
			// named after the parent value.
			_cascade_options_schema = JsonInstanceObject.CopyObject(temp_object);

			var temp_inst_obj = JsonInstanceObject.FindInstanceObjectByName ("screenID", temp_object);
			if (temp_inst_obj == null) {
				return;
			}
			_cascade_screen_id = temp_inst_obj.ObjectStringValue;

			temp_inst_obj = JsonInstanceObject.FindInstanceObjectByName ("widgetName", temp_object);
			if (temp_inst_obj == null) {
				_cascade_screen_id = string.Empty;
				return;
			}
			_cascade_widget_name = temp_inst_obj.ObjectStringValue;

			// Seeding _options with one empty string means IsCascadeToSkip sees one option and
			// does not skip the screen before a parent value is known; SetCascadeOptions replaces
			// the list later.
			_options = new List<string> ();
			_options.Add (string.Empty);
		}

		private void SetDateOption ()
		{
			var temp_object = JsonInstanceObject.FindInstanceObjectByName ("dateOption", _main_screen_instance);
			if (temp_object == null) {
				return;
			}

			// Each bound needs all three parts. A missing part makes the lookup or .Value throw,
			// and the exception reaches the constructor. A missing bound leaves its field at
			// default(DateTime), meaning no limit.
			int year, month, day;
			var inner_object = JsonInstanceObject.FindInstanceObjectByName ("maxDate", temp_object);
			if (inner_object != null) {
				year = 0;
				month = 0;
				day = 0;
				year = (int)JsonInstanceObject.FindInstanceObjectByName ("dateYear", inner_object).ObjectIntegerValue.Value;
				month = (int)JsonInstanceObject.FindInstanceObjectByName ("dateMonth", inner_object).ObjectIntegerValue.Value;
				day = (int)JsonInstanceObject.FindInstanceObjectByName ("dateDay", inner_object).ObjectIntegerValue.Value;
				_max_date = new DateTime (year, month, day);
			}

			inner_object = JsonInstanceObject.FindInstanceObjectByName ("minDate", temp_object);
			if (inner_object != null) {
				year = 0;
				month = 0;
				day = 0;
				year = (int)JsonInstanceObject.FindInstanceObjectByName ("dateYear", inner_object).ObjectIntegerValue.Value;
				month = (int)JsonInstanceObject.FindInstanceObjectByName ("dateMonth", inner_object).ObjectIntegerValue.Value;
				day = (int)JsonInstanceObject.FindInstanceObjectByName ("dateDay", inner_object).ObjectIntegerValue.Value;
				_min_date = new DateTime (year, month, day);
			}

			inner_object = JsonInstanceObject.FindInstanceObjectByName ("gtEqToday", temp_object);
			if (inner_object != null) {
				// A null boolean here leaves _gt_eq_date null, which IsDateDataSet treats as off.
				_gt_eq_date = inner_object.ObjectBooleanValue;
			}
		}

		private void SetTimeOption ()
		{
			var temp_object = JsonInstanceObject.FindInstanceObjectByName ("timeOption", _main_screen_instance);
			if (temp_object == null) {
				return;
			}

			// Missing bounds are set to midnight on the fixed date, the same value as
			// _default_time, so IsTimeDataSet ignores them.
			int hour, minute, seconds;
			var inner_object = JsonInstanceObject.FindInstanceObjectByName ("maxTime", temp_object);
			if (inner_object != null) {
				hour = 0;
				minute = 0;
				seconds = 0;
				hour = (int)JsonInstanceObject.FindInstanceObjectByName ("timeHour", inner_object).ObjectIntegerValue.Value;
				minute = (int)JsonInstanceObject.FindInstanceObjectByName ("timeMinutes", inner_object).ObjectIntegerValue.Value;
				seconds = (int)JsonInstanceObject.FindInstanceObjectByName ("timeSeconds", inner_object).ObjectIntegerValue.Value;
				_max_time = new DateTime (_temp_year, _temp_month, _temp_day, hour, minute, seconds);
			} else {
				_max_time = new DateTime (_temp_year, _temp_month, _temp_day, 0, 0, 0);
			}

			inner_object = JsonInstanceObject.FindInstanceObjectByName ("minTime", temp_object);
			if (inner_object != null) {
				hour = 0;
				minute = 0;
				seconds = 0;
				hour = (int)JsonInstanceObject.FindInstanceObjectByName ("timeHour", inner_object).ObjectIntegerValue.Value;
				minute = (int)JsonInstanceObject.FindInstanceObjectByName ("timeMinutes", inner_object).ObjectIntegerValue.Value;
				seconds = (int)JsonInstanceObject.FindInstanceObjectByName ("timeSeconds", inner_object).ObjectIntegerValue.Value;
				_min_time = new DateTime (_temp_year, _temp_month, _temp_day, hour, minute, seconds);
			} else {
				_min_time = new DateTime (_temp_year, _temp_month, _temp_day, 0, 0, 0);
			}

			_default_time = new DateTime (_temp_year, _temp_month, _temp_day, 0, 0, 0);
		}

		public void SetCascadeOptions (string instance_value)
		{
			// Clears both the options and the current answer first, so a new parent value drops
			// the previous choice. An empty parent value, or no cascade data, leaves zero options,
			// and IsCascadeToSkip then skips the screen. A parent value without a matching entry
			// gives one empty option.
			_options = new List<string> ();
			_widget_instance = null;

			if (string.IsNullOrEmpty (instance_value)) {
				return;
			} 

			if (_cascade_options_schema == null) {
				return;
			}

			// Entries in cascadeOptions are found by using the parent value as the object name;
			// for example, the parent value "north" selects the child named "north".
			var temp_instance_object = JsonInstanceObject.FindInstanceObjectByName (instance_value, _cascade_options_schema);
			if (temp_instance_object == null) {
				_options.Add (string.Empty);
				return;
			}

			try {
				string temp_option = string.Empty;
				foreach (var json_instance_object in temp_instance_object.ObjectList) {
					if (_widget_schema.ObjectType == JSON_TYPE.STRING) {
						temp_option = json_instance_object.ObjectStringValue;
					} else {
						temp_option = Convert.ToString (json_instance_object.ObjectValue);
					}

					_options.Add (temp_option);
				}
			} catch (Exception ex) {
				// A conversion failure leaves no options and writes the exception to the log.
				_options.Clear ();
				Utility.Log ("SetCascadeOptions: " + ex.ToString ());
			}
		}

		public bool IsCascadeToSkip(JsonSchemaObject input_schema)
		{
			if (!this.WidgetType.Equals ("cascade")) {
				return false;
			} 

			// A cascade screen is skipped when it has no options. When the cached required flag is
			// true, the screen's property in the caller's input_schema gets the opposite of the
			// skip result as its required flag.
			bool is_skip = _options == null || _options.Count < 1;
			if (_is_input_required == true) {
				JsonSchemaObject temp_obj = JsonSchemaObject.FindSchemaObjectByName (this.WidgetSchema.ObjectName, input_schema);
				if (temp_obj != null) {
					JsonSchemaObject.ReplaceObjectIsRequired (!is_skip, temp_obj);
				}
			}

			if (this.WidgetType.Equals ("cascade")) {
				if (_options == null || _options.Count < 1) {
					return true;
				} 
			}

			return is_skip;
		}

		#endregion

		#region Attachment

		/// <summary>
		/// The file name is always added, and the fileObject entry is added only when non-empty.
		/// Any failure clears the value and returns false.
		/// </summary>
		public bool IsSetAttachement(string file_name, string file_path = null, string file_object = null)
		{
			bool is_return = false;
			file_path = null;

			try {
				_json_instance_list = new List<JsonInstanceObject> ();

				//file_name
				var temp_schema_object = JsonSchemaObject.FindSchemaObjectByName ("fileName", _widget_schema.ObjectList);
				_json_instance_list.Add(new JsonInstanceObject (temp_schema_object, file_name));

				//file_path
				if (!string.IsNullOrEmpty (file_path)) {
					temp_schema_object = JsonSchemaObject.FindSchemaObjectByName ("filePath", _widget_schema.ObjectList);
					_json_instance_list.Add(new JsonInstanceObject (temp_schema_object, file_path));
				}

				//file_object
				if (!string.IsNullOrEmpty (file_object)) {
					temp_schema_object = JsonSchemaObject.FindSchemaObjectByName ("fileObject", _widget_schema.ObjectList);
					_json_instance_list.Add(new JsonInstanceObject (temp_schema_object, file_object));
				}

				_widget_instance = new JsonInstanceObject (_widget_schema, _json_instance_list);

				is_return = true;
			} catch {
				is_return = false;
				_widget_instance = null;
			}

			return is_return;
		}

		public void GetAttachment(ref string file_name, ref string file_path, ref string file_object)
		{
			// fileName must be present. filePath and fileObject are optional, and when missing
			// they leave the ref arguments unchanged.
			if (_widget_instance == null) {
				return;
			}

			var instance_object = JsonInstanceObject.FindInstanceObjectByName ("fileName", _widget_instance.ObjectList);
			file_name = instance_object.ObjectStringValue;

			instance_object = JsonInstanceObject.FindInstanceObjectByName ("filePath", _widget_instance.ObjectList);
			if (instance_object != null) {
				file_path = instance_object.ObjectStringValue;
			}

			instance_object = JsonInstanceObject.FindInstanceObjectByName ("fileObject", _widget_instance.ObjectList);
			if (instance_object != null) {
				file_object = instance_object.ObjectStringValue;
			}
		}

		public bool CanAnnotate()
		{
			// True when the schema has an annotate property with a default whose boolean value is
			// not false. For example, a default of true, or a default with no boolean value at
			// all, enables annotation.
			var schema_object = JsonSchemaObject.FindSchemaObjectByName ("annotate", _widget_schema.ObjectList);
			if (schema_object == null) {
				return false;
			}

			if (schema_object.DefaultInstanceObject == null) {
				return false;
			}

			var temp_instance_object = schema_object.DefaultInstanceObject.ObjectBooleanValue;
			if (temp_instance_object != null && temp_instance_object == false) {
				return false;
			}

			return true;
		}

		public bool IsSaveAsUtc()
		{
			// Uses the same rule as CanAnnotate for saveAsUtc. The date and time setters and
			// getters call this on every use, so the schema decides whether conversion happens.
			var schema_object = JsonSchemaObject.FindSchemaObjectByName ("saveAsUtc", _widget_schema.ObjectList);
			if (schema_object == null) {
				return false;
			}

			if (schema_object.DefaultInstanceObject == null) {
				return false;
			}

			var temp_instance_object = schema_object.DefaultInstanceObject.ObjectBooleanValue;
			if (temp_instance_object != null && temp_instance_object == false) {
				return false;
			}

			return true;
		}

		#endregion Attachment

		#region Widget Value

		/// <summary>
		/// Gets the widget value from this screen object if it matches the widget name parameter.
		/// </summary>
		/// <returns>The widget value by name.</returns>
		/// <param name="widget_name">Widget name.</param>
		public JsonInstanceObject GetWidgetValueByName (string widget_name)
		{
			// Matches only this screen's own value by its object name; it does not search inside
			// that value.
			if (_widget_instance != null && _widget_instance.ObjectName.Equals (widget_name)) {
				return _widget_instance;
			}

			return null;
		}

		/// <summary>
		/// Gets the widget value string by name.
		/// </summary>
		/// <returns>The widget value string by name.</returns>
		/// <param name="widget_name">Widget name.</param>
		public string GetWidgetValueStrByName (string widget_name)
		{
			var temp_object = GetWidgetValueByName (widget_name);
			if (temp_object == null) {
				return string.Empty;
			}

			return GetStringValue (temp_object);
		}

		/// <summary>
		/// Gets the default value string.
		/// </summary>
		/// <returns>The default value string.</returns>
		public string GetDefaultValueString ()
		{
			// Returns the schema default's string value; a missing schema or default gives an
			// empty string.
			if (_widget_schema == null || _widget_schema.DefaultInstanceObject == null) {
				return string.Empty;
			}

			return _widget_schema.DefaultInstanceObject.ObjectStringValue;
		}

		public void SetWidgetValue(JsonInstanceObject widget_instance, bool? is_readonly)
		{
			if (widget_instance == null) {
				return;
			}

			// The read-only flag is stored even when the value is rejected below.
			_is_readonly = is_readonly;

			// A value is accepted only when its name matches the schema name; for example, a
			// stored value named "age" is ignored by a screen whose schema is named "height".
			if (string.IsNullOrEmpty (widget_instance.ObjectName) ||
				string.IsNullOrEmpty (_widget_schema.ObjectName) ||
				!widget_instance.ObjectName.Equals (_widget_schema.ObjectName)) {
				return;
			} 

			_widget_instance = widget_instance;

			// List widgets need their holders rebuilt from the loaded value so the index-checked
			// methods can report it. The holders are filled with Add, so they must be empty, as
			// after construction or ResetScreenValue, or a duplicate key throws.
			switch (WidgetType) {
			case "singleChoiceList":
			case "numberInputList":
			case "textInputList":
			case "integerInputList":
				InitSingleListHolder ();
				break;
			case "multipleChoiceList":
				InitMultiListHolder ();
				break;
			case "cascade":
				break;
			}
		}

		#endregion

		#region Show Screen

		/// <summary>
		/// Determines whether this instance is show screen the specified bind_value_list bind_opt.
		/// </summary>
		/// <returns><c>true</c> if this instance is show screen the specified bind_value_list bind_opt; otherwise, <c>false</c>.</returns>
		/// <param name="bind_value_list">Bind value list.</param>
		/// <param name="bind_opt">Bind opt.</param>
		public bool IsShowScreen (List<JsonInstanceObject> bind_value_list, string bind_opt)
		{
			// With no stored value, the screen counts as not shown. Integer, number and string
			// values are compared directly. Any other value type falls back to the widget type, so
			// only date and time objects are compared, and other objects give false.
			bool is_return = false;

			if (this.WidgetInstance == null) {
				return is_return;
			}

			if (this.WidgetInstance.ObjectType == JSON_TYPE.INTEGER) {
				return this.IsIntegerEqual (bind_value_list, bind_opt);
			} else if (this.WidgetInstance.ObjectType == JSON_TYPE.NUMBER) {
				return this.IsNumberEqual (bind_value_list, bind_opt);
			} else if (this.WidgetInstance.ObjectType == JSON_TYPE.STRING) {
				return this.IsStringEqual (bind_value_list, bind_opt);
			} else if (WidgetType.Equals ("date")) {
				return IsDateEqual (bind_value_list, bind_opt);
			} else if (WidgetType.Equals ("time")) {
				return IsTimeEqual (bind_value_list, bind_opt);
			}

			return is_return;
		}

		private bool IsStringEqual (List<JsonInstanceObject> bind_value_list, string bind_opt)
		{
			bool is_return = false;

			// Only = and <> are supported for text; any other operator gives false.
			if (!(bind_opt.Equals ("=") || bind_opt.Equals ("<>"))) {
				return is_return;
			}

			foreach (var json_value_object in bind_value_list) {
				if (json_value_object != null && !string.IsNullOrEmpty (json_value_object.ObjectStringValue)) {
					// = is true if the value equals any non-empty bound value. <> is true only if
					// the value differs from every one: the value "b" against ["a","b"] is true
					// after "a", then false after "b" ends the loop.
					if (bind_opt.Equals ("=") && json_value_object.ObjectStringValue.Equals (this.WidgetInstance.ObjectStringValue)) {
						is_return = true;
						break;
					} else if (bind_opt.Equals ("<>")) {
						// not equal to any of the bound values
						is_return = json_value_object.ObjectStringValue.Equals (this.WidgetInstance.ObjectStringValue) == false;
						if (!is_return) {
							break;
						}
					}
				}
			}

			return is_return;
		}

		private bool IsDateEqual (List<JsonInstanceObject> bind_value_list, string bind_opt)
		{
			bool is_return = false;

			// -1 marks a missing part; any missing part makes the comparison false.
			long? int_year = -1;
			long? int_month = -1;
			long? int_day = -1;

			var temp_instance_obj = JsonInstanceObject.FindInstanceObjectByName ("dateYear", this._widget_instance);
			if (temp_instance_obj != null) {
				if (temp_instance_obj.ObjectIntegerValue != null) {
					int_year = temp_instance_obj.ObjectIntegerValue;
				}
			}
			temp_instance_obj = JsonInstanceObject.FindInstanceObjectByName ("dateMonth", this._widget_instance);
			if (temp_instance_obj != null) {
				if (temp_instance_obj.ObjectIntegerValue != null) {
					int_month = temp_instance_obj.ObjectIntegerValue;
				}
			}
			temp_instance_obj = JsonInstanceObject.FindInstanceObjectByName ("dateDay", this._widget_instance);
			if (temp_instance_obj != null) {
				if (temp_instance_obj.ObjectIntegerValue != null) {
					int_day = temp_instance_obj.ObjectIntegerValue;
				}
			}

			if (int_year == -1 || int_month == -1 || int_day == -1) {
				return is_return;
			}

			// Both sides go through Utility.GetDateInt. Bound values are strings split on '-', and
			// their first three parts are passed in the year, month and day positions.
			var current_date_int = Utility.GetDateInt (int_year, int_month, int_day);
			long? bind_date_int = -1;
			long?[] temp_date_array = null;
			foreach (var json_value_object in bind_value_list) {
				if (json_value_object != null) {
					temp_date_array = Utility.SplitString (json_value_object.ObjectStringValue, '-');
					if (temp_date_array != null && temp_date_array.Length >= 3) {
						bind_date_int = Utility.GetDateInt (temp_date_array [0], temp_date_array [1], temp_date_array [2]);
						// For <>, the loop stops at the first equal bound value, so the result is
						// true only when the date differs from every usable bound value. The other
						// operators are true as soon as one bound value satisfies them.
						if (bind_opt.Equals ("=")) {
							if (current_date_int == bind_date_int) {
								is_return = true;
								break;
							}
						}
						if (bind_opt.Equals ("<>")) {
							is_return = current_date_int != bind_date_int;
							if (!is_return) {
								break;
							}
						}
						if (bind_opt.Equals (">")) {
							if (current_date_int > bind_date_int) {
								is_return = true;
								break;
							}
						}
						if (bind_opt.Equals (">=")) {
							if (current_date_int >= bind_date_int) {
								is_return = true;
								break;
							}
						}
						if (bind_opt.Equals ("<")) {
							if (current_date_int < bind_date_int) {
								is_return = true;
								break;
							}
						}
						if (bind_opt.Equals ("<=")) {
							if (current_date_int <= bind_date_int) {
								is_return = true;
								break;
							}
						}
					}
				}
			}

			return is_return;
		}

		private bool IsTimeEqual (List<JsonInstanceObject> bind_value_list, string bind_opt)
		{
			bool is_return = false;

			long? int_hour = -1;
			long? int_minute = -1;
			long? int_second = -1;

			var temp_instance_obj = JsonInstanceObject.FindInstanceObjectByName ("timeHour", this._widget_instance);
			if (temp_instance_obj != null) {
				if (temp_instance_obj.ObjectIntegerValue != null) {
					int_hour = temp_instance_obj.ObjectIntegerValue;
				}
			}
			temp_instance_obj = JsonInstanceObject.FindInstanceObjectByName ("timeMinutes", this._widget_instance);
			if (temp_instance_obj != null) {
				if (temp_instance_obj.ObjectIntegerValue != null) {
					int_minute = temp_instance_obj.ObjectIntegerValue;
				}
			}
			temp_instance_obj = JsonInstanceObject.FindInstanceObjectByName ("timeSeconds", this._widget_instance);
			// A missing seconds part counts as 0, whereas a missing hour or minute makes the
			// comparison false.
			if (temp_instance_obj != null && temp_instance_obj.ObjectIntegerValue != null) {
				int_second = temp_instance_obj.ObjectIntegerValue;
			} else {
				int_second = 0;
			}

			if (int_hour == -1 || int_minute == -1 || int_second == -1) {
				return is_return;
			}

			var current_time_int = Utility.GetTimeInt (int_hour, int_minute, int_second);
			long? bind_time_int = -1;
			long?[] temp_time_array = null;
			foreach (var json_value_object in bind_value_list) {
				if (json_value_object != null) {
					// Bound values are split on ':', and a value with fewer than three parts is
					// ignored.
					temp_time_array = Utility.SplitString (json_value_object.ObjectStringValue, ':');
					if (temp_time_array != null && temp_time_array.Length >= 3) {
						bind_time_int = Utility.GetTimeInt (temp_time_array [0], temp_time_array [1], temp_time_array [2]);
						if (bind_opt.Equals ("=")) {
							if (current_time_int == bind_time_int) {
								is_return = true;
								break;
							}
						}
						if (bind_opt.Equals ("<>")) {
							is_return = current_time_int != bind_time_int;
							if (!is_return) {
								break;
							}
						}
						if (bind_opt.Equals (">")) {
							if (current_time_int > bind_time_int) {
								is_return = true;
								break;
							}
						}
						if (bind_opt.Equals (">=")) {
							if (current_time_int >= bind_time_int) {
								is_return = true;
								break;
							}
						}
						if (bind_opt.Equals ("<")) {
							if (current_time_int < bind_time_int) {
								is_return = true;
								break;
							}
						}
						if (bind_opt.Equals ("<=")) {
							if (current_time_int <= bind_time_int) {
								is_return = true;
								break;
							}
						}
					}
				}
			}

			return is_return;
		}

		/// <summary>
		/// Determines whether is integer equal the specified bind_value_list bind_opt.
		/// </summary>
		/// <returns><c>true</c> if is integer equal the specified bind_value_list bind_opt; otherwise, <c>false</c>.</returns>
		/// <param name="bind_value_list">Bind value list.</param>
		/// <param name="bind_opt">Bind opt.</param>
		private bool IsIntegerEqual (List<JsonInstanceObject> bind_value_list, string bind_opt)
		{
			bool is_return = false;

			long temp_bind_value = -1;
			foreach (var json_value_object in bind_value_list) {
				// Bound values that are empty or do not parse as long are skipped. For a stored 5
				// and bound values ["3","10"], > is true (5 > 3), < is true (5 < 10), and = is
				// false.
				if (json_value_object != null && !string.IsNullOrEmpty (json_value_object.ObjectStringValue) &&
					long.TryParse (json_value_object.ObjectStringValue, out temp_bind_value)) {
					if (bind_opt.Equals ("=")) {
						if (this.WidgetInstance.ObjectIntegerValue != null) {
							if (this.WidgetInstance.ObjectIntegerValue == temp_bind_value) {
								is_return = true;
								break;
							}
						}
					} else if (bind_opt.Equals ("<>")) {
						// <> is only decided when the stored integer is present; a null value
						// leaves the result false.
						if (this.WidgetInstance.ObjectIntegerValue != null) {
							is_return = this.WidgetInstance.ObjectIntegerValue != temp_bind_value;
							if (!is_return) {
								break;
							}
						}
					} else if (bind_opt.Equals (">")) {
						if (this.WidgetInstance.ObjectIntegerValue != null) {
							if (this.WidgetInstance.ObjectIntegerValue > temp_bind_value) {
								is_return = true;
								break;
							}
						}
					} else if (bind_opt.Equals (">=")) {
						if (this.WidgetInstance.ObjectIntegerValue != null) {
							if (this.WidgetInstance.ObjectIntegerValue >= temp_bind_value) {
								is_return = true;
								break;
							}
						}
					} else if (bind_opt.Equals ("<")) {
						if (this.WidgetInstance.ObjectIntegerValue != null) {
							if (this.WidgetInstance.ObjectIntegerValue < temp_bind_value) {
								is_return = true;
								break;
							}
						}
					} else if (bind_opt.Equals ("<=")) {
						if (this.WidgetInstance.ObjectIntegerValue != null) {
							if (this.WidgetInstance.ObjectIntegerValue <= temp_bind_value) {
								is_return = true;
								break;
							}
						}
					}
				}
			}

			return is_return;
		}

		private bool IsNumberEqual (List<JsonInstanceObject> bind_value_list, string bind_opt)
		{
			bool is_return = false;

			double temp_bind_value = -1;
			// Follows the same rules as IsIntegerEqual, but uses double.TryParse, which follows
			// the current culture. Equality is an exact double comparison.
			foreach (var json_value_object in bind_value_list) {
				if (json_value_object != null && !string.IsNullOrEmpty (json_value_object.ObjectStringValue) &&
					double.TryParse (json_value_object.ObjectStringValue, out temp_bind_value)) {
					if (bind_opt.Equals ("=")) {
						if (this.WidgetInstance.ObjectDoubleValue != null) {
							if (this.WidgetInstance.ObjectDoubleValue == temp_bind_value) {
								is_return = true;
								break;
							}
						}
					} else if (bind_opt.Equals ("<>")) {
						if (this.WidgetInstance.ObjectDoubleValue != null) {
							is_return = this.WidgetInstance.ObjectDoubleValue != temp_bind_value;
							if (!is_return) {
								break;
							}
						}
					} else if (bind_opt.Equals (">")) {
						if (this.WidgetInstance.ObjectDoubleValue != null) {
							if (this.WidgetInstance.ObjectDoubleValue > temp_bind_value) {
								is_return = true;
								break;
							}
						}
					} else if (bind_opt.Equals (">=")) {
						if (this.WidgetInstance.ObjectDoubleValue != null) {
							if (this.WidgetInstance.ObjectDoubleValue >= temp_bind_value) {
								is_return = true;
								break;
							}
						}
					} else if (bind_opt.Equals ("<")) {
						if (this.WidgetInstance.ObjectDoubleValue != null) {
							if (this.WidgetInstance.ObjectDoubleValue < temp_bind_value) {
								is_return = true;
								break;
							}
						}
					} else if (bind_opt.Equals ("<=")) {
						if (this.WidgetInstance.ObjectDoubleValue != null) {
							if (this.WidgetInstance.ObjectDoubleValue <= temp_bind_value) {
								is_return = true;
								break;
							}
						}
					}
				}
			}

			return is_return;
		}

		#endregion

		/// <summary>
		/// Determines whether is valid input.
		/// </summary>
		/// <returns><c>true</c> if is valid input; otherwise, <c>false</c>.</returns>
		public bool IsValidInput ()
		{
			// Start and end screens are always valid. Any other screen is invalid only when it has
			// no value and is required.
			if (this.WidgetType.Equals ("formEnd") ||
				this.WidgetType.Equals ("formStart")) {
				return true;
			}

			if (_widget_instance == null) {
				if (IsRequired == true) {
					return false;
				} 
			} 

			return true;
		}

		/// <summary>
		/// Resets the screen value.
		/// </summary>
		public void ResetScreenValue ()
		{
			// Clears the answer, the holders, the child manager and the cached options, so the
			// next reads rebuild them from the definition. Screen text, bind and cascade settings,
			// the required flag and the date or time limits are kept.
			_widget_instance = null;
			_single_list_holder = null;
			_multi_list_holder = null;
			_form_screen_manager = null;
			_repeat_count = 0;
			_is_readonly = null;

			_options = null;
			_options_label = null;
		}

		public void ResetWidgetValue()
		{
			// Only the answer is cleared; the list holders keep their entries, so the next list
			// setter call can rebuild a value from them.
			_widget_instance = null;
		}

		public bool ToSetValueToNull()
		{
			// True for plain text, number and integer inputs that have no current value.
			if ((this.WidgetType.Equals("textInput") ||
				this.WidgetType.Equals("numberInput") ||
				this.WidgetType.Equals("integerInput")) && _widget_instance == null) {
				return true;
			}

			return false;
		}

		#region Set Holder

		private void SetInputListHolder (string option_name, string option_value)
		{
			if (_single_list_holder == null) {
				_single_list_holder = new Dictionary<string, JsonInstanceObject> ();
			}

			//
			// find the schema
			//
			var selected_schema = JsonSchemaObject.FindSchemaObjectByName (option_name, _widget_schema);
			// The option name must name a property of the widget schema; otherwise an
			// ArgumentException is thrown before anything changes.
			if (selected_schema == null) {
				throw new System.ArgumentException ("SetInputListHolder: Unable to find the schema definition for " + option_name);
			}

			//
			// remove the instance being used as key
			//
			JsonInstanceObject temp_instance = null;

			if (_single_list_holder.ContainsKey (option_name)) {
				_single_list_holder.Remove (option_name);
			}


			// The answer is cleared before conversion, so a failed conversion leaves no answer and
			// no entry for this option.
			_widget_instance = null;

			//
			// Set the value
			//
			if (selected_schema.ObjectType == JSON_TYPE.BOOLEAN) {
				temp_instance = new JsonInstanceObject (selected_schema, Convert.ToBoolean (option_value));
			} else if (selected_schema.ObjectType == JSON_TYPE.INTEGER) {
				temp_instance = new JsonInstanceObject (selected_schema, (long?)Convert.ToInt32 (option_value));
			} else if (selected_schema.ObjectType == JSON_TYPE.NUMBER) {
				temp_instance = new JsonInstanceObject (selected_schema, Convert.ToDouble (option_value));
			} else if (selected_schema.ObjectType == JSON_TYPE.STRING) {
				temp_instance = new JsonInstanceObject (selected_schema, WebUtility.HtmlEncode(option_value));
			}
			// A schema type other than the four handled above stores a null entry, which still
			// counts towards completeness below.
			_single_list_holder.Add (option_name, temp_instance);

			//
			// check if we are sure to generate the instance
			// object the widget being used
			//
			if (_single_list_holder.Count == _widget_schema.ObjectList.Count) {
				// The value is built only when every schema property has an entry; with three
				// properties and two entered, _widget_instance stays null and a required screen is
				// invalid.
				_widget_instance = new JsonInstanceObject (_widget_schema, _single_list_holder.Values.ToList());
			}
		}

		private void SetSingleListHolder (string option_name, string option_label)
		{
			if (_single_list_holder == null) {
				_single_list_holder = new Dictionary<string, JsonInstanceObject> ();
			}

			//
			// find the schema
			//
			var selected_schema = JsonSchemaObject.FindSchemaObjectByName (option_name, _widget_schema);
			if (selected_schema == null) {
				throw new System.ArgumentException ("SetSingleListHolder: Unable to find the schema definition for " + option_name);
			}

			//
			// Set the value
			//
			JsonInstanceObject temp_instance = null;
			// The entry is replaced in place, and unlike SetInputListHolder the answer is not
			// cleared first. A failed conversion therefore leaves both the holder and the previous
			// complete value unchanged.
			if (selected_schema.ObjectType == JSON_TYPE.BOOLEAN) {
				temp_instance = new JsonInstanceObject (selected_schema, Convert.ToBoolean (option_label));
			} else if (selected_schema.ObjectType == JSON_TYPE.INTEGER) {
				temp_instance = new JsonInstanceObject (selected_schema, (long?)Convert.ToInt32 (option_label));
			} else if (selected_schema.ObjectType == JSON_TYPE.NUMBER) {
				temp_instance = new JsonInstanceObject (selected_schema, Convert.ToDouble (option_label));
			} else if (selected_schema.ObjectType == JSON_TYPE.STRING) {
				temp_instance = new JsonInstanceObject (selected_schema, option_label);
			}

			//
			// find the instance being used as key or create one
			//
			if (_single_list_holder.ContainsKey (option_name)) {
				_single_list_holder [option_name] = temp_instance;
			} else {
				_single_list_holder.Add (option_name, temp_instance);
			}

			//
			// check if we are sure to generate the instance
			// object the widget being used
			//
			if (_single_list_holder.Count == _widget_schema.ObjectList.Count) {
				_widget_instance = new JsonInstanceObject (_widget_schema, _single_list_holder.Values.ToList());
			}
		}

		private void InitSingleListHolder ()
		{
			if (_widget_instance == null) {
				return;
			}
			if (_single_list_holder == null) {
				_single_list_holder = new Dictionary<string, JsonInstanceObject> ();
			}

			// Keys are the child object names of the loaded value, matching the option names the
			// setters use.
			foreach (var json_instance_object in _widget_instance.ObjectList) {
				_single_list_holder.Add (json_instance_object.ObjectName, json_instance_object);
			}
		}

		private void SetMultiListHolder (string option_name, string option_label, bool is_checked)
		{
			if (_multi_list_holder == null) {
				_multi_list_holder = new Dictionary<string, Dictionary<string, JsonInstanceObject>> ();
			}

			//
			// see if key and subkey already exist
			//
			bool exists = _multi_list_holder.ContainsKey(option_name) && 
				_multi_list_holder[option_name].ContainsKey(option_label);

			//
			// existing key and not is_checked, remove the item
			//
			if (!is_checked && exists == true) {
				// The exists check turns repeated check or uncheck calls for the same label into
				// no-ops; here a recorded label that is now unchecked is removed.
				_multi_list_holder [option_name].Remove (option_label);
			}
			//
			// new key and is_checked add new item to collection
			//
			else if(is_checked && exists == false) {
				// The option's schema is an array whose first item schema types the stored label;
				// for example, label "2" under an integer item becomes 2. An unknown option name
				// throws here, and IsMultiChoiceListSet reports that as false.
				var schema_object = JsonSchemaObject.FindSchemaObjectByName (option_name, _widget_schema).ObjectList [0];
				JsonInstanceObject temp_instance = null;
				if (schema_object.ObjectType == JSON_TYPE.BOOLEAN) {
					temp_instance = new JsonInstanceObject (schema_object, Convert.ToBoolean (option_label));
				} else if (schema_object.ObjectType == JSON_TYPE.INTEGER) {
					temp_instance = new JsonInstanceObject (schema_object, (long?)Convert.ToInt32 (option_label));
				} else if (schema_object.ObjectType == JSON_TYPE.NUMBER) {
					temp_instance = new JsonInstanceObject (schema_object, Convert.ToDouble (option_label));
				} else if (schema_object.ObjectType == JSON_TYPE.STRING) {
					temp_instance = new JsonInstanceObject (schema_object, option_label);
				}

				if (_multi_list_holder.ContainsKey (option_name)) {
					_multi_list_holder [option_name].Add (option_label, temp_instance);
				} else {
					var temp_dic = new Dictionary<string, JsonInstanceObject> ();
					temp_dic.Add (option_label, temp_instance);
					_multi_list_holder.Add (option_name, temp_dic);
				}
			}

			// An option with no checked labels is dropped, so the count below counts options with
			// at least one choice.
			if (_multi_list_holder.ContainsKey (option_name) && _multi_list_holder [option_name].Count < 1) {
				_multi_list_holder.Remove (option_name);
			}

			// The answer exists only when every schema property has at least one checked label;
			// with two options and only the first checked, it is null. Each option becomes an
			// array instance of its checked items.
			if (_multi_list_holder.Count == _widget_schema.ObjectList.Count) {
				var temp_instance_list = new List<JsonInstanceObject> ();
				List<JsonInstanceObject> temp_json_instance_object_list = null;
				JsonSchemaObject temp_schema_object = null;
				foreach (KeyValuePair<string, Dictionary<string, JsonInstanceObject>> kvp in _multi_list_holder) {
					temp_json_instance_object_list = new List<JsonInstanceObject> ();
					foreach (KeyValuePair<string, JsonInstanceObject> kvp_inner in _multi_list_holder [kvp.Key]) {
						temp_json_instance_object_list.Add (kvp_inner.Value);
					}

					temp_schema_object = JsonSchemaObject.FindSchemaObjectByName (kvp.Key, _widget_schema);
					temp_instance_list.Add (new JsonInstanceObject (temp_schema_object, temp_json_instance_object_list));
				} 
				_widget_instance = new JsonInstanceObject (_widget_schema, temp_instance_list);
			} else {
				_widget_instance = null;
			}
		}

		private void InitMultiListHolder ()
		{
			if (_widget_instance == null) {
				return;
			}
			if (_multi_list_holder == null) {
				_multi_list_holder = new Dictionary<string, Dictionary<string, JsonInstanceObject>> ();
			}

			Dictionary<string, JsonInstanceObject> temp_dictionary = null;
			string temp_string = string.Empty;
			foreach (var json_instance_object in _widget_instance.ObjectList) {
				temp_dictionary = new Dictionary<string, JsonInstanceObject> ();
				foreach (var json_inner_instance_object in json_instance_object.ObjectList) {
					// Inner keys are the item values as text, so they match labels only when a
					// label equals its stored value's text.
					if (json_inner_instance_object.ObjectType != JSON_TYPE.STRING) {
						temp_string = json_inner_instance_object.ObjectValue.ToString ();
					} else {
						temp_string = json_inner_instance_object.ObjectStringValue;
					}
					temp_dictionary.Add (temp_string, json_inner_instance_object);
				}
				_multi_list_holder.Add (json_instance_object.ObjectName, temp_dictionary);
			}
		}
		#endregion

		private string GetStringValue (JsonInstanceObject json_instance_object)
		{
			if (json_instance_object == null) {
				return string.Empty;
			} 

			// Null nullable values print as an empty string, booleans print as "True" or "False",
			// and strings are HTML-decoded.
			if (json_instance_object.ObjectType == JSON_TYPE.NUMBER) {
				return json_instance_object.ObjectDoubleValue.ToString ();
			} else if (json_instance_object.ObjectType == JSON_TYPE.INTEGER) {
				return json_instance_object.ObjectIntegerValue.ToString ();
			} else if (json_instance_object.ObjectType == JSON_TYPE.BOOLEAN) {
				return json_instance_object.ObjectBooleanValue.ToString ();
			} else if (json_instance_object.ObjectType == JSON_TYPE.STRING) {
				return WebUtility.HtmlDecode (json_instance_object.ObjectStringValue);
			}

			return string.Empty;
		}

		private JsonInstanceObject GetInstanceValue (JsonSchemaObject schema_object, string input_text)
		{
			if (string.IsNullOrEmpty (input_text) || schema_object == null) {
				return null;
			}
			JsonInstanceObject temp_object = null;

			// The text's own type is guessed only when the schema has a constraint. The branches
			// test NUMBER, INTEGER, BOOLEAN and STRING in that order, and either source can match.
			// For example, with a constraint, "2.5" on an INTEGER schema is stored as a double,
			// and "12" on a STRING schema as a long.
			JSON_TYPE temp_guess = JSON_TYPE.INVALID;
			if (schema_object.ObjectConstraint != JSON_CONSTRAINT_TYPE.INVALID) {
				temp_guess = GuessJsonType (input_text);
			}

			if (schema_object.ObjectType == JSON_TYPE.NUMBER || temp_guess == JSON_TYPE.NUMBER) {
				temp_object = new JsonInstanceObject (schema_object, System.Convert.ToDouble (input_text));
			} else if (schema_object.ObjectType == JSON_TYPE.INTEGER || temp_guess == JSON_TYPE.INTEGER) {
				temp_object = new JsonInstanceObject (schema_object, (long?)System.Convert.ToInt32 (input_text));
			} else if (schema_object.ObjectType == JSON_TYPE.BOOLEAN || temp_guess == JSON_TYPE.BOOLEAN) {
				temp_object = new JsonInstanceObject (schema_object, System.Convert.ToBoolean (input_text));
			} else if (schema_object.ObjectType == JSON_TYPE.STRING || temp_guess == JSON_TYPE.STRING) {
				// Strings are HTML-decoded, so option text containing entities is stored in
				// decoded form.
				temp_object = new JsonInstanceObject (schema_object, WebUtility.HtmlDecode (input_text));
			}

			return temp_object;
		}

		#region Repeats

		/// <summary>
		/// Does the sub screens.
		/// </summary>
		/// <param name="repeat_count">Repeat count.</param>
		public void DoSubScreens (int repeat_count, bool? is_readonly)
		{
			// Only repeat widgets with a stored definition build sub-screens.
			if (this.WidgetType.Equals ("repeat") == false) {
				return;
			}

			if (_screen_instance_def == null) {
				return;
			}

			// When a child manager with a screen list already exists and the count is unchanged,
			// the existing sub-screens and their entries are kept.
			if (_form_screen_manager != null) {
				if (_form_screen_manager.FormScreenList != null) {
					if ((long)repeat_count == _repeat_count) {
						return;
					}
				}
			}

			var subscreen_list_object = JsonInstanceObject.FindInstanceObjectByName ("subScreenList", _screen_instance_def);
			if (subscreen_list_object == null) {
				return;
			}

			if (subscreen_list_object.ObjectList == null || subscreen_list_object.ObjectList.Count < 1) {
				return;
			}

			//Create a list to hold the subscreens
			var subscreen_list = new List<FormScreenObject> ();

			FormScreenObject temp_screen = null;

			// A null read-only flag drops any stored records, so the sub-screens start empty.
			// Otherwise record i of the stored value fills repetition i.
			if (is_readonly == null) {
				_widget_instance = null;
			} 

			_repeat_count = (long)repeat_count;

			JsonInstanceObject temp_instance = null;
			// Screens are created one repetition at a time, each with a new copy of every
			// repeatable sub-screen. For example, 2 repetitions of 3 repeatable sub-screens give 6
			// screens, labelled "#1" three times and then "#2".
			for (int i = 0; i < repeat_count; i++) {
				foreach (var single_subscreen_object in subscreen_list_object.ObjectList) {
					temp_screen = new FormScreenObject (single_subscreen_object);
					temp_screen._screen_label = temp_screen.ScreenLabel + " #" + (i + 1);

					if (FormScreenUtility.IsRepeatableScreen (temp_screen.WidgetType)) {
						// Each sub-screen picks its own property from record i by its schema name;
						// SetWidgetValue ignores a null or mismatched record.
						if (_widget_instance != null && i < _widget_instance.ObjectList.Count) {
							temp_instance = JsonInstanceObject.FindInstanceObjectByName(temp_screen.WidgetSchema.ObjectName, _widget_instance.ObjectList[i]);
							temp_screen.SetWidgetValue (temp_instance, is_readonly);
						}
						subscreen_list.Add (temp_screen);
					}
				}
			}

			//Create a new screen manager if we are repeat
			if (subscreen_list.Count > 0) {
				// The manager receives _is_readonly from the last SetWidgetValue call, not the
				// is_readonly argument.
				_form_screen_manager = new FormScreenManager (_widget_schema.ObjectName, subscreen_list, _is_readonly);
			}
		}

		/// <summary>
		/// Saves the sub screens.
		/// </summary>
		public void SaveSubScreens ()
		{
			if (this.WidgetType.Equals ("repeat") == false) {
				return;
			}
				
			if (_form_screen_manager == null || _form_screen_manager.FormScreenList == null || _form_screen_manager.FormScreenList.Count < 1) {
				return;
			}

			try {
				//Set the widget back to the original state
				List<JsonInstanceObject> temp_instance_object_list = null;
				List<JsonInstanceObject> temp_list = null;
				JsonInstanceObject temp_instance_object = null;
				// The group size is the number of properties in the record item schema. The flat
				// screen list is cut into consecutive groups of that size, one record each,
				// following the layout DoSubScreens builds. For example, with 6 screens and 3
				// properties, i takes 0 and 3, giving 2 records.
				int repeatable_count = _widget_schema.ObjectList[0].ObjectList.Count;

				for (int i = 0; i < (_form_screen_manager.FormScreenList.Count - 1); i += repeatable_count) {
					temp_list = new List<JsonInstanceObject> ();
					for (int k = i; k < i + repeatable_count; k++) {
						// Sub-screens without a value are left out of their record.
						if (_form_screen_manager.FormScreenList[k].WidgetInstance != null) {
							temp_list.Add (_form_screen_manager.FormScreenList[k].WidgetInstance);
						}
					}
					temp_instance_object = new JsonInstanceObject (_widget_schema.ObjectList[0], temp_list);

					if (temp_instance_object_list == null) {
						temp_instance_object_list = new List<JsonInstanceObject> ();
					}

					temp_instance_object_list.Add (temp_instance_object);
				}

				_widget_instance = new JsonInstanceObject (_widget_schema, temp_instance_object_list);
			} catch {
				// An out-of-range index or a construction failure discards all records.
				_widget_instance = null;
			}
		}

		public int GetRecordCount()
		{
			if (this.WidgetType.Equals ("repeat") == false) {
				return 0;
			}

			if (_widget_instance == null || _widget_instance.ObjectList == null || _widget_instance.ObjectList.Count < 1) {
				return 0;
			}

			return _widget_instance.ObjectList.Count;
		}
		#endregion

		#region MetaData

		public void SetMetaData(List<JsonInstanceObject> meta_data_list)
		{
			if (meta_data_list == null || meta_data_list.Count < 1) {
				return;
			}

			try {
				// The supplied instances become the children of the widget value as given; a
				// failure clears the value.
				_widget_instance = new JsonInstanceObject (_widget_schema, meta_data_list);
			} catch {
				_widget_instance = null;
			}
		}

		#endregion

		private void SetInfoText()
		{
			// Only info widgets get text. For other widgets _info_text stays unset, and InfoText
			// calls this again on each read.
			if(!this.WidgetType.Equals("info"))
			{
				return;
			}

			_info_text = string.Empty;
			var temp_array = JsonInstanceObject.FindInstanceObjectByName ("infoDisplayArray", _main_screen_instance);
			if (temp_array == null || temp_array.ObjectList == null || temp_array.ObjectList.Count < 1) {
				return;
			}
			JsonInstanceObject temp_display_object = null;
			// Takes the localeText of the entry whose localeCode equals Utility.DisplayLanguage; a
			// matching entry with empty text ends the search.
			foreach (var display_array_object in temp_array.ObjectList) {
				temp_display_object = JsonInstanceObject.FindInstanceObjectByName ("localeCode", display_array_object);
				if (temp_display_object != null && !string.IsNullOrEmpty(temp_display_object.ObjectStringValue)) {
					if (temp_display_object.ObjectStringValue.Equals(Utility.DisplayLanguage)) {
						temp_display_object = JsonInstanceObject.FindInstanceObjectByName ("localeText", display_array_object);
						if (temp_display_object == null || string.IsNullOrEmpty(temp_display_object.ObjectStringValue)) {
							break;
						}
						_info_text = temp_display_object.ObjectStringValue;
						break;
					}
				}
			}

			// Falls back to the first entry's text when no matching locale supplied one.
			if (string.IsNullOrEmpty (_info_text)) {
				temp_display_object = JsonInstanceObject.FindInstanceObjectByName ("localeText", temp_array.ObjectList[0]);
				if (temp_display_object != null && !string.IsNullOrEmpty(temp_display_object.ObjectStringValue)) {
					_info_text = temp_display_object.ObjectStringValue;
				}
			}
		}

		private string GetDisplayText(JsonInstanceObject json_display_object, bool get_default = false)
		{
			if (json_display_object == null) {
				return string.Empty;
			}

			string return_string = string.Empty;
			JsonInstanceObject temp_object;
			string temp_string = string.Empty;

			int has_object = 0;
			// A matching locale with empty text is skipped, and the search continues. The first
			// non-matching entry with text is remembered and returned only when get_default is
			// true and no match was found.
			foreach (var inner_object in json_display_object.ObjectList) {
				temp_object = JsonInstanceObject.FindInstanceObjectByName ("localeCode", inner_object);
				if (temp_object != null) {
					if (!string.IsNullOrEmpty (temp_object.ObjectStringValue) && temp_object.ObjectStringValue.Equals (Utility.DisplayLanguage)) {
						temp_object = JsonInstanceObject.FindInstanceObjectByName ("localeText", inner_object);
						if (temp_object == null || string.IsNullOrEmpty (temp_object.ObjectStringValue)) {
							continue;
						}
						return_string = temp_object.ObjectStringValue;
						break;
					} else {
						temp_object = JsonInstanceObject.FindInstanceObjectByName ("localeText", inner_object);
						if (has_object == 0 && temp_object != null && !string.IsNullOrEmpty (temp_object.ObjectStringValue)) {
							temp_string = temp_object.ObjectStringValue;
							has_object++;
						}
					}
				}
			}

			if (string.IsNullOrEmpty (return_string) && get_default) {
				return_string = temp_string;
			}

			return return_string;
		}

		private void SetDisplayText ()
		{
			var temp_array = JsonInstanceObject.FindInstanceObjectByName ("screenDisplayArray", _main_screen_instance);
			if (temp_array == null || temp_array.ObjectList == null || temp_array.ObjectList.Count < 1) {
				return;
			}
			JsonInstanceObject temp_display_object = null;
			// The label and hint come from the entry matching Utility.DisplayLanguage; a missing
			// hint there ends the search with the label kept.
			foreach (var display_array_object in temp_array.ObjectList) {
				temp_display_object = JsonInstanceObject.FindInstanceObjectByName ("localeCode", display_array_object);
				if (temp_display_object != null && !string.IsNullOrEmpty(temp_display_object.ObjectStringValue)) {
					if (temp_display_object.ObjectStringValue.Equals(Utility.DisplayLanguage)) {
						temp_display_object = JsonInstanceObject.FindInstanceObjectByName ("screenLabel", display_array_object);
						if (temp_display_object != null && !string.IsNullOrEmpty(temp_display_object.ObjectStringValue)) {
							_screen_label = temp_display_object.ObjectStringValue;
						}

						temp_display_object = JsonInstanceObject.FindInstanceObjectByName ("screenHint", display_array_object);
						if (temp_display_object == null || string.IsNullOrEmpty(temp_display_object.ObjectStringValue)) {
							break;
						}
						_screen_hint = temp_display_object.ObjectStringValue;
						break;
					}
				}
			}

			// The fallback to the first entry applies only when no label was found; if a label
			// matched but its hint was missing, the hint stays empty.
			if (string.IsNullOrEmpty (_screen_label)) {
				temp_display_object = JsonInstanceObject.FindInstanceObjectByName ("screenLabel", temp_array.ObjectList[0]);
				if (temp_display_object != null && !string.IsNullOrEmpty(temp_display_object.ObjectStringValue)) {
					_screen_label = temp_display_object.ObjectStringValue;
				}

				temp_display_object = JsonInstanceObject.FindInstanceObjectByName ("screenHint", temp_array.ObjectList[0]);
				if (temp_display_object != null && !string.IsNullOrEmpty(temp_display_object.ObjectStringValue)) {
					_screen_hint = temp_display_object.ObjectStringValue;
				}
			}
		}


		private static JSON_TYPE GuessJsonType (string input_text)
		{
			double temp_double = 0;
			int temp_int = 0;
			if (!string.IsNullOrEmpty (input_text)) {
				// The checks run in order, so "5" is INTEGER, not NUMBER, and "2.5" is NUMBER.
				// "true", "false" and "null" are matched after trimming but must be lower case,
				// and the number parsing follows the current culture.
				if (input_text.Trim ().Equals ("true") || input_text.Trim ().Equals ("false")) {
					return JSON_TYPE.BOOLEAN;
				} else if (input_text.Trim ().Equals ("null")) {
					return JSON_TYPE.NULL;
				} else if (Int32.TryParse (input_text, out temp_int)) {
					return JSON_TYPE.INTEGER;
				} else if (Double.TryParse (input_text, out temp_double)) {
					return JSON_TYPE.NUMBER;
				} else {
					return JSON_TYPE.STRING;
				}
			}
			return JSON_TYPE.INVALID;
		}
	}
}
