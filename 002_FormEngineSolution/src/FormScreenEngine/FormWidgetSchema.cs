/*
 * Builds JsonEngine schema trees for each kind of form widget through static generator methods and
 * keeps no state of its own. Most public methods first check their inputs and throw on an empty
 * name or list, then assemble JsonSchemaObject nodes with AddObject and return the root. Date,
 * time and metadata nodes come from FormScreenUtility and are then named with ReplaceObjectName.
 * The private helpers at the end hold the choice-type checks, which rely on
 * FormScreenUtility.GetListJsonType. A repeat schema only wraps sub-screen schemas that the caller
 * has already built with the other generators, so those must be made first.
 */
using System;
using System.Collections.Generic;
using JsonEngine;


namespace FormScreenEngine
{
	/// <summary>
	/// This is the Form schema engine, used to generate the zap screen schemas
	/// For every schema type there is a generator function. 
	/// </summary>
	class FormWidgetSchema
	{
		#region GPS Screen Schema
		/// <summary>
		/// Gets the GPS widget schema.
		/// </summary>
		/// <returns>The GPS widget schema.</returns>
		/// <param name="object_name">Object name.</param>
		/// <param name="maximum_accuracy">Maximum accuracy.</param>
		/// <param name="is_required">If set to <c>true</c> is required.</param>
		public static JsonSchemaObject GetGPSWidgetSchema(string object_name,
			double? maximum_accuracy,
			bool is_required = true)
		{

			// The root OBJECT node carries object_name and the caller's is_required flag, and the
			// six location fields built below become its children.
			JsonSchemaObject gps_schema = new JsonSchemaObject (object_name, 
				                             JsonEngine.JSON_TYPE.OBJECT,
				                             string.Empty,
				                             is_required);

			// Longitude, latitude, altitude and bearing pass null in all three numeric slots, the
			// slots GetInputNumberSchema fills with minimum, maximum and multiple-of. They are
			// unbounded numbers, and each one is marked required.
			JsonSchemaObject longitude = new JsonSchemaObject ("longitude", 
				                             JsonEngine.JSON_TYPE.NUMBER,
				                             default(double?),
				                             default(double?),
				                             default(double?), 
				                             string.Empty,
				                             true);

			JsonSchemaObject latitude = new JsonSchemaObject ("latitude", 
				                            JsonEngine.JSON_TYPE.NUMBER, 
				                            default(double?), 
				                            default(double?), 
				                            default(double?), 
				                            string.Empty,
				                            true);

			JsonSchemaObject altitude = new JsonSchemaObject ("altitude", 
				                            JsonEngine.JSON_TYPE.NUMBER,
				                            default(double?),
				                            default(double?), 
				                            default(double?),
				                            string.Empty, 
				                            true);

			// Accuracy is the only field with a bound: maximum_accuracy goes in the maximum slot.
			// A value of 20.0 caps accuracy at 20, and null leaves it open like the other fields.
			JsonSchemaObject accuracy = new JsonSchemaObject ("accuracy", 
				                            JsonEngine.JSON_TYPE.NUMBER,
				                            default(double?),
				                            maximum_accuracy, 
				                            default(double?), 
				                            string.Empty,
				                            true);

			JsonSchemaObject bearing = new JsonSchemaObject ("bearing", 
				                           JsonEngine.JSON_TYPE.NUMBER,
				                           default(double?), 
				                           default(double?),
				                           default(double?), 
				                           string.Empty,
				                           true);

			// Bearing is required and also gets a default of 0.
			bearing.SetDefaultValue (0);

			// Provider is the only non-numeric child, a required string.
			JsonSchemaObject provider = new JsonSchemaObject ("provider", 
				                            JsonEngine.JSON_TYPE.STRING,
				                            string.Empty, 
				                            true);

			// Children are attached in this order: longitude, latitude, altitude, accuracy,
			// bearing, provider.
			gps_schema.AddObject(longitude);
			gps_schema.AddObject(latitude);
			gps_schema.AddObject(altitude);
			gps_schema.AddObject(accuracy);
			gps_schema.AddObject(bearing);
			gps_schema.AddObject(provider);

			return gps_schema;
		}
		#endregion

