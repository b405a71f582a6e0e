using System;
using System.Collections.Generic;
using System.Text;
using JsonUtilities;

namespace JsonEngine
{
    /// <summary>
    /// JSON schema classification object.
    /// </summary>
    public class JsonSchemaObject : IEquatable<JsonSchemaObject>
	{
		#region Properties
        /// <summary>
        /// The JSON parent object.
        /// </summary>
        private JsonSchemaObject _parent_object;

        public JsonSchemaObject ParentObject
        {
            get { return _parent_object; }
        }

        /// <summary>
        /// The JSON instance object of this JSON schema.
        /// </summary>
        private JsonInstanceObject _my_instance_object;

        public JsonInstanceObject MyInstanceObject
        {
			get { return _my_instance_object; }
        }

        /// <summary>
        /// Gets the name of the object.
        /// </summary>
        /// <value>The name of the object.</value>
        public string ObjectName { get { return _object_name; } }

        /// <summary>
        /// The type of the object.
        /// </summary>
        private JSON_TYPE _object_type;

		/// <summary>
		/// Gets the type of the object.
		/// </summary>
		/// <value>The type of the object.</value>
		public JSON_TYPE ObjectType { get { return _object_type; } }

        /// <summary>
        /// The list of sub-objects for array/object type.
        /// </summary>
        private List<JsonSchemaObject> _object_list;

        public List<JsonSchemaObject> ObjectList
        {
            get { return _object_list; }
        }

        /// <summary>
        /// The definitions of this JSON schema.
        /// </summary>
        private JsonSchemaObject _definitions;

        public JsonSchemaObject Definitions
        {
            get { return _definitions; }
        }

        /// <summary>
        /// The object constraint.
        /// </summary>
        private JSON_CONSTRAINT_TYPE _object_constraint;

        /// <summary>
        /// Gets the object constraint.
        /// </summary>
        /// <value>The object constraint.</value>
        public JSON_CONSTRAINT_TYPE ObjectConstraint
        {
            get { return _object_constraint; }
        }

        /// <summary>
        /// Is this object required.
        /// </summary>
        private bool _is_required;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is required.
        /// </summary>
        /// <value><c>true</c> if this instance is required; otherwise, <c>false</c>.</value>
        public bool IsRequired
        {
            get { return _is_required; }
            set { _is_required = value; }
        }
        
        /// <summary>
        /// The additional items boolean.
        /// </summary>
        bool _additional_items_bool = true;

        /// <summary>
        /// Gets a value indicating whether this instance allows additional items as specified in the JSON schema.
        /// </summary>
        /// <value><c>true</c> if this instance allows additional items as specified in the JSON schema; otherwise, <c>false</c>.</value>
        public bool AdditionalItemsBool
        {
            get { return _additional_items_bool; }
        }

        /// <summary>
        /// The additional items list.
        /// </summary>
        private List<JsonSchemaObject> _additional_items_list;

        /// <summary>
        /// Gets the additional items list.
        /// </summary>
        /// <value>The additional items list.</value>
        public List<JsonSchemaObject> AdditionalItemsList
        {
            get { return _additional_items_list; }
        }

        /// <summary>
        /// Gets the additional items object.
        /// </summary>
        /// <value>The additional items object.</value>
        public JsonSchemaObject AdditionalItemsObject
        {
            get
            {
                // Only the first stored schema is exposed. The result is null when there is no
                // list or it is empty.
                if (_additional_items_list == null || _additional_items_list.Count < 1)
                {
                    return null;
                }

                return _additional_items_list[0];
            }
        }

        /// <summary>
        /// The additional properties boolean.
        /// </summary>
        bool _additional_properties_bool = true;

        /// <summary>
        /// Gets a value indicating whether this instance allows additional properties as specified in the JSON schema.
        /// </summary>
        /// <value><c>true</c> if this instance allows additional properties as specified in the JSON schema; otherwise, <c>false</c>.</value>
        public bool AdditionalPropertiesBool
        {
            get { return _additional_properties_bool; }
        }

        /// <summary>
        /// The additional properties list.
        /// </summary>
        private List<JsonSchemaObject> _additional_properties_list;

        /// <summary>
        /// Gets the additional properties list.
        /// </summary>
        /// <value>The additional properties list.</value>
        public List<JsonSchemaObject> AdditionalPropertiesList
        {
            get { return _additional_properties_list; }
        }

        /// <summary>
        /// Gets the additional properties object.
        /// </summary>
        /// <value>The additional properties object.</value>
        public JsonSchemaObject AdditionalPropertiesObject
        {
            get
            {
                // Only the first stored schema is exposed. The result is null when there is no
                // list or it is empty.
                if (_additional_properties_list == null || _additional_properties_list.Count < 1)
                {
                    return null;
                }

                return _additional_properties_list[0];
            }
        }

        /// <summary>
        /// The maximum properties value.
        /// </summary>
        private long? _maximum_properties;

        /// <summary>
        /// Gets the maximum properties.
        /// </summary>
        /// <value>The maximum properties.</value>
        public long? MaximumProperties
        {
            get { return _maximum_properties; }
        }

        /// <summary>
        /// The minimum properties value.
        /// </summary>
        private long? _minimum_properties;

        /// <summary>
        /// Gets the minimum properties.
        /// </summary>
        /// <value>The minimum properties.</value>
        public long? MinimumProperties
        {
            get { return _minimum_properties; }
        }

        /// <summary>
        /// The properties of this JSON object.
        /// </summary>
        private JsonSchemaObject _pattern_properties;

        /// <summary>
        /// Gets the pattern properties.
        /// </summary>
        /// <value>The pattern properties.</value>
        public JsonSchemaObject PatternProperties
        {
            get { return _pattern_properties; }
        }

        /// <summary>
        /// The dependencies object.
        /// </summary>
        private JsonSchemaObject _dependencies_object;

        /// <summary>
        /// Gets the dependencies classsification object.
        /// </summary>
        /// <value>The dependencies object.</value>
        public JsonSchemaObject DependenciesObject
        {
            get { return _dependencies_object; }
        }

        /// <summary>
        /// The type of the dependencies for this JSON object.
        /// </summary>
        private JSON_DEPENDENCY_TYPE _dependencies_type;

        /// <summary>
        /// Gets the type of the dependencies.
        /// </summary>
        /// <value>The type of the dependencies.</value>
        public JSON_DEPENDENCY_TYPE DependenciesType
        {
            get { return _dependencies_type; }
        }

        /// <summary>
        /// The JSON version being used.
        /// </summary>
        private JSON_VERSION _version;

        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <value>The version.</value>
        public JSON_VERSION Version
        {
            get { return _version; }
        }

        /// <summary>
        /// The ID of this object.
        /// </summary>
        private string _object_id = string.Empty;

        /// <summary>
        /// Gets the object identifier.
        /// </summary>
        /// <value>The object identifier.</value>
        public string ObjectID
        {
            get { return _object_id; }
            set {  _object_id = value; }
        }

        /// <summary>
        /// Title of this schema.
        /// </summary>
        private string _title = string.Empty;

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        /// <summary>
        /// The JSON schema description.
        /// </summary>
        private string _description = string.Empty;

        /// <summary>
        /// Gets the description text.
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            get { return _description; }
        }

        /// <summary>
        /// The maximum value.
        /// </summary>
        private double? _maximum_value;

        /// <summary>
        /// Gets the maximum value.
        /// </summary>
        /// <value>The maximum value.</value>
        public double? MaximumValue
        {
            get { return _maximum_value; }
        }

        /// <summary>
        /// The minimum value.
        /// </summary>
        private double? _minimum_value;

        /// <summary>
        /// Gets the minimum value.
        /// </summary>
        /// <value>The minimum value.</value>
        public double? MinimumValue
        {
            get { return _minimum_value; }
        }

        /// <summary>
        /// The multiple of value.
        /// </summary>
        private double? _multiple_of_value;

        /// <summary>
        /// Gets the multiple of value.
        /// </summary>
        /// <value>The multiple of value.</value>
        public double? MultipleOfValue
        {
            get { return _multiple_of_value; }
        }

        /// <summary>
        /// Exclusive minimum boolean. Property ExclusiveMinimum if true and minimum parameter is set, then instance value has to be greater than the minimum (instead of greater than or equal to).
        /// </summary>
        public bool ExclusiveMinimum;

        /// <summary>
        /// Exclusive maximum boolean. Property ExclusiveMaximum if true and maximum parameter is set, then instance value has to be less than the maximum (instead of less than or equal to).
        /// </summary>
        public bool ExclusiveMaximum;
        
        /// <summary>
        /// The unique items boolean.
        /// </summary>
        bool _is_unique_items = true;

        /// <summary>
        /// Gets a value indicating whether this instance unique items.
        /// </summary>
        /// <value><c>true</c> if this instance unique items; otherwise, <c>false</c>.</value>
        public bool UniqueItems
        {
            // The field defaults to true, so every schema not built by an array constructor
            // reports unique items.
            get { return _is_unique_items; }
        }

        /// <summary>
        /// The minimum items.
        /// </summary>
        private long? _minimum_items;

        /// <summary>
        /// Gets the minimum items.
        /// </summary>
        /// <value>The minimum items.</value>
        public long? MinimumItems
        {
            get { return _minimum_items; }
        }

        /// <summary>
        /// The maximum items.
        /// </summary>
        private long? _maximum_items;

        /// <summary>
        /// Gets the maximum items.
        /// </summary>
        /// <value>The maximum items.</value>
        public long? MaximumItems
        {
            get { return _maximum_items; }
        }

        /// <summary>
        /// The maximum length.
        /// </summary>
        private long? _maximum_length;

        /// <summary>
        /// Gets the maximum length.
        /// </summary>
        /// <value>The maximum length.</value>
        public long? MaximumLength
        {
            get { return _maximum_length; }
        }

        /// <summary>
        /// The minimum length.
        /// </summary>
        private long? _minimum_length;

        /// <summary>
        /// Gets the minimum length.
        /// </summary>
        /// <value>The minimum length.</value>
        public long? MinimumLength
        {
            get { return _minimum_length; }
        }

        /// <summary>
        /// The string pattern.
        /// </summary>
        private string _pattern = string.Empty;

        /// <summary>
        /// Gets the pattern.
        /// </summary>
        /// <value>The pattern.</value>
        public string Pattern
        {
            get { return _pattern; }
        }

        /// <summary>
        /// The default instance object.
        /// </summary>
        private JsonInstanceObject _default_instance_object;

        /// <summary>
        /// Gets the default instance object.
        /// </summary>
        /// <value>The default instance object.</value>
        public JsonInstanceObject DefaultInstanceObject
        {
            get { return _default_instance_object; }
        }

        /// <summary>
        /// The enum instance object.
        /// </summary>
        private JsonInstanceObject _enum_instance_object;
        
        /// <summary>
        /// Gets the enum instance object.
        /// </summary>
        /// <value>The enum instance object.</value>
        public JsonInstanceObject EnumInstanceObject
        {
            get { return _enum_instance_object; }
        }

        /// <summary>
        /// The schema reference URI.
        /// </summary>
        string _schema_reference_uri = string.Empty;

        /// <summary>
        /// The schema reference type.
        /// </summary>
        public JSON_POINTER_TYPE _schema_reference_type;

        /// <summary>
        /// Gets the schema reference URI.
        /// </summary>
        /// <value>The schema reference URI.</value>
        public string SchemaReferenceUri
        {
            get { return _schema_reference_uri; }
        }

        /// <summary>
        /// Gets the type of the schema reference.
        /// </summary>
        /// <value>The type of the schema reference.</value>
        public JSON_POINTER_TYPE SchemaReferenceType
        {
            get { return _schema_reference_type; }
        }
        #endregion
         
		//Internal instance variables
        string _object_name = string.Empty;

		#region JSON Schema Specific Constructors
        /// <summary>
        /// Construct basic JSON object Schema classification object.
        /// </summary>
        /// <param name="object_name">Name of the object.</param>
        /// <param name="json_type">JSON type.</param>
        /// <param name="description">Description of the JSON Schema.</param>
        /// <param name="is_required">If set to <c>true</c> required.</param>
        public JsonSchemaObject(string object_name, JSON_TYPE json_type, string description, bool is_required = false)
		{
			// Only OBJECT and ARRAY start with an empty list. Every other type, including
			// type-less holders, starts with a null list.
			if(json_type == JSON_TYPE.OBJECT || json_type == JSON_TYPE.ARRAY)
			{
				_object_list = new List<JsonSchemaObject>();
			}

			SetObjectValues(object_name, json_type, description, is_required);
		}

        /// <summary>
        /// Construct JSON string Schema classification object.
        /// </summary>
        /// <param name="object_name">Name of the object.</param>
        /// <param name="minimum_length">Minimum length.</param>
        /// <param name="maximum_length">Maximum length.</param>
        /// <param name="pattern">Pattern of the string.</param>
        /// <param name="description">Description of the JSON Schema.</param>
        /// <param name="is_required">If set to <c>true</c> required.</param>
        public JsonSchemaObject(string object_name, long? minimum_length, long? maximum_length, string pattern, string description, bool is_required = false)
		{
			//Minimum length checks
			if(minimum_length!=null && minimum_length < 0)
			{
				throw new ArgumentException("The minimum length parameter cannot be less than 0");
			}
			if(maximum_length!=null && maximum_length < 0)
			{
				throw new ArgumentException("The maximum length parameter cannot be less than 0");
			}
			
			//Validate minimum and maximum length fields if used together
			if(minimum_length!= null && maximum_length!=null && minimum_length > maximum_length)
			{
				// Equal bounds are allowed. For example, a minimum and maximum of 5 allow exactly
				// five characters.
				throw new ArgumentException("JsonSchemaObject:The value of maximum length parameter cannot be less than that of the minimum length parameter");
			}
			
			_minimum_length = minimum_length;
			_maximum_length = maximum_length;

            //Store pattern with regex in place
            //Start and end modifiers
            //This is to force json/ecma regex version which matches the entire string unlike the C# version which matches everywhere where the pattern is used
            //Without this modifier when we form something like this: ^[A-Za-z]{0,3}[A-Za-z]{10}+$ there will be scenarios where we will match to another string
            //that fits this pattern but is not our exact solution. The modifier forces the regex remain exact
            if (!string.IsNullOrEmpty(pattern))
            {
                _pattern = pattern;

                //Add the start and end modifier - ^ = start of string and $ = end of string
                if (!_pattern[0].Equals('^'))
                {
                    _pattern = "^" + _pattern;
                }

                if (!_pattern[_pattern.Length - 1].Equals('$'))
                {
                    _pattern = _pattern + "$";
                }
            }

            SetObjectValues(object_name, JSON_TYPE.STRING, description, is_required);
        }

