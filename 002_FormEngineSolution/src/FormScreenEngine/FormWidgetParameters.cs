using System;
using System.Collections.Generic;
using ProtoBuf;

namespace FormScreenEngine
{
	/// <summary>
	/// This is the form widget parameter class used to hold all the values of a form widget server side
	/// </summary>
	[ProtoContract]
	public class FormWidgetParameters
	{
		#region Default Properties

		/// <summary>
		/// Gets or sets the screen group identifier.
		/// </summary>
		/// <value>The screen group identifier.</value>
		[ProtoMember(1)]
		public string screenGroupID { get; set; }

		/// <summary>
		/// Gets or sets the screen identifier.
		/// </summary>
		/// <value>The screen identifier.</value>
		[ProtoMember(2)]
		public string screenID { get; set; }

		/// <summary>
		/// Gets or sets the screen display object.
		/// </summary>
		/// <value>The screen display object.</value>
		[ProtoMember(3)]
		public List<DisplayObject> screenDisplayObject { get; set; }

		/// <summary>
		/// Gets the type of the widget.
		/// </summary>
		/// <value>The type of the widget.</value>
		[ProtoMember(4)]
		public string widgetType { get; private set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is input required widget.
		/// </summary>
		/// <value><c>true</c> if this instance is input required widget; otherwise, <c>false</c>.</value>
		[ProtoMember(5)]
		public bool isInputRequired { get; set; }
		#endregion

		#region Repeat Widget Properties

		/// <summary>
		/// Gets or sets the form screen list.
		/// </summary>
		/// <value>The form screen list.</value>
		[ProtoMember(6)]
		public List<FormWidgetParameters> formScreenList { get; private set; }

		/// <summary>
		/// Gets or sets the repeat count.
		/// </summary>
		/// <value>The repeat count.</value>
		[ProtoMember(30)]
		public int? repeatCount { get; set; }

		#endregion

		#region MetaData Widget Properties

		/// <summary>
		/// Gets or sets the meta data list.
		/// </summary>
		/// <value>The meta data list.</value>
		[ProtoMember(7)]
		public List<string> metaDataList { get; private set; }

		#endregion

		#region Multi/Single Choice Parameters

		/// <summary>
		/// Gets or sets the option labels.
		/// </summary>
		/// <value>The option labels.</value>
		[ProtoMember(8)]
		public List<string> optionLabels { get; set; }

		/// <summary>
		/// Gets or sets the options.
		/// </summary>
		/// <value>The options.</value>
		[ProtoMember(9)]
		public List<string> options { get; set; }

		/// <summary>
		/// Gets or sets the cascade options. A Dictionary string, List string, with 
		/// the first string representing the next option Screen id and the List string
		/// representing the selected single choice option values respectively.
		/// </summary>
		/// <value>The cascade options.</value>
		[ProtoMember(10)]
		public Dictionary<string, List<string>> cascadeOptions { get; set; }

		#endregion

		#region Cascading Attribute

		/// <summary>
		/// Gets or sets the cascade option screen identifier.
		/// </summary>
		/// <value>The cascade option screen identifier.</value>
		[ProtoMember(11)]
		public string cascadeOptionScreenID { get; set; }

		/// <summary>
		/// Gets or sets the name of the cascade.
		/// This is used to serialize the their respective string name
		/// for the cascade options scenario
		/// </summary>
		/// <value>The name of the cascade.</value>
		[ProtoMember(12)]
		public string cascadeWidgetName { get; set; }

		#endregion

		#region Binding Attributes for NonPortrait Client

		/// <summary>
		/// Gets or sets the bind screen identifier.
		/// </summary>
		/// <value>The bind screen identifier.</value>
		[ProtoMember(13)]
		public string bindScreenID { get; set; }

		/// <summary>
		/// Gets or sets the name of the bind widget.
		/// </summary>
		/// <value>The name of the bind widget.</value>
		[ProtoMember(14)]
		public string bindWidgetName { get; set; }

		/// <summary>
		/// Gets or sets the bind screen values.
		/// </summary>
		/// <value>The bind screen values.</value>
		[ProtoMember(15)]
		public List<string> bindScreenValues { get; set; }

		/// <summary>
		/// Gets or sets the bind screen opt.
		/// only used to group binded screen portrait behaviour
		/// </summary>
		/// <value>The bind screen opt.</value>
		[ProtoMember(16)]
		public string bindScreenOpt { get; set; }

		#endregion

		#region Input Text Attributes
		/// <summary>
		/// Gets or sets the maximum length.
		/// </summary>
		/// <value>The maximum length.</value>
		[ProtoMember(17)]
		public int? maximumLength { get; set; }

		/// <summary>
		/// Gets or sets the minimum length.
		/// </summary>
		/// <value>The minimum length.</value>
		[ProtoMember(18)]
		public int? minimumLength { get; set; }
		#endregion

		#region Number Attributes
		/// <summary>
		/// Gets or sets the maximum value.
		/// </summary>
		/// <value>The maximum value.</value>
		[ProtoMember(19)]
		public double? maximumValue { get; set; }

		/// <summary>
		/// Gets or sets the minimum value.
		/// </summary>
		/// <value>The minimum value.</value>
		[ProtoMember(20)]
		public double? minimumValue { get; set; }

		/// <summary>
		/// Gets or sets the multiple of value.
		/// </summary>
		/// <value>The multiple of value.</value>
		[ProtoMember(21)]
		public double? multipleOf { get; set; }
		#endregion

		#region Multiple Choice Attributes

		/// <summary>
		/// Gets or sets the maximum items.
		/// </summary>
		/// <value>The maximum items.</value>
		[ProtoMember(22)]
		public int? maximumItems { get; set; }

		/// <summary>
		/// Gets or sets the minimum items.
		/// </summary>
		/// <value>The minimum items.</value>
		[ProtoMember(23)]
		public int? minimumItems { get; set; }
		#endregion

		#region Input Text/Input Text List Attribute

		/// <summary>
		/// Gets or sets the regular expression.
		/// </summary>
		/// <value>The regular expression.</value>
		[ProtoMember(24)]
		public string pattern { get; set; }
		#endregion

		#region Photo Attributes

		/// <summary>
		/// Gets or sets a value indicating whether [annottate photo].
		/// </summary>
		/// <value><c>true</c> if [annottate photo]; otherwise, <c>false</c>.</value>
		[ProtoMember(25)]
		public bool annottatePhoto { get; set; }

		#endregion

		#region DateTime Attributes
		
		/// <summary>
		/// Gets or sets a value indicating whether [gt eq today].
		/// </summary>
		/// <value><c>true</c> if [gt eq today]; otherwise, <c>false</c>.</value>
		[ProtoMember(26)]
		public bool gtEqToday { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [save as UTC].
		/// </summary>
		/// <value><c>true</c> if [save as UTC]; otherwise, <c>false</c>.</value>
		[ProtoMember(27)]
		public bool saveAsUTC { get; set; }
		#endregion

		#region GPS Attribute
		/// <summary>
		/// Gets or sets the maximum accuracy.
		/// </summary>
		/// <value>The maximum accuracy.</value>
		[ProtoMember(28)]
		public double? maximumAccuracy { get; set; }
		#endregion

		#region Information Widget Attribute
		/// <summary>
		/// Gets or sets the message info.
		/// </summary>
		/// <value>The message info.</value>
		[ProtoMember(29)]
		public string messageInfo { get; set; }
		#endregion

		#region DateTime Parameters

		/// <summary>
		/// Gets or sets the max date.
		/// </summary>
		/// <value>The max date.</value>
		[ProtoMember(31)]
		public DateParamClass maxDate { get; set; }

		/// <summary>
		/// Gets or sets the minimum date.
		/// </summary>
		/// <value>The minimum date.</value>
		[ProtoMember(32)]
		public DateParamClass minDate { get; set; }

		/// <summary>
		/// Gets or sets the max time.
		/// </summary>
		/// <value>The max time.</value>
		[ProtoMember(33)]
		public TimeParamClass maxTime { get; set; }

		/// <summary>
		/// Gets or sets the minimum time.
		/// </summary>
		/// <value>The minimum time.</value>
		[ProtoMember(34)]
		public TimeParamClass minTime { get; set; }


		#endregion

		#region Info Widet Parameter

		/// <summary>
		/// Gets or sets the info object list.
		/// </summary>
		/// <value>The info object list.</value>
		[ProtoMember(35)]
		public List<InfoObject> InfoObjectList { get; set; }

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="FormScreenEngine.FormWidgetParameters"/> class.
		/// </summary>
		/// <param name="widget_type">Widget_type.</param>
		/// <exception cref="System.ArgumentException">
		/// FormWidgetParameters: The widget type parameter is invalid
		/// </exception>
		public FormWidgetParameters(string widget_type)
		{
			// widgetType has a private setter, and in the shown code this constructor is the only
			// place that assigns it. Every instance built this way therefore carries a type the
			// utility accepts.
			if (!FormScreenUtility.IsValidwidgetType(widget_type)) {

				throw new ArgumentException("FormWidgetParameters: The widget type parameter is invalid");
			}

			// The type is fixed from here on, and AddScreenParameters, RemoveScreenParameters and
			// AddMetaData all branch on it.
			widgetType = widget_type;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FormScreenEngine.FormWidgetParameters"/> class.
		/// </summary>
		public FormWidgetParameters ()
		{
		}


		/// <summary>
		/// Adds a form screen widget parameter the formation of a repeat screen object
		/// </summary>
		/// <param name="repeat_screen_parameters">Repeat screen parameters.</param>
		/// <param name="screen_index">Screen index.</param>
		/// <exception cref="System.ArgumentException">AddScreen: Repeat Screens can only be added to the Repeat Widget Type</exception>
		public void AddScreenParameters(FormWidgetParameters repeat_screen_parameters ,int screen_index = -1)
		{
			// A null screen is ignored rather than rejected.
			if (repeat_screen_parameters == null) {
				return;
			}

			// This runs after the null check, so a null screen never throws even on a non-repeat
			// widget. It needs widgetType to be set, and the parameterless constructor leaves it
			// null.
			if (!widgetType.Equals("repeat")) {

				throw new ArgumentException("AddScreen: Repeat Screens can only be added to the Repeat Widget Type");
			}

			// A child whose type is not repeatable is dropped without an exception, so callers
			// cannot tell it was skipped.
			if (!FormScreenUtility.IsRepeatableScreen(repeat_screen_parameters.widgetType)) {
				return;
			}

			// The list is created only on the first accepted add, so it stays null until then.
			if (formScreenList == null) {
				formScreenList = new List<FormWidgetParameters>();
			}

			// Any negative index, including the default of -1, appends to the end instead of
			// replacing.
			if (screen_index < 0) {

				formScreenList.Add(repeat_screen_parameters);
				return;
			}

			// An index at or past the end is ignored rather than appended. With three screens,
			// index 2 replaces the last one and index 3 changes nothing.
			if (screen_index <= (formScreenList.Count - 1)) {
				formScreenList [screen_index] = repeat_screen_parameters;
			}


		}


		/// <summary>
		/// Removes a screen parameters, based on the index,
		/// only applicable for repeat screen widget type
		/// </summary>
		/// <returns>void</returns>
		/// <param name="screen_index">Screen index.</param>
		public void RemoveScreenParameters(int screen_index) {

			// Unlike AddScreenParameters, a widget that is not repeat is ignored here instead of
			// throwing.
			if (!widgetType.Equals("repeat")) {
				return;
			}

			// A missing list or an out-of-range index is ignored, so removing from an empty widget
			// is a no-op.
			if (formScreenList == null || screen_index < 0 || screen_index > (formScreenList.Count - 1)) {
				return;
			}

			// Later screens shift down by one. Removing index 1 from three screens moves the old
			// index 2 to index 1.
			formScreenList.RemoveAt (screen_index);

		}


		/// <summary>
		/// Adds a meta data token to the internal MetaData List,
		/// only aplicable for the MetaData Widget Type
		/// </summary>
		/// <param name="meta_data">Meta data.</param>
		/// <exception cref="System.ArgumentException">AddMetaData: Metadata can only be added to a metadata widget type</exception>
		public void AddMetaData(string meta_data) {

			// The type check comes before the empty check, so even null or empty input throws on a
			// non-metaData widget. This is the reverse of AddScreenParameters, where null returns
			// first.
			if (!widgetType.Equals("metaData")) {

				throw new ArgumentException("AddMetaData: Metadata can only be added to a metadata widget type");
			}

			// Null or empty tokens are skipped before validation, so they never reach
			// IsValidMetadata.
			if (string.IsNullOrEmpty (meta_data)) {
				return;
			}

			// A token that is not empty but is rejected by the utility throws, and nothing is
			// added.
			if (!FormScreenUtility.IsValidMetadata (meta_data)) {

				throw new ArgumentException("AddMetaData: Invalid meta data type");
			}

			// As with formScreenList, the list stays null until the first valid token arrives.
			if (metaDataList == null) {
				metaDataList = new List<string>();
			}

			// Duplicates are not checked, so the same token can appear more than once.
			metaDataList.Add (meta_data);
		}

	}

	/// <summary>
	/// Date parameter class, used to source min and max
	/// date in a screen
	/// </summary>
	[ProtoContract]
	public class DateParamClass {

		/// <summary>
		/// Gets or sets the year.
		/// </summary>
		/// <value>The year.</value>
		[ProtoMember(1)]
		public int Year { get; set; }

		/// <summary>
		/// Gets or sets the month.
		/// </summary>
		/// <value>The month.</value>
		[ProtoMember(2)]
		public int Month { get; set; }

		/// <summary>
		/// Gets or sets the day.
		/// </summary>
		/// <value>The day.</value>
		[ProtoMember(3)]
		public int Day { get; set; }
	}

	/// <summary>
	/// Time parameter class, used to hold
	/// min and max time parameters
	/// </summary>
	[ProtoContract]
	public class TimeParamClass {

		/// <summary>
		/// Gets or sets the hour.
		/// </summary>
		/// <value>The hour.</value>
		[ProtoMember(1)]
		public int Hour { get; set; }

		/// <summary>
		/// Gets or sets the minute.
		/// </summary>
		/// <value>The minute.</value>
		[ProtoMember(2)]
		public int Minute { get; set; }

		/// <summary>
		/// Gets or sets the seconds.
		/// </summary>
		/// <value>The seconds.</value>
		[ProtoMember(3)]
		public int Seconds { get; set; }
	}

	/// <summary>
	/// ProtoMember numbers are the wire identity of each field. Renumbering or reusing one breaks
	/// reading data serialized earlier.
	/// </summary>
	[ProtoContract]
	public class DisplayObject
	{
		[ProtoMember(1)]
		public string DisplayCode { get; set; }

		[ProtoMember(2)]
		public string DisplayLabel { get; set; }

		[ProtoMember(3)]
		public string DisplayHint { get; set; }

		/// <summary>
		/// This is a field-by-field copy. Because the members are immutable strings, changing the
		/// copy never affects the source.
		/// </summary>
		public DisplayObject Copy() {

			return new DisplayObject {
				DisplayCode = DisplayCode,
				DisplayLabel = DisplayLabel,
				DisplayHint = DisplayHint
			};
		}
	}

	/// <summary>
	/// The same tag rule applies here: keep 1 and 2 stable for data that is already stored.
	/// </summary>
	[ProtoContract]
	public class InfoObject
	{
		[ProtoMember(1)]
		public string DisplayCode { get; set; }

		[ProtoMember(2)]
		public string DisplayText { get; set; }

		/// <summary>
		/// Only the two string members are copied, which gives an independent instance that callers
		/// can edit separately.
		/// </summary>
		public InfoObject Copy() {

			return new InfoObject {
				DisplayCode = DisplayCode,
				DisplayText = DisplayText
			};
		}
	}
}