		#region Multi Choice Schema
		/// <summary>
		/// Gets the multiple choice schema.
		/// </summary>
		/// <returns>The multiple choice schema.</returns>
		/// <param name="object_name">Object name.</param>
		/// <param name="options">Options.</param>
		/// <param name="minimum">Minimum.</param>
		/// <param name="maximum">Maximum.</param>
		/// <param name="is_required">If set to <c>true</c> is required.</param>
		public static JsonSchemaObject GetMultipleChoiceSchema(string object_name,
			List<string> options,
			int? minimum,
			int? maximum,
			bool is_required = true)
		{
			if (string.IsNullOrEmpty (object_name)) {
				throw new Exception ("GetMultipleChoiceWidget: The object name cannot be null/empty");
			}

			// At least one option is required, because the child's JSON type is inferred from the
			// option list.
			if (options == null || options.Count < 1) {

				throw new Exception("GetMultipleChoiceWidget: The option list cannot be null/empty");
			}

			// The int? bounds are widened to Int64? with an explicit conditional, so null stays
			// null and 2 becomes 2L. Both branches need the type Int64? to pick this overload. The
			// two false flags are passed as they stand.
			JsonSchemaObject multiple_choice = new JsonSchemaObject(object_name, 
				minimum == null? null : (Int64?)minimum, 
				maximum == null? null : (Int64?)maximum,
                false,
				false,
				string.Empty, 
				is_required);

			// The only child is an unnamed choice node whose type GetChoiceObject infers from
			// options. That child is always required, because the default is_required is used here
			// and not the caller's flag.
			multiple_choice.AddObject(GetChoiceObject(string.Empty, options));

			return multiple_choice;
		}

		/// <summary>
		/// Multiple choice list: options supply one named child each, and option_labels decide both
		/// the value type and the per-option item cap.
		/// </summary>
		public static JsonSchemaObject GetMultipleChoiceListSchema(string object_name, 
            List<string> option_labels, List<string> options, int? minimum_items,
            bool is_required = true)
		{
			if (String.IsNullOrEmpty (object_name)) {

				throw new Exception ("GetMultipleChoiceListSchema: The object name cannot be null/empty");
			}

			if (options == null || options.Count < 1) {

				throw new Exception("GetMultipleChoiceListSchema: The option list cannot be null/empty");
			}

			// Labels are checked after options, so a call where both are empty reports the options
			// error.
			if (option_labels == null || option_labels.Count < 1) {

				throw new Exception("GetMultipleChoiceListSchema: The option label list cannot be null/empty");
			}

			// The label list, not the option list, decides the value type of each row.
			JSON_TYPE list_type = FormScreenUtility.GetListJsonType (option_labels);

			// list_count is simply the number of labels, and it becomes each option row's maximum
			// items. With 4 labels, each row allows at most 4 items. GetListCount would return 0
			// for null, but the check above already rules null out.
			int? list_count = GetListCount (option_labels, list_type);

			// minimum_items passes through unchanged, and null means no minimum.
			return GetMultiChoiceListObject(object_name, options, minimum_items, list_count, list_type, is_required);
		}

		/// <summary>
		/// Single choice list: one child per option, each typed by what GetListJsonType infers from
		/// the labels.
		/// </summary>
		public static JsonSchemaObject GetSingleChoiceListSchema(string object_name, List<string> option_labels, List<string> options, bool is_required = true) {

			if (String.IsNullOrEmpty (object_name)) {

				throw new Exception("GetSingleChoiceListSchema: The object name cannot be null/empty");
			}

			if (options == null || options.Count < 1) {

				throw new Exception("GetSingleChoiceListSchema: The option list cannot be null/empty");
			}

			if (option_labels == null || option_labels.Count < 1) {

				throw new Exception("GetSingleChoiceListSchema: The option label list cannot be null/empty");
			}

			JSON_TYPE list_type = FormScreenUtility.GetListJsonType(option_labels);

			// The type restrictions on labels and options are enforced inside
			// GetSingleChoiceListObject, not here.
			return GetSingleChoiceListObject(object_name, options, list_type, is_required);
		}

		public static JsonSchemaObject GetSingleChoiceSchema(string object_name, List<string> options, bool is_required = true)
		{
			if (string.IsNullOrEmpty (object_name)) {
				// This check throws ArgumentException, while the empty-options check below throws
				// a plain Exception. A handler that catches only ArgumentException sees just the
				// first.
				throw new ArgumentException ("GetSingleChoiceSchem: The object name cannot be null/empty");
			}

			if (options == null || options.Count < 1) {

				throw new Exception("GetSingleChoiceSchema: The option list cannot be null/empty");
			}

			// Unlike the multiple choice schema, the choice node here is the root itself and
			// carries object_name and is_required directly.
			return GetChoiceObject (object_name, options, is_required);
		}