        /// <summary>
        /// Construct JSON double/integer Schema classification object.
        /// </summary>
        /// <param name="object_name">Name of the object.</param>
        /// <param name="json_type">Json type.</param>
        /// <param name="minimum_value">Minimum value.</param>
        /// <param name="maximum_value">Maximum value.</param>
        /// <param name="multiple_of_value">Multiple of value.</param>
        /// <param name="description">Description of the JSON Schema.</param>
        /// <param name="is_required">If set to <c>true</c> required.</param>
        public JsonSchemaObject(string object_name, JSON_TYPE json_type, double? minimum_value, double? maximum_value, double? multiple_of_value, string description, bool is_required = false)
		{
			if(json_type != JSON_TYPE.NUMBER && json_type != JSON_TYPE.INTEGER)
			{
				throw new ArgumentException("JsonSchemaObject:The object type must be either of JSON type NUMBER or INTEGER");
			}
			
			//Check maximum and minimum value
			if(minimum_value!=null && maximum_value!=null && minimum_value > maximum_value)
			{
				// Equal minimum and maximum are allowed and fix the value, for example 10 to 10.
				throw new ArgumentException("JsonSchemaObject:The maximum value parameter cannot be less than the minimum value parameter");
			}
			
			// multipleOf must be positive. For example, 0.5 is accepted, while 0 and -1 throw.
			if(multiple_of_value!=null && (multiple_of_value <= 0))
			{
				throw new ArgumentException("JsonSchemaObject:The multiple of value must be greater than zero");
			}
			
			_minimum_value = minimum_value;
			_maximum_value = maximum_value;
			_multiple_of_value = multiple_of_value;
			
			SetObjectValues(object_name, json_type, description, is_required);
		}

        /// <summary>
        /// Construct JSON array Schema classification object.
        /// </summary>
        /// <param name="object_name">Name of the object.</param>
        /// <param name="minimum_items">Minimum items.</param>
        /// <param name="maximum_items">Maximum items.</param>
        /// <param name="is_unique_items">If set to <c>true</c> unique items.</param>
        /// <param name="additional_items">If set to <c>true</c> additional items.</param>
        /// <param name="description">Description of schema.</param>
        /// <param name="is_required">If set to <c>true</c> required.</param>
        public JsonSchemaObject(string object_name, long? minimum_items, long? maximum_items, bool is_unique_items, bool additional_items,
            string description, bool is_required = false)
		{
			//Minimum items checks
			if(minimum_items!=null && minimum_items < 0)
			{
				throw new ArgumentException("The minimum items parameter cannot be less than 0");
			}
			if(maximum_items!=null && maximum_items < 0)
			{
				throw new ArgumentException("The maximum items parameter cannot be less than 0");
			}
			
			//Validate minimum and maximum length fields if used together
			if(minimum_items!= null && maximum_items!=null && minimum_items > maximum_items)
			{
				// Equal bounds are allowed. For example, 2 and 2 require exactly two items.
				throw new ArgumentException("JsonSchemaObject:The value of maximum items parameter cannot be less than that of the minimum items parameter");
			}
			
			_object_list = new List<JsonSchemaObject>();
			_minimum_items = minimum_items;
			_maximum_items = maximum_items;
			_is_unique_items = is_unique_items;
			_additional_items_bool = additional_items;
			
			SetObjectValues(object_name, JSON_TYPE.ARRAY, description, is_required);
		}

        /// <summary>
        /// Construct JSON array Schema classification object.
        /// </summary>
        /// <param name="object_name">Name of the object.</param>
        /// <param name="minimum_items">Minimum items.</param>
        /// <param name="maximum_items">Maximum items.</param>
        /// <param name="is_unique_items">If set to <c>true</c> unique items.</param>
        /// <param name="additional_items">Additional items.</param>
        /// <param name="description">Description of schema.</param>
        /// <param name="is_required">If set to <c>true</c> required.</param>
        public JsonSchemaObject(string object_name, long? minimum_items, long? maximum_items, bool is_unique_items, JsonSchemaObject additional_items,
            string description, bool is_required = false)
		{
			//Minimum items checks
			if(minimum_items!=null && minimum_items < 0)
			{
				throw new ArgumentException("The minimum items parameter cannot be less than 0");
			}
			if(maximum_items!=null && maximum_items < 0)
			{
				throw new ArgumentException("The maximum items parameter cannot be less than 0");
			}
			
			//Validate minimum and maximum length fields if used together
			if(minimum_items!= null && maximum_items!=null && minimum_items > maximum_items)
			{
				throw new ArgumentException("JsonSchemaObject:The value of maximum items parameter cannot be less than that of the minimum items parameter");
			}
			
			_minimum_items = minimum_items;
			_maximum_items = maximum_items;
			_object_list = new List<JsonSchemaObject>();
			
			_is_unique_items = is_unique_items;
            
			if(additional_items!=null)
			{
				// The list is always null at this point in a constructor, so it is always created,
				// and the copy below is entry 0.
				if(_additional_items_list == null)
				{
					_additional_items_list = new List<JsonSchemaObject>();
				}

                _additional_items_list.Add(CopyObject(additional_items));
                // The additional-items schema is stored nameless. AdditionalItemsBool keeps its
                // default of true in this overload.
                ReplaceObjectName(string.Empty, _additional_items_list[0]);
			}
			
			SetObjectValues(object_name, JSON_TYPE.ARRAY, description, is_required);
		}

        /// <summary>
        /// Construct JSON object Schema classification object.
        /// </summary>
        /// <param name="version">JSON Version.</param>
        /// <param name="title">Title of the schema.</param>
        /// <param name="description">Description of the schema.</param>
        /// <param name="object_id">ID of the Schema.</param>
        /// <param name="additional_properties">If set to <c>true</c> additional properties.</param>
        /// <param name="minimum_properties">Minimum properties.</param>
        /// <param name="maximum_properties">Maximum properties.</param>
        public JsonSchemaObject(JSON_VERSION version, string title, string description, string object_id, bool additional_properties = true, long? minimum_properties = null,
			long? maximum_properties = null)
		{
			//Validate required parameters
			if (version == JSON_VERSION.INVALID)
			{
				throw new ArgumentException("JsonSchemaObject:The version parameter cannot be invalid");
			}

			// Only the root constructors require a title; every other constructor leaves it empty.
			if (string.IsNullOrEmpty(title))
			{
				throw new ArgumentException("JsonSchemaObject:The title parameter cannot be null/empty");
			}

			//Minimum properties checks
			if(minimum_properties!=null && minimum_properties < 0)
			{
				throw new ArgumentException("JsonSchemaObject:The minimum properties parameter cannot be less than 0");
			}
			if(maximum_properties!=null && maximum_properties < 0)
			{
				throw new ArgumentException("JsonSchemaObject:The maximum properties parameter cannot be less than 0");
			}
			
			//Validate minimum and maximum length fields if used together
			if(minimum_properties!= null && maximum_properties!=null && minimum_properties > maximum_properties)
			{
				throw new ArgumentException("JsonSchemaObject:The value of maximum properties parameter cannot be less than that of the minimum properties parameter");
			}
			
			_minimum_properties = minimum_properties;
			_maximum_properties = maximum_properties;
			_object_list = new List<JsonSchemaObject>();
			
			// The root constructor does not call SetObjectValues. The root therefore has an empty
			// name, is not required, and carries a version that the named-object constructors
			// never set.
			_object_type = JSON_TYPE.OBJECT;
			_title = title;
			_description = description;
			ObjectID = object_id;
			_additional_properties_bool = additional_properties;
			_version = version;
		}

        /// <summary>
        /// Construct JSON object Schema classification object.
        /// </summary>
        /// <param name="version">JSON Version.</param>
        /// <param name="title">Title of the schema.</param>
        /// <param name="description">Description of the schema.</param>
        /// <param name="object_id">ID of the Schema.</param>
        /// <param name="additional_properties">Additional properties.</param>
        /// <param name="minimum_properties">Minimum properties.</param>
        /// <param name="maximum_properties">Maximum properties.</param>
        public JsonSchemaObject(JSON_VERSION version, string title, string description, string object_id, JsonSchemaObject additional_properties, long? minimum_properties = null, long? maximum_properties = null)
		{
			//Validate required parameters
			if (version == JSON_VERSION.INVALID)
			{
				throw new ArgumentException("JsonSchemaObject:The version parameter cannot be invalid");
			}

			if (string.IsNullOrEmpty(title))
			{
				throw new ArgumentException("JsonSchemaObject:The title parameter cannot be null/empty");
			}
			
			//Minimum properties checks
			if(minimum_properties!=null && minimum_properties < 0)
			{
				throw new ArgumentException("JsonSchemaObject:The minimum properties parameter cannot be less than 0");
			}
			if(maximum_properties!=null && maximum_properties < 0)
			{
				throw new ArgumentException("JsonSchemaObject:The maximum properties parameter cannot be less than 0");
			}
			
			//Validate minimum and maximum length fields if used together
			if(minimum_properties!= null && maximum_properties!=null && minimum_properties > maximum_properties)
			{
				throw new ArgumentException("JsonSchemaObject:The value of maximum properties parameter cannot be less than that of the minimum properties parameter");
			}
			
			_minimum_properties = minimum_properties;
			_maximum_properties = maximum_properties;
			
			_object_list = new List<JsonSchemaObject>();
			
			_object_type = JSON_TYPE.OBJECT;
			_title = title;
			_description = description;
			ObjectID = object_id;
			
			// AdditionalPropertiesBool keeps its default of true when a schema is given.
			if(additional_properties!=null)
			{
				if(_additional_properties_list == null)
				{
					_additional_properties_list = new List<JsonSchemaObject>();
				}
				
				_additional_properties_list.Add(CopyObject(additional_properties));
				
				// The list has exactly one entry here. The loop clears the name of that stored
				// copy.
				for(int i=0; i<_additional_properties_list.Count; i++)
				{
					ReplaceObjectName(string.Empty, _additional_properties_list[i]);
				}
			}
			
			_version = version;
		}

        /// <summary>
        /// Construct JSON object Schema classification object.
        /// </summary>
        /// <param name="object_name">Name of the object.</param>
        /// <param name="minimum_properties">Minimum properties.</param>
        /// <param name="maximum_properties">Maximum properties.</param>
        /// <param name="additional_properties">Additional properties.</param>
        /// <param name="description">Description of the schema.</param>
        /// <param name="is_required">If set to <c>true</c> required.</param>
        public JsonSchemaObject(string object_name, long? minimum_properties, long? maximum_properties, JsonSchemaObject additional_properties, string description, bool is_required = false)
		{
			//Minimum properties checks
			if(minimum_properties!=null && minimum_properties < 0)
			{
				throw new ArgumentException("The minimum properties parameter cannot be less than 0");
			}
			if(maximum_properties!=null && maximum_properties < 0)
			{
				throw new ArgumentException("The maximum properties parameter cannot be less than 0");
			}
			
			//Validate minimum and maximum length fields if used together
			if(minimum_properties!= null && maximum_properties!=null && minimum_properties > maximum_properties)
			{
				throw new ArgumentException("JsonSchemaObject:The value of maximum properties parameter cannot be less than that of the minimum properties parameter");
			}
			
			_minimum_properties = minimum_properties;
			_maximum_properties = maximum_properties;
			
			if(additional_properties!=null)
			{
				if(_additional_properties_list == null)
				{
					_additional_properties_list = new List<JsonSchemaObject>();
				}
				
				_additional_properties_list.Add(CopyObject(additional_properties));
				
				for(int i=0; i<_additional_properties_list.Count; i++)
				{
					ReplaceObjectName(string.Empty, _additional_properties_list[i]);
				}
			}
			
			_object_list = new List<JsonSchemaObject>();
			
			SetObjectValues(object_name, JSON_TYPE.OBJECT, description, is_required);
		}

        /// <summary>
        /// Construct JSON object Schema classification object.
        /// </summary>
        /// <param name="object_name">Name of the object.</param>
        /// <param name="minimum_properties">Minimum properties.</param>
        /// <param name="maximum_properties">Maximum properties.</param>
        /// <param name="additional_properties">If set to <c>true</c> additional properties.</param>
        /// <param name="description">Description of the schema.</param>
        /// <param name="is_required">If set to <c>true</c> required.</param>
        public JsonSchemaObject(string object_name, long? minimum_properties, long? maximum_properties, bool additional_properties, string description, bool is_required = false)
		{
			//Minimum properties checks
			if(minimum_properties!=null && minimum_properties < 0)
			{
				throw new ArgumentException("The minimum properties parameter cannot be less than 0");
			}
			if(maximum_properties!=null && maximum_properties < 0)
			{
				throw new ArgumentException("The maximum properties parameter cannot be less than 0");
			}
			
			//Validate minimum and maximum length fields if used together
			if(minimum_properties!= null && maximum_properties!=null && minimum_properties > maximum_properties)
			{
				throw new ArgumentException("JsonSchemaObject:The value of maximum properties parameter cannot be less than that of the minimum properties parameter");
			}
			
			_minimum_properties = minimum_properties;
			_maximum_properties = maximum_properties;
			
			_additional_properties_bool = additional_properties;
			
			_object_list = new List<JsonSchemaObject>();
			
			SetObjectValues(object_name, JSON_TYPE.OBJECT, description, is_required);
		}
        #endregion

