/*
 * JsonInstanceObject holds one JSON value (string, integer, number, boolean, null, array or
 * object) and validates it against a JsonSchemaObject while it is being built, throwing
 * ArgumentException at the first mismatch. Each typed constructor first calls IsValidJsonType.
 * That call accepts a concrete schema type directly, or it resolves a NOT, ALLOF, ONEOF or ANYOF
 * constraint by building a throwaway instance per sub-schema through IsValidJsonSchema, and
 * records the accepted sub-schema in _json_schema_object_holder. The constructor then swaps to
 * that sub-schema and applies its keywords: length, range, enum, pattern and counts. List
 * constructors copy the children through CopyObject, then recurse through ProcessArrayType or
 * ProcessObjectType. Equals compares by type, name and value, and static helpers print, copy,
 * rename and search instances.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using JsonUtilities;

namespace JsonEngine
{
    /// <summary>
    /// Values are set only by the constructors, CopyObject and SetObjectName, and there are no
    /// public setters. A validated instance therefore keeps its value unless one of those static
    /// helpers rewrites it. IEquatable routes value comparison through Equals below.
    /// </summary>
    public class JsonInstanceObject: IEquatable<JsonInstanceObject>
    {
        #region Public Getters

        public String ObjectName { get { return _object_name;}}
        public String ObjectStringValue {get {return _object_string_value; }}
        /// <summary>
        /// Only the getter that matches ObjectType is meaningful. The other getters return their
        /// field defaults, so on a STRING instance ObjectIntegerValue and ObjectDoubleValue are
        /// null and ObjectBooleanValue is false, not null.
        /// </summary>
        public long? ObjectIntegerValue { get { return _object_integer_value; } }
        public double? ObjectDoubleValue { get { return _object_double_value; } }
        public bool? ObjectBooleanValue { get { return _object_boolean_value; } }
        /// <summary>
        /// Returns the field selected by ObjectType, boxed. ARRAY and OBJECT both return the child
        /// list, and NULL and INVALID return null. A non-null long? boxes to a plain Int64, which
        /// is the runtime type name that IsValidJsonSchema checks for. ValidateArrayItemConstraint
        /// feeds this value into IsValidJsonType.
        /// </summary>
        public object ObjectValue 
        {
            get
            {
                object object_value = null;
                switch(this.ObjectType)
                {
                    case JSON_TYPE.ARRAY:
                        object_value = this._object_list;
                        break;
                    case JSON_TYPE.BOOLEAN:
                        object_value = this._object_boolean_value;
                        break;
                    case JSON_TYPE.INTEGER:
                        object_value = this._object_integer_value;
                        break;
                    case JSON_TYPE.NUMBER:
                        object_value = this._object_double_value;
                        break;
                    case JSON_TYPE.OBJECT:
                        object_value = this._object_list;
                        break;
                    case JSON_TYPE.STRING:
                        object_value = this._object_string_value;
                        break;
                    case JSON_TYPE.INVALID:
                    case JSON_TYPE.NULL:
                    default:
                        break;
                }

                return object_value;
            }
        }
        public JSON_TYPE ObjectType { get { return _object_type;}}
        public List<JsonInstanceObject> ObjectList {get{return _object_list;}}
        /// <summary>
        /// Holds the schema actually used after constraint resolution. This can be a sub-schema
        /// picked by ALLOF, ONEOF or ANYOF, or a plain schema built from the name alone when the
        /// given schema had type INVALID. ValidateObjectDependencies compares it with BasicEquals.
        /// </summary>
        public JsonSchemaObject MySchemaObject {get { return _my_json_schema_object; }}
        #endregion

        #region Private Fields
        
        /// <summary>
        /// Assigned from the resolved schema's name. AddObject blanks it for array children, and
        /// SetObjectName can overwrite it afterwards.
        /// </summary>
        String _object_name = string.Empty;
        String _object_string_value = string.Empty;
        long? _object_integer_value = null;
        double? _object_double_value = null;
        /// <summary>
        /// The default is false rather than null, so an instance of any other type reports a
        /// non-null boolean value.
        /// </summary>
        bool? _object_boolean_value = false;
        private JSON_TYPE _object_type;
        /// <summary>
        /// Stays null until AddObject creates it. It holds copies made by CopyObject, never the
        /// caller's own instances.
        /// </summary>
        private List<JsonInstanceObject> _object_list;
        /// <summary>
        /// Written by IsValidJsonType in the ALLOF, ONEOF and ANYOF branches. A constructor reads
        /// it only right after its first IsValidJsonType call. Later calls on the same instance
        /// from ValidateObjectTypes, ValidateAdditionalProperties or ValidateAdditionalItems may
        /// overwrite it, but by then it is no longer read. Nested instances built in
        /// IsValidJsonSchema have their own copy of this field.
        /// </summary>
        private JsonSchemaObject _json_schema_object_holder = null;
        /// <summary>
        /// Scratch buffer for the message built before each throw. Nothing reads it afterwards.
        /// </summary>
        private string _exception_string = string.Empty;
        private JsonSchemaObject _my_json_schema_object = null;

        const string SchemaErrorMsg = "is not consistent with the schema definition";
              
        #endregion

        #region Public Methods

        /// <summary>
        /// Builds a STRING instance. The steps run in a fixed order: reject a null schema, reject
        /// blank text unless a non-empty string default exists, swap in that default for null or
        /// empty text, check type or constraint, resolve an INVALID schema, then apply minLength,
        /// maxLength, enum and pattern. Fields are written only once every check has passed.
        /// </summary>
        public JsonInstanceObject(JsonSchemaObject json_schema_object, String json_instance_value)
        {
            if (null == json_schema_object)
            {
                throw new ArgumentException("JsonInstanceObject: The JSON schema argument cannot be null");
            }

            // cannot be null
            if((String.IsNullOrEmpty(json_instance_value)|| String.IsNullOrWhiteSpace(json_instance_value)) && 
                (json_schema_object.DefaultInstanceObject == null || 
                String.IsNullOrEmpty(json_schema_object.DefaultInstanceObject.ObjectStringValue)))
            {
                // Reached when the text is null, empty or whitespace and no usable string default
                // exists. With default "abc", input "" passes this test and becomes "abc" below.
                // With default "x", input "   " also passes, and because it is not empty it is
                // kept unchanged.
                _exception_string = "";
                if (!String.IsNullOrEmpty(json_schema_object.ObjectName))
                {
                    _exception_string = "JsonInstanceObject: The JSON STRING value for the '"+ json_schema_object.ObjectName+"' object cannot be null/empty.";
                }
                else
                {
                    _exception_string = "JsonInstanceObject: The JSON STRING data value cannot be null/empty.";
                }
                
                throw new ArgumentException(_exception_string);
            }

            // goto default
            if (String.IsNullOrEmpty(json_instance_value) && 
                (json_schema_object.DefaultInstanceObject != null && !String.IsNullOrEmpty(json_schema_object.DefaultInstanceObject.ObjectStringValue)))
            {
                // Only null or empty input is replaced. Whitespace-only input that got past the
                // previous check keeps its spaces and is then measured by the length checks as it
                // stands.
                json_instance_value = json_schema_object.DefaultInstanceObject.ObjectStringValue;
            }

            //is the json_data_value valid based on the schema?
            if(!IsValidJsonType(json_schema_object,JSON_TYPE.STRING,json_instance_value))
            {
                // IsValidJsonType passes a STRING schema directly. For a constraint schema it
                // re-validates the text against each sub-schema. Any other concrete schema type,
                // such as INTEGER, fails here before any keyword is looked at.
                _exception_string = "";
                if (!String.IsNullOrEmpty(json_schema_object.ObjectName))
                {
                    _exception_string = "JsonInstanceObject: The JSON STRING instance object '"+json_schema_object.ObjectName+"' is not consistent with the schema definition";
                }
                else
                {
                    _exception_string = "JsonInstanceObject: The JSON STRING instance object is not consistent with the schema definition";
                }
                
                throw new ArgumentException(_exception_string);
            }

            //take into consideration the oneOf, anyOf and allOf constraints 
            if (json_schema_object.ObjectType == JSON_TYPE.INVALID && this._json_schema_object_holder != null)
            {
                // The sub-schema that IsValidJsonType accepted replaces the constraint schema
                // after ReplaceObjectName has been called with the outer name and that sub-schema.
                // The length, enum and pattern checks below therefore read the sub-schema's
                // keywords, and the instance's name comes from it.
                JsonSchemaObject.ReplaceObjectName(json_schema_object.ObjectName, this._json_schema_object_holder);
                json_schema_object = this._json_schema_object_holder;
            }
            else if(json_schema_object.ObjectType == JSON_TYPE.INVALID) 
            {
                // Reached for a NOT constraint, which never sets the holder. A STRING schema is
                // built from only the name, description and required flag of the constraint
                // schema, and that new schema is the one the following checks read.
                json_schema_object = new JsonSchemaObject(json_schema_object.ObjectName, JSON_TYPE.STRING, json_schema_object.Description, json_schema_object.IsRequired); 
            }

            //Validate the json_instance_value and see if it conforms to the minLength | maxLength | Enum | Pattern

            if (json_schema_object.MinimumLength != null && json_instance_value.Length < json_schema_object.MinimumLength)
            {
                // MinimumLength and MaximumLength are nullable, and null means no bound. Length
                // counts UTF-16 code units, so a character outside the Basic Multilingual Plane
                // counts as 2.
                _exception_string = "";
                if (!String.IsNullOrEmpty(json_schema_object.ObjectName))
                {
                    _exception_string = "JsonInstanceObject: The JSON data value length for the '"+json_schema_object.ObjectName+"' object is less than the minimum length defined in the schema.";
                }
                else
                {
                    _exception_string = "JsonInstanceObject: The JSON string data value length is less than the minimum length defined in the schema.";
                }
                
                throw new ArgumentException(_exception_string);
            }

            // Both bounds are inclusive. With MaximumLength 5, "abcde" passes and "abcdef" throws,
            // and with MinimumLength 2, "a" has already thrown above.
            if(json_schema_object.MaximumLength != null && json_instance_value.Length > json_schema_object.MaximumLength)
            {
                _exception_string = "";
                if (!String.IsNullOrEmpty(json_schema_object.ObjectName))
                {
                    _exception_string = "JsonInstanceObject: The JSON string instance value length for the '" + json_schema_object.ObjectName+"' object is greater than the maximum length defined in the schema.";
                }
                else
                {
                    _exception_string = "JsonInstanceObject: The JSON string instance value length is greater than the maximum length defined in the schema.";
                }
                throw new ArgumentException(_exception_string);
            }


            // seems like we do not allow empty enums in the schema
            if(json_schema_object.EnumInstanceObject != null && 
                json_schema_object.EnumInstanceObject.ObjectList != null && json_schema_object.EnumInstanceObject.ObjectList.Count > 0)
            {
                // A null or empty enum list means no enum restriction. Matching uses
                // string.Equals, which is ordinal and case-sensitive. Entries that are null or
                // have an empty string value are skipped. An enum entry of type NULL carries the
                // string "null" and so matches the input text null.
                bool enum_match = false;

                foreach(var enum_inst in json_schema_object.EnumInstanceObject.ObjectList)
                {
                    if (enum_inst != null && !String.IsNullOrEmpty(enum_inst.ObjectStringValue)
                        && json_instance_value.Equals(enum_inst.ObjectStringValue))
                    {
                        enum_match = true;
                    }

                    // Stops at the first matching entry, because later entries cannot change the
                    // outcome.
                    if (enum_match)
                    {
                        break;
                    }
                }

                if (!enum_match)
                {
                    _exception_string = "";
                    if (!String.IsNullOrEmpty(json_schema_object.ObjectName))
                    {
                        _exception_string = "JsonInstanceObject: The JSON string instance value for the  '"+json_schema_object.ObjectName+"' object does not correspond with any of enum values defined in the schema.";
                    }
                    else
                    {
                        _exception_string = "JsonInstanceObject: The JSON string instance value does not correspond with any of enum values defined in the schema.";
                    }
                    throw new ArgumentException(_exception_string);
                }
            }

            // The pattern is anchored at both ends before matching, so it must cover the whole
            // value. For example, "[a-z]+" becomes "^[a-z]+$", which accepts "abc" and rejects
            // "abc1". A pattern that already starts with ^ or ends with $ is left alone on that
            // side.
            if (json_schema_object.Pattern != null && json_schema_object.Pattern != String.Empty)
            {
                String temp_pattern = json_schema_object.Pattern;
                // Indexing character 0 is reached only after the non-empty check on the line
                // above.
                if (!temp_pattern[0].Equals('^'))
                    temp_pattern = "^" + temp_pattern;

                if (!temp_pattern[temp_pattern.Length - 1].Equals('$'))
                    temp_pattern = temp_pattern + "$";

                // An invalid regular expression makes Regex.Match throw ArgumentException, which
                // reaches the caller like any other validation failure.
                if (!Regex.Match(json_instance_value, temp_pattern).Success)
                {
                    _exception_string = "";
                    if (!String.IsNullOrEmpty(json_schema_object.ObjectName))
                    {
                        _exception_string = "JsonInstanceObject: The JSON string instance value for the  '"+json_schema_object.ObjectName+"' object does not conform to the pattern specified in the schema.";
                    }
                    else
                    {
                        _exception_string = "JsonInstanceObject: The JSON string instance value does not conform to the pattern specified in the schema.";
                    }
                    throw new ArgumentException(_exception_string);
                }
            }
            

            //After all this set the _string_value for this instance
            _object_type = JSON_TYPE.STRING;
            // Taken from the resolved schema, so after an ALLOF, ONEOF or ANYOF match the name is
            // the sub-schema's name as left by ReplaceObjectName.
            _object_name = json_schema_object.ObjectName;
            _object_string_value = json_instance_value;
            _my_json_schema_object = json_schema_object;
        }

        /// <summary>
        /// Builds an INTEGER or NUMBER instance from a long. Unlike the string constructor, the
        /// type check runs before the null and default handling, and it receives the possibly-null
        /// value. For a concrete INTEGER or NUMBER schema the type check ignores the value. Inside
        /// a constraint, a null value fails every non-NULL sub-schema, so it throws "not
        /// consistent" before any default is considered.
        /// </summary>
        public JsonInstanceObject(JsonSchemaObject json_schema_object, Int64? json_instance_value)
        {
            if (null == json_schema_object)
            {
                throw new ArgumentException("JsonInstanceObject: The JSON schema argument cannot be null.");
            }

            // For a constraint schema both calls run the same sub-schema checks, because json_type
            // is compared only against a concrete schema type. The second call is what lets a
            // NUMBER schema accept a long.
            if(!IsValidJsonType(json_schema_object, JSON_TYPE.INTEGER,json_instance_value) && 
               !IsValidJsonType(json_schema_object, JSON_TYPE.NUMBER,json_instance_value))
            {
                _exception_string = "";
                if (!String.IsNullOrEmpty(json_schema_object.ObjectName))
                {
                    _exception_string = "JsonInstanceObject: The JSON NUMBER/INTEGER instance object for the '"+json_schema_object.ObjectName+"' is not consistent with the schema definition";
                }
                else
                {
                    _exception_string = "JsonInstanceObject: The JSON NUMBER/INTEGER instance object is not consistent with the schema definition";
                }
                
                throw new ArgumentException(_exception_string);
            }

            //take into consideration the oneOf, anyOf and allOf constraints
            if (json_schema_object.ObjectType == JSON_TYPE.INVALID && this._json_schema_object_holder != null)
            {
                // The same resolution as in the string constructor. The accepted sub-schema,
                // renamed through ReplaceObjectName, supplies the keywords checked below. A NOT
                // constraint falls through to the following branch and gets a plain INTEGER
                // schema.
                JsonSchemaObject.ReplaceObjectName(json_schema_object.ObjectName, this._json_schema_object_holder);
                json_schema_object = this._json_schema_object_holder;
            }
            //create semi valid type
            else if (json_schema_object.ObjectType == JSON_TYPE.INVALID)
            {
                //This will become an INTEGER but can be transformed into # We assume the most generic type
                json_schema_object = new JsonSchemaObject(json_schema_object.ObjectName, JSON_TYPE.INTEGER, 
                                                          json_schema_object.Description, 
                                                          json_schema_object.IsRequired);
            }

            //if null go default

            if (null == json_instance_value)
            {
                // check if there is a default value
                if (json_schema_object.DefaultInstanceObject == null || 
                    json_schema_object.DefaultInstanceObject.ObjectIntegerValue == null)
                {
                    // A null input is rejected unless the resolved schema has a default with an
                    // integer value. The default is read from ObjectIntegerValue, so a default
                    // instance built as a double does not count here.
                    _exception_string = "";
                    if (!String.IsNullOrEmpty(json_schema_object.ObjectName))
                    {
                        _exception_string = "JsonInstanceObject: The JSON NUMBER/INTEGER instance value '"+json_schema_object.ObjectName+"' object cannot be null.";
                    }
                    else
                    {
                        _exception_string = "JsonInstanceObject: The JSON NUMBER/INTEGER instance value cannot be null.";
                    }
                    
                    throw new ArgumentException(_exception_string);
                }
            }//end of main if


            // if default handle it here

            if (null == json_instance_value && json_schema_object.DefaultInstanceObject != null && 
                json_schema_object.DefaultInstanceObject.ObjectIntegerValue != null)
            {
                // A null input takes the default's integer. For example, default 10 with null
                // input continues through the multipleOf, range and enum checks as 10.
                json_instance_value = json_schema_object.DefaultInstanceObject.ObjectIntegerValue;
            }

            
            // we could be here if there was no default json value and it was not null

            if (json_instance_value == null && 
                (json_schema_object.ObjectType == JSON_TYPE.INTEGER || json_schema_object.ObjectType == JSON_TYPE.NUMBER))
            {
                _exception_string = "";
                if (!String.IsNullOrEmpty(json_schema_object.ObjectName))
                {
                    _exception_string = "JsonInstanceObject: The JSON NUMBER/INTEGER instance value for the  '"+json_schema_object.ObjectName+"' object cannot be null.";
                }
                else
                {
                    _exception_string = "JsonInstanceObject: The JSON NUMBER/INTEGER instance value cannot be null.";
                }
                throw new ArgumentException(_exception_string);
            }

            // check if multipleof
            if (json_schema_object.MultipleOfValue != null && (Double)json_instance_value % json_schema_object.MultipleOfValue != 0)
            {
                // The value is cast to double before the remainder is taken, and only an exact 0
                // passes. With multipleOf 3, the value 12 leaves 0 and passes, while 10 leaves 1
                // and throws.
                _exception_string = "";
                if (!String.IsNullOrEmpty(json_schema_object.ObjectName))
                {
                    _exception_string = "JsonInstanceObject: The JSON NUMBER/INTEGER instance value for the  '"+json_schema_object.ObjectName+"' object must be multiple of the MultipleOfValue parameter specified in the schema.";
                }
                else
                {
                    _exception_string = "JsonInstanceObject: The JSON NUMBER/INTEGER instance value must be multiple of the MultipleOfValue parameter specified in the schema.";
                }
                throw new ArgumentException(_exception_string);
            }

            // minimum, maximum, exmininimum, exlusive maximum
            if(json_schema_object.MinimumValue != null && (Double)json_instance_value < json_schema_object.MinimumValue)
            {
                // MinimumValue and MaximumValue are inclusive bounds here, and null means no
                // bound. With minimum 0, the value -1 throws and 0 passes. Exclusivity is handled
                // separately below.
                _exception_string = "";
                if (!String.IsNullOrEmpty(json_schema_object.ObjectName))
                {
                    _exception_string = "JsonInstanceObject: The JSON NUMBER/INTEGER instance value for the  '"+json_schema_object.ObjectName+"' object is less than the minimum specified in the schema.";
                }
                else
                {
                    _exception_string = "JsonInstanceObject: The JSON NUMBER/INTEGER instance value is less than the minimum specified in the schema.";
                }
                throw new ArgumentException(_exception_string);
            }

            // With maximum 100, the value 100 passes this check and 101 throws. Equality at the
            // bound is handled only by the ExclusiveMaximum flag.
            if(json_schema_object.MaximumValue != null && (Double)json_instance_value > json_schema_object.MaximumValue)
            {
                _exception_string = "";
                if (!String.IsNullOrEmpty(json_schema_object.ObjectName))
                {
                    _exception_string = "JsonInstanceObject: The JSON NUMBER/INTEGER instance value for the  '"+json_schema_object.ObjectName+"' object is greater than the maximum specified in the schema.";
                }
                else
                {
                    _exception_string = "JsonInstanceObject: The JSON NUMBER/INTEGER instance value for the is greater than the maximum specified in the schema.";
                }
                throw new ArgumentException(_exception_string);
            }

            // ExclusiveMinimum is a boolean flag that modifies MinimumValue. Values below the
            // minimum already threw above, so only equality is left to reject. With minimum 5 and
            // the flag set, 5 throws and 6 passes.
            if(json_schema_object.ExclusiveMinimum)
            {
                if (json_schema_object.MinimumValue != null && json_instance_value == (double)json_schema_object.MinimumValue)
                {
                    _exception_string = "";
                    if (!String.IsNullOrEmpty(json_schema_object.ObjectName))
                    {
                        _exception_string = "JsonInstanceObject: The JSON NUMBER/INTEGER instance value for the  '"+json_schema_object.ObjectName+"' object must be exclusive of the minimum specified in the schema.";
                    }
                    else
                    {
                        _exception_string = "JsonInstanceObject: The JSON NUMBER/INTEGER instance value must be exclusive of the minimum specified in the schema.";
                    }
                    throw new ArgumentException(_exception_string);
                }
            }

            // This mirrors the minimum case. With maximum 10 and the flag set, 10 throws, 9
            // passes, and 11 had already thrown in the inclusive check.
            if(json_schema_object.ExclusiveMaximum)
            {
                if (json_schema_object.MaximumValue != null && json_instance_value == (double)json_schema_object.MaximumValue)
                {
                    _exception_string = "";
                    if (!String.IsNullOrEmpty(json_schema_object.ObjectName))
                    {
                        _exception_string ="JsonInstanceObject: The JSON NUMBER/INTEGER instance value for the  '"+json_schema_object.ObjectName+"' object must be exclusive of the maximum specified in the schema.";
                    }
                    else
                    {
                        _exception_string = "JsonInstanceObject: The JSON NUMBER/INTEGER instance value must be exclusive of the maximum specified in the schema.";
                    }
                    throw new ArgumentException(_exception_string);
                }
            }

            // check for enum

            if (json_schema_object.EnumInstanceObject != null &&
                json_schema_object.EnumInstanceObject.ObjectList != null && json_schema_object.EnumInstanceObject.ObjectList.Count > 0)
            {
                // Entries are matched on their ObjectIntegerValue through Nullable<long>.Equals.
                // An entry built from a double has a null integer value and is skipped, so an
                // integer enum only matches entries created as longs.
                bool enum_match = false;
                foreach (var enum_inst in json_schema_object.EnumInstanceObject.ObjectList)
                {
                    if (enum_inst != null && enum_inst.ObjectIntegerValue != null
                        && json_instance_value.Equals(enum_inst.ObjectIntegerValue))
                    {
                        enum_match = true;
                    }
                    if (enum_match) break;
                }

                if (!enum_match)
                {
                    _exception_string = "";
                    if (!String.IsNullOrEmpty(json_schema_object.ObjectName))
                    {
                        _exception_string = "JsonInstanceObject: The JSON NUMBER/INTEGER instance value for the  '"+json_schema_object.ObjectName+"' object does not correspond with any of enum values defined in the schema.";
                    }
                    else
                    {
                        _exception_string = "JsonInstanceObject: The JSON NUMBER/INTEGER instance value does not correspond with any of enum values defined in the schema.";
                    }
                    throw new ArgumentException(_exception_string);
                }
            }

            // The stored field follows the resolved schema type. INTEGER keeps the long, and any
            // other resolved type stores it as a double with ObjectIntegerValue left null. For
            // example, 3 under a NUMBER schema becomes ObjectDoubleValue 3.0.
            if (json_schema_object.ObjectType == JSON_TYPE.INTEGER)
            {
                this._object_integer_value = json_instance_value;
            }
            else
            {
                this._object_double_value = (double?)json_instance_value;
            }

            // Copying the schema type is what lets this one constructor produce INTEGER or NUMBER
            // instances. It differs from the double constructor, which always stores NUMBER.
            this._object_type = json_schema_object.ObjectType;
            this._object_name = json_schema_object.ObjectName;
            this._my_json_schema_object = json_schema_object;
        }

        /// <summary>
        /// Builds a NUMBER instance from a double. Here the enum check runs before multipleOf and
        /// range, which is the reverse of the long constructor. Every failing check throws, so only
        /// the message for a value that breaks several keywords differs.
        /// </summary>
        public JsonInstanceObject(JsonSchemaObject json_schema_object, Double? json_instance_value)
        {
            if (json_schema_object == null)
            {
                throw new ArgumentException("JsonInstanceObject: The JSON schema argument cannot be null.");
            }
            //Validating JSON_TYPE
            if (!IsValidJsonType(json_schema_object, JSON_TYPE.NUMBER, json_instance_value))
            {
                // Only a NUMBER schema matches directly. An INTEGER schema rejects any double,
                // even 2.0, because IsValidJsonType compares the schema type with NUMBER and never
                // looks at the value.
                _exception_string = "";
                if (!String.IsNullOrEmpty(json_schema_object.ObjectName))
                {
                    _exception_string = "JsonInstanceObject: The JSON NUMBER instance object for the '"+json_schema_object.ObjectName+"' is not consistent with the schema definition";
                }
                else
                {
                    _exception_string = "JsonInstanceObject: The JSON NUMBER instance object is not consistent with the schema definition";
                }
                
                throw new ArgumentException(_exception_string);
            }

            //take into consideration the oneOf, anyOf and allOf constraints
            if (json_schema_object.ObjectType == JSON_TYPE.INVALID && this._json_schema_object_holder != null)
            {
                // Inside IsValidJsonSchema a Double is accepted only by NUMBER sub-schemas, so a
                // sub-schema resolved here for a non-null value is NUMBER-typed. The exception is
                // a NULL sub-schema, which accepts any value.
                JsonSchemaObject.ReplaceObjectName(json_schema_object.ObjectName, this._json_schema_object_holder);
                json_schema_object = this._json_schema_object_holder;
            }
            //create semi valid type
            else if (json_schema_object.ObjectType == JSON_TYPE.INVALID)
            {            
                json_schema_object = new JsonSchemaObject(json_schema_object.ObjectName, JSON_TYPE.NUMBER,
                                                            json_schema_object.Description,
                                                             json_schema_object.IsRequired);
            }


            //if null go default
            if (null == json_instance_value)
            {
                // check if there is a default value
                if (json_schema_object.DefaultInstanceObject == null || 
                    json_schema_object.DefaultInstanceObject.ObjectDoubleValue == null)
                {
                    // Null is rejected unless the schema default has a double value. An
                    // integer-only default has a null ObjectDoubleValue and does not qualify.
                    _exception_string = "";
                    if (!String.IsNullOrEmpty(json_schema_object.ObjectName))
                    {
                        _exception_string = "JsonInstanceObject: The JSON NUMBER instance value '"+json_schema_object.ObjectName+"' object cannot be null.";
                    }
                    else
                    {
                        _exception_string  ="JsonInstanceObject: The JSON NUMBER instance value cannot be null.";
                    }
                    
                    throw new ArgumentException(_exception_string);
                }
            }//end of main if

            // if default handle it here
            if(json_instance_value == null && json_schema_object.DefaultInstanceObject != null && 
                json_schema_object.DefaultInstanceObject.ObjectDoubleValue != null)
            {
                // For example, default 0.5 with null input is validated as 0.5 by the enum,
                // multipleOf and range checks below.
                json_instance_value = json_schema_object.DefaultInstanceObject.ObjectDoubleValue;
            }

            // check for enum

            if (json_schema_object.EnumInstanceObject != null &&
                json_schema_object.EnumInstanceObject.ObjectList != null && json_schema_object.EnumInstanceObject.ObjectList.Count > 0)
            {
                // Matching uses Nullable<double>.Equals, which compares exact binary values and
                // treats NaN as equal to NaN. An entry built from a long in an INTEGER schema has
                // a null double value and is skipped.
                bool enum_match = false;
                foreach (var enum_inst in json_schema_object.EnumInstanceObject.ObjectList)
                {
                    if (enum_inst != null && enum_inst.ObjectDoubleValue != null
                        && json_instance_value.Equals(enum_inst.ObjectDoubleValue))
                    {
                        enum_match = true;
                    }
                    if (enum_match) break;
                }
                if (!enum_match)
                {
                    _exception_string = "";
                    if (!String.IsNullOrEmpty(json_schema_object.ObjectName))
                    {
                        _exception_string = "JsonInstanceObject: The JSON NUMBER instance value for the  '"+json_schema_object.ObjectName+"' object does not correspond with any of enum values defined in the schema.";
                    }
                    else
                    {
                        _exception_string = "JsonInstanceObject: The JSON NUMBER instance value does not correspond with any of enum values defined in the schema.";
                    }
                    throw new ArgumentException(_exception_string);
                }
            }

            // check if multiple of
            if(json_schema_object.MultipleOfValue != null && (json_instance_value % json_schema_object.MultipleOfValue) != 0)
            {
                // The remainder is taken on the nullable double, and only an exact 0 passes. With
                // multipleOf 3, the value 9.0 passes and 10.0 leaves 1 and throws. With a null
                // MultipleOfValue there is no constraint.
                _exception_string = "";
                if (!String.IsNullOrEmpty(json_schema_object.ObjectName))
                {
                    _exception_string = "JsonInstanceObject: The JSON NUMBER instance value for the  '"+json_schema_object.ObjectName+"' object must be multiple of the MultipleOfValue parameter specified in the schema.";
                }
                else
                {
                    _exception_string = "JsonInstanceObject: The JSON NUMBER instance value must be multiple of the MultipleOfValue parameter specified in the schema.";
                }

                throw new ArgumentException(_exception_string);
            }

            // minimum, maximum, exmininimum, exlusive maximum , defaults
            if(json_schema_object.MinimumValue != null && json_instance_value < json_schema_object.MinimumValue)
            {
                _exception_string = "";
                if (!String.IsNullOrEmpty(json_schema_object.ObjectName))
                {
                    _exception_string = "JsonInstanceObject: The JSON number instance value for the  '" + json_schema_object.ObjectName + "' object is less than the minimum specified in the schema.";
                }
                else
                {
                    _exception_string = "JsonInstanceObject: The JSON number instance value is less than the minimum specified in the schema.";
                }
                
                throw new ArgumentException(_exception_string);
            }

            // The bound itself passes, so with maximum 2.0 the value 2.0 continues to the
            // ExclusiveMaximum test.
            if(json_schema_object.MaximumValue != null && json_instance_value > json_schema_object.MaximumValue)
            {
                _exception_string = "";
                if (!String.IsNullOrEmpty(json_schema_object.ObjectName))
                {
                    _exception_string = "JsonInstanceObject: The JSON NUMBER instance value for the  '"+json_schema_object.ObjectName+ "' object is greater than the maximum specified in the schema.";
                }
                else
                {
                    _exception_string = "JsonInstanceObject: The JSON NUMBER instance value is greater than the maximum specified in the schema.";
                }
                throw new ArgumentException(_exception_string);
            }

            if(json_schema_object.ExclusiveMinimum)
            {
                // Uses exact double equality. With minimum 1.5 and the flag set, 1.5 throws and
                // 1.50001 passes.
                if (json_schema_object.MinimumValue != null && 
                    json_instance_value == json_schema_object.MinimumValue)
                {
                    _exception_string = "";
                    if (!String.IsNullOrEmpty(json_schema_object.ObjectName))
                    {
                        _exception_string = "JsonInstanceObject: The JSON NUMBER instance value for the  '"+json_schema_object.ObjectName+"' object must be exclusive of the minimum specified in the schema.";
                    }
                    else
                    {
                        _exception_string = "JsonInstanceObject: The JSON NUMBER instance value must be exclusive of the minimum specified in the schema.";
                    }
                    throw new ArgumentException(_exception_string);
                }
            }

            if(json_schema_object.ExclusiveMaximum)
            {
                // For example, with maximum 10.0 and the flag set, 10.0 throws while 9.999 passes.
                if (json_schema_object.MaximumValue != null && 
                    json_instance_value == json_schema_object.MaximumValue)
                {
                    _exception_string = "";
                    if (!String.IsNullOrEmpty(json_schema_object.ObjectName))
                    {
                        _exception_string = "JsonInstanceObject: The JSON NUMBER instance value for the  '"+json_schema_object.ObjectName+"' object must be exclusive of the maximum specified in the schema.";
                    }
                    else
                    {
                        _exception_string = "JsonInstanceObject: The JSON NUMBER instance value must be exclusive of the maximum specified in the schema.";
                    }
                    throw new ArgumentException(_exception_string);
                }
            }

            //After all this set the _number_value for this instance
            this._object_double_value = json_instance_value;
            // Always NUMBER, whatever type the resolved schema has, unlike the long constructor,
            // which copies the schema type.
            this._object_type = JSON_TYPE.NUMBER; 
            this._object_name = json_schema_object.ObjectName;
            this._my_json_schema_object = json_schema_object;
        }

        /// <summary>
        /// Builds a NULL instance. CopyObject also uses this constructor with a fresh NULL schema
        /// to get a blank instance, whose fields it then overwrites.
        /// </summary>
        public JsonInstanceObject(JsonSchemaObject json_schema_object)
        {
            if (json_schema_object == null)
            {
                throw new ArgumentException("JsonInstanceObject: The JSON schema argument cannot be null");
            }
            // json_instance value cannot be null. We just support null object here.
            if(!IsValidJsonType(json_schema_object, JSON_TYPE.NULL,null))
            {
                // IsValidJsonType receives a null value here. Inside a constraint, only NULL-typed
                // sub-schemas can pass, because IsValidJsonSchema rejects null for every other
                // type.
                _exception_string = "";
                if (!String.IsNullOrEmpty(json_schema_object.ObjectName))
                {
                    _exception_string ="JsonInstanceObject: The JSON NULL instance object for the '"+json_schema_object.ObjectName+"' is not consistent with the schema definition";
                }
                else
                {
                    _exception_string = "JsonInstanceObject: The JSON NULL instance object is not consistent with the schema definition";
                }
                
                throw new ArgumentException(_exception_string);
            }

            // take into consideration the oneOf, anyOf and allOf constraints
            if (json_schema_object.ObjectType == JSON_TYPE.INVALID && this._json_schema_object_holder != null)
            {
                // For a constraint schema, ReplaceObjectName is passed the outer name and the
                // accepted sub-schema, which then becomes MySchemaObject.
                JsonSchemaObject.ReplaceObjectName(json_schema_object.ObjectName, this._json_schema_object_holder);
                json_schema_object = this._json_schema_object_holder;
            }
            // create semi valid type
            else if (json_schema_object.ObjectType == JSON_TYPE.INVALID) 
            {
                json_schema_object = new JsonSchemaObject(json_schema_object.ObjectName, JSON_TYPE.NULL, 
                                                          json_schema_object.Description, 
                                                          json_schema_object.IsRequired);
            }
            
            this._object_type = JSON_TYPE.NULL;
            this._object_name = json_schema_object.ObjectName;
            // The literal text null is stored as the string value. PrintObject shows it, and the
            // enum loop of the string constructor compares it like any other string entry.
            this._object_string_value = "null";
            this._my_json_schema_object = json_schema_object;
        }

        /// <summary>
        /// Builds a BOOLEAN instance in the same order as the long constructor: type check on the
        /// raw, possibly-null value, then schema resolution, default substitution and enum check.
        /// </summary>
        public JsonInstanceObject(JsonSchemaObject json_schema_object, bool? json_instance_value)
        {
            if (json_schema_object == null)
            {
                throw new ArgumentException("JsonInstanceObject: The JSON schema argument cannot be null");
            }
             //IF the JSON schema_value type is not consistent with the schema, complain
            if(!IsValidJsonType(json_schema_object, JSON_TYPE.BOOLEAN,json_instance_value))
            {
                // Only a BOOLEAN schema matches directly. A constraint schema passes when its
                // sub-schemas accept a boxed System.Boolean as that constraint requires, and a
                // null value is accepted only by NULL sub-schemas.
                _exception_string ="";
                if (!String.IsNullOrEmpty(json_schema_object.ObjectName))
                {
                    _exception_string = "JsonInstanceObject: The JSON BOOLEAN instance object for the '"+json_schema_object.ObjectName+"' is not consistent with the schema definition";
                }
                else
                {
                    _exception_string ="JsonInstanceObject: The JSON BOOLEAN instance object is not consistent with the schema definition";
                }
                
                throw new ArgumentException(_exception_string);
            }

            // take into consideration the oneOf, anyOf and allOf constraints
            if (json_schema_object.ObjectType == JSON_TYPE.INVALID && this._json_schema_object_holder != null)
            {
                // The sub-schema accepted by ALLOF, ONEOF or ANYOF becomes the schema for the
                // default and enum lookups below.
                JsonSchemaObject.ReplaceObjectName(json_schema_object.ObjectName, this._json_schema_object_holder);
                json_schema_object = this._json_schema_object_holder;
            }
            // create semi valid type
            else if (json_schema_object.ObjectType == JSON_TYPE.INVALID) 
            {
                json_schema_object = new JsonSchemaObject(json_schema_object.ObjectName, JSON_TYPE.BOOLEAN, 
                                                            json_schema_object.Description, 
                                                             json_schema_object.IsRequired);
            }

            //if null go default

            if(json_instance_value == null)
            {
                // check if there is a default value
                if(json_schema_object.DefaultInstanceObject == null || 
                    json_schema_object.DefaultInstanceObject.ObjectBooleanValue == null)
                {
                    // Null is accepted only when the resolved schema's default carries a boolean
                    // value. Otherwise the constructor throws before reaching the enum check.
                    _exception_string = "";
                    if (!String.IsNullOrEmpty(json_schema_object.ObjectName))
                    {
                        _exception_string = "JsonInstanceObject: The JSON BOOLEAN instance value for the  '"+json_schema_object.ObjectName+"' object cannot be null.";
                    }
                    else
                    {
                        _exception_string = "JsonInstanceObject: The JSON BOOLEAN instance value cannot be null.";
                    }
                    throw new ArgumentException(_exception_string);
                }
            }//end of main if

             // if default handle it here
            if (json_instance_value == null && json_schema_object.DefaultInstanceObject != null)
            {
                // check if there is a default value
                if (json_schema_object.DefaultInstanceObject != null && 
                    json_schema_object.DefaultInstanceObject.ObjectBooleanValue != null)
                {
                    // For example, null input with default true is stored as true and then checked
                    // against the enum.
                    json_instance_value = json_schema_object.DefaultInstanceObject.ObjectBooleanValue;
                }
            }

           

            // check for enum

            if (json_schema_object.EnumInstanceObject != null &&
                json_schema_object.EnumInstanceObject.ObjectList != null && json_schema_object.EnumInstanceObject.ObjectList.Count > 0)
            {
                // Matching compares the input with each entry's ObjectBooleanValue through
                // Nullable<bool>.Equals. The loop stops at the first match.
                bool enum_match = false;
                foreach (var enum_inst in json_schema_object.EnumInstanceObject.ObjectList)
                {
                    if (enum_inst != null && 
                        enum_inst.ObjectBooleanValue != null && json_instance_value.Equals(enum_inst.ObjectBooleanValue))
                    {
                        enum_match = true;
                    }
                    if (enum_match) break;
                }
                if (!enum_match)
                {
                    _exception_string = "";
                    if (!String.IsNullOrEmpty(json_schema_object.ObjectName))
                    {
                        _exception_string = "JsonInstanceObject: The JSON BOOLEAN instance value for the  '"+json_schema_object.ObjectName+"' object does not correspond with any of enum values defined in the schema.";
                    }
                    else
                    {
                        _exception_string = "JsonInstanceObject: The JSON BOOLEAN instance value does not correspond with any of enum values defined in the schema.";
                    }
                    throw new ArgumentException(_exception_string);
                }
            }


            //After all this set the _boolean_value for this instance
            this._object_type = JSON_TYPE.BOOLEAN;
            this._object_name = json_schema_object.ObjectName;
            // The value may come from the default above, so ObjectBooleanValue can differ from the
            // argument passed in.
            this._object_boolean_value = json_instance_value;
            this._my_json_schema_object = json_schema_object;

        }

        /// <summary>
        /// Builds an ARRAY or OBJECT instance from child instances. A null or empty list falls back
        /// to the default's child list. Then the type check runs, an INVALID schema is resolved,
        /// the children are copied, and the container keywords are applied. For an untyped,
        /// unconstrained schema, the first child's name decides between ARRAY and OBJECT.
        /// </summary>
        public JsonInstanceObject(JsonSchemaObject json_schema_object, List<JsonInstanceObject> json_instance_object_list)
        {
            if (json_schema_object == null)
            {
                throw new ArgumentException("JsonInstanceObject: The JSON schema argument cannot be null.");
            }

            if (json_instance_object_list == null || json_instance_object_list.Count < 1)
            {
                // A default counts only when its instance has a non-null child list. Otherwise an
                // empty input throws here.
                if(json_schema_object.DefaultInstanceObject == null || json_schema_object.DefaultInstanceObject.ObjectList == null)
                {
                    _exception_string = "";
                    if (!string.IsNullOrEmpty(json_schema_object.ObjectName))
                    {
                        _exception_string = "JsonInstanceObject: The JSON instance object list for '" + json_schema_object.ObjectName + "' cannot be null/empty.";
                    }
                    else
                    {
                        _exception_string = "JsonInstanceObject: The JSON instance object list cannot be null/empty.";
                    }
                    throw new ArgumentException(_exception_string);
                }
                else
                {
                    // The default list is taken as it is. AddObjects below copies each entry, so
                    // the default instance's children are not shared with this one.
                    json_instance_object_list = json_schema_object.DefaultInstanceObject.ObjectList;
                }
            }


            //the json_schema_object is the header for the list

            //If the JSON schema_value type is not consistent with the schema, complain
            if(!IsValidJsonType(json_schema_object, JSON_TYPE.OBJECT, json_instance_object_list) && 
               !IsValidJsonType(json_schema_object, JSON_TYPE.ARRAY, json_instance_object_list))
            {
                // Both OBJECT and ARRAY are tried so that one list constructor serves both
                // container kinds. For a constraint schema, each sub-schema test builds nested
                // instances from this list, so validation recurses before this constructor
                // continues.
                _exception_string = "";
                if (!String.IsNullOrEmpty(json_schema_object.ObjectName))
                {
                    _exception_string = "JsonInstanceObject: The JSON instance object '"+json_schema_object.ObjectName+"' is not consistent with the schema definition";
                }
                else
                {
                    _exception_string = "JsonInstanceObject: The JSON instance object is not consistent with the schema definition";
                }
                
                throw new ArgumentException(_exception_string);
            }

            // take into consideration the oneOf, anyOf and allOf constraints
            if (json_schema_object.ObjectType == JSON_TYPE.INVALID && this._json_schema_object_holder != null)
            {
                // The accepted sub-schema supplies the container type and keywords used by
                // ProcessArrayType or ProcessObjectType below.
                JsonSchemaObject.ReplaceObjectName(json_schema_object.ObjectName, this._json_schema_object_holder);
                json_schema_object = this._json_schema_object_holder;
            }
            // create semi valid type
            else if (json_schema_object.ObjectType == JSON_TYPE.INVALID) 
            {
                // GuessObjectListType looks at the first child only. An unnamed first child gives
                // ARRAY and a named one gives OBJECT.
                json_schema_object = new JsonSchemaObject(json_schema_object.ObjectName, GuessObjectListType(json_instance_object_list), 
                                                            json_schema_object.Description, 
                                                             json_schema_object.IsRequired);
            }
            
            // Name and type must be set before AddObjects, because AddObject reads ObjectType to
            // decide whether to blank the names of array children.
            this._object_name = json_schema_object.ObjectName;
            this._object_type = json_schema_object.ObjectType;
            this.AddObjects(json_instance_object_list);


            // The process methods check the list as passed in or defaulted, not this._object_list.
            // The two lists differ only in that array copies have blank names.
            if (this._object_type == JSON_TYPE.ARRAY)
            {
                this.ProcessArrayType(json_schema_object, json_instance_object_list);
            }
            else if(this._object_type == JSON_TYPE.OBJECT)
            {
                this.ProcessObjectType(json_schema_object, json_instance_object_list);
            }

            // Recorded only after all container checks pass. The children's own MySchemaObject
            // values were set when they were built and are carried into the copies.
            this._my_json_schema_object = json_schema_object;
        }

        /// <summary>
        /// Validates an OBJECT child list in a fixed order: every child named, minimum and maximum
        /// property counts, non-empty list, dependencies, additional properties, required count,
        /// presence of each required name, enum, and finally the type of each declared property. A
        /// schema without a property list returns before any of this.
        /// </summary>
        private void ProcessObjectType(JsonSchemaObject json_schema_object, List<JsonInstanceObject> json_instance_object_list)
        {
            if (json_schema_object == null)
            {
                throw new ArgumentException("JsonInstanceObject: The JSON schema argument cannot be null.");
            }

            if (json_schema_object.ObjectList == null)
            {
                return;
            }

            foreach (JsonInstanceObject inst_obj in json_instance_object_list)
            {
                // Names are the keys for every later lookup, so an unnamed child throws here,
                // before any count or property check.
                if (String.IsNullOrEmpty(inst_obj.ObjectName))
                {
                    _exception_string= "";
                    if (!String.IsNullOrEmpty(json_schema_object.ObjectName))
                    {
                        _exception_string = "JsonInstanceObject: The '" + json_schema_object.ObjectName + 
                                        "' JSON OBJECT instance list has an object that has a null/empty name.";
                    }
                    else
                    {
                        _exception_string = "JsonInstanceObject: The JSON OBJECT instance list has an object that has a null/empty name.";
                    }
                    throw new ArgumentException(_exception_string);
                }
            }

            // check if minimum-maximum-properties are respected
            if(json_schema_object.MinimumProperties != null && json_instance_object_list.Count < json_schema_object.MinimumProperties)
            {
                // Counts include every child, declared or not. With MinimumProperties 2, a list
                // with one child throws here.
                _exception_string = "";
                if (!string.IsNullOrEmpty(json_schema_object.ObjectName))
                {
                    _exception_string = "JsonInstanceObject: The number of objects in JSON OBJECT instance list for '"+json_schema_object.ObjectName+"' is less than the value of the minimum properties specified in the schema.";
                }
                else
                {
                    _exception_string = "JsonInstanceObject: The number of objects in JSON OBJECT instance list is less than  the minimum properties specified in the schema.";
                }
                throw new ArgumentException(_exception_string);
            }

            if(json_schema_object.MaximumProperties != null && json_instance_object_list.Count > json_schema_object.MaximumProperties)
            {
                // With MaximumProperties 3, a fourth child throws here, including one that would
                // otherwise be accepted as an additional property.
                _exception_string = "";
                if (!string.IsNullOrEmpty(json_schema_object.ObjectName))
                {
                    _exception_string = "JsonInstanceObject: The number of objects in JSON OBJECT instance value for '"+json_schema_object.ObjectName+"' is greater than the value of the maximum properties specified in the schema.";
                }
                else
                {
                    _exception_string = "JsonInstanceObject: The number of objects in JSON OBJECT instance value is greater than  the maximum properties specified in the schema.";
                }
                throw new ArgumentException(_exception_string);
            }

            if (json_instance_object_list == null || json_instance_object_list.Count < 1)
            {
                // A list that is non-null but empty ends here even when the schema marks nothing
                // as required.
                if (!String.IsNullOrEmpty(json_schema_object.ObjectName))
                {
                    _exception_string = "JsonInstanceObject: The JSON instance object list for the '" + json_schema_object.ObjectName + "' object cannot be null/empty.";
                    throw new ArgumentException(_exception_string);
                }
                else
                {
                    throw new ArgumentException("JsonInstanceObject: The JSON instance object list cannot be null/empty.");
                }
            }

            // Dependencies are checked only when the schema declares at least one dependency
            // entry.
            if (json_schema_object.DependenciesObject != null && json_schema_object.DependenciesObject.ObjectList != null && json_schema_object.DependenciesObject.ObjectList.Count > 0)
            {
                ValidateObjectDependencies(json_schema_object, json_instance_object_list);
            }

            // check for required objects
            List<JsonSchemaObject> required_list = new List<JsonSchemaObject>();
            // Collects the declared properties flagged as required, in schema order, for the count
            // and presence checks below.
            foreach (JsonSchemaObject sub_jso in json_schema_object.ObjectList)
            {
                if (sub_jso.IsRequired)
                {
                    required_list.Add(sub_jso);
                }
            }

            // A child counts as additional when no declared property has exactly its name,
            // compared with case-sensitive string.Equals. For example, declared {a, b} with
            // children {a, c} gives the additional list {c}.
            List<JsonInstanceObject> additional_list = json_instance_object_list.FindAll(jio => json_schema_object.ObjectList.Find(jso => jso.ObjectName.Equals(jio.ObjectName)) == null);
            if (additional_list.Count > 0)
            {
                // ValidateAdditionalProperties receives only the undeclared children, so
                // AdditionalPropertiesList is indexed by position among the extras, not among all
                // children.
                ValidateAdditionalProperties(json_schema_object, additional_list);
            }

            // A count shortcut. With three required properties and only two children, at least one
            // must be missing, so this throws before the per-name search. Extra non-required
            // children can make the count pass, and the per-name search below then decides.
            if (required_list != null && required_list.Count > json_instance_object_list.Count)
            {
                _exception_string = "";
                if (!String.IsNullOrEmpty(json_schema_object.ObjectName))
                {
                    _exception_string = "JsonInstanceObject: The number of objects in the JSON instance object list for the '" + json_schema_object.ObjectName + "' must be equal to the number of REQUIRED objects defined in the schema.";
                    throw new ArgumentException(_exception_string);
                }
                else
                {
                    throw new ArgumentException("JsonInstanceObject: The number of objects in the JSON instance object list must be equal to the number of  REQUIRED objects defined in the schema.");
                }
            }

            if (required_list != null && required_list.Count > 0)
            {
                foreach (JsonSchemaObject sub_jso in required_list)
                {
                    // Each required name must appear among the children. Required entries whose
                    // names are empty are skipped.
                    if (!String.IsNullOrEmpty(sub_jso.ObjectName) && !IsObjectExist(sub_jso.ObjectName, json_instance_object_list))
                    {
                        _exception_string = "JsonInstanceObject: The REQUIRED JSON schema object '" + sub_jso.ObjectName + "' is missing from the JSON data object list.";
                        throw new ArgumentException(_exception_string);
                    }
                }
            }


            
            if(json_schema_object.EnumInstanceObject != null && 
                json_schema_object.EnumInstanceObject.ObjectList != null && json_schema_object.EnumInstanceObject.ObjectList.Count > 0)
            {
                // Each enum entry is compared with the children through IsObjectPropertiesEqual,
                // which reads the entry's own child list. The loop stops at the first entry that
                // matches.
                bool enum_match = false;
                for (int i = 0; i < json_schema_object.EnumInstanceObject.ObjectList.Count; i++)
                {
                    enum_match = IsObjectPropertiesEqual(json_schema_object.EnumInstanceObject.ObjectList[i].ObjectList, json_instance_object_list);
                    if (enum_match) break;
                }
                if (!enum_match)
                {
                    _exception_string = "";
                    if (!String.IsNullOrEmpty(json_schema_object.ObjectName))
                    {
                        _exception_string = "JsonInstanceObject: The JSON List values for the '"+json_schema_object.ObjectName+"' OBJECT schema  do not correspond to any of enum values defined in the schema.";
                    }
                    else
                    {
                        _exception_string = "JsonInstanceObject: The JSON List values for the OBJECT schema correspond to any of enum values defined in the schema.";
                    }
                    throw new ArgumentException(_exception_string);
                }
            }


            //type checks
            ValidateObjectTypes(json_schema_object.ObjectName, json_schema_object, json_instance_object_list);
        }

        /// <summary>
        /// Validates an ARRAY child list in a fixed order: inclusive item count bounds, surplus
        /// elements beyond the declared item schemas, uniqueness, position-by-position checks that
        /// recurse into nested arrays and objects, and then enum.
        /// </summary>
        private void ProcessArrayType(JsonSchemaObject json_schema_object, List<JsonInstanceObject> json_instance_object_list)
        {
            //take care of minimum maximum objects
            if(json_schema_object.MinimumItems != null && json_schema_object.MinimumItems > json_instance_object_list.Count)
            {
                // Bounds are inclusive. With MinimumItems 2, one element throws here and two pass.
                _exception_string = "JsonInstanceObject: The number of objects in the JSON instance object list for the '" + json_schema_object.ObjectName + "' array object is less than the minimum number of items defined in the schema.";
                throw new ArgumentException(_exception_string);
            }

            if(json_schema_object.MaximumItems != null && json_schema_object.MaximumItems < json_instance_object_list.Count)
            {
                _exception_string = "JsonInstanceObject: The number of objects in the JSON instance object list for the '" + json_schema_object.ObjectName + "' array object is greater than the maximum number of items defined in the schema.";
                throw new ArgumentException(_exception_string);
            }

            // check for additional items if any
            if ((json_schema_object.ObjectList.Count > 1 || !this.IsItemTypesUnique(json_instance_object_list)) && json_instance_object_list.Count > json_schema_object.ObjectList.Count)
            {
                // Runs only when the list is longer than the declared item schemas and either more
                // than one item schema is declared or the elements have mixed types. For example,
                // one item schema with [1, 2, 3], all INTEGER, skips it, while [1, "a"] runs it.
                this.ValidateAdditionalItems(json_schema_object, json_instance_object_list);
            }
            

            if (json_schema_object.ObjectList == null || json_schema_object.ObjectList.Count < 1)
            {
                // With no item schemas, only the count and surplus checks above apply. Uniqueness
                // and enum are not checked for such arrays.
                return;
            }

            
            // check if all items in array are unique if we are mandated to do so
            if (json_schema_object.UniqueItems)
            {
                // Compares each pair once through Equals, so 100 elements need 4,950 comparisons.
                // Equality is by value and type, so [1, 1] throws, while [1, 1.0] passes because
                // INTEGER and NUMBER instances never compare equal.
                for (int i = 0; i < json_instance_object_list.Count; i++)
                {
                    for (int j = i + 1; j < json_instance_object_list.Count; j++)
                    {
                        if (json_instance_object_list[i].Equals(json_instance_object_list[j]))
                        {
                            _exception_string = "";
                            if (!String.IsNullOrEmpty(json_schema_object.ObjectName))
                            {
                                _exception_string = "JsonInstanceObject: The JSON instance element values for the  '"+json_schema_object.ObjectName+"' object array must be unique as defined in the schema.";
                            }
                            else
                            {
                                _exception_string = "JsonInstanceObject: The JSON instance element values for the object array must be unique as defined in the schema.";
                            }
                            throw new ArgumentException(_exception_string);
                        }
                    }
                }
            }
            

            //now go in each one of the json object in the list and validate it
            // Recursion is used here to validate single — specific objects vs. schema

            for (int i = 0; i < json_schema_object.ObjectList.Count && i < json_instance_object_list.Count; i++)
            {
                //validate individual elements with their schema counterparts
                if (json_schema_object.ObjectList[i].ObjectType == JSON_TYPE.ARRAY)
                {
                    // Item schemas apply by position, up to the shorter of the two lists. A nested
                    // ARRAY or OBJECT item recurses with that element's child list, so the whole
                    // structure is checked depth-first.
                    ProcessArrayType(json_schema_object.ObjectList[i],
                                json_instance_object_list[i].ObjectList);
                }
                else if (json_schema_object.ObjectList[i].ObjectType == JSON_TYPE.OBJECT)
                {
                    ProcessObjectType(json_schema_object.ObjectList[i],
                                json_instance_object_list[i].ObjectList);
                }
                else if (json_schema_object.ObjectList[i].ObjectConstraint != JSON_CONSTRAINT_TYPE.INVALID)
                {
                    // A primitive item schema carrying a constraint is checked against every
                    // element of the list, not only the element at position i.
                    this.ValidateArrayItemConstraint(json_schema_object.ObjectList[i], json_instance_object_list);
                }
                else
                {
                    // ValidateArrayItemTypes compares the type of each declared position with its
                    // element over the whole list, regardless of which position triggered it.
                    this.ValidateArrayItemTypes(json_schema_object, json_instance_object_list);
                }
            }

            //now check if the instance is a match with one of the enum values
            if (json_schema_object.EnumInstanceObject != null && json_schema_object.EnumInstanceObject.ObjectList != null
                && json_schema_object.EnumInstanceObject.ObjectList.Count > 0)
            {

                // An enum entry matches only with the same length and element-wise Equals in
                // order. For example, the enum [[1, 2]] accepts [1, 2] but not [2, 1] or [1, 2,
                // 3].
                bool enum_match = false;
                for (int i = 0; i < json_schema_object.EnumInstanceObject.ObjectList.Count; i++)
                {
                    if (json_instance_object_list.Count != json_schema_object.EnumInstanceObject.ObjectList[i].ObjectList.Count)
                    {
                        // A length mismatch rules this entry out without comparing any elements.
                        enum_match = false; //reset since we are not consistent any more
                    }
                    else
                    {
                        enum_match = true;
                        for (int j = 0; j < json_instance_object_list.Count; j++)
                        {
                            if (!json_instance_object_list[j].Equals(json_schema_object.EnumInstanceObject.ObjectList[i].ObjectList[j]))
                            {
                                enum_match = false;
                                break;
                            }
                        }
                    }

                    if (enum_match) break;
                }

                if (!enum_match)
                {
                    _exception_string = "";
                    if (!String.IsNullOrEmpty(json_schema_object.ObjectName))
                    {
                        _exception_string = "JsonInstanceObject: The JSON instance value for the '"+json_schema_object.ObjectName+"' ARRAY schema object does not correspond to any of enum values defined in the schema.";
                    }
                    else
                    {
                        _exception_string = "JsonInstanceObject: The JSON instance value for the ARRAY schema object does not correspond to any of enum values defined in the schema.";
                    }
                    
                    throw new ArgumentException(_exception_string);
                }
            }
        }

        /// <summary>
        /// Adds a copy made by CopyObject, which copies values and child lists recursively and
        /// shares the schema reference. Later changes to the caller's instances do not reach this
        /// list.
        /// </summary>
        private void AddObject(JsonInstanceObject json_instance_object)
        {
            if(json_instance_object == null)
            {
                return;
            }

            if(_object_list == null)
            {
                _object_list = new List<JsonInstanceObject>();
            }

            JsonInstanceObject new_json_object = CopyObject(json_instance_object);
            // Names of array children are blanked, so a copied array's first child reads as
            // unnamed to GuessObjectListType. Under Equals, a blank name also matches any name.
            if (this.ObjectType == JSON_TYPE.ARRAY) new_json_object._object_name = string.Empty;

            _object_list.Add(new_json_object);
        }

        private void AddObjects(List<JsonInstanceObject> json_instance_object_list)
        {
            // A null or empty list adds nothing and leaves _object_list null rather than empty.
            if(json_instance_object_list == null || json_instance_object_list.Count < 1)
            {
                return;
            }

            foreach(JsonInstanceObject inst_obj in json_instance_object_list)
            {
                this.AddObject(inst_obj);
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive. An empty name or an empty list gives false, and
        /// children with empty names never match.
        /// </summary>
        private bool IsObjectExist(String object_name, List<JsonInstanceObject> json_instance_object_list)
        {
            if (object_name == null || object_name == String.Empty || json_instance_object_list == null || json_instance_object_list.Count < 1)
            {
                return false;
            }

            foreach (JsonInstanceObject json_Obj in json_instance_object_list)
            {
                if (!String.IsNullOrEmpty(json_Obj.ObjectName) && json_Obj.ObjectName.Equals(object_name))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Decides from the first element alone. An unnamed first child means ARRAY and a named one
        /// means OBJECT, so a list whose first child is "a" and second is unnamed counts as OBJECT.
        /// A null list gives INVALID.
        /// </summary>
        private static JSON_TYPE GuessObjectListType(List<JsonInstanceObject> json_instance_object_list)
        {
            if(json_instance_object_list == null)
            {
                return JSON_TYPE.INVALID;
            }

            if(json_instance_object_list[0].ObjectName == null || json_instance_object_list[0].ObjectName == String.Empty)
            {
                return JSON_TYPE.ARRAY;
            }
            
            return JSON_TYPE.OBJECT;
        }

        /// <summary>
        /// Decides whether a value fits a schema. A concrete schema type matches only when it
        /// equals json_type, without looking at the value. For type INVALID with a non-empty
        /// sub-schema list, the constraint decides: NOT passes when no sub-schema accepts the
        /// value, ALLOF when all do, ONEOF when exactly one does, and ANYOF when at least one does.
        /// As a side effect, _json_schema_object_holder records a sub-schema for the caller.
        /// </summary>
        private bool IsValidJsonType(JsonSchemaObject json_schema_object, JSON_TYPE json_type, object instance_value)
        {
            if (json_schema_object == null)
            {
                return false;
            }

            //Valid JSON type is true when it is consistent with the JSON schema
            
            if (json_schema_object.ObjectType != JSON_TYPE.INVALID)
            {
                if (json_schema_object.ObjectType == json_type)
                {
                    return true;
                }
            }

            //validate the NOT constraint
     
            if (json_schema_object.ObjectType == JSON_TYPE.INVALID &&
               json_schema_object.ObjectConstraint == JSON_CONSTRAINT_TYPE.NOT &&
               json_schema_object.ObjectList != null && json_schema_object.ObjectList.Count > 0)
            {
                // For example, not:[string] with the long value 5 passes, because the STRING
                // sub-schema requires a System.String and rejects an Int64. Any sub-schema that
                // accepts the value makes the result false.
                foreach (JsonSchemaObject object_too_check in json_schema_object.ObjectList)
                {
                    if (this.IsValidJsonSchema(object_too_check, instance_value))
                    {
                        return false;
                    }
                }

                return true;
            }

            if (json_schema_object.ObjectType == JSON_TYPE.INVALID &&
                json_schema_object.ObjectConstraint == JSON_CONSTRAINT_TYPE.ALLOF &&
                json_schema_object.ObjectList != null && json_schema_object.ObjectList.Count > 0)
            {
                foreach (JsonSchemaObject object_too_check in json_schema_object.ObjectList)
                {
                    // The holder is set before each test. After success it points at the last
                    // sub-schema, and after a failure it points at the sub-schema that failed.
                    this._json_schema_object_holder = object_too_check;
                    if (!this.IsValidJsonSchema(object_too_check, instance_value))
                    {
                        return false;
                    }
                }

                return true;
            }

            //validate the oneOf
            
            if (json_schema_object.ObjectType == JSON_TYPE.INVALID &&
                json_schema_object.ObjectConstraint == JSON_CONSTRAINT_TYPE.ONEOF &&
                json_schema_object.ObjectList != null && json_schema_object.ObjectList.Count > 0)
            {
                // For example, oneOf:[integer, number] with the long value 3 matches both, because
                // NUMBER also accepts Int64, so the result is false. Counting stops at 2, and when
                // the count ends at 1 the holder is that single match.
                int match_count = 0;
                foreach (JsonSchemaObject object_too_check in json_schema_object.ObjectList)
                {
                    if (this.IsValidJsonSchema(object_too_check, instance_value))
                    {
                        match_count++;
                        this._json_schema_object_holder = object_too_check;
                    }
                    if (match_count > 1) break;
                }

                // A count of 0 or 2 falls through to the final return false. The ONEOF and ANYOF
                // branches are an if/else-if pair, so only one of them can run.
                if(match_count == 1)
                {
                    return true;
                }
            }
            //validate the ANYOF constraint
            else if (json_schema_object.ObjectType == JSON_TYPE.INVALID &&
                     json_schema_object.ObjectConstraint == JSON_CONSTRAINT_TYPE.ANYOF &&
                     json_schema_object.ObjectList != null && json_schema_object.ObjectList.Count > 0)
            {
               
                // ANYOF returns at the first acceptable sub-schema and records it. Later
                // sub-schemas are not tested.
                foreach (JsonSchemaObject object_too_check in json_schema_object.ObjectList)
                {
                    if (this.IsValidJsonSchema(object_too_check, instance_value))
                    {
                        this._json_schema_object_holder = object_too_check;
                        return true;
                    }
                }
            }

            // Reached when a concrete type differs from json_type, when a constraint has a null or
            // empty sub-schema list, or when ONEOF or ANYOF found no acceptable match.
            return false;
        }

        /// <summary>
        /// Checks a value against one sub-schema by constructing an instance of the matching kind
        /// and treating any exception as failure. The value's runtime type decides whether a
        /// constructor is tried at all. A boxed Int32 or Int64 is accepted for INTEGER and NUMBER,
        /// a Double only for NUMBER. A NULL sub-schema returns true for any value without building
        /// an instance.
        /// </summary>
        private bool IsValidJsonSchema(JsonSchemaObject json_schema_object, object instance_value)
        {
            // Null passes only a NULL sub-schema. For every other type, a null value fails before
            // the switch.
            if (json_schema_object == null || (instance_value == null && json_schema_object.ObjectType != JSON_TYPE.NULL))
            {
                return false;
            }

            List<JsonInstanceObject> JIOL = null;
            bool schema_ok = false;

            try
            {
                switch (json_schema_object.ObjectType)
                {
                    case JSON_TYPE.ARRAY:
                        // Type identity is tested by the full runtime type name. A
                        // List<JsonInstanceObject> is required, and its first child then decides
                        // between ARRAY and OBJECT through GuessObjectListType.
                        if (instance_value.GetType().ToString().Equals("System.Collections.Generic.List`1[JsonEngine.JsonInstanceObject]"))
                        {
                            JIOL = (List<JsonInstanceObject>)instance_value;
                            if (JsonInstanceObject.GuessObjectListType(JIOL) == JSON_TYPE.ARRAY)
                            {
                                // The built instance is discarded, because only whether the
                                // constructor throws matters. It has its own holder field, so the
                                // outer instance's holder is not touched.
                                new JsonInstanceObject(json_schema_object, JIOL);
                                schema_ok = true;
                            }
                        }
                        break;
                    case JSON_TYPE.BOOLEAN:
                        if (instance_value.GetType().ToString().Equals("System.Boolean"))
                        {
                            // Only a boxed System.Boolean reaches the boolean constructor. A null
                            // never gets here, because the guard at the top rejects it for
                            // non-NULL schemas.
                            new JsonInstanceObject(json_schema_object, (bool?)Convert.ToBoolean(instance_value));
                            schema_ok = true;
                        }
                        break;
                    case JSON_TYPE.INTEGER:
                        if (instance_value.GetType().ToString().Equals("System.Int64") || instance_value.GetType().ToString().Equals("System.Int32"))
                        {
                            // Both Int32 and Int64 are widened to long, so the long constructor
                            // applies the INTEGER keywords.
                            new JsonInstanceObject(json_schema_object, (long?)Convert.ToInt64(instance_value));
                            schema_ok = true;
                        }
                        break;
                    case JSON_TYPE.NUMBER:
                        //Note the type native JSON type behind NUMBER could be INT64
                        if (instance_value.GetType().ToString().Equals("System.Double") ||
                           instance_value.GetType().ToString().Equals("System.Int64") ||
                           instance_value.GetType().ToString().Equals("System.Int32"))
                        {
                            // Integer kinds are converted to double. For example, the long value 7
                            // against a number sub-schema with maximum 5 builds NUMBER 7.0, which
                            // fails the range check.
                            new JsonInstanceObject(json_schema_object, (double?)Convert.ToDouble(instance_value));
                            schema_ok = true;
                        }
                        break;
                    case JSON_TYPE.NULL:
                        // No instance is built. A NULL sub-schema accepts any value that reaches
                        // it, null or not.
                        schema_ok = true;
                        break;
                    case JSON_TYPE.STRING:
                        if (instance_value.GetType().ToString().Equals("System.String"))
                        {
                            // Only a System.String is tried, and the string constructor then
                            // applies that sub-schema's length, enum and pattern checks.
                            new JsonInstanceObject(json_schema_object, Convert.ToString(instance_value));
                            schema_ok = true;
                        }
                        break;
                    case JSON_TYPE.OBJECT:
                        if (instance_value.GetType().ToString().Equals("System.Collections.Generic.List`1[JsonEngine.JsonInstanceObject]"))
                        {
                            JIOL = (List<JsonInstanceObject>)instance_value;
                            if (JsonInstanceObject.GuessObjectListType(JIOL) == JSON_TYPE.OBJECT)
                            {
                                new JsonInstanceObject(json_schema_object, JIOL);
                                schema_ok = true;
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            catch
            {
                // Any exception from a nested constructor counts as a mismatch, not only
                // ArgumentException.
                schema_ok = false;
            }

            return schema_ok;
        }

        /// <summary>
        /// For each declared property that has a child of the same name, the child's type and value
        /// must satisfy that property's schema through IsValidJsonType. Missing required properties
        /// throw, and undeclared children are ignored here.
        /// </summary>
        private void ValidateObjectTypes(string object_name, JsonSchemaObject json_schema_object_properties, List <JsonInstanceObject> json_instance_object_list)
        {
            if (json_instance_object_list == null || json_instance_object_list.Count < 1 || json_schema_object_properties == null)
            {
                // An empty or null list, or a missing schema, ends the check with an exception
                // rather than passing silently.
                if(!String.IsNullOrEmpty(object_name))
                {
                    _exception_string = "JsonInstanceObject: Unable to verify the JSON instance types for the '"+object_name+"' object as defined in the schema.";
                    throw new ArgumentException(_exception_string);
                }
                else
                {
                    throw new ArgumentException("JsonInstanceObject: Unable to verify the JSON instance types defined in the schema");
                }
               
            }

            if (json_schema_object_properties.ObjectList == null ||
                json_schema_object_properties.ObjectList.Count < 1)
            {
                // A schema without declared properties has nothing to compare, so every child is
                // accepted here.
                return;
            }

            JsonInstanceObject val = null;
            foreach (JsonSchemaObject js in json_schema_object_properties.ObjectList)
            {
                //vals from schema object
                val = JsonInstanceObject.FindInstanceObjectByName(js.ObjectName, json_instance_object_list);
                if (val != null)
                {
                    // Because the child's own ObjectType is passed in, a concrete property schema
                    // matches only an equal type. For example, an INTEGER child 3 fails against a
                    // NUMBER property schema, because IsValidJsonType compares the types directly.
                    if (!this.IsValidJsonType(js, val.ObjectType, this.GetInstanceValue(val)))
                    {
                        _exception_string = "JsonInstanceObject: The JSON type for the '"+js.ObjectName+"' object in the JSON data object list is not consistent with the type defined in the schema.";
                        throw new ArgumentException(_exception_string);
                    }
                }
                else if (js.IsRequired)
                {
                    // A required property with no child of that name throws. Earlier,
                    // ProcessObjectType has already checked for missing required names.
                    _exception_string = "JsonInstanceObject: The '"+js.ObjectName+"' object in the JSON data object list cannot be null.";
                    throw new ArgumentException(_exception_string);
                }
            }
        }

        /// <summary>
        /// Receives only the children whose names match no declared property. If
        /// AdditionalPropertiesBool is false and AdditionalPropertiesList is empty, any such child
        /// throws. With a list, extra child i is checked against entry i, or against entry 0 once i
        /// runs past the end. Pattern properties are checked afterwards.
        /// </summary>
        private void ValidateAdditionalProperties(JsonSchemaObject json_schema_object, List<JsonInstanceObject> json_instance_object_list)
        {
            //if(additionalProperties is false && we need additional items)
            if (!json_schema_object.AdditionalPropertiesBool)
            {
                //unless we have other constraints, we need to provide additional items to match the list
                if (json_schema_object.AdditionalPropertiesList == null ||
                    json_schema_object.AdditionalPropertiesList.Count < 1)
                {
                    _exception_string = "";
                    if (!String.IsNullOrEmpty(json_schema_object.ObjectName))
                    {
                        _exception_string ="JsonInstanceObject: The number of objects in the JSON instance OBJECT list for the '"+json_schema_object.ObjectName+"' must be equal to the number of objects defined in the schema.";
                    }
                    else
                    {
                        _exception_string = "JsonInstanceObject: The number of objects in the JSON instance OBJECT list must be equal to the number of objects defined in the schema.";
                    }
                    throw new ArgumentException(_exception_string);
                }
            }

            if (json_schema_object.AdditionalPropertiesList != null &&
                json_schema_object.AdditionalPropertiesList.Count > 0)
            {
                int index = -1;

                //check the additional properties in the array
                for (int i = 0; i < json_instance_object_list.Count; i++)
                {
                    index = i;
                    JsonSchemaObject jso = null;

                    // For example, with two schemas in the list and four extra children, children
                    // 0 and 1 use entries 0 and 1, and children 2 and 3 fall back to entry 0.
                    if (index > json_schema_object.AdditionalPropertiesList.Count - 1)
                    {
                        jso = json_schema_object.AdditionalPropertiesList[0];
                    }
                    else
                    {
                        jso = json_schema_object.AdditionalPropertiesList[index];
                    }
                    //Since the list of JIO could be heterogenous in this case, we pass each item's own value to the IsValidJsonType function
                    //Let it compute the types needed on its own
                    if (!this.IsValidJsonType(jso, json_instance_object_list[i].ObjectType, this.GetInstanceValue(json_instance_object_list[i])))
                    {
                        if (index > json_schema_object.AdditionalPropertiesList.Count - 1 ||
                          !this.IsValidJsonType(jso, json_instance_object_list[i].ObjectType, this.GetInstanceValue(json_instance_object_list[i])))
                        {
                            _exception_string = "";
                            if (!String.IsNullOrEmpty(json_schema_object.ObjectName))
                            {
                                _exception_string = "ValidateAdditionalProperties: The JSON instance value type for the '" + json_schema_object.ObjectName + "' JSON OBJECT item does not match the type defined in the schema.";
                            }
                            else
                            {
                                _exception_string = "ValidateAdditionalProperties: An element in the JSON OBJECT item has a type that does not match the element type defined in the schema.";
                            }
                            throw new ArgumentException(_exception_string);
                        }
                    }
                }
            }//end of if

            // what if there is a pattern properties to validate    

            if(json_schema_object.PatternProperties != null && 
            json_schema_object.PatternProperties.ObjectList != null&&
            json_schema_object.PatternProperties.ObjectList.Count > 0)
            {
                // Runs after the additional-property checks, so an extra child must pass both its
                // positional schema and any matching pattern schema.
                ValidatePatternProperties(json_schema_object, json_instance_object_list);
            }
        }

        /// <summary>
        /// For each child whose name matches a pattern-property key, the child's value is rebuilt
        /// as an instance of the matching schema's type. Any exception becomes an ArgumentException
        /// that names the child and the pattern schema. Children whose names match no pattern are
        /// left alone.
        /// </summary>
        private void ValidatePatternProperties(JsonSchemaObject json_schema_object, List<JsonInstanceObject> json_instance_object_list)
        {
            if(json_schema_object == null || json_schema_object.PatternProperties == null || 
               json_schema_object.PatternProperties.ObjectList == null || 
               json_schema_object.PatternProperties.ObjectList.Count < 1)
            {
                return;
            }

            JsonSchemaObject jso_temp = null;
            //check the additional properties in the array
            for (int i = 0; i < json_instance_object_list.Count; i++)
            {
                // Only the first matching pattern is used, in the order of the PatternProperties
                // list.
                jso_temp = GetMatchingPattern(json_schema_object, json_instance_object_list[i].ObjectName);
                
                if (null != jso_temp)
                {
                    bool schema_ok = true;
                    
                    try
                    {
                        switch (jso_temp.ObjectType)
                         {
                             case JSON_TYPE.NUMBER:
                                 // Each case reads the getter for the pattern schema's type. A
                                 // child of another type supplies that getter's default. For
                                 // example, an INTEGER child under a NUMBER pattern passes a null
                                 // double, which the NUMBER constructor rejects unless the pattern
                                 // schema has a default.
                                 new JsonInstanceObject(jso_temp, json_instance_object_list[i].ObjectDoubleValue);
                                 break;
                             case JSON_TYPE.INTEGER:
                                 new JsonInstanceObject(jso_temp, json_instance_object_list[i].ObjectIntegerValue);
                                 break;
                             case JSON_TYPE.BOOLEAN:
                                 new JsonInstanceObject(jso_temp, json_instance_object_list[i].ObjectBooleanValue);
                                 break;
                             case JSON_TYPE.STRING:
                                 new JsonInstanceObject(jso_temp, json_instance_object_list[i].ObjectStringValue);
                                 break;
                             case JSON_TYPE.NULL:
                                 // A NULL pattern accepts only a NULL child. The plain Exception
                                 // thrown here is caught below and reported like any other
                                 // mismatch.
                                 if(json_instance_object_list[i].ObjectType != JSON_TYPE.NULL)
                                 {
                                    throw new Exception();
                                 }
                                 else
                                 {
                                     new JsonInstanceObject(jso_temp);
                                 }
                                 
                                 break;
                             case JSON_TYPE.ARRAY:
                                 new JsonInstanceObject(jso_temp, json_instance_object_list[i].ObjectList);
                                 break;
                             case JSON_TYPE.OBJECT:
                                 new JsonInstanceObject(jso_temp, json_instance_object_list[i].ObjectList);
                                 break;
                             // Pattern schemas of any type not listed, such as INVALID, pass
                             // without checks.
                             default:
                                 break;
                         }
                    }
                    catch
                    {
                        schema_ok = false;
                    }

                    if (!schema_ok)
                    {
                        throw new ArgumentException("ValidatePatternProperties: The '"+json_instance_object_list[i].ObjectName+"' instance value is not consistent with the schema defined for the '"+jso_temp.ObjectName+"' object");
                    }
                }//end of if
            }// end of for
        }

        /// <summary>
        /// Returns the first pattern-property schema whose ObjectName, used as a regular
        /// expression, matches anywhere in the child's name. Unlike the string Pattern keyword,
        /// nothing adds anchors here, so the pattern "id" matches "user_id". An empty name gives
        /// null.
        /// </summary>
        private JsonSchemaObject GetMatchingPattern(JsonSchemaObject json_schema_object, string object_name)
        {
            if(json_schema_object == null || 
               json_schema_object.PatternProperties == null || 
               json_schema_object.PatternProperties.ObjectList == null || 
               json_schema_object.PatternProperties.ObjectList.Count < 1 || 
               String.IsNullOrEmpty(object_name))
            {
                return null;
            }

            foreach(JsonSchemaObject temp_jso in json_schema_object.PatternProperties.ObjectList)
            {
                if(Regex.Match(object_name, temp_jso.ObjectName).Success)
                {
                    return temp_jso;
                }
            }

            return null;
        }

        /// <summary>
        /// For each dependency entry whose name appears among the children, every schema listed
        /// under that entry must have a child of the same name, and that child's MySchemaObject
        /// must BasicEquals the listed schema. For example, a dependency from credit_card to
        /// [billing_address] throws when credit_card is present without billing_address.
        /// </summary>
        private void ValidateObjectDependencies(JsonSchemaObject json_schema_object, List<JsonInstanceObject> json_instance_object_list)
        {
            foreach (JsonSchemaObject dependency_jso in json_schema_object.DependenciesObject.ObjectList)
            {                
                //iseither of the items in dependency list
                if (IsObjectExist(dependency_jso.ObjectName, json_instance_object_list))
                {
                    JsonInstanceObject temp_ji = null;

                    foreach (JsonSchemaObject jso in dependency_jso.ObjectList)
                    {
                        // Looked up by the dependent schema's name among the same sibling list,
                        // not across the whole tree.
                        temp_ji = JsonInstanceObject.FindInstanceObjectByName(jso.ObjectName, json_instance_object_list);

                        if (temp_ji == null)
                        {
                            throw new ArgumentException("ValidateObjectDependencies: The '" + dependency_jso.ObjectName +
                                "' schema object is dependent on a missing object instance named '" + jso.ObjectName + "'.");
                        }

                        // MySchemaObject is the schema the child was built against after
                        // constraint resolution, so a child resolved through a sub-schema is
                        // compared as that sub-schema.
                        if (!temp_ji.MySchemaObject.BasicEquals(jso))
                        {
                            throw new ArgumentException("ValidateObjectDependencies: A schema mismatch between the '" +
                                               jso.ObjectName + "' schema object and its associated instance value is detected.");
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Checks types by position: item schema i must have exactly the same ObjectType as element
        /// i, for as many positions as both lists have. No value keywords are applied here. For
        /// example, items [string, integer] accept ["a", 2] and throw on [2, "a"].
        /// </summary>
        private void ValidateArrayItemTypes(JsonSchemaObject json_schema_object, List<JsonInstanceObject> json_instance_object_list)
        {
            if (json_instance_object_list == null || json_instance_object_list.Count < 1 || json_schema_object == null)
            {
                _exception_string = "";
                if (!String.IsNullOrEmpty(json_schema_object.ObjectName))
                {
                    _exception_string = "ValidateArrayItemTypes: Unable to verify the JSON instance types for the '"+json_schema_object.ObjectName+"' object as defined in the schema.";
                    throw new ArgumentException(_exception_string);
                }
                else
                {
                    throw new ArgumentException("ValidateArrayItemTypes: JsonInstanceObject: Unable to verify the JSON instance types defined in the schema."); 
                }
            }

            //No array item definition here, so no type check
            if (json_schema_object.ObjectList == null || json_schema_object.ObjectList.Count < 1)
            {
                return;
            }

            // Only positions present in both lists are collected. Item schemas beyond the instance
            // length are not required to be filled.
            List<JsonSchemaObject> arr_json_schema_obj_properties = new List<JsonSchemaObject>();
            for (int i = 0; i < json_schema_object.ObjectList.Count && i < json_instance_object_list.Count; i++)
            {
                if (json_schema_object.ObjectList[i] == null)
                {
                    _exception_string = "";
                    if (!String.IsNullOrEmpty(json_schema_object.ObjectName))
                    {
                        _exception_string = "ValidateArrayItemTypes: The JSON Object in the JSON ARRAY "+json_schema_object.ObjectName+" cannot be null.";
                    }
                    else
                    {
                        _exception_string = "ValidateArrayItemTypes: The JSON Object in the JSON ARRAY cannot be null.";
                    }
                    throw new ArgumentException(_exception_string);
                }
                arr_json_schema_obj_properties.Add(json_schema_object.ObjectList[i]);
            }

            if (arr_json_schema_obj_properties == null || arr_json_schema_obj_properties.Count < 1)
            {
                return;
            }

            if (arr_json_schema_obj_properties.Count > json_instance_object_list.Count)
            {
                _exception_string = "";
                if (!String.IsNullOrEmpty(json_schema_object.ObjectName))
                {
                    _exception_string = "ValidateArrayItemTypes: The number of items in the instance list must be greater than or equal to the the number of items defined for the "+ json_schema_object.ObjectName+  " array in the schema";
                }
                else
                {
                    _exception_string = "ValidateArrayItemTypes: The number of items in the instance list must be greater than or equal to the the number of items defined for the array in the schema";
                }

                throw new ArgumentException(_exception_string);
            }

            //now check individually the types of the items
            for (int i = 0; i < arr_json_schema_obj_properties.Count; i++)
            {
                // A null element at a checked position throws before its type is read.
                if (json_instance_object_list[i] == null)
                {
                    _exception_string = "ValidateArrayItemTypes: The JSON instance Object in the JSON ARRAY cannot be null";
                    throw new ArgumentException(_exception_string);
                }

                // Types must match exactly, so an INTEGER element under a NUMBER item schema
                // throws here.
                if (arr_json_schema_obj_properties[i].ObjectType != json_instance_object_list[i].ObjectType)
                {
                    _exception_string = "";
                    if (!String.IsNullOrEmpty(json_schema_object.ObjectName))
                    {
                        _exception_string = "ValidateArrayItemTypes: The JSON instance value type for the '" + json_schema_object.ObjectName + "' array item does not match the type defined in the schema.";
                    }
                    else
                    {
                        _exception_string = "ValidateArrayItemTypes: An element in the array item has a type that does not match the element type defined in the schema.";
                    }
                    throw new ArgumentException(_exception_string);
                }
            }
        }
        
        /// <summary>
        /// Checks elements beyond the declared item schemas. Without AdditionalItemsBool and
        /// without an AdditionalItemsList, any surplus throws. With a list, surplus element i is
        /// checked against AdditionalItemsList[i minus the declared count], falling back to entry 0
        /// past the end.
        /// </summary>
        private void ValidateAdditionalItems(JsonSchemaObject json_schema_object, List<JsonInstanceObject> json_instance_object_list)
        {
            //if(additionalItems is false && we need additional items)
            if (!json_schema_object.AdditionalItemsBool)
            {
                //unless we have other constraints, we need to provide additional items to match the list
                if (json_schema_object.AdditionalItemsList == null ||
                    json_schema_object.AdditionalItemsList.Count < 1)
                {
                    _exception_string = "";
                    if (!String.IsNullOrEmpty(json_schema_object.ObjectName))
                    {
                        _exception_string = "JsonInstanceObject: The number of objects in the JSON instance ARRAY list for the '" + json_schema_object.ObjectName + "' must be equal to the number of objects defined in the schema.";
                    }
                    else
                    {
                        _exception_string = "JsonInstanceObject: The number of objects in the JSON instance ARRAY list must be equal to the number of objects defined in the schema.";
                    }
                    throw new ArgumentException(_exception_string);
                }
            }

            if (json_schema_object.AdditionalItemsList != null &&
                json_schema_object.AdditionalItemsList.Count > 0)
            {
                int index = -1;

                //check the additional properties in the array
                for (int i = json_schema_object.ObjectList.Count; i < json_instance_object_list.Count; i++)
                {
                    // For example, with two declared items, one additional schema and five
                    // elements, elements 2, 3 and 4 give indices 0, 1 and 2, and indices 1 and 2
                    // fall back to entry 0.
                    index = i - json_schema_object.ObjectList.Count;
                    if (!this.IsValidJsonType(json_schema_object.AdditionalItemsList[index < json_schema_object.AdditionalItemsList.Count ? index : 0], json_instance_object_list[i].ObjectType, this.GetInstanceValue(json_instance_object_list[i])))
                    {
                        _exception_string = "";
                        if (!String.IsNullOrEmpty(json_schema_object.ObjectName))
                        {
                            _exception_string = "ValidateAdditionalItems: The JSON instance value type for the '" + json_schema_object.ObjectName + "' JSON ARRAY item does not match the type defined in the schema.";
                        }
                        else
                        {
                            _exception_string = "ValidateAdditionalItems: An element in the JSON ARRAY item has a type that does not match the element type defined in the schema.";
                        }

                        throw new ArgumentException(_exception_string);
                    }
                }
            }
        }

        /// <summary>
        /// Every element's ObjectValue must satisfy the item schema. Because json_type is INVALID,
        /// the result comes from the schema's constraint branches in IsValidJsonType rather than
        /// from a direct type match.
        /// </summary>
        private void ValidateArrayItemConstraint(JsonSchemaObject json_schema_object, List<JsonInstanceObject> json_instance_object_list)
        {
            foreach (JsonInstanceObject json in json_instance_object_list)
            {
                if (!IsValidJsonType(json_schema_object, JSON_TYPE.INVALID, json.ObjectValue))
                {
                    if (!String.IsNullOrEmpty(json_schema_object.ObjectName))
                    {
                        _exception_string = "ValidateArrayItemConstraint: Unable to verify the JSON instance types for the '"+json_schema_object.ObjectName+"' object as defined in the schema.";
                        throw new ArgumentException(_exception_string);
                    }
                    else
                    {
                        throw new ArgumentException("ValidateArrayItemConstraint: JsonInstanceObject: Unable to verify the JSON instance types defined in the schema.");
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when every element has the same ObjectType, comparing all pairs, and also
        /// for null, empty or single-element lists. For example, [1, 2] gives true and [1, "a"]
        /// gives false.
        /// </summary>
        private bool IsItemTypesUnique(List<JsonInstanceObject> json_instance_object_list)
        {
            if (json_instance_object_list == null)
            {
                return true;
            }

            for (int i = 0; i < json_instance_object_list.Count; i++)
            {
                for (int j = i + 1; j < json_instance_object_list.Count; j++)
                {
                    if (json_instance_object_list[i].ObjectType != json_instance_object_list[j].ObjectType)
                    {
                        return false;
                    }
                }
            }

            return true;
        }
        
        /// <summary>
        /// Value equality: same type, names equal unless either name is empty, then a comparison by
        /// type. Because an empty name matches any name, an array element whose name AddObject
        /// blanked can equal a named property with the same value. Arrays compare in order, objects
        /// by name.
        /// </summary>
        public Boolean Equals(JsonInstanceObject other_object)
        {
            if (other_object == null)
            {
                return false;
            }

            // A reference check, so an instance is always equal to itself without comparing its
            // value.
            if (this == other_object)
            {
                return true;
            }

            if (other_object.ObjectType != this.ObjectType)
            {
                return false;
            }

            // Because of allOf, oneOf, anyOf and nullable the names should not match automatically
            //also it the json instance value types do not match we are not consistent
            if (!String.IsNullOrEmpty(this.ObjectName) && !String.IsNullOrEmpty(other_object.ObjectName) &&
                !this.ObjectName.Equals(other_object.ObjectName))
            {
                return false;
            }

            bool match = false;

            switch (this.ObjectType)
            {
                case JSON_TYPE.NUMBER:
                     // Nullable<double>.Equals compares exact binary values and treats NaN as
                     // equal to NaN.
                     match = this.ObjectDoubleValue.Equals(other_object.ObjectDoubleValue);
                    break;
                case JSON_TYPE.INTEGER:
                    match = this.ObjectIntegerValue.Equals(other_object.ObjectIntegerValue);
                    break;
                case JSON_TYPE.STRING:
                     // String comparison is ordinal and case-sensitive, so "A" and "a" differ.
                     match = this.ObjectStringValue.Equals(other_object.ObjectStringValue);
                    break;
                case JSON_TYPE.BOOLEAN:
                    match = this.ObjectBooleanValue.Equals(other_object.ObjectBooleanValue);
                    break;
                case JSON_TYPE.ARRAY:
                    match = this.IsListEqual(this.ObjectList, other_object.ObjectList);
                    break;
                case JSON_TYPE.OBJECT:
                    match = this.IsObjectPropertiesEqual(this.ObjectList, other_object.ObjectList);
                    break;
                case JSON_TYPE.NULL:
                    // Two NULL instances with compatible names are always equal.
                    match = true;
                    break;
                default:
                    break;
            }
            
            return match;
        }

        /// <summary>
        /// Both null gives equal, and exactly one null gives unequal. Otherwise the counts must
        /// match and the elements must be equal pairwise in order, so [1, 2] and [2, 1] differ.
        /// </summary>
        private bool IsListEqual(List<JsonInstanceObject> json_instance_list_a, List<JsonInstanceObject> json_instance_list_b)
        {
            if (json_instance_list_a == null && json_instance_list_b == null)
            {
                return true;
            }

            if (json_instance_list_a == null && json_instance_list_b != null)
            {
                return false;
            }

            if (json_instance_list_a != null && json_instance_list_b == null)
            {
                return false;
            }

            if (json_instance_list_a.Count != json_instance_list_b.Count)
            {
                return false;
            }
            //now go and check in order in the arrays... This is prescribed
            for (int i = 0; i < json_instance_list_a.Count; i++)
            {
                if (!json_instance_list_a[i].Equals(json_instance_list_b[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Both null gives equal, and exactly one null gives unequal. Lists of different lengths,
        /// such as 2 and 3 children, return false before any lookup. Otherwise each child of the
        /// first list is looked up in the second by its name through FindInstanceObjectByName and
        /// must equal the result.
        /// </summary>
        private bool IsObjectPropertiesEqual(List<JsonInstanceObject> json_instance_list_a, List<JsonInstanceObject> json_instance_list_b)
        {
            if (json_instance_list_a == null && json_instance_list_b == null)
            {
                return true;
            }

            if (json_instance_list_a == null && json_instance_list_b != null)
            {
                return false;
            }

            if (json_instance_list_a != null && json_instance_list_b == null)
            {
                return false;
            }

            if (json_instance_list_a.Count != json_instance_list_b.Count)
            {
                return false;
            }

            //now go and check in the sub items as separate objects.. Objects can be ordered.
            JsonInstanceObject temp_obj = null;
            foreach (JsonInstanceObject json_inst_obj in json_instance_list_a)
            {
                temp_obj = JsonInstanceObject.FindInstanceObjectByName(json_inst_obj.ObjectName, json_instance_list_b);

                if (temp_obj == null || !temp_obj.Equals(json_inst_obj))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Maps an instance to the same boxed value that its ObjectValue property returns. A null
        /// instance gives null, and so do NULL and INVALID types.
        /// </summary>
        private object GetInstanceValue(JsonInstanceObject json_instance)
        {
            if(json_instance == null)
            {
                return null;
            }

            object object_value = null;
            switch (json_instance.ObjectType)
            {
                case JSON_TYPE.ARRAY:
                    object_value = json_instance.ObjectList;
                    break;
                case JSON_TYPE.BOOLEAN:
                    object_value = json_instance.ObjectBooleanValue;
                    break;
                case JSON_TYPE.INTEGER:
                    object_value = json_instance.ObjectIntegerValue;
                    break;
                case JSON_TYPE.NUMBER:
                    object_value = json_instance.ObjectDoubleValue;
                    break;
                case JSON_TYPE.STRING:
                    object_value = json_instance.ObjectStringValue;
                    break;
                case JSON_TYPE.OBJECT:
                    object_value = json_instance.ObjectList;
                    break;
                case JSON_TYPE.INVALID:
                case JSON_TYPE.NULL:
                default:
                    break;
            }

            return object_value;
        }

        /// <summary>
        /// Produces a multi-line text dump: name, type, and value for scalar types, then a
        /// separator line (asterisks for containers, dashes otherwise), then each child
        /// recursively. For example, an INTEGER named n holding 5 prints "Name: n", "Type:
        /// INTEGER", "Value: 5" and a dashed line.
        /// </summary>
        public static string PrintObject(JsonInstanceObject json_instance_object)
        {
            if (json_instance_object == null)
            {
                return string.Empty;
            }

            StringBuilder strBuilderObj = new StringBuilder();

            strBuilderObj.Append("Name: " + json_instance_object.ObjectName + "\n");
            strBuilderObj.Append("Type: " + json_instance_object.ObjectType + "\n");

            if (json_instance_object.ObjectType == JSON_TYPE.STRING)
            {
                strBuilderObj.Append("Value: " + json_instance_object.ObjectStringValue + "\n");
            }
            else if (json_instance_object.ObjectType == JSON_TYPE.BOOLEAN)
            {
                strBuilderObj.Append("Value: " + json_instance_object.ObjectBooleanValue + "\n");
            }
            else if (json_instance_object.ObjectType == JSON_TYPE.NUMBER)
            {
                strBuilderObj.Append("Value: " + json_instance_object.ObjectDoubleValue + "\n");
            }
            else if (json_instance_object.ObjectType == JSON_TYPE.INTEGER)
            {
                strBuilderObj.Append("Value: " + json_instance_object.ObjectIntegerValue + "\n");
            }
            else if (json_instance_object.ObjectType == JSON_TYPE.NULL)
            {
                // A NULL instance prints the literal string value null set by the NULL
                // constructor.
                strBuilderObj.Append("Value: " + json_instance_object.ObjectStringValue + "\n");
            }

            if(json_instance_object.ObjectType == JSON_TYPE.ARRAY || json_instance_object.ObjectType == JSON_TYPE.OBJECT)
            {
                strBuilderObj.Append("******************************************** \n");
            }
            else
            {
                strBuilderObj.Append("-------------------------------------------------------------------- \n");
            }
            

            if(json_instance_object.ObjectList != null && json_instance_object.ObjectList.Count > 0)
            {
                foreach(JsonInstanceObject jso in json_instance_object.ObjectList)
                {
                    // Each child's own text already ends with a separator and newline, and the
                    // extra newline here puts a blank line between siblings.
                    strBuilderObj.Append(PrintObject(jso) + "\n");
                }
            }

            return strBuilderObj.ToString();
        }

        /// <summary>
        /// Joins PrintObject output for each instance in the list. A null or empty list gives an
        /// empty string.
        /// </summary>
        public static string PrintObjects(List<JsonInstanceObject> json_instance_object_list)
        {
            StringBuilder strBuilderObjList = new StringBuilder();

            if (json_instance_object_list != null && json_instance_object_list.Count > 0)
            {
                foreach (JsonInstanceObject jso in json_instance_object_list)
                {
                    strBuilderObjList.Append(PrintObject(jso) + "\n");
                }
            }

            return strBuilderObjList.ToString();
        }

        /// <summary>
        /// Copies an instance recursively, including its values and child lists. The schema
        /// reference is shared, not copied, and _json_schema_object_holder is not carried over. A
        /// source whose child list is empty but not null yields a copy with a null list.
        /// </summary>
        public static JsonInstanceObject CopyObject(JsonInstanceObject json_instance_object)
        {
            if (json_instance_object == null)
            {
                return null;
            }

            //create a new object
            JsonInstanceObject new_json_object = new JsonInstanceObject(new JsonSchemaObject(String.Empty, JSON_TYPE.NULL, String.Empty, false));
            
            //Copy the content for the  object
            new_json_object._object_name = json_instance_object._object_name;
            // These assignments overwrite everything the blank NULL instance set, including its
            // type, name and the string null.
            new_json_object._object_type = json_instance_object._object_type;
            new_json_object._object_string_value = json_instance_object._object_string_value;
            new_json_object._object_integer_value = json_instance_object._object_integer_value;
            new_json_object._object_double_value = json_instance_object._object_double_value;
            new_json_object._object_boolean_value = json_instance_object._object_boolean_value;
            new_json_object._my_json_schema_object = json_instance_object._my_json_schema_object;

            if (json_instance_object._object_list == null || json_instance_object._object_list.Count < 1)
            {
                return new_json_object;
            }

            //Copy the content for the whole list
            new_json_object._object_list = new List<JsonInstanceObject>();
            foreach (JsonInstanceObject jso in json_instance_object._object_list)
            {
                // Each child goes through CopyObject, so nested arrays and objects are copied at
                // every depth.
                new_json_object._object_list.Add(JsonInstanceObject.CopyObject(jso));
            }

            return new_json_object;
        }

        public static void SetObjectName(String new_name, JsonInstanceObject json_instance_object) 
        {
            if (json_instance_object == null)
            {
                return;
            }

            // Renames in place, bypassing every schema check. A null instance is ignored.
            json_instance_object._object_name = new_name;           
        }

        /// <summary>
        /// Depth-first search: returns the instance itself if its name matches, and otherwise
        /// searches its child list through the list overload. An empty name or a null instance
        /// gives null.
        /// </summary>
        public static JsonInstanceObject FindInstanceObjectByName(String object_name, JsonInstanceObject json_instance_object)
        {
            if (String.IsNullOrEmpty(object_name) || json_instance_object == null)
            {
                return null;
            }

            if (!String.IsNullOrEmpty(json_instance_object.ObjectName) && json_instance_object.ObjectName.Equals(object_name))
            {
                return json_instance_object;
            }

            return JsonInstanceObject.FindInstanceObjectByName(object_name, json_instance_object.ObjectList);
        }

        public static JsonInstanceObject FindInstanceObjectByName(String object_name, List<JsonInstanceObject> json_instance_object_list)
        {
            // Delegates to JsonUtility.GetInstanceObject with the name and list unchanged.
            return JsonUtility.GetInstanceObject(object_name,json_instance_object_list);
        }

        #endregion
    }
}