		#endregion

		#region Text Screen Schemas

		public static JsonSchemaObject GetInputTextSchema(string object_name,
			int? minimum_length,
			int? maximum_length,
			string pattern,
			bool is_required = true)
		{
			// The text widget becomes one node holding the length bounds and the pattern.
			if(string.IsNullOrEmpty(object_name)) {

				throw new Exception("GetTextInputSchema: The object name cannot be null/empty");
			}
				
			// The lengths are widened to Int64? the same way as in GetMultipleChoiceSchema, and
			// pattern is handed to JsonSchemaObject as given.
			return new JsonSchemaObject(object_name, 
				minimum_length == null? null : (Int64?)minimum_length, 
				maximum_length == null? null : (Int64?)maximum_length,
				pattern, string.Empty,
				is_required);
		}

		public static JsonSchemaObject GetInputTextListSchema(string object_name, int? minimum_length, int? maximum_length, string pattern, List<string> options)
		{

			if (String.IsNullOrEmpty (object_name)) {

				throw new Exception("GetInputTextListSchema: The object name cannot be null/empty");
			}

			if (options == null || options.Count < 1) {

				throw new Exception("GetInputTextListSchema: The option list cannot be null/empty");
			}

			// Each option string becomes the name of a child below, and GetListJsonType must
			// report STRING for the list.
			if (FormScreenUtility.GetListJsonType(options) != JSON_TYPE.STRING) {

				throw new Exception ("GetInputTextListSchema: The option list object must be of JSON type STRING");
			}

			// The container has no bounds and is never required, whatever the children hold.
			JsonSchemaObject text_list_object = new JsonSchemaObject (object_name,
				                                    default(Int64?),
				                                    default(Int64?),
                                                    false, string.Empty, false);

			foreach (var item in options) {

				// Each child copies the same length bounds and pattern and is optional. Options
				// ["first","last"] with maximum 10 give two optional children, both capped at 10.
				text_list_object.AddObject (new JsonSchemaObject (item, 
					minimum_length == null? null : (Int64?)minimum_length, 
					maximum_length == null? null : (Int64?)maximum_length, 
					pattern,
					string.Empty,
					false));
			}

			return text_list_object;
		}
		#endregion

		#region Number Screen Schemas
		public static JsonSchemaObject GetInputNumberSchema(string object_name, 
			JSON_TYPE json_type, 
			double? minimum_value,
			double? maximum_value, 
			double? multiple_of_value,
			bool is_required)
		{
			if (String.IsNullOrEmpty (object_name)) {

				throw new Exception ("GetInputNumberSchema: The object name cannot be null/empty");
			}

			// Only INTEGER and NUMBER are accepted; STRING, BOOLEAN or any other type throws
			// before a node is built.
			if (json_type != JsonEngine.JSON_TYPE.INTEGER && json_type != JsonEngine.JSON_TYPE.NUMBER) {

				throw new Exception ("GetInputNumberSchema: Number/Integer types are allowed");
			}

			// The min, max and multiple-of values go straight into the numeric overload, and null
			// in any slot leaves that constraint unset.
			return new JsonSchemaObject (object_name, json_type, 
				minimum_value,
				maximum_value, 
				multiple_of_value,
				string.Empty,
				is_required);
		}

		/// <summary>
		/// This is the list form of GetInputNumberSchema, with one numeric child per option name.
		/// Three of its error messages reuse the GetInputNumberSchema prefix.
		/// </summary>
		public static JsonSchemaObject GetInputNumberListSchema(string object_name, JSON_TYPE json_type, double? minimum_value,
			double? maximum_value, double? multiple_of_value, List<string> options)
		{
			if (String.IsNullOrEmpty (object_name)) {

				throw new Exception ("GetInputNumberSchema: The object name cannot be null/empty");
			}

			if (json_type != JsonEngine.JSON_TYPE.INTEGER && json_type != JsonEngine.JSON_TYPE.NUMBER) {

				throw new Exception ("GetInputNumberSchema: Number/Integer types are allowed");
			}

			if (options == null || options.Count < 1) {

				throw new Exception("GetInputNumberSchema: The option list cannot be null/empty");
			}

			// The option names must infer as STRING, even though the values they label are
			// numeric.
			if (FormScreenUtility.GetListJsonType(options) != JSON_TYPE.STRING) {

				throw new Exception ("GetInputNumberListSchema: The option list object must be of JSON type STRING");
			}

			// The container has no bounds and is not required.
			JsonSchemaObject list_object = new JsonSchemaObject (object_name,
				                               default(Int64?),
				                               default(Int64?),
				                               false, string.Empty, false);

			foreach (var item in options) {

				// Every child shares the same type, bounds and step, and none is required.
				list_object.AddObject (new JsonSchemaObject(item,  
					json_type, 
					minimum_value,
					maximum_value, 
					multiple_of_value,
                    string.Empty,
					false));
			}

			return list_object;
		}
		#endregion