        #region JSON Constraint Specific Constructors
        /// <summary>
        /// Construct a JSON constraint classification object.
        /// </summary>
        /// <param name="object_name">Name of the constraint object.</param>
        /// <param name="object_constraint">The JSON constraint.</param>
        /// <param name="description">Description of the constraint.</param>
        /// <param name="is_required">If set to <c>true</c> required.</param>
        public JsonSchemaObject(string object_name, JSON_CONSTRAINT_TYPE object_constraint, string description, bool is_required = false)
		{
			if(object_constraint == JSON_CONSTRAINT_TYPE.INVALID)
			{
				throw new ArgumentException("JsonSchemaObject: The constraint type is invalid");
			}

			// A constraint has no JSON type, and its list stays null until the first AddObject
			// creates it.
			_object_name = object_name;
			_object_constraint = object_constraint;
			_is_required = is_required;
			_description = description;
		}
        #endregion
		
		#region JSON Reference Specific Constructors
        /// <summary>
        /// Construct a JSON reference classification object.
        /// </summary>
        /// <param name="object_name">Name of the reference object.</param>
        /// <param name="ref_type">JSON pointer type.</param>
        /// <param name="json_schema_reference_uri">JSON Schema reference URI.</param>
        /// <param name="description">Description of the reference.</param>
        /// <param name="is_required">If set to <c>true</c> required.</param>
        public JsonSchemaObject(string object_name, JSON_POINTER_TYPE ref_type, string json_schema_reference_uri, string description, bool is_required = false)
		{
			if(string.IsNullOrEmpty(json_schema_reference_uri))
			{
				throw new ArgumentException("The schema reference URI cannot be null/empty");
			}

			//Format with # (pointer to an object in the definitions of the JSON schema
			if(ref_type == JSON_POINTER_TYPE.DEFINITIONS && !json_schema_reference_uri.StartsWith("#/definitions/", StringComparison.CurrentCulture))
			{
				json_schema_reference_uri = "#/definitions/" + json_schema_reference_uri;
			}
			else if (ref_type == JSON_POINTER_TYPE.INTERNAL && !json_schema_reference_uri.Substring(0,1).Equals("#", StringComparison.OrdinalIgnoreCase))
			{
				json_schema_reference_uri = '#' + json_schema_reference_uri;
			}

			// Validation runs after the prefix is added, so the full pointer is what gets checked.
			if (!JsonUtility.IsValidReferenceUrl(json_schema_reference_uri, ref_type))
			{
				throw new ArgumentException("The schema reference URI '" + json_schema_reference_uri +"' is invalid");
			}
			
			_schema_reference_uri = json_schema_reference_uri;
			_object_name = object_name;
			_schema_reference_type = ref_type;
			_is_required = is_required;
			_description = description;
		}
        #endregion
		
		#region JSON Dependency Specific Constructors
        /// <summary>
        /// Construct a JSON dependency classification object.
        /// </summary>
        /// <param name="dependent_object">The dependent JSON schema object. If any of the dependencies is present this object will also be present.</param>
        /// <param name="dependency_object_list">The dependency object list.</param>
        public JsonSchemaObject(JsonSchemaObject dependent_object, List<JsonSchemaObject> dependency_object_list)
		{
			if(dependent_object == null)
			{
				throw new ArgumentException("JsonSchemaObject: The JSON dependent object cannot be null");
			}
			else if(string.IsNullOrEmpty(dependent_object.ObjectName))
			{
				throw new ArgumentException("JsonSchemaObject: The JSON OBJECT dependent object name cannot be null/empty");
			}
            
			if(dependency_object_list == null || dependency_object_list.Count < 1)
			{
				throw new ArgumentException("JsonSchemaObject: The JSON OBJECT dependency list cannot be null/empty");
			}

			_object_list = new List<JsonSchemaObject>(); 
			JsonSchemaObject object_copy = null;
			
			foreach(JsonSchemaObject object_list_item in dependency_object_list)
			{
				if(object_list_item.ObjectName == null)
				{
					throw new ArgumentException("JsonSchemaObject: The JSON OBJECT dependency list object cannot be null");
				}
				else if(string.IsNullOrEmpty(object_list_item.ObjectName))
				{
					throw new ArgumentException("JsonSchemaObject: The JSON OBJECT dependency list object name cannot be null/empty");
				}
				
				//The dependency object must always be present
				object_copy = CopyObject(object_list_item);
				// Every object in a dependency list is stored as required, whatever flag the
				// caller's object had. The caller's objects themselves are not changed.
				object_copy._is_required = true;
				
				_object_list.Add(object_copy);
			}

			// The dependent property's name becomes this object's name. The object has no JSON
			// type, no description and is not required.
			SetObjectValues(dependent_object.ObjectName, JSON_TYPE.INVALID, string.Empty, false);
		}
        #endregion

        #region Functions

        /// <summary>
        /// Sets the object values.
        /// </summary>
        /// <param name="object_name">Name of the object.</param>
        /// <param name="json_type">JSON type.</param>
        /// <param name="description">Description of the schema object.</param>
        /// <param name="is_required">If set to <c>true</c> required.</param>
        void SetObjectValues(string object_name, JSON_TYPE json_type, string description, bool is_required)
		{
			_object_type = json_type;
			_object_name = object_name;
			_is_required = is_required;
			_description = description;
		}
		