		#region Photo Screen Schema
		/// <summary>
		/// Gets the file schema.
		/// </summary>
		/// <returns>The file schema.</returns>
		/// <param name="object_name">Object name.</param>
		/// <param name="is_required">If set to <c>true</c> is required.</param>
		public static JsonSchemaObject GetFileSchema(string object_name, bool is_required = true)
		{
			if(string.IsNullOrEmpty(object_name)) {

				throw new Exception("GetFileSchema: The object name cannot be null/empty");
			}

			// The two numeric arguments are passed as they stand. Of the children below, fileName
			// is required and filePath and fileObject are optional.
			JsonSchemaObject file_schema = new JsonSchemaObject(object_name, 
                1,
                3,
				false, string.Empty,
				is_required);

			file_schema.AddObject (new JsonSchemaObject ("fileName",
				JsonEngine.JSON_TYPE.STRING,
                string.Empty,
                true));

			file_schema.AddObject (new JsonSchemaObject ("filePath", 
				JsonEngine.JSON_TYPE.STRING, 
				string.Empty,
				false));

			file_schema.AddObject(new JsonSchemaObject("fileObject", 
				JsonEngine.JSON_TYPE.STRING, 
                string.Empty,
                false));

			return file_schema;
		}

		/// <summary>
		/// Gets the photo schema.
		/// </summary>
		/// <returns>The photo schema.</returns>
		/// <param name="object_name">Object name.</param>
		/// <param name="is_required">If set to <c>true</c> is required.</param>
		public static JsonSchemaObject GetPhotoSchema(string object_name, bool annotate, bool is_required = true)
		{
			if(string.IsNullOrEmpty(object_name)) {

				throw new Exception("GetPhotoSchema: The object name cannot be null/empty");
			}

			// The photo schema has the same three children as the file schema, plus an optional
			// fourth when annotate is set.
			JsonSchemaObject photo_schema = new JsonSchemaObject(object_name, 
                1,
                4,
				false, string.Empty, is_required);

			photo_schema.AddObject (new JsonSchemaObject ("fileName",
				JsonEngine.JSON_TYPE.STRING,
                string.Empty,
                true));

			photo_schema.AddObject (new JsonSchemaObject ("filePath",
				JsonEngine.JSON_TYPE.STRING,
                string.Empty,
                false));

			photo_schema.AddObject (new JsonSchemaObject ("fileObject",
				JsonEngine.JSON_TYPE.STRING,
                string.Empty,
                false));

			// When annotate is false no annotate child is added at all; the flag does not produce
			// a false default.
			if (annotate) {

				// The annotate child is an optional boolean whose default is true.
				JsonSchemaObject defaulted_item = new JsonSchemaObject ("annotate",
					JsonEngine.JSON_TYPE.BOOLEAN,
                    string.Empty,
                    false);

				defaulted_item.SetDefaultValue (true);
				photo_schema.AddObject (defaulted_item);
			}

			return photo_schema;
		}

		/// <summary>
		/// Gets the image schema.
		/// </summary>
		/// <returns>The image schema.</returns>
		/// <param name="object_name">Object name.</param>
		/// <param name="is_required">If set to <c>true</c> is required.</param>
		public static JsonSchemaObject GetImageSchema(string object_name, bool is_required = true)
		{
			if(string.IsNullOrEmpty(object_name)) {

				throw new Exception("GetImageSchema: The object name cannot be null/empty");
			}

			// The image schema has the same shape as GetFileSchema: one required and two optional
			// string children.
			JsonSchemaObject image_schema = new JsonSchemaObject(object_name, 
                1,
                3,
				false, string.Empty, is_required);

			image_schema.AddObject (new JsonSchemaObject ("fileName",
				JsonEngine.JSON_TYPE.STRING,
                string.Empty,
                true));

			image_schema.AddObject (new JsonSchemaObject ("filePath", 
				JsonEngine.JSON_TYPE.STRING,
				string.Empty,
				false));

			image_schema.AddObject (new JsonSchemaObject ("fileObject", 
				JsonEngine.JSON_TYPE.STRING, 
				string.Empty,
				false));

			return image_schema;
		}
		#endregion

		#region DateTime Schema Generator

		/// <summary>
		/// Gets the date schema.
		/// </summary>
		/// <returns>The date schema.</returns>
		/// <param name="object_name">Object name.</param>
		/// <param name="gt_eq_today">If set to <c>true</c> is greater than or equal to today.</param>
		/// <param name="save_as_utc">If set to <c>true</c> save as UT.</param>
		/// <exception cref="Exception">GetDateSchema: The object name cannot be null/empty</exception>
		public static JsonSchemaObject GetDateSchema(string object_name, 
			bool gt_eq_today,
			bool save_as_utc)
		{
			if (string.IsNullOrEmpty (object_name)) {

				throw new Exception("GetDateSchema: The object name cannot be null/empty");
			}

			// DateFormatSchema picks the date node's form from save_as_utc. ReplaceObjectName then
			// stamps object_name onto it, so the returned node's name always comes from the
			// caller.
			JsonSchemaObject date_schema_object = FormScreenUtility.DateFormatSchema (save_as_utc);

			JsonSchemaObject.ReplaceObjectName (object_name, date_schema_object);

			return date_schema_object;
		}

		/// <summary>
		/// Gets the time schema.
		/// </summary>
		/// <returns>The time schema.</returns>
		/// <param name="object_name">Object name.</param>
		/// <param name="save_as_utc">If set to <c>true</c> save as UT.</param>
		/// <exception cref="Exception">GetTimeSchema: The object name cannot be null/empty</exception>
		public static JsonSchemaObject GetTimeSchema(string object_name, bool save_as_utc)
		{
			if (string.IsNullOrEmpty (object_name)) {

				throw new Exception("GetTimeSchema: The object name cannot be null/empty");
			}

			// Same two steps as GetDateSchema, using TimeFormatSchema.
			JsonSchemaObject time_schema_object = FormScreenUtility.TimeFormatSchema (save_as_utc);

			JsonSchemaObject.ReplaceObjectName (object_name, time_schema_object);

			return time_schema_object;
		}

        public static JsonSchemaObject GetGenericStringSchema(string object_name, bool is_required)
        {
            if (string.IsNullOrEmpty(object_name))
            {
                throw new Exception("GetGenericStringSchema: The object name cannot be null/empty");
            }

            // This is a plain string node; unlike the choice schemas, the caller's is_required is
            // passed through.
            return new JsonSchemaObject(object_name, JSON_TYPE.STRING, string.Empty, is_required);
        }

        public static JsonSchemaObject GetGenericBoolSchema(string object_name, bool is_required)
        {
            if (string.IsNullOrEmpty(object_name))
            {
                throw new Exception("GetGenericStringSchema: The object name cannot be null/empty");
            }

            // This is a plain boolean node with the caller's is_required.
            return new JsonSchemaObject(object_name, JSON_TYPE.BOOLEAN, string.Empty, is_required);
        }

		#endregion

		#region MetaData Schema Generator

		public static JsonSchemaObject GetMetaDataSchema(List<string> meta_data_list, bool save_as_utc)
		{
			// The whole list is validated up front, so any invalid token throws ArgumentException
			// before any node exists.
			if (!FormScreenUtility.IsValidMetaData (meta_data_list)) {
				throw new ArgumentException ("GetMetaDataSchema: The meta data list contains at least one invalid value.");
			}

			// The container is always named "metaData" and is never required.
			JsonSchemaObject metadata_object = new JsonSchemaObject ("metaData", default(Int64?), default(Int64?), false, string.Empty, false);

			// string_type is built once, before the loop. Every token other than the date and
			// timeSpan tokens reuses this one instance, renamed on each pass.
			JsonSchemaObject string_type = new JsonSchemaObject (string.Empty, JSON_TYPE.STRING, string.Empty, true);

			JsonSchemaObject selected_type = null;

			foreach (var item in meta_data_list) {

				// "endDate" and "startDate" each get a fresh date node from DateFormatSchema,
				// which follows save_as_utc. "timeSpan" takes FormScreenUtility.TimeSpanSchema.
				if (item.Equals("endDate") || item.Equals("startDate")) {

					selected_type = FormScreenUtility.DateFormatSchema (save_as_utc);
				} else if (item.Equals("timeSpan")) {
					selected_type = FormScreenUtility.TimeSpanSchema;
				} else {
					selected_type = string_type;
				}

				// Renaming comes after the node is chosen, so the child added next carries the
				// token as its name, for example "startDate".
				JsonSchemaObject.ReplaceObjectName (item, selected_type);

				metadata_object.AddObject (selected_type);
			}

			return metadata_object;
		}
		#endregion