		/// <summary>
		/// Checks if a schema object with the same name already exists.
		/// </summary>
		/// <returns>True if the object exists with the same name, false otherwise.</returns>
		/// <param name="object_name">Object name.</param>
		/// <param name="object_list">The object list.</param>
		bool IsSimilarObjectNameExist(string object_name, List<JsonSchemaObject> object_list)
		{
			// An empty name is never reported as existing, so unnamed objects are never treated as
			// duplicates.
			if(string.IsNullOrEmpty(object_name) || object_list == null)
			{
				return false;
			}
			
			foreach(JsonSchemaObject json_schema_object in object_list)
			{
				if(!string.IsNullOrEmpty(json_schema_object.ObjectName) && json_schema_object.ObjectName.Equals(object_name))
				{
					return true;
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// Checks if the specified JSON schema object exists in the object list.
		/// </summary>
		/// <returns>True is the specified JSON schema object already exists in the list, false otherwise.</returns>
		/// <param name="json_schema_object">JSON schema object to check.</param>
		/// <param name="object_list">Object list to check.</param>
		bool IsSimilarSchemaExist(JsonSchemaObject json_schema_object, List<JsonSchemaObject> object_list)
		{	
			if (object_list == null || object_list.Count < 1)
			{
				return false;
			}
			
			foreach(JsonSchemaObject object_list_schema_object in object_list)
			{
				// Full Equals is used, so a schema that differs only in IsRequired counts as a
				// different schema.
				if(json_schema_object.Equals(object_list_schema_object))
				{
					return true;
				}
			}
			
			return false;
		}


		/// <summary>
		/// Checks if the specified JSON schema object exists in the object list just by checking the type and name.
		/// </summary>
		/// <returns>True is the specified JSON schema object already exists in the list, false otherwise.</returns>
		/// <param name="json_schema_object">JSON schema object to check.</param>
		/// <param name="object_list">Object list to check.</param>
		bool IsSimilarBasicSschemaExist(JsonSchemaObject json_schema_object, List<JsonSchemaObject> object_list)
		{
			if(json_schema_object == null || object_list == null)
			{
				return false;
			}

			foreach (JsonSchemaObject object_list_schema_object in object_list)
			{
				if (json_schema_object.BasicEquals(object_list_schema_object))
				{
					return true;
				}
			}

			return false;
		}
		
		/// <summary>
		/// Adds the schema.
		/// </summary>
		/// <param name="json_schema_object">JSON schema to add.</param>
		public void AddObject(JsonSchemaObject json_schema_object)
		{
			if(json_schema_object == null)
			{
				return;
			}
			
			if(_object_list == null)
			{
				_object_list = new List<JsonSchemaObject>();
			}

            //Copy schema to prevent object reference issues
            JsonSchemaObject object_copy = CopyObject(json_schema_object);
            object_copy._parent_object = this;

            // The branch is chosen by this object's type, not by the item's type. The same item is
            // renamed, de-duplicated or rejected differently depending on whether it is added to
            // an ARRAY, an OBJECT, a constraint or a plain holder.
            if (ObjectType == JSON_TYPE.ARRAY)
			{
				// Array items, object properties and constraint members must carry a JSON type, a
				// constraint or a reference. Only the type-less holders accept entries with none
				// of the three.
				if(object_copy.ObjectType == JSON_TYPE.INVALID && object_copy.ObjectConstraint == JSON_CONSTRAINT_TYPE.INVALID && object_copy.SchemaReferenceType == JSON_POINTER_TYPE.INVALID)
				{
					throw new ArgumentException("AddObject: JSON ARRAY item type is invalid");
				}

                //Need to remove name for all ARRAY items since they are not needed
                ReplaceObjectName(string.Empty, object_copy);
                // Array items are never checked for duplicates. Adding the same item schema twice
                // keeps both, in call order, and each is stored without a name.
                _object_list.Add(object_copy);
			}
			else if(ObjectType == JSON_TYPE.OBJECT)
			{
				if(object_copy.ObjectType == JSON_TYPE.INVALID && object_copy.ObjectConstraint == JSON_CONSTRAINT_TYPE.INVALID && object_copy.SchemaReferenceType == JSON_POINTER_TYPE.INVALID)
				{
					throw new ArgumentException("AddObject: JSON OBJECT property type is invalid");
				}

                if(string.IsNullOrEmpty(json_schema_object.ObjectName))
				{
					throw new ArgumentException("AddObject: The JSON Schema object name cannot be null/empty for JSON OBJECT type");
				}

                // A property whose name is already present is dropped without an exception, so the
                // first property added under a name wins. The match is an ordinal, case-sensitive
                // name comparison.
                if (!IsSimilarObjectNameExist(json_schema_object.ObjectName, ObjectList))
				{
					_object_list.Add(object_copy);
				}
			}
			else if(ObjectConstraint != JSON_CONSTRAINT_TYPE.INVALID)
			{	
				if(object_copy.ObjectType == JSON_TYPE.INVALID && object_copy.ObjectConstraint == JSON_CONSTRAINT_TYPE.INVALID && object_copy.SchemaReferenceType == JSON_POINTER_TYPE.INVALID)
				{
					throw new ArgumentException("AddObject: JSON Constriant property type is invalid");
				}
				
                //Need to remove name for all constraint items since they are not needed
                ReplaceObjectName(string.Empty, object_copy); 
				// Constraint members lose their names before the duplicate check. Two members that
				// differ only in name therefore count as the same schema, and the second is
				// dropped. The check uses full Equals, so a difference in IsRequired still keeps
				// both.
				if(!IsSimilarSchemaExist(object_copy, _object_list))
				{
					_object_list.Add(object_copy);
				}
			}
			else if(!IsSimilarObjectNameExist(object_copy.ObjectName, _object_list))
			{
				_object_list.Add(object_copy);
			}
		}

        /// <summary>
        /// Adds the list of JSON schema objects.
        /// </summary>
        /// <param name="json_schema_object_list">JSON schema object list.</param>
		public void AddObjects(List<JsonSchemaObject> json_schema_object_list)
		{
			if(json_schema_object_list == null || json_schema_object_list.Count < 1)
			{
				return;
			}
			
			foreach(JsonSchemaObject json_schema_object in json_schema_object_list)
			{
				// Items are added in order. If one throws, those before it stay added.
				AddObject(json_schema_object);
			}
		}
		
		/// <summary>
		/// Adds the Definition.
		/// </summary>
		/// <param name="json_schema_object">JSON schema definition to add.</param>
		public void AddDefinition(JsonSchemaObject json_schema_object)
		{
			if(json_schema_object == null)
			{
				return;
			}
			
			if(_definitions == null)
			{
				// The definitions holder has no JSON type, so AddObject de-duplicates definitions
				// by name: a second definition with the same name is ignored.
				_definitions = new JsonSchemaObject(string.Empty, JSON_TYPE.INVALID, string.Empty, false);
			}

			// A definition must have a name, because references point to it by name and the holder
			// only keeps one entry per name.
			if(string.IsNullOrEmpty(json_schema_object.ObjectName))
			{
				throw new ArgumentException("AddDefinition: The JSON Schema object name cannot be null/empty for the JSON Definition.");
			}
			
			_definitions.AddObject(json_schema_object);
		}
        
        /// <summary>
        /// Adds the list of JSON schema definitions.
        /// </summary>
        /// <param name="json_schema_object_list">JSON schema definition list.</param>
		public void AddDefinitions(List<JsonSchemaObject> json_schema_object_list)
		{
			if(json_schema_object_list == null || json_schema_object_list.Count < 1)
			{
				return;
			}
			
			foreach(JsonSchemaObject json_schema_object in json_schema_object_list)
			{
				// Same as AddObjects: an exception stops the loop but keeps earlier definitions.
				AddDefinition(json_schema_object);
			}
		}

        /// <summary>
        /// Adds the dependencies.
        /// </summary>
        /// <param name="dependency_type">Dependency type.</param>
        /// <param name="json_dependency_object_list">JSON dependency object list.</param>
		public void AddDependencies(JSON_DEPENDENCY_TYPE dependency_type, List<JsonSchemaObject> json_dependency_object_list)
		{
			// An invalid dependency type throws even for an empty list. The other checks run only
			// after the empty-list return, so an empty list on a non-OBJECT schema is a silent
			// no-op.
			if(dependency_type == JSON_DEPENDENCY_TYPE.INVALID)
			{
				throw new ArgumentException("AddDependencies: The Dependency type cannot be invalid");
			}
			
			if(json_dependency_object_list == null || json_dependency_object_list.Count < 1)
			{
				return;
			}
			
			if(ObjectType != JSON_TYPE.OBJECT)
			{
				throw new ArgumentException("AddDependencies: Dependencies can only be added to a JSON OBJECT type");
			}

			// Dependencies relate one property to others, so an object needs at least two
			// properties before any can be added.
			if(ObjectList == null || ObjectList.Count < 2)
			{
				throw new ArgumentException("AddDependencies: Dependencies can only be added to a JSON OBJECT with 2 or more properties");
			}
			
			// Each call replaces any earlier dependencies. The new holder is assigned before the
			// loop, so an exception part way through leaves only the entries added before it.
			_dependencies_object = new JsonSchemaObject(string.Empty, JSON_TYPE.INVALID, string.Empty, false);
			_dependencies_object._object_list = new List<JsonSchemaObject>();
			_dependencies_object._dependencies_type = dependency_type;
			
			foreach(JsonSchemaObject json_dependency_object in json_dependency_object_list)
			{
				if(!IsSimilarObjectNameExist(json_dependency_object.ObjectName, ObjectList))
				{
					throw new ArgumentException("AddDependencies: The '" + json_dependency_object.ObjectName + "' property does not exist in this JSON OBJECT");
				}
				
				//Check that all dependency property objects exist if there are more than 1 in the dependency list
				foreach(JsonSchemaObject json_dependency_property in json_dependency_object.ObjectList)
				{
					// The match uses BasicEquals, which ignores IsRequired. This matters because
					// the dependency constructor marks its copies as required while the object's
					// own properties may not be.
					if(!IsSimilarBasicSschemaExist(json_dependency_property, ObjectList))
					{
						throw new ArgumentException("AddDependencies: The '" + json_dependency_property.ObjectName + "' property does not exist in this JSON OBJECT");
					}
				}

				_dependencies_object.AddObject(json_dependency_object);
			}
		}
		
		/// <summary>
		/// Adds the pattern properties object.
		/// </summary>
		/// <param name="json_schema_object">JSON schema pattern property object to add.</param>
		/// <param name="property_pattern">Property pattern.</param>
		public void AddPatternProperty(JsonSchemaObject json_schema_object, string property_pattern)
		{
			if(ObjectType != JSON_TYPE.OBJECT)
			{
				throw new ArgumentException("AddPatternProperty: Pattern properties can only be added to a JSON OBJECT type");
			}

			// Pattern properties need extra properties to be allowed, either by the flag or by an
			// additional-properties schema. A schema passed to a constructor leaves the flag at
			// its default of true.
			if(!AdditionalPropertiesBool)
			{
				if(AdditionalPropertiesList == null || AdditionalPropertiesList.Count < 1)
				{
					throw new ArgumentException("AddPatternProperty: Pattern properties can only be added to a JSON OBJECT that has the additional properties set to true or a JSON schema.");
				}
			}

			if(string.IsNullOrEmpty(property_pattern))
			{
				throw new ArgumentException("AddPatternProperty: The pattern property cannot be null/empty");
			}
			else
			{
				//Add the start and end modifier - ^ = start of string and $ = end of string
				if(!property_pattern[0].Equals('^'))
				{
					property_pattern = '^' + property_pattern;
				}
				
				if(!property_pattern[property_pattern.Length-1].Equals('$'))
				{
					property_pattern = property_pattern + "$";
				}				
			}

			if(_pattern_properties == null)
			{								
				_pattern_properties = new JsonSchemaObject(string.Empty, JSON_TYPE.INVALID, string.Empty, false);
				_pattern_properties._object_list = new List<JsonSchemaObject>();
            }

            JsonSchemaObject pattern_value = CopyObject(json_schema_object);
            // The anchored pattern is kept in ObjectName. CopySchemaObject reads it back from
            // there to rebuild pattern properties.
            pattern_value._object_name = property_pattern;

            // Pattern-property schemas are never required. The flag is also cleared on nested
            // array items and constraint members, but not on properties of nested OBJECT schemas.
            SetRequiredToFalse(pattern_value);
            // The copy goes straight into the holder's list, bypassing AddObject. It gets no
            // parent, and adding the same pattern twice keeps both entries.
            _pattern_properties._object_list.Add(pattern_value);
		}

        /// <summary>
        /// Add a list of specific values to a JSON control, final instance object will take one of these values specified.
        /// </summary>
        /// <param name="object_enum">JSON schema enum object</param>
        /// <param name="default_index">The default index for the item value to use from the enum list - used when generating an instance of this schema.</param>
		public void AddEnumList(object object_enum, int default_index = -1)
		{
			if(object_enum == null)
			{
				return;
			}
			
			List<JsonInstanceObject> instance_list = null;
			JsonSchemaObject control_object = null;
			// The existing default is cleared before the list is checked. Calling AddEnumList
			// after SetDefaultValue drops that default, even when no default_index is given or
			// when the list is later rejected. A null list returns earlier and keeps it.
			_default_instance_object = null;

            //Cast object value list to appropriate type for control type
            switch (ObjectType)
			{
                case JSON_TYPE.BOOLEAN:
                    //List of boolean to list of object instances
                    if (object_enum.GetType().ToString().Equals("System.Collections.Generic.List`1[System.Nullable`1[System.Boolean]]"))
                    {
                        List<bool?> value_array = (List<bool?>)object_enum;

                        // An empty typed list leaves instance_list null. The call then ends in the
                        // "Invalid enum list type" exception below, so an empty enum is never
                        // stored.
                        if (value_array.Count > 0)
                        {
                            instance_list = new List<JsonInstanceObject>();
                        }

                        foreach (bool? value in value_array)
                        {
                            instance_list.Add(new JsonInstanceObject(this, value));
                        }
                    }
                    break;
				case JSON_TYPE.INTEGER:
					//List of integers to list of object instances
					if(object_enum.GetType().ToString().Equals("System.Collections.Generic.List`1[System.Nullable`1[System.Int64]]") ||
						object_enum.GetType().ToString().Equals("System.Collections.Generic.List`1[System.Nullable`1[System.Int32]]"))
					{
						// A List<int?> is widened into a new List<long?>, for example [1, 2]
						// becomes [1L, 2L]. A List<long?> is used as given.
						List<long?> value_array = object_enum is List<int?> ? ((List<int?>)object_enum).ConvertAll(x => (long?)x) : (List<long?>)object_enum;

						if(value_array.Count > 0)
						{
							instance_list = new List<JsonInstanceObject>();
						}
						
						foreach(long? value in value_array)
						{
							instance_list.Add(new JsonInstanceObject(this, value));
						}
					}
					break;
				case JSON_TYPE.NUMBER:
					//List of doubles to list of object instances
					if(object_enum.GetType().ToString().Equals("System.Collections.Generic.List`1[System.Nullable`1[System.Double]]"))
					{
						List<double?> value_array = (List<double?>)object_enum;

						if(value_array.Count > 0)
						{
							instance_list = new List<JsonInstanceObject>();
						}
						
						foreach(double? value in value_array)
						{
							instance_list.Add(new JsonInstanceObject(this, value));
						}	
					}
					break;
				case JSON_TYPE.STRING:
					//List of strings to list of object instances
					if(object_enum.GetType().ToString().Equals("System.Collections.Generic.List`1[System.String]"))
					{
						List<string> value_array = (List<string>)object_enum;

						if(value_array.Count > 0)
						{
							instance_list = new List<JsonInstanceObject>();
						}

						foreach(string value in value_array)
						{
							instance_list.Add(new JsonInstanceObject(this, value));
						}
					}
					break;
			}
			
			// The ready-made instance-list form is the only form accepted for ARRAY, OBJECT and
			// NULL schemas, and the only fallback when a typed list did not match. The list is
			// used as given, not copied.
			if(instance_list == null && object_enum.GetType().ToString().Equals("System.Collections.Generic.List`1[JsonEngine.JsonInstanceObject]"))
			{
				//List of instance objects - there should only be one member per list item
				instance_list = (List<JsonInstanceObject>)object_enum;

                foreach (JsonInstanceObject item in instance_list)
                {
                    // BasicEquals also compares names, so each item's schema must carry this
                    // schema's name, title, ID and description, not just its type and limits.
                    if(!BasicEquals(item.MySchemaObject))
                    {
                        throw new ArgumentException("AddEnumList: Invalid item in enum list");
                    }
                }
			}
			else if(instance_list == null)
			{
				throw new ArgumentException("AddEnumList: Invalid enum list type");
			}

			if(instance_list != null)
			{
                //Create schema object control and enum instance object
                control_object = new JsonSchemaObject("enum", null, null, true, false, string.Empty);

                // AddObject copies this schema and strips the name from the copy. Any enum or
                // default already attached to this object travels into that copy.
                control_object.AddObject(this);
				
				_enum_instance_object = new JsonInstanceObject(control_object, instance_list);

                //Default value index check
                if (default_index == -1 || default_index > instance_list.Count - 1)
                {
                    return;
                }

                // The default is taken from the same list that was handed to the enum object.
                _default_instance_object = instance_list[default_index];
				JsonInstanceObject.SetObjectName(null, _default_instance_object);
			}
		}

        /// <summary>
        /// Sets the default value for this JSON schema object. This value should also be inside the enum/list if one exists.
        /// </summary>
        /// <param name="default_value">The default value to set.</param>
		public void SetDefaultValue(object default_value = null)
		{
			// A null value is ignored unless the schema is of NULL type. Schemas with no JSON type
			// match no case below and are left unchanged.
			if(default_value == null && ObjectType != JSON_TYPE.NULL)
			{
				return;
			}
			
			JsonSchemaObject validation_object = null;
			JsonInstanceObject instance_object = null;
			string instance_string = null;

            //Supplied type checking
            try
			{
				switch(ObjectType)
				{
					// ARRAY and OBJECT defaults must be a JsonInstanceObject of exactly that type;
					// a subclass is rejected by the exact type check.
					case JSON_TYPE.ARRAY:
                        //Must pass in a JSON instance object for ARRAY type
                        if (default_value.GetType() != typeof(JsonInstanceObject))
                        {
                            throw new ArgumentException("SetDefaultValue: Invalid default value type for the JSON " + ObjectType + " type. Expected JsonInstanceObject type.");
                        }

                        JsonInstanceEngine array_instance_engine = new JsonInstanceEngine(-1);
                        instance_object = (JsonInstanceObject)default_value;

                        //Serialize and validate
                        instance_string = array_instance_engine.Serialize(instance_object);
                        // The default is checked by serializing it and deserializing the text
                        // against this schema; a null result means the instance does not fit.
                        if (array_instance_engine.Deserialize(this, instance_string) == null)
                        {
                            throw new ArgumentException("SetDefaultValue: The JsonInstanceObject is invalid for the " + ObjectType + " type");
                        }

                        // The caller's instance itself, not a copy, is renamed and stored as the
                        // default.
                        JsonInstanceObject.SetObjectName(string.Empty, instance_object);
                        _default_instance_object = instance_object;
						
						break;
					case JSON_TYPE.BOOLEAN:
                        //Either JSON instance object or bool type check
                        if (default_value.GetType() == typeof(JsonInstanceObject))
                        {
                            _default_instance_object = (JsonInstanceObject)default_value;
                        }
                        else if (!default_value.GetType().ToString().Equals("System.Boolean"))
                        {
                            throw new ArgumentException("SetDefaultValue: The default value parameter is invalid for the " + ObjectType + " type");
                        }
                        else
                        {
                            // Primitive defaults get a nameless copy of this schema as their
                            // schema, taken with whatever enum and default this object holds at
                            // that moment.
                            validation_object = CopyObject(this);
                            ReplaceObjectName(string.Empty, validation_object);
                            _default_instance_object = new JsonInstanceObject(validation_object, (bool?)Convert.ToBoolean(default_value));
                        }
						
						break;
					case JSON_TYPE.INTEGER:
                        //Either JSON instance object or long/int type check
                        if (default_value.GetType() == typeof(JsonInstanceObject))
                        {
                            _default_instance_object = (JsonInstanceObject)default_value;
                        }
                        else if (!default_value.GetType().ToString().Equals("System.Int64") && !default_value.GetType().ToString().Equals("System.Int32"))
                        {
                            throw new ArgumentException("SetDefaultValue: The default value parameter is invalid for the " + ObjectType + " type");
                        }
                        else
                        {
                            validation_object = CopyObject(this);
                            ReplaceObjectName(string.Empty, validation_object);
                            _default_instance_object = new JsonInstanceObject(validation_object, (long?)Convert.ToInt64(default_value));
                        }
						
						break;
                    case JSON_TYPE.NUMBER:
                        //Either JSON instance object or int/long/double type check
                        if (default_value.GetType() == typeof(JsonInstanceObject))
                        {
                            _default_instance_object = (JsonInstanceObject)default_value;
                        }
                        else if(!default_value.GetType().ToString().Equals("System.Int32") && !default_value.GetType().ToString().Equals("System.Int64") && !default_value.GetType().ToString().Equals("System.Double"))
						{
							throw new ArgumentException("SetDefaultValue: The default value parameter is invalid for the " + ObjectType + " type");
						}
						else
						{
                            validation_object = CopyObject(this);
                            ReplaceObjectName(string.Empty, validation_object);
                            _default_instance_object = new JsonInstanceObject(validation_object, (double?)Convert.ToDouble(default_value));
						}
						
						break;
                    // A NULL schema ignores the value passed; its default is always the null
                    // instance.
                    case JSON_TYPE.NULL:
                        //Just use the json schema object itself
                        validation_object = CopyObject(this);
                        ReplaceObjectName(string.Empty, validation_object);
                        _default_instance_object = new JsonInstanceObject(validation_object);
						
						break;
					case JSON_TYPE.OBJECT:
                        //Must pass in a JSON instance object for OBJECT type
                        if (default_value.GetType() != typeof(JsonInstanceObject))
                        {
                            throw new ArgumentException("SetDefaultValue: Invalid default value type for the JSON " + ObjectType + " type. Expected JsonInstanceObject type.");
                        }

                        JsonInstanceEngine object_instance_engine = new JsonInstanceEngine(-1);
                        instance_object = (JsonInstanceObject)default_value;

                        //Serialize and validate
                        instance_string = object_instance_engine.Serialize(instance_object);
                        if (object_instance_engine.Deserialize(this, instance_string) == null)
                        {
                            throw new ArgumentException("SetDefaultValue: The JsonInstanceObject is invalid for the " + ObjectType + " type");
                        }

                        JsonInstanceObject.SetObjectName(string.Empty, instance_object);
                        _default_instance_object = instance_object;
						break;
					case JSON_TYPE.STRING:
                        //Either JSON instance object or string type check
                        if (default_value.GetType() == typeof(JsonInstanceObject))
                        {
                            _default_instance_object = (JsonInstanceObject)default_value;
                        }
                        else if (!default_value.GetType().ToString().Equals("System.String"))
                        {
                            throw new ArgumentException("SetDefaultValue: The default value parameter is invalid for the " + ObjectType + " type");
                        }
                        else
                        {
                            validation_object = CopyObject(this);
                            ReplaceObjectName(string.Empty, validation_object);
                            _default_instance_object = new JsonInstanceObject(validation_object, Convert.ToString(default_value));
                        }

						break;
				}
			}
			catch(ArgumentException)
			{
				// ArgumentExceptions, including those thrown above, reach the caller unchanged.
				// Any other exception is wrapped into an ArgumentException that carries the full
				// exception text.
				throw;
			}
			catch (Exception exception)
			{
                throw new ArgumentException("SetDefaultValue: Unable to set the default value for the JSON " + ObjectType +" type  \nExcetion String: " + exception.ToString());
			}
		}

        /// <summary>
        /// Check whether this JSON object is equal to another JSON object.
        /// </summary>
        /// <returns>A boolean value that is true if the objects calling it are equal.</returns>
        /// <param name="other_object">The JSON object to be compared.</param>
		public bool Equals(JsonSchemaObject other_object)
		{
			//Schema equality
            bool return_value = BasicEquals(other_object);
			if(other_object == null)
			{
				return false;
			}
			
			//Default instance check
			if((DefaultInstanceObject != null && other_object.DefaultInstanceObject == null) || (DefaultInstanceObject == null && other_object.DefaultInstanceObject != null))
			{
				return false;
			}
			else if(DefaultInstanceObject!=null && other_object.DefaultInstanceObject!=null)
			{
				return_value = return_value && DefaultInstanceObject.Equals(other_object.DefaultInstanceObject);
			}
			
			//Enum instance check
			if((EnumInstanceObject != null && other_object.EnumInstanceObject == null) || (EnumInstanceObject == null && other_object.EnumInstanceObject != null))
			{
				return false;
			}
			else if(EnumInstanceObject!=null && other_object.EnumInstanceObject!=null)
			{
				return_value = return_value && EnumInstanceObject.Equals(other_object.EnumInstanceObject);
			}

			//Definition equality
            if (Definitions != null && other_object.Definitions == null || Definitions == null && other_object.Definitions != null)
            {
                return false;
            }
            else if (Definitions != null && other_object.Definitions != null)
            {
                return_value = return_value && IsObjectListBasicEqual(Definitions.ObjectList, other_object.Definitions.ObjectList);
            }
			
			//Is required equality
			return_value = return_value && IsRequired.Equals(other_object.IsRequired);

			return return_value;
		}

        /// <summary>
        /// Check whether this JSON object is equal to another JSON object as far as the schema classification objects are concerned.
        /// </summary>
        /// <returns>A boolean value that is true if the JSON class objects calling it are equal.</returns>
        /// <param name="other_object">The JSON object to be compared.</param>
        public bool BasicEquals(JsonSchemaObject other_object)
		{
			if(other_object == null)
			{
				return false;
			}
			
			// The same reference is equal without any field comparison.
			if(this == other_object)
			{
				return true;
			}
						
			//Same type
			if(other_object.ObjectType != ObjectType)
			{
				return false;
			}
			
			//Same name
			if(!string.IsNullOrEmpty(ObjectName) && string.IsNullOrEmpty(other_object.ObjectName))
			{
				return false;
			}
			if(string.IsNullOrEmpty(ObjectName) && !string.IsNullOrEmpty(other_object.ObjectName))
			{
				return false;
			}
			if(!string.IsNullOrEmpty(ObjectName) && !string.IsNullOrEmpty(other_object.ObjectName) && !ObjectName.Equals(other_object.ObjectName))
			{
				return false;
			}

			//Json schema name
			if(!string.IsNullOrEmpty(ObjectName) && string.IsNullOrEmpty(other_object.ObjectName))
			{
				return false;
			}
			if(string.IsNullOrEmpty(ObjectName) && !string.IsNullOrEmpty(other_object.ObjectName))
			{
				return false;
			}
			if(!string.IsNullOrEmpty(ObjectName) && !string.IsNullOrEmpty(other_object.ObjectName) && !ObjectName.Equals(other_object.ObjectName))
			{
				return false;
			}
			
			//Title equality
			if(!string.IsNullOrEmpty(Title) && string.IsNullOrEmpty(other_object.Title))
			{
				return false;
			}
			if(string.IsNullOrEmpty(Title) && !string.IsNullOrEmpty(other_object.Title))
			{
				return false;
			}
			if(!string.IsNullOrEmpty(Title) && !string.IsNullOrEmpty(other_object.Title) && !Title.Equals(other_object.Title))
			{
				return false;
			}

			//ID equality
			if(!string.IsNullOrEmpty(ObjectID) && string.IsNullOrEmpty(other_object.ObjectID))
			{
				return false;
			}
			if(string.IsNullOrEmpty(ObjectID) && !string.IsNullOrEmpty(other_object.ObjectID))
			{
				return false;
			}
			if(!string.IsNullOrEmpty(ObjectID) && !string.IsNullOrEmpty(other_object.ObjectID) && !ObjectID.Equals(other_object.ObjectID))
			{
				return false;
			}
			
			//Description equality
			if(!string.IsNullOrEmpty(Description) && string.IsNullOrEmpty(other_object.Description))
			{
				return false;
			}
			if(string.IsNullOrEmpty(Description) && !string.IsNullOrEmpty(other_object.Description))
			{
				return false;
			}
			if(!string.IsNullOrEmpty(Description) && !string.IsNullOrEmpty(other_object.Description) && !Description.Equals(other_object.Description))
			{
				return false;
			}
			
			//Check the nullable objects
			bool return_value = false;
			
			//Property type specific equality
			switch(ObjectType)
			{
				case JSON_TYPE.NUMBER:
					//Minimum, maximum and multiple of value check
					return_value = MinimumValue.Equals(other_object.MinimumValue) && MaximumValue.Equals(other_object.MaximumValue) && MultipleOfValue.Equals(other_object.MultipleOfValue) && ExclusiveMinimum.Equals(other_object.ExclusiveMinimum) && ExclusiveMaximum.Equals(other_object.ExclusiveMaximum);
					break;
                case JSON_TYPE.INTEGER:
					//Minimum, maximum and multiple of value check
					return_value = MinimumValue.Equals(other_object.MinimumValue) && MaximumValue.Equals(other_object.MaximumValue) && MultipleOfValue.Equals(other_object.MultipleOfValue) && ExclusiveMinimum.Equals(other_object.ExclusiveMinimum) && ExclusiveMaximum.Equals(other_object.ExclusiveMaximum);
					break;
				case JSON_TYPE.STRING:
					//Maximum length, minimum length and pattern check
					return_value = MaximumLength.Equals(other_object.MaximumLength) && MinimumLength.Equals(other_object.MinimumLength);

					//Pattern check
					if(string.IsNullOrEmpty(Pattern) && !string.IsNullOrEmpty(other_object.Pattern))
					{
						return_value = false;
					}
					else if(!string.IsNullOrEmpty(Pattern) && string.IsNullOrEmpty(other_object.Pattern))
					{
						return_value = false;
					}
					else if(!string.IsNullOrEmpty(Pattern) && !string.IsNullOrEmpty(other_object.Pattern))
					{
						return_value = return_value && Pattern.Equals(other_object.Pattern);
					}
					
					break;
				case JSON_TYPE.BOOLEAN:
					//No additional required parameters
					return_value = true;
					break;
				case JSON_TYPE.ARRAY:
					//Maximum items, minimum items, unique items and additional items check
					return_value = MaximumItems.Equals(other_object.MaximumItems) && MinimumItems.Equals(other_object.MinimumItems) && UniqueItems.Equals(other_object.UniqueItems) && AdditionalItemsBool.Equals(other_object.AdditionalItemsBool);
					
					// Additional items are compared before the item list. Both comparisons go by
					// position, so the same items in a different order are not equal.
					return_value =  return_value && IsObjectListBasicEqual(AdditionalItemsList, other_object.AdditionalItemsList);
					
					if(return_value)
					{
						return_value = return_value && IsObjectListBasicEqual(ObjectList, other_object.ObjectList);
					}
					break;
				case JSON_TYPE.NULL:
					//No additional required parameters
					return_value = true;
					break;
				// Object properties are compared with full Equals, so a differing IsRequired on
				// any property makes the objects unequal. Array items, below, are compared with
				// BasicEquals, which ignores it.
				case JSON_TYPE.OBJECT:
					//Version type, maximum properties, minimum properties and additional properties check
					return_value = Version.Equals(other_object.Version) && AdditionalPropertiesBool.Equals(other_object.AdditionalPropertiesBool) && MaximumProperties.Equals(other_object.MaximumProperties) && MinimumProperties.Equals(other_object.MinimumProperties);
					
					if(return_value)
					{						
						if(!IsPatternPropertiesEqual(PatternProperties, other_object.PatternProperties))
						{
							return_value = false;
						}
						else if(!IsDependenciesEqual(DependenciesObject, other_object.DependenciesObject))
						{
							return_value = false;
						}
						else if(!IsObjectListBasicEqual(AdditionalPropertiesList, other_object.AdditionalPropertiesList))
						{
							return_value = false;
						}
						else if(!IsObjectListEqual(ObjectList, other_object.ObjectList))
						{
						return_value = false;
						}
					}
					break;
				default:
					// Objects with no JSON type compare only by constraint or by reference. A
					// plain holder with neither returns false here, so two distinct holders are
					// never BasicEquals; only the same reference matches, through the earlier
					// shortcut.
					if(ObjectConstraint != JSON_CONSTRAINT_TYPE.INVALID)
					{
						//Check object list
						return_value = ObjectConstraint == other_object.ObjectConstraint && IsObjectListBasicEqual(ObjectList, other_object.ObjectList);
					}
					else if(SchemaReferenceType != JSON_POINTER_TYPE.INVALID)
					{
						//Check type, uri and name
						return_value = SchemaReferenceUri.Equals(other_object.SchemaReferenceUri) && SchemaReferenceType == other_object.SchemaReferenceType;
					}
					break;
			}

			return return_value;
		}


		//JSON Object list type equality
		bool IsObjectListBasicEqual(List<JsonSchemaObject> object_list_a, List<JsonSchemaObject> object_list_b)
		{
			//Both null
			if(object_list_a == null && object_list_b == null)
			{
				return true;
			}
			
			//First is null and second is not
			if(object_list_a != null && object_list_b == null)
			{
				return false;
			}
			
			//First is not null and second is null
			if(object_list_a == null && object_list_b != null)
			{
				return false;
			}
			
			//Both are not null
			if(object_list_a != null && object_list_b != null)
			{
				//Check count
				if(object_list_a.Count != object_list_b.Count)
				{
					return false;
				}
				
				// Lists are compared position by position.
				for(int i=0; i< object_list_a.Count; i++)
				{
					if(!object_list_a[i].BasicEquals(object_list_b[i]))
					{
						return false;
					}
				}
			}
			
			//All checks has passed
			return true;
		}

		//JSON Object list type equality
		bool IsObjectListEqual(List<JsonSchemaObject> object_list_a, List<JsonSchemaObject> object_list_b)
		{
			//Both null
			if(object_list_a == null && object_list_b == null)
			{
				return true;
			}
			
			//First is null and second is not
			if(object_list_a != null && object_list_b == null)
			{
				return false;
			}
			
			//First is not null and second is null
			if(object_list_a == null && object_list_b != null)
			{
				return false;
			}
			
			//Both are not null
			if(object_list_a != null && object_list_b != null)
			{
				//Check count
				if(object_list_a.Count != object_list_b.Count)
				{
					return false;
				}
				
				// Same positional rule as IsObjectListBasicEqual, but with full Equals, so
				// IsRequired, defaults, enums and definitions of each entry are compared as well.
				for(int i=0; i< object_list_a.Count; i++)
				{
					if(!object_list_a[i].Equals(object_list_b[i]))
					{
						return false;
					}
				}
			}
			
			//All checks has passed
			return true;
		}


		//JSON Object list type equality
		bool IsPropertiesEqual(JsonSchemaObject properties_a, JsonSchemaObject properties_b)
		{
			//Both null
			if(properties_a == null && properties_b == null)
			{
				return true;
			}
			
			//First is null and second is not
			if((properties_a != null && properties_b == null) || (properties_a == null && properties_b != null))
			{
				return false;
			}

            // Holders are compared only by their child lists, with full equality. Two null holders
            // are equal; a null and a non-null holder are not.
            if (!IsObjectListEqual(properties_a.ObjectList, properties_b.ObjectList))
            {
                return false;
            }

			//All checks has passed
			return true;
		}
		
		//JSON dependencies list type equality
		bool IsDependenciesEqual(JsonSchemaObject dependency_object_a, JsonSchemaObject dependency_object_b)
		{
			//Both null
			if(dependency_object_a == null && dependency_object_b == null)
			{
				return true;
			}
			
			//First is null and second is not
			if((dependency_object_a != null && dependency_object_b == null) || (dependency_object_a == null && dependency_object_b != null))
			{
				return false;
			}
			
			//Both are not null-- check object list
            if ((dependency_object_a.ObjectList == null && dependency_object_b.ObjectList != null) || (dependency_object_a.ObjectList != null && dependency_object_b.ObjectList == null))
            {
                return false;
            }

            if (dependency_object_a.ObjectList.Count != dependency_object_b.ObjectList.Count)
            {
                return false;
            }

            //Check dependency type
            if (dependency_object_a.DependenciesType != dependency_object_b.DependenciesType)
            {
                return false;
            }

            List<JsonSchemaObject> list_a = dependency_object_a.ObjectList;
            List<JsonSchemaObject> list_b = dependency_object_b.ObjectList;
			
			for(int i=0; i<list_a.Count; i++)
			{
                //Check names
                if (!list_a[i].ObjectName.Equals(list_b[i].ObjectName))
				{
					return false;
				}

                //Check internal list
                if ((list_a[i].ObjectList == null && list_b[i].ObjectList != null) || (list_a[i].ObjectList != null && list_b[i].ObjectList == null))
                {
                    return false;
                }

                // Each entry's inner list is compared with full Equals, by position. The order in
                // which the dependency targets were listed therefore matters.
                if(!IsObjectListEqual(list_a[i].ObjectList, list_b[i].ObjectList))
				{
					return false;
				}
			}
			
			//All checks has passed
			return true;
		}


		//Pattern properties equality
		bool IsPatternPropertiesEqual(JsonSchemaObject pattern_property_a, JsonSchemaObject pattern_property_b)
		{
			//Both null
			if(pattern_property_a == null && pattern_property_b == null)
			{
				return true;
			}
			
			//First is null and second is not
			if((pattern_property_a != null && pattern_property_b == null) || (pattern_property_a == null && pattern_property_b != null))
			{
				return false;
			}
			
			//Check object list equality
			return IsObjectListEqual(pattern_property_a.ObjectList, pattern_property_b.ObjectList);
		}

        /// <summary>
        /// Sets the instance object of this JSON schema.
        /// </summary>
        /// <param name="instance_object">Instance object.</param>
		public void SetMyInstanceObject(JsonInstanceObject instance_object)
		{
			if(instance_object == null)
			{
				return;
			}
			
			// A copy is stored, so later changes to the caller's instance do not reach this
			// schema. A null argument keeps the previous instance.
			_my_instance_object = JsonInstanceObject.CopyObject(instance_object);
		}

        /// <summary>
        /// Sets the required property value of recursively.
        /// </summary>
        /// <param name="json_schema_object">JSON schema object to be set.</param>
		void SetRequiredToFalse(JsonSchemaObject json_schema_object)
		{
			if(json_schema_object == null)
			{
				return;
			}
			
			json_schema_object._is_required = false;
			
			// Recursion stops at OBJECT schemas, so their properties keep their own required
			// flags. Arrays, constraints and holders are walked fully.
			if(json_schema_object.ObjectList == null || json_schema_object.ObjectList.Count < 1 || json_schema_object.ObjectType == JSON_TYPE.OBJECT) //No recursion for JSON objects
			{
				return;
			}
			
			for(int i=0; i<json_schema_object.ObjectList.Count; i++)
			{
				SetRequiredToFalse(json_schema_object.ObjectList[i]);
			}
		}


        /// <summary>
        /// Gets the JSON schema classification object by ID.
        /// </summary>
        /// <returns>JSON schema classification object corresponding to the supplied ID/<c>null</c>.</returns>
        /// <param name="json_schema_id">JSON schema identifier.</param>
        /// <param name="json_schema_object">JSON schema object.</param>
		public static JsonSchemaObject FindSchemaObjectByID(string json_schema_id, JsonSchemaObject json_schema_object)
		{
			if(json_schema_object == null || string.IsNullOrEmpty(json_schema_id))
			{
				return null;
			}
			
			// Only descendants are searched; the given object's own ID is not checked.
			return FindSchemaObjectByID(json_schema_id, json_schema_object.ObjectList);
		}

        /// <summary>
        /// Gets the JSON schema classification object by ID.
        /// </summary>
        /// <returns>JSON schema classification object corresponding to the supplied ID/<c>null</c>.</returns>
        /// <param name="json_schema_id">JSON schema identifier.</param>
        /// <param name="json_schema_object_list">JSON schema object list.</param>
		public static JsonSchemaObject FindSchemaObjectByID(string json_schema_id, List<JsonSchemaObject> json_schema_object_list)
		{
			if(json_schema_object_list == null || json_schema_object_list.Count < 1 || string.IsNullOrEmpty(json_schema_id))
			{
				return null;
			}
			
			JsonSchemaObject json_object = null;
			
			// The search is depth-first in list order and returns the first match. Definitions,
			// pattern properties, dependencies and additional items or properties are not
			// searched.
			foreach(JsonSchemaObject json_schema_object in json_schema_object_list)
			{
				if(!string.IsNullOrEmpty(json_schema_object.ObjectID) && json_schema_object.ObjectID.Equals(json_schema_id))
				{
					return json_schema_object;
				}
				
				json_object= FindSchemaObjectByID(json_schema_id, json_schema_object.ObjectList);
				if(json_object != null)
				{
					return json_object;
				}
			}
			
			return null;
		}
		
        /// <summary>
        /// Gets the JSON schema classification object by name.
        /// </summary>
        /// <returns>JSON schema classification object corresponding to the supplied name/<c>null</c>.</returns>
        /// <param name="json_schema_name">JSON schema name.</param>
        /// <param name="json_schema_object">JSON schema object.</param>
		public static JsonSchemaObject FindSchemaObjectByName(string json_schema_name, JsonSchemaObject json_schema_object)
		{
			if(json_schema_object == null || string.IsNullOrEmpty(json_schema_name))
			{
				return null;
			}
			
			return FindSchemaObjectByName(json_schema_name, json_schema_object.ObjectList);
		}

        /// <summary>
        /// Gets the JSON schema classification object by name.
        /// </summary>
        /// <returns>JSON schema classification object corresponding to the supplied name/<c>null</c>.</returns>
        /// <param name="json_schema_name">JSON schema name.</param>
        /// <param name="json_schema_object_list">JSON schema object list.</param>
		public static JsonSchemaObject FindSchemaObjectByName(string json_schema_name, List<JsonSchemaObject> json_schema_object_list)
		{
			if(json_schema_object_list == null || json_schema_object_list.Count < 1 || string.IsNullOrEmpty(json_schema_name))
			{
				return null;
			}
			
			JsonSchemaObject search_object = null;
			
			foreach(JsonSchemaObject json_schema_object in json_schema_object_list)
			{
				// Names are compared exactly. Array items and constraint members are nameless, so
				// they can never be found by name, only their named descendants.
				if(!string.IsNullOrEmpty(json_schema_object.ObjectName) && json_schema_object.ObjectName.Equals(json_schema_name))
				{
					return json_schema_object;
				}
				
				search_object= FindSchemaObjectByName(json_schema_name, json_schema_object.ObjectList);
				if(search_object != null)
				{
					return search_object;
				}
			}
			
			return null;
		}

        //JSON schema object convenience : USE WITH CARE - Only use if you know what is being done
        public static void ReplaceObjectName(string new_name, JsonSchemaObject json_schema_object)
		{
			if(json_schema_object == null)
			{
				return;
			}

			// The name is set without any check. Callers use this to clear names on copies that
			// must be stored nameless.
			json_schema_object._object_name = new_name;
		}
		
		public static void ReplaceObjectIsRequired(bool is_required, JsonSchemaObject json_schema_object)
		{
			json_schema_object._is_required = is_required;
        }

        /// <summary>
        /// Copies a JSON schema classification object.
        /// </summary>
        /// <returns>Copy of the JSON schema classification object.</returns>
        /// <param name="json_schema_object">JSON schema object to copy.</param>
		public static JsonSchemaObject CopyObject(JsonSchemaObject json_schema_object)
		{
			if(json_schema_object == null)
			{
				return json_schema_object;
			}
			
			//Check the type of the object to covert to the right class
			JsonSchemaObject copied_object = null;
			
			//Specific Schema types - leaf nodes
			if(json_schema_object.ObjectType == JSON_TYPE.INTEGER)
			{
				copied_object = CopySchemaInteger(json_schema_object);
			}
			else if (json_schema_object.ObjectType == JSON_TYPE.NUMBER)
			{
				copied_object = CopySchemaDouble(json_schema_object);
			}
			else if (json_schema_object.ObjectType == JSON_TYPE.STRING)
			{
				copied_object = CopySchemaString(json_schema_object);
			}
			else if (json_schema_object.ObjectType == JSON_TYPE.BOOLEAN)
			{
				copied_object = CopySchemaBoolean(json_schema_object);
			}
			else if (json_schema_object.ObjectType == JSON_TYPE.NULL)
			{
				copied_object = CopySchemaNull(json_schema_object);
			}

            //Non-Leaf schema objects - have children
            else if(json_schema_object.ObjectType == JSON_TYPE.ARRAY)
			{
				copied_object = CopySchemaArray(json_schema_object);
			}
			else if (json_schema_object.ObjectType == JSON_TYPE.OBJECT)
			{
				copied_object = CopySchemaObject(json_schema_object);
			}
			
			//Constraints
			else if((json_schema_object.ObjectConstraint == JSON_CONSTRAINT_TYPE.ALLOF || json_schema_object.ObjectConstraint == JSON_CONSTRAINT_TYPE.ANYOF || 
				json_schema_object.ObjectConstraint == JSON_CONSTRAINT_TYPE.ONEOF || json_schema_object.ObjectConstraint == JSON_CONSTRAINT_TYPE.NOT) && json_schema_object.ObjectList!=null && json_schema_object.ObjectList.Count>0)
			{
				copied_object = CopySchemaConstraint(json_schema_object);
			}
			
			//SchemaReference
			else if(!string.IsNullOrEmpty(json_schema_object.SchemaReferenceUri))
			{
				copied_object = CopySchemaRef(json_schema_object);
			}
			
			//Object Dependency
			else if(json_schema_object.DependenciesType != JSON_DEPENDENCY_TYPE.INVALID)
			{
				copied_object = CopyDependency(json_schema_object);
			}

            //Basic copy
            else
            {
                copied_object = CopyBasic(json_schema_object);
            }
			
			//Set default and enum
			if(copied_object != null)
			{
				copied_object._default_instance_object = JsonInstanceObject.CopyObject(json_schema_object.DefaultInstanceObject);
				
				// An enum is copied only when it has items. The default is copied whenever the
				// source has one.
				if(json_schema_object.EnumInstanceObject != null && json_schema_object.EnumInstanceObject.ObjectList != null && json_schema_object.EnumInstanceObject.ObjectList.Count > 0)
				{
					copied_object._enum_instance_object = JsonInstanceObject.CopyObject(json_schema_object.EnumInstanceObject);
				}
			}
			
			// Definitions are rebuilt through AddDefinitions on the copy, so each definition is
			// copied again and duplicate names are dropped as in AddDefinition.
			if(json_schema_object.Definitions!=null && json_schema_object.Definitions.ObjectList!=null && json_schema_object.Definitions.ObjectList.Count > 0)
			{
				copied_object.AddDefinitions(json_schema_object.Definitions.ObjectList);
			}
			
			return copied_object;
		}

        /// <summary>
        /// Copys the schema String.
        /// </summary>
        /// <returns>Copy of the JSON schema string object.</returns>
        /// <param name="json_schema_object">JSON schema object to be copied.</param>
		static JsonSchemaObject CopySchemaString(JsonSchemaObject json_schema_object)
		{
			if(json_schema_object == null || json_schema_object.ObjectType != JSON_TYPE.STRING)
			{
				return null;
			}
			
			// Copying reruns the string constructor, so the length checks run again and the stored
			// pattern, already anchored, passes through unchanged.
			return new JsonSchemaObject(json_schema_object.ObjectName, json_schema_object.MinimumLength, json_schema_object.MaximumLength, json_schema_object.Pattern, json_schema_object.Description, json_schema_object.IsRequired) {Title = json_schema_object.Title, ObjectID = json_schema_object.ObjectID};
		}

        /// <summary>
        /// Copys the schema integer.
        /// </summary>
        /// <returns>Copy of the JSON schema integer object.</returns>
        /// <param name="json_schema_object">JSON schema object to be copied.</param>
		static JsonSchemaObject CopySchemaInteger(JsonSchemaObject json_schema_object)
		{
			if(json_schema_object == null || json_schema_object.ObjectType != JSON_TYPE.INTEGER)
			{
				return null;
			}
			
			// The exclusive flags, title and ID are not constructor parameters, so the initializer
			// carries them over. The constructor reruns the range and multiple-of checks on the
			// copied values.
			return new JsonSchemaObject(json_schema_object.ObjectName, json_schema_object.ObjectType, json_schema_object.MinimumValue, json_schema_object.MaximumValue, 
				json_schema_object.MultipleOfValue, json_schema_object.Description, json_schema_object.IsRequired){ExclusiveMaximum=json_schema_object.ExclusiveMaximum, ExclusiveMinimum=json_schema_object.ExclusiveMinimum, Title = json_schema_object.Title, ObjectID = json_schema_object.ObjectID};
		}

        /// <summary>
        /// Copys the schema double.
        /// </summary>
        /// <returns>The copy of the JSON schema double object.</returns>
        /// <param name="json_schema_object">JSON schema object to be copied.</param>
		static JsonSchemaObject CopySchemaDouble(JsonSchemaObject json_schema_object)
		{
			if(json_schema_object == null || json_schema_object.ObjectType != JSON_TYPE.NUMBER)
			{
				return null;
			}
			
			return new JsonSchemaObject(json_schema_object.ObjectName, json_schema_object.ObjectType, json_schema_object.MinimumValue, json_schema_object.MaximumValue, 
				json_schema_object.MultipleOfValue, json_schema_object.Description, json_schema_object.IsRequired){ExclusiveMaximum=json_schema_object.ExclusiveMaximum, ExclusiveMinimum=json_schema_object.ExclusiveMinimum, Title = json_schema_object.Title, ObjectID = json_schema_object.ObjectID};
		}

        /// <summary>
        /// Copys the schema boolean.
        /// </summary>
        /// <returns>The copy of the JSON schema boolean object.</returns>
        /// <param name="json_schema_object">JSON schema object to be copied.</param>
		static JsonSchemaObject CopySchemaBoolean(JsonSchemaObject json_schema_object)
		{
			if(json_schema_object == null || json_schema_object.ObjectType != JSON_TYPE.BOOLEAN)
			{
				return null;
			}
			
			return new JsonSchemaObject(json_schema_object.ObjectName, json_schema_object.ObjectType, json_schema_object.Description, json_schema_object.IsRequired) {Title = json_schema_object.Title, ObjectID = json_schema_object.ObjectID};
		}

        /// <summary>
        /// Copys the schema null.
        /// </summary>
        /// <returns>The copy of the JSON schema null object.</returns>
        /// <param name="json_schema_object">JSON schema object to be copied.</param>
		static JsonSchemaObject CopySchemaNull(JsonSchemaObject json_schema_object)
		{
			if(json_schema_object == null || json_schema_object.ObjectType != JSON_TYPE.NULL)
			{
				return null;
			}
			
			return new JsonSchemaObject(json_schema_object.ObjectName, json_schema_object.ObjectType, json_schema_object.Description, json_schema_object.IsRequired){Title = json_schema_object.Title, ObjectID = json_schema_object.ObjectID};
		}

        /// <summary>
        /// Copys the schema object.
        /// </summary>
        /// <returns>The copy of the JSON schema object.</returns>
        /// <param name="json_schema_object">JSON schema object to be copied.</param>
		static JsonSchemaObject CopySchemaObject(JsonSchemaObject json_schema_object)
		{
			if(json_schema_object == null || json_schema_object.ObjectType != JSON_TYPE.OBJECT)
			{
				return null;
			}
			

			JsonSchemaObject copied_object = null;

			if(json_schema_object.AdditionalPropertiesList != null && json_schema_object.AdditionalPropertiesList.Count > 0)
			{
				// Only the first additional-properties schema is passed on. The constructor copies
				// it again and clears its name.
				copied_object = new JsonSchemaObject(json_schema_object.ObjectName, json_schema_object.MinimumProperties, json_schema_object.MaximumProperties, json_schema_object.AdditionalPropertiesList[0], 
                    json_schema_object.Description, json_schema_object.IsRequired);
			}
			else
			{
				copied_object = new JsonSchemaObject(json_schema_object.ObjectName, json_schema_object.MinimumProperties, json_schema_object.MaximumProperties, json_schema_object.AdditionalPropertiesBool, 
                    json_schema_object.Description, json_schema_object.IsRequired);
			}

			copied_object.Title = json_schema_object.Title;
			copied_object.ObjectID = json_schema_object.ObjectID;
			// The version is set directly because the named-object constructors take no version. A
			// root schema copied here keeps its version, title and ID, but is rebuilt without the
			// root constructor's title check.
			copied_object._version = json_schema_object._version;

            if (json_schema_object != null && json_schema_object.ObjectList != null && json_schema_object.ObjectList.Count > 0)
            {
                foreach (JsonSchemaObject object_item in json_schema_object.ObjectList)
                {
                    // Each property is copied again by AddObject, which sets the new object as its
                    // parent and drops repeated names.
                    copied_object.AddObject(object_item);
                }
            }

            // Dependencies are rebuilt only after every property has been added to the copy.
            // AddDependencies throws unless the object already has two or more properties and each
            // dependency name matches one of them.
            if (json_schema_object.DependenciesObject != null && json_schema_object.DependenciesObject.ObjectList != null && json_schema_object.DependenciesObject.ObjectList.Count > 0)
            {
                copied_object.AddDependencies(json_schema_object.DependenciesObject.DependenciesType, json_schema_object.DependenciesObject.ObjectList);
            }

            // Pattern properties are added after the constructor has set the additional-properties
            // flag or schema, because AddPatternProperty depends on that setting. The stored names
            // are already anchored with ^ and $, so passing them back as patterns leaves them
            // unchanged.
            if (json_schema_object.PatternProperties != null && json_schema_object.PatternProperties.ObjectList != null && json_schema_object.PatternProperties.ObjectList.Count > 0)
            {
                foreach (JsonSchemaObject object_item in json_schema_object.PatternProperties.ObjectList)
                {
                    copied_object.AddPatternProperty(object_item, object_item.ObjectName);
                }
            }

			return copied_object;
		}

        /// <summary>
        /// Copys the schema array.
        /// </summary>
        /// <returns>The copy of the JSON schema array object.</returns>
        /// <param name="json_schema_object">JSON schema object to be copied.</param>
		static JsonSchemaObject CopySchemaArray(JsonSchemaObject json_schema_object)
		{
			if(json_schema_object == null || json_schema_object.ObjectType != JSON_TYPE.ARRAY)
			{
				return null;
			}
			
			JsonSchemaObject copied_object = null; 
			if(json_schema_object.AdditionalItemsList != null && json_schema_object.AdditionalItemsList.Count > 0)
			{
				copied_object = new JsonSchemaObject(json_schema_object.ObjectName, json_schema_object.MinimumItems, json_schema_object.MaximumItems,
					json_schema_object.UniqueItems, json_schema_object.AdditionalItemsList[0], json_schema_object.Description, json_schema_object.IsRequired);
			}
			else
			{
				copied_object = new JsonSchemaObject(json_schema_object.ObjectName, json_schema_object.MinimumItems, json_schema_object.MaximumItems,
					json_schema_object.UniqueItems, json_schema_object.AdditionalItemsBool, json_schema_object.Description, json_schema_object.IsRequired);
			}

			copied_object.Title = json_schema_object.Title;
			copied_object.ObjectID = json_schema_object.ObjectID;
					
			if(json_schema_object.ObjectList != null && json_schema_object.ObjectList.Count > 0)
			{
				foreach(JsonSchemaObject object_item in json_schema_object.ObjectList)
				{
					// Items arrive already nameless, and AddObject clears names again, so the
					// copy's items stay nameless.
					copied_object.AddObject(object_item);
				}
			}
			
			return copied_object;
		}

        /// <summary>
        /// Copys the schema constraint.
        /// </summary>
        /// <returns>The copy of the JSON schema constraint object.</returns>
        /// <param name="json_schema_object">JSON schema object to be copied.</param>
		static JsonSchemaObject CopySchemaConstraint(JsonSchemaObject json_schema_object)
		{
			if(json_schema_object == null || (json_schema_object.ObjectType == JSON_TYPE.INVALID && json_schema_object.ObjectConstraint == JSON_CONSTRAINT_TYPE.INVALID))
			{
				return null;
			}
			
			JsonSchemaObject copied_object = new JsonSchemaObject(json_schema_object.ObjectName, json_schema_object.ObjectConstraint, json_schema_object.Description, json_schema_object.IsRequired);	

			copied_object.Title = json_schema_object.Title;
			copied_object.ObjectID = json_schema_object.ObjectID;

			if(json_schema_object.ObjectList != null && json_schema_object.ObjectList.Count > 0)
			{
				foreach(JsonSchemaObject object_item in json_schema_object.ObjectList)
				{
					// AddObject on a constraint copy strips names again and skips entries equal to
					// one already added.
					copied_object.AddObject(object_item);
				}
			}
			
			return copied_object;
		}

        /// <summary>
        /// Copys the schema ref.
        /// </summary>
        /// <returns>The copy of the JSON schema ref object.</returns>
        /// <param name="json_schema_object">JSON schema object to be copied.</param>
		static JsonSchemaObject CopySchemaRef(JsonSchemaObject json_schema_object)
		{			
			if(json_schema_object == null || ((json_schema_object.ObjectType != JSON_TYPE.INVALID) && string.IsNullOrEmpty(json_schema_object.SchemaReferenceUri)))
			{
				return null;
			}
			
			// The reference constructor runs again on the stored URI. It already has its "#" or
			// "#/definitions/" prefix, so the URI is not prefixed twice and is validated again.
			return new JsonSchemaObject(json_schema_object.ObjectName, json_schema_object.SchemaReferenceType, json_schema_object.SchemaReferenceUri, json_schema_object.Description, json_schema_object.IsRequired) {Title = json_schema_object.Title, ObjectID = json_schema_object.ObjectID};
		}

        /// <summary>
        /// Copies the dependency.
        /// </summary>
        /// <returns>The copy of the JSON dependency object.</returns>
        /// <param name="json_schema_object">JSON schema object to be copied.</param>
		static JsonSchemaObject CopyDependency(JsonSchemaObject json_schema_object)
		{
			if(json_schema_object == null || ((json_schema_object.ObjectType == JSON_TYPE.INVALID) && json_schema_object.DependenciesType != JSON_DEPENDENCY_TYPE.INVALID))
			{
				return null;
			}

			throw new Exception("CopyDependency: Not Implemented yet");
		}

        /// <summary>
        /// Copys the basic.
        /// </summary>
        /// <returns>The copy of the basic JSON schema object.</returns>
        /// <param name="json_schema_object">JSON schema object to be copied.</param>
		static JsonSchemaObject CopyBasic(JsonSchemaObject json_schema_object)
		{
			if(json_schema_object == null)
			{
				return null;
			}
			
			// This is the fallback for objects with no JSON type, such as holders, dependency
			// entries and constraints with no members. Only name, type, description, required flag
			// and a deep copy of the list are carried. Title, ID, constraint type and reference
			// are not.
			return new JsonSchemaObject(json_schema_object.ObjectName, json_schema_object.ObjectType, json_schema_object.Description, json_schema_object.IsRequired)
			{_object_list = CopyList(json_schema_object.ObjectList)};
		}

        /// <summary>
        /// Copies the list.
        /// </summary>
        /// <returns>The copy of the JSON schema object list.</returns>
        /// <param name="json_schema_object_list">JSON schema object list to be copied.</param>
		static List<JsonSchemaObject> CopyList(List<JsonSchemaObject> json_schema_object_list)
		{
			//Copy list
			if (json_schema_object_list == null)
			{
				return null;
			}

			List<JsonSchemaObject> copy_list = new List<JsonSchemaObject>();
			foreach (JsonSchemaObject object_item in json_schema_object_list)
			{
				// CopyList copies entries directly, not through AddObject. The entries keep their
				// names, are not de-duplicated and get no parent.
				copy_list.Add(CopyObject(object_item));
			}

			return copy_list;
		}

        //Printing functions

        /// <summary>
        /// Prints the JSON object.
        /// </summary>
        /// <returns>The printed JSON object string.</returns>
        /// <param name="json_schema_object">JSON schema object to be prints.</param>
        public static string PrintObject(JsonSchemaObject json_schema_object)
		{
			if(json_schema_object == null)
			{
				return string.Empty;
			}
			
			StringBuilder print_string = new StringBuilder();
			
			//Print out the name and values of the object based on object type
			//Schema Types
			if(json_schema_object.ObjectType == JSON_TYPE.NUMBER)
			{
				print_string.Append(PrintNumberSchema(json_schema_object)).Append(Environment.NewLine);
			}
			else if (json_schema_object.ObjectType == JSON_TYPE.INTEGER)
			{
				print_string.Append(PrintIntegerSchema(json_schema_object)).Append(Environment.NewLine);
			}
			else if (json_schema_object.ObjectType == JSON_TYPE.STRING)
			{
				print_string.Append(PrintStringSchema(json_schema_object)).Append(Environment.NewLine);
			}
			else if (json_schema_object.ObjectType == JSON_TYPE.BOOLEAN)
			{
				print_string.Append(PrintBooleanSchema(json_schema_object)).Append(Environment.NewLine);
			}
			else if (json_schema_object.ObjectType == JSON_TYPE.ARRAY)
			{
				print_string.Append(PrintArraySchema(json_schema_object)).Append(Environment.NewLine);
			}
			else if (json_schema_object.ObjectType == JSON_TYPE.OBJECT)
			{
				print_string.Append(PrintObjectSchema(json_schema_object)).Append(Environment.NewLine);
			}
            //Ref type
            else if(!string.IsNullOrEmpty(json_schema_object.SchemaReferenceUri) && json_schema_object.SchemaReferenceType != JSON_POINTER_TYPE.INVALID)
			{
				print_string.Append(PrintRefTypeSchema(json_schema_object)).Append(Environment.NewLine);
			}
            //Constraint types
            else if ((json_schema_object.ObjectConstraint == JSON_CONSTRAINT_TYPE.ALLOF || json_schema_object.ObjectConstraint == JSON_CONSTRAINT_TYPE.ANYOF || 
				json_schema_object.ObjectConstraint == JSON_CONSTRAINT_TYPE.ONEOF || json_schema_object.ObjectConstraint == JSON_CONSTRAINT_TYPE.NOT) && json_schema_object.ObjectList!=null && json_schema_object.ObjectList.Count>0)
			{
				print_string.Append(PrintMultiTypeSchema(json_schema_object)).Append(Environment.NewLine);
			}
			else
			{
				print_string.Append(PrintBasic(json_schema_object)).Append(Environment.NewLine);
			}
			
			// The separator follows the object's own header and comes before its children, which
			// are printed recursively in list order.
			print_string.Append(".........................................................").Append(Environment.NewLine);
			
			//Print children if there is any
			if(json_schema_object.ObjectList!=null && json_schema_object.ObjectList.Count > 0)
			{
				foreach(JsonSchemaObject object_item in json_schema_object.ObjectList)
				{
					print_string.Append(PrintObject(object_item)).Append(Environment.NewLine);
				}
			}
			
			//Print default
			if(json_schema_object.DefaultInstanceObject != null)
			{
				print_string.Append(Environment.NewLine);
				print_string.Append("                    Default Value").Append(Environment.NewLine);
				print_string.Append("^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^").Append(Environment.NewLine);
				print_string.Append(JsonInstanceObject.PrintObject(json_schema_object.DefaultInstanceObject)).Append(Environment.NewLine);
				print_string.Append("^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^").Append(Environment.NewLine);
			}
			
			//Print enum
			if(json_schema_object.EnumInstanceObject != null)
			{
				print_string.Append(Environment.NewLine);
				print_string.Append("                    Enum Items").Append(Environment.NewLine);
				print_string.Append(Environment.NewLine);
				print_string.Append("xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx").Append(Environment.NewLine);
				print_string.Append(JsonInstanceObject.PrintObject(json_schema_object.EnumInstanceObject)).Append(Environment.NewLine);
				print_string.Append("xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx").Append(Environment.NewLine);
			}
			
			return print_string.ToString();
		}
		//***Begin internal functions
		static string PrintStringSchema(JsonSchemaObject json_schema_object)
		{
			StringBuilder string_schema = new StringBuilder();
			
			//Do appropariate appends
			string_schema.Append("Name: " + json_schema_object.ObjectName + "  ");
			string_schema.Append("Type: " + json_schema_object.ObjectType + "  ");
			string_schema.Append("Description: " + json_schema_object.Description + "  ");
			string_schema.Append("Is Required: " + json_schema_object.IsRequired + "  ");
			string_schema.Append("ID:  " + json_schema_object.ObjectID).Append(Environment.NewLine);
			string_schema.Append("Minimum Length: " + json_schema_object.MinimumLength + "  ");
			string_schema.Append("Maximum Length: " + json_schema_object.MaximumLength + "  ");
			string_schema.Append("Pattern: " + json_schema_object.Pattern + "  ");
			
			return string_schema.ToString();
		}
		
		static string PrintIntegerSchema(JsonSchemaObject json_schema_object)
		{
			StringBuilder string_schema = new StringBuilder();
			
			//Do appropariate appends
			string_schema.Append("Name: " + json_schema_object.ObjectName + "  ");
			string_schema.Append("Type: " + json_schema_object.ObjectType + "  ");
			string_schema.Append("Description: " + json_schema_object.Description + "  ");
			string_schema.Append("Is Required: " + json_schema_object.IsRequired + "  ");
			string_schema.Append("ID:  " + json_schema_object.ObjectID).Append(Environment.NewLine);
			string_schema.Append("MultipleOf: " + json_schema_object.MultipleOfValue + "  ");
			string_schema.Append("Minimum Value: " + json_schema_object.MinimumValue + "  ");
			string_schema.Append("Maximum Value: " + json_schema_object.MaximumValue + "  ");
			string_schema.Append("Exclusive Minimum: " + json_schema_object.ExclusiveMinimum + "  ");
			string_schema.Append("Exclusive Maximum:  " + json_schema_object.ExclusiveMaximum).Append(Environment.NewLine);
			
			return string_schema.ToString();
		}

		static string PrintNumberSchema(JsonSchemaObject json_schema_object)
		{
			StringBuilder string_schema = new StringBuilder();
			
			//Do appropariate appends
			string_schema.Append("Name: " + json_schema_object.ObjectName + "  ");
			string_schema.Append("Type: " + json_schema_object.ObjectType + "  ");
			string_schema.Append("Description: " + json_schema_object.Description + "  ");
			string_schema.Append("Is Required: " + json_schema_object.IsRequired + "  ");
			string_schema.Append("ID:  " + json_schema_object.ObjectID).Append(Environment.NewLine);
			string_schema.Append("Minimum Value: " + json_schema_object.MinimumValue + "  ");
			string_schema.Append("Maximum Value: " + json_schema_object.MaximumValue + "  ");
			string_schema.Append("Exclusive Minimum: " + json_schema_object.ExclusiveMinimum + "  ");
			string_schema.Append("Exclusive Maximum:  " + json_schema_object.ExclusiveMaximum).Append(Environment.NewLine);
			
			return string_schema.ToString();
		}

		static string PrintBooleanSchema(JsonSchemaObject json_schema_object)
		{
			StringBuilder string_schema = new StringBuilder();
			
			//Do appropariate appends
			string_schema.Append("Name: " + json_schema_object.ObjectName + "  ");
			string_schema.Append("Type: " + json_schema_object.ObjectType + "  ");
			string_schema.Append("Description: " + json_schema_object.Description + "  ");
			string_schema.Append("Is Required: " + json_schema_object.IsRequired + "  ");
			string_schema.Append("ID:  " + json_schema_object.ObjectID).Append(Environment.NewLine);
			
			return string_schema.ToString();
		}
		
		static string PrintArraySchema(JsonSchemaObject json_schema_object)
		{
			StringBuilder string_schema = new StringBuilder();
			
			string_schema.Append("Name: " + json_schema_object.ObjectName + "  ");
			string_schema.Append("Type: " + json_schema_object.ObjectType + "  ");
			string_schema.Append("Description: " + json_schema_object.Description + "  ");
			string_schema.Append("Is Required: " + json_schema_object.IsRequired + "  ");
			string_schema.Append("ID:  " + json_schema_object.ObjectID).Append(Environment.NewLine);
			string_schema.Append("Minimum Items: " + json_schema_object.MinimumItems + "  ");
			string_schema.Append("Maximum Items: " + json_schema_object.MaximumItems + "  ");
			string_schema.Append("Unique Items: " + json_schema_object.UniqueItems + "  ");
			
			// Additional-item schemas are printed inside the array's header, before the separator
			// that PrintObject adds after it.
			if(json_schema_object.AdditionalItemsList != null && json_schema_object.AdditionalItemsList.Count > 0)
			{
				string_schema.Append(Environment.NewLine).Append(Environment.NewLine);
				string_schema.Append("                    Additional Items   ").Append(Environment.NewLine);
				string_schema.Append("    ^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^\n");
				
				foreach(JsonSchemaObject object_item in json_schema_object.AdditionalItemsList)
				{
					string_schema.Append(PrintObject(object_item)).Append(Environment.NewLine);
				}
				
				string_schema.Append(Environment.NewLine).Append("    ^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^").Append(Environment.NewLine);
			}
			else
			{
				string_schema.Append("Additional Items:  " + json_schema_object.AdditionalItemsBool).Append(Environment.NewLine);
			}
			
			return string_schema.ToString();
		}
		
		static string PrintObjectSchema(JsonSchemaObject json_schema_object)
		{
			StringBuilder string_schema = new StringBuilder();
			
			string_schema.Append("Name: " + json_schema_object.ObjectName + "  ");
			string_schema.Append("Type: " + json_schema_object.ObjectType + "  ");
			string_schema.Append("Description: " + json_schema_object.Description + "  ");
			string_schema.Append("Is Required: " + json_schema_object.IsRequired + "  ");
			string_schema.Append("ID:  " + json_schema_object.ObjectID).Append(Environment.NewLine);
			string_schema.Append("Minimum Properties:" + json_schema_object.MinimumProperties).Append(Environment.NewLine);
			string_schema.Append("Maximum Properties:" + json_schema_object.MaximumProperties).Append(Environment.NewLine);
			
			if(json_schema_object.Version != JSON_VERSION.INVALID)
			{
				string_schema.Append("JSON Version: " + json_schema_object.Version).Append(Environment.NewLine);
			}
			
			// Additional-property schemas are printed inside the object's header, before its
			// properties.
			if(json_schema_object.AdditionalPropertiesList != null && json_schema_object.AdditionalPropertiesList.Count > 0)
			{
				string_schema.Append("               Additional Properties                   ").Append(Environment.NewLine);
				string_schema.Append("    ^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^").Append(Environment.NewLine);
				
				foreach(JsonSchemaObject object_item in json_schema_object.AdditionalPropertiesList)
				{
					string_schema.Append(PrintObject(object_item)).Append(Environment.NewLine);
				}
				
				string_schema.Append(Environment.NewLine).Append("    ^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^").Append(Environment.NewLine);
			}
			else
			{
				string_schema.Append("Additional Properties:  " + json_schema_object.AdditionalPropertiesBool).Append(Environment.NewLine);
			}
			
			if(json_schema_object.PatternProperties != null && json_schema_object.PatternProperties.ObjectList != null && json_schema_object.PatternProperties.ObjectList.Count > 0)
			{
				string_schema.Append("                 Pattern Properties                   ").Append(Environment.NewLine);
				string_schema.Append("    ^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^").Append(Environment.NewLine);
				
				foreach(JsonSchemaObject object_item in json_schema_object.PatternProperties.ObjectList)
				{
					string_schema.Append(PrintObject(object_item)).Append(Environment.NewLine);
				}
				
				string_schema.Append(Environment.NewLine).Append("    ^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^").Append(Environment.NewLine);
			}
			
			if(json_schema_object.DependenciesObject != null && json_schema_object.DependenciesObject.ObjectList != null && json_schema_object.DependenciesObject.ObjectList.Count > 0)
			{
				string_schema.Append(Environment.NewLine).Append("Dependencies Type:  " + json_schema_object.DependenciesObject.DependenciesType).Append(Environment.NewLine);
				string_schema.Append("                 Dependencies                   ").Append(Environment.NewLine);
				string_schema.Append("    ^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^").Append(Environment.NewLine);
				
				// For PROPERTY dependencies only the names are printed, for example "a:  [b, c]".
				// SCHEMA dependencies are printed in full.
				if(json_schema_object.DependenciesObject.DependenciesType == JSON_DEPENDENCY_TYPE.PROPERTY)
				{
					foreach(JsonSchemaObject object_item in json_schema_object.DependenciesObject.ObjectList)
					{
                        string_schema.Append(object_item.ObjectName + ":  [");
						for(int i=0; i < object_item.ObjectList.Count; i++)
						{
							if(i > 0)
							{
								string_schema.Append (", ");
							}
							
							string_schema.Append(object_item.ObjectList[i].ObjectName);
						}
						string_schema.Append("]").Append(Environment.NewLine);
					}
				}
				else if(json_schema_object.DependenciesObject.DependenciesType == JSON_DEPENDENCY_TYPE.SCHEMA)
				{
					foreach(JsonSchemaObject object_item in json_schema_object.DependenciesObject.ObjectList)
					{
						string_schema.Append(PrintObject(object_item)).Append(Environment.NewLine);
					}		
				}
				
				string_schema.Append(Environment.NewLine).Append("    ^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^").Append(Environment.NewLine);
			}
			
			return string_schema.ToString();
		}
		
		static string PrintMultiTypeSchema(JsonSchemaObject json_schema_object)
		{
			StringBuilder constraint_schema = new StringBuilder();
			
			constraint_schema.Append("Name: " + json_schema_object.ObjectName + "  ");
			constraint_schema.Append("Constraint: " + json_schema_object.ObjectConstraint + "  ");
			constraint_schema.Append("Description: " + json_schema_object.Description + "  ");
			constraint_schema.Append("Is Required: " + json_schema_object.IsRequired + "  ");
			constraint_schema.Append("ID:  " + json_schema_object.ObjectID).Append(Environment.NewLine);
			
			return constraint_schema.ToString();
		}
		
		static string PrintRefTypeSchema(JsonSchemaObject json_schema_object)
		{
			StringBuilder schemaref = new StringBuilder();
			
			schemaref.Append("Name: " + json_schema_object.ObjectName + "  ");
			schemaref.Append("Type: " + json_schema_object.ObjectType + "  ");
			schemaref.Append("Description: " + json_schema_object.Description + "  ");
			schemaref.Append("Is Required: " + json_schema_object.IsRequired + "  ");
			schemaref.Append("ID:  " + json_schema_object.ObjectID).Append(Environment.NewLine);
			schemaref.Append("Ref Type: " + json_schema_object.SchemaReferenceType).Append(Environment.NewLine);
			schemaref.Append("Ref Uri: " + json_schema_object.SchemaReferenceUri).Append(Environment.NewLine);
			
			return schemaref.ToString();
		}

		static string PrintBasic(JsonSchemaObject json_schema_object)
		{
			StringBuilder basic_schema = new StringBuilder();
			basic_schema.Append("Name: " + json_schema_object.ObjectName + "  ");
			
			return basic_schema.ToString();
		}
        #endregion
    }
}