		#region Null Screen Schema
		/// <summary>
		/// Gets the null screen schema.
		/// </summary>
		/// <returns>The null screen schema.</returns>
		public static JsonSchemaObject GetNullScreenSchema() {

			// The null screen is an unnamed NULL-typed node that is not required.
			return new JsonSchemaObject (string.Empty, JSON_TYPE.NULL, string.Empty, false);
		}
		#endregion

        #region Information Schema

        public static JsonSchemaObject GetInfoSchema(string object_name, string information_text)
        {
            if (string.IsNullOrEmpty(object_name))
            {
                throw new Exception("GetInfoSchema: The object name cannot be null/empty");
            }

            // The text is checked because it becomes the node's default value below.
            if (string.IsNullOrEmpty(information_text))
            {
                throw new Exception("GetInfoSchema: The information text cannot be null/empty");
            }

            var schemaObject = new JsonSchemaObject(object_name, JSON_TYPE.STRING, string.Empty, false);

            // The information text is stored as the default of an optional string node.
            schemaObject.SetDefaultValue(information_text);

            return schemaObject;
        }

			/// <summary>
			/// Gets the info schema.
			/// </summary>
			/// <returns>The info schema.</returns>
			/// <param name="object_name">Object name.</param>
			/// <param name="info_object_list">Info object list.</param>
			public static JsonSchemaObject GetInfoSchema(string object_name, List<InfoObject> info_object_list) {

				if (string.IsNullOrEmpty (object_name)) {
					throw new Exception ("GetInfoSchema: The object name cannot be null/empty");
				}

				// The list is only checked for having at least one entry.
				if (info_object_list == null || info_object_list.Count < 1) {

					throw new Exception("GetInfoSchema: The info text list cannot be null/empty");
				}

				// The result is an optional string node with no default set.
				return new JsonSchemaObject(object_name, JSON_TYPE.STRING, string.Empty, false);
			}
        #endregion

			#region Cascade Schema

			public static JsonSchemaObject GetCascadeObject(string object_name) {

				if(string.IsNullOrEmpty(object_name)) {

					throw new Exception("GetCascadeObject: The object name cannot be null empty");
				}

				// After the name check, the cascade node is built entirely by
				// FormScreenUtility.GetSchemaAnon.
				return FormScreenUtility.GetSchemaAnon (object_name);
			}

			#endregion

			#region Repeat Schema 

			public static JsonSchemaObject GetRepeatScreenSchema(string object_name, int? repeat_count, 
				List<JsonSchemaObject> sub_screen_schema)
			{

				if (string.IsNullOrEmpty (object_name)) {

					throw new Exception ("GetRepeatScreenSchema: The object name cannot be null empty");
				}

				// At least one sub-screen schema is required, already built by the caller with the
				// other generators.
				if (sub_screen_schema == null || sub_screen_schema.Count < 1) {

					throw new Exception ("GetRepeatScreenSchema: The sub screen list cannot be null/empty");
				}

				// repeat_count becomes the upper bound: 5 becomes 5L, and null leaves it uncapped.
				// The lower bound is always null, and the node is not required.
				JsonSchemaObject repeat_screen_object = new JsonSchemaObject(object_name, default(Int64?),
					repeat_count == null ? null : (Int64?)repeat_count, 
					false, 
					false, string.Empty, 
					false);


				// An unnamed inner node collects every sub-screen schema in list order. That
				// single node becomes the repeat node's only child.
				JsonSchemaObject sub_screen = new JsonSchemaObject(string.Empty,
					default(Int64?), 
					default(Int64?),
					false, string.Empty, 
					false);

				foreach (var item in sub_screen_schema) {
					sub_screen.AddObject (item);
				}

				repeat_screen_object.AddObject (sub_screen);

				return repeat_screen_object;
			}

			#endregion

			#region Private Helpers
		/// <summary>
		/// This helper is shared by GetMultipleChoiceSchema and GetSingleChoiceSchema, and it
		/// infers one JSON type for the whole option list.
		/// </summary>
		private static JsonSchemaObject GetChoiceObject(string object_name, List<string> options, bool is_required = true) {

			JSON_TYPE json_type = FormScreenUtility.GetListJsonType (options);

			// Only the four scalar JSON types are allowed; any other inferred type throws.
			if (json_type != JSON_TYPE.INTEGER &&
				json_type != JSON_TYPE.NUMBER &&
				json_type != JSON_TYPE.STRING &&
				json_type != JSON_TYPE.BOOLEAN) {

				throw new Exception ("GetChoiceObject: Only Integer, Number, Boolean and String types are allowed");
			}

			return new JsonSchemaObject (object_name, json_type, "", is_required);
		}

		private static JsonSchemaObject GetSingleChoiceListObject(string object_name, 
			List<string> options, 
			JSON_TYPE option_label_type,
			bool is_required) {

			// The label type was inferred by the caller and must be one of the four scalar types.
			if (option_label_type != JSON_TYPE.STRING && 
				option_label_type != JSON_TYPE.NUMBER &&
				option_label_type != JSON_TYPE.INTEGER &&
				option_label_type != JSON_TYPE.BOOLEAN) {

				throw new Exception ("GetSingleChoiceListObject: The option label list object must be of JSON type STRING, BOOLEAN, INTEGER or NUMBER");
			}

			// The options become child names, so their inferred type must be STRING.
			if (FormScreenUtility.GetListJsonType (options) != JSON_TYPE.STRING) {

				throw new Exception ("GetSingleChoiceListObject: The option list object must be of JSON type STRING");
			}

			JsonSchemaObject schema_obj = new JsonSchemaObject (object_name,
				default(Int64?), 
				default(Int64?), 
				false, 
				string.Empty,
				is_required);


			foreach (var item in options) {

				// Each option child is required and typed by the label type.
				schema_obj.AddObject (new JsonSchemaObject (item, option_label_type, string.Empty, true));
			}

			return schema_obj;
		}

		private static JsonSchemaObject GetMultiChoiceListObject(string object_name, 
			List<string> options, 
			int? minimum_items,
			int? maximum_items,
			JSON_TYPE option_label_type,
			bool is_required) {

			// Same label and option type rules as GetSingleChoiceListObject.
			if (option_label_type != JSON_TYPE.STRING && 
				option_label_type != JSON_TYPE.NUMBER &&
				option_label_type != JSON_TYPE.INTEGER &&
				option_label_type != JSON_TYPE.BOOLEAN) {

				throw new Exception ("GetMultiChoiceListObject: The option label list object must be of JSON type STRING, BOOLEAN, INTEGER or NUMBER");
			}

			if (FormScreenUtility.GetListJsonType (options) != JSON_TYPE.STRING) {

				throw new Exception ("GetMultiChoiceListObject: The option list object must be of JSON type STRING");
			}

			JsonSchemaObject schema_obj = new JsonSchemaObject (object_name,
				default(Int64?),
				default(Int64?),
				false, string.Empty, is_required);

			JsonSchemaObject nested_schema = null;

			foreach (var item in options) {
				
				// Each option gets its own node with the item bounds. Its first flag is true,
				// where the top-level multiple choice node passes false, and the node itself is
				// optional.
				nested_schema = new JsonSchemaObject (item,
					minimum_items == null? null : (Int64?)minimum_items, 
					maximum_items == null? null : (Int64?)maximum_items,
                    true, false,
					string.Empty,
					false);

				// Inside each option node sits one unnamed, required value node of the label type.
				nested_schema.AddObject (new JsonSchemaObject(string.Empty, option_label_type, string.Empty, true));

				schema_obj.AddObject (nested_schema);
			}

			return schema_obj;
		}

		/// <summary>
		/// Returns 0 for a null list; otherwise it returns the entry count.
		/// </summary>
		private static int GetListCount(List<string> list_object, JSON_TYPE list_type) {

			if (list_object == null) {
				return 0;
			}

			return list_object.Count;
		}

		#endregion
	}
}
