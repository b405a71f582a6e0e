/****************************************************************
Allows Serialization between objects to JSON Schema String.
Allows Deserialization from JSON Schema Sting to JSON Schema Objects.
*****************************************************************/

using System;
using System.Text;
using System.Globalization;
using System.Collections.Generic;

namespace JsonEngine
{
    
    /// <summary>
    /// Converts between a tree of JsonSchemaObject values and JSON Schema text, in both directions.
    /// Serialize walks the tree recursively through GetSchemaObjectString, which switches on the
    /// object type and calls helpers for properties, dependencies, pattern properties and
    /// constraint groups. Deserialize first checks the input size and detects the schema version.
    /// It then scans the text character by character into a JsonUtilities.AttributeObject tree, and
    /// ConvertToObjects maps that tree recursively onto JsonSchemaObject values. Along the way it
    /// resolves "$ref" entries against the same tree, against its "definitions" blocks, or against
    /// schemas registered earlier through AddSchemaRef. The parse tree and the dictionary of
    /// registered references are instance state shared across calls, so an external reference must
    /// be registered before the schema that uses it is deserialized.
    /// </summary>
    public class JsonSchemaEngine
    {
        /// <summary>
        /// Version of the schema most recently handled. Deserialize sets it from the input text
        /// before parsing, and GetSchemaObjectString overwrites it whenever it writes an object
        /// whose Version is not INVALID, so the value reflects whichever call touched it last.
        /// </summary>
        private JSON_VERSION _version;
        /// <summary>
        /// Registered schemas used to resolve external "$ref" entries, keyed by each schema's
        /// ObjectID. It stays null until the first AddSchemaRef call creates it. GetSchemaRefObject
        /// treats null or empty as nothing to resolve against and throws for any external
        /// reference.
        /// </summary>
        private Dictionary<string, JsonSchemaObject> _schema_ref_list;
        /// <summary>
        /// Root of the attribute tree built by the last Deserialize call. It lives in a field
        /// because GetSchemaRefObject searches the whole tree for internal "$ref" targets while
        /// ConvertToObjects is working on a nested node that has no direct link to the root.
        /// </summary>
        private JsonUtilities.AttributeObject _attribute_holder_object;
        /// <summary>
        /// Text form of the version that GetSchemaObjectString last wrote as "$schema"; it starts
        /// empty and is only ever assigned there.
        /// </summary>
        private string _schema_version = string.Empty;
        /// <summary>
        /// Maximum UTF-8 byte length that Deserialize accepts. Only -1 disables the check; any
        /// other value, 0 included, is compared against the byte count of the input.
        /// </summary>
        private Int32 _schema_size_byte_limit = -1;

        /// <summary>
        /// Construct the JsonSchemaEngine Object
        /// it serializes/deserializes JSON Schema objects
        /// Read and Write a JSON string that is defining the structure of another wellformed JSON object
        /// rules of the JSON string grammar are defined in IETF RFC 
        /// The JSON string is based on Draft Version 4 of the JSON Schema specification defined by IETF
        /// </summary>
        /// <param name="schema_size_byte_limit">(Optional Parameter) - maximum size in bytes of the schema string.  Default is no limit</param>
        public JsonSchemaEngine(Int32 schema_size_byte_limit = -1)
        {
            // The limit is stored as given, with no range check. A negative value other than -1
            // therefore rejects every non-empty input in Deserialize: with a limit of -5, the
            // input "a" is 1 byte, and 1 > -5 throws.
            _schema_size_byte_limit = schema_size_byte_limit;
        }

        /// <summary>
        /// Serializes the JSON Schema object into a JSON Schema String Representation
        /// Throw ArgumentException with the appropriate message if a fatal error occured.
        /// </summary>
        /// <param name="json_schema_object">JSON Schema Object</param>
        /// <returns>JSON Schema String</returns>
        public string Serialize(JsonSchemaObject json_schema_object)
        {
            // Only the root is treated as an error here; the recursive GetSchemaObjectString
            // returns an empty string for a null child instead of throwing.
            if (json_schema_object == null)
            {
                throw new ArgumentException("Serialize: The JSON schema object cannot be null");
            }

            // One recursive pass starting at the root produces the whole text. If the root carries
            // a Version, that pass also writes "$schema" and updates _version and _schema_version
            // as a side effect.
            return GetSchemaObjectString(json_schema_object);
        }

        /// <summary>
        /// Deserializes the JSON Schema string into a JSON Schema Object
        /// </summary>
        /// <param name="json_schema">a well-formed formatted JSON Schema string</param>
        /// <returns>JSON Schema Object</returns>
        public JsonSchemaObject Deserialize(string json_schema)
        {
            // Null and empty input are rejected before the size check and the parser run, so both
            // can assume at least one character.
            if (string.IsNullOrEmpty(json_schema))
            {
                throw new ArgumentException("Deserialize:The Json Schema string cannot be null/empty.");
            }
            if (_schema_size_byte_limit != -1)
            {
                // The size is counted in UTF-8 bytes, not characters. A ten-character string
                // containing one "é" encodes to 11 bytes, so it fails a limit of 10 even though
                // its Length is 10.
                if (System.Text.Encoding.UTF8.GetBytes(json_schema).Length > _schema_size_byte_limit)
                {
                    throw new ArgumentException("Deserialize:The Json Schema string size in bytes cannot exceed the specified maximum of " + _schema_size_byte_limit + " bytes.");

                }
            }

            // The version is read from the raw text before parsing because the result decides what
            // name the root attribute receives, and that name steers ConvertToObjects for the
            // root.
            _version = JsonUtilities.JsonUtility.GetJsonVersion(json_schema);
            
            //Detecting the Version of Json Schema being used
            //get the schema attribute first.
            //if charset is not provided then an empty string will be return which is JSON Version 1.  
            //else, get the appropriate JSON Version.
            if (_version == JSON_VERSION.INVALID)
            {
                // With no recognisable version the root is left unnamed. ConvertToObjects then
                // builds an object root through the ordinary object constructor, so no version is
                // recorded on the result. The parse tree is stored in _attribute_holder_object
                // before conversion starts, because internal references are looked up in it during
                // conversion.
                _attribute_holder_object = GetSchemaAttribute(string.Empty, json_schema);
            }
            else
            {
                // A recognised version names the root "TopLevel". ConvertToObjects matches that
                // exact name to build the root through the constructor that records the version
                // read from "$schema", the title, the id and the additionalProperties flag.
                _attribute_holder_object = GetSchemaAttribute("TopLevel", json_schema); 
            }

            //converting the attribute objects into schema objects.
            return ConvertToObjects(_attribute_holder_object);
        }

        /// <summary>
        /// Add Schema Reference Object
        /// For Internal Library Use
        /// </summary>
        /// <param name="schema_ref_object">Schema Reference Object</param>
        public void AddSchemaRef(JsonSchemaObject schema_ref_object)
        {
            // The message is built in two forms so that the error names the offending schema
            // whenever the object exists and has a name, even though its ID is missing.
            String msg = String.Empty;

            // Registration is keyed by ObjectID, so a null object and an object with a null or
            // empty ID are both refused with an ArgumentException before the dictionary is
            // touched.
            if ((schema_ref_object == null) || (string.IsNullOrEmpty(schema_ref_object.ObjectID)))
            {
                if (schema_ref_object != null && !String.IsNullOrEmpty(schema_ref_object.ObjectName))
                {
                    msg = "AddSchemaRef: The " + schema_ref_object.ObjectName + " schema ref object ID parameter cannot be null/empty";
                }
                else
                {
                    msg = "AddSchemaRef: The schema ref object ID parameter cannot be null/empty";
                }
               
                throw new ArgumentException(msg);
            }

            if (_schema_ref_list == null)
            {
               // The dictionary is created lazily on the first successful registration, so an
               // engine that never registers anything keeps the field null.
               _schema_ref_list = new Dictionary<string, JsonSchemaObject>();
            }

            // Dictionary.Add throws ArgumentException when the key already exists, so registering
            // a second schema with the same ID fails and the first one stays. The key must match,
            // character for character, either the whole "$ref" URI or its part up to and including
            // '#', because GetSchemaRefObject looks it up by exactly that text.
            _schema_ref_list.Add(schema_ref_object.ObjectID, schema_ref_object);

        }

        /// <summary>
        ///  Add Host Schema Reference Objects
        /// for Internal Library Use
        /// </summary>
        /// <param name="schema_ref_object_list">List of Schema Reference Objects</param>
        public void AddSchemaRefs(List<JsonSchemaObject> schema_ref_object_list)
        {
            // A null or empty list is a no-op rather than an error, unlike the single-object
            // overload.
            if (schema_ref_object_list == null || schema_ref_object_list.Count <1)
            {
                return;
            }

            foreach (JsonSchemaObject schema_object in schema_ref_object_list)
            {
                // Items are registered one at a time. If one throws (no ID, or a duplicate ID),
                // the items before it stay registered and the ones after it are not processed.
                AddSchemaRef(schema_object);
            }

        }

        /// <summary>
        /// Add Schema Reference String
        /// For Internal Library Use
        /// </summary>
        /// <param name="json_schema_string">Schema Reference String</param>
        public void AddSchemaRef(string json_schema_string)
        {
            if (string.IsNullOrEmpty(json_schema_string))
            {
                // An empty string is rejected with a plain Exception here, whereas the object
                // overload raises ArgumentException for its own missing-ID case.
                throw new Exception("AddSchemaRef: The Schema ref string cannot null/empty");
            }

            // The string goes through the full Deserialize path, size limit and version detection
            // included, and that call replaces _version and _attribute_holder_object. If the text
            // yields no schema or has no "id", the object overload throws its missing-ID
            // ArgumentException.
            AddSchemaRef(Deserialize(json_schema_string));
        }

        /// <summary>
        /// Add Schema Reference Strings
        /// For Internal Library Use
        /// </summary>
        /// <param name="schema_string_list">List of Schema Reference Strings</param>
        public void AddSchemaRefs(List<string> schema_string_list)
        {
            foreach (string string_representation in schema_string_list)
            {
                // Strings are deserialized and registered in list order. A later string can
                // therefore refer externally to an earlier one, because the earlier one is already
                // in the dictionary when the later one is converted.
                AddSchemaRef(string_representation);

            }

        }

        /// <summary>
        /// Constructs the properties portion of the JSON Schema based on Json Schema object provided
        /// </summary>
        /// <param name="json_schema_properties">JSON Schema Object representing the entire Object Structure</param>
        /// <param name="start_wt_comma">(Optional) - variable whether it start with a comma (i.e. "," string).  Default is true</param>
        /// <returns>JSON String of the properties constructed</returns>
        private string DoProperty(JsonSchemaObject json_schema_properties, bool start_wt_comma = true)
        {
            // Returns an empty string when there are no child properties, so the caller's Append
            // adds nothing and no empty "properties" block appears.
            if (json_schema_properties == null || json_schema_properties.ObjectList == null || json_schema_properties.ObjectList.Count < 1)
            {
                return string.Empty;
            }

            // Filled by GetPropertyObject through the ref parameter with a comma-separated, quoted
            // list of required property names, gathered in the same pass that writes the
            // properties.
            string required_objects = string.Empty;

            StringBuilder sb = new StringBuilder();
            // start_wt_comma is true when "properties" follows members already written, as in an
            // object schema after "type". It is false inside a dependency schema, where
            // "properties" is the first member after the opening brace.
            if (true == start_wt_comma)
            {
                sb.Append("," + Environment.NewLine).Append("\"properties\":  {");
            }
            else
            {
                sb.Append(Environment.NewLine).Append("\"properties\":  {");
            }

            //properties
            sb.Append(GetPropertyObject(json_schema_properties.ObjectList, ref required_objects));
            //closing properties
            sb.Append(Environment.NewLine + "}");
            //properties required
            if (!string.IsNullOrEmpty(required_objects))
            {
                // The "required" array is appended only when at least one child was flagged. For
                // children a (required), b and c (required), the list reads "a", "c" and the
                // output ends with "required": ["a", "c"].
                sb.Append("," + Environment.NewLine).Append("\"required\"" + ": [" + required_objects + "]");

            }

            // The result starts either with a comma or with a newline, then holds "properties": {
            // ... } and an optional "required" array; it never carries a trailing comma.
            return sb.ToString();
        }

        /// <summary>
        /// Constructs the Property Schema based on the List of Json Schema Objects given
        /// </summary>
        /// <param name="json_schema_object_list">List of Json Schema Objects to be converted to JSON Schema String</param>
        /// <param name="required_objects">passed by reference, the list of required JSON Schema Objects</param>
        /// <returns>JSON Schema String for the list of schema objects provided</returns>
        private string GetPropertyObject(List<JsonSchemaObject> json_schema_object_list, ref string required_objects)
        {
            // An empty or null list yields an empty string and leaves required_objects unchanged.
            if (json_schema_object_list == null || json_schema_object_list.Count < 1)
            {
                return string.Empty;
            }

            string output_str = string.Empty;
            foreach (JsonSchemaObject schema_object in json_schema_object_list)
            {
                // A comma is placed before every property except the first, so the joined text has
                // no leading or trailing separator.
                if (!string.IsNullOrEmpty(output_str))
                {
                    output_str += ",";
                }

                // Each property is written through the full recursive serializer, so nested
                // objects, arrays and constraints inside a property are expanded in place.
                output_str += GetSchemaObjectString(schema_object);
                if (true == schema_object.IsRequired)
                {
                    // The first required name is added without a separator and later ones with ",
                    // ", giving a ready-to-wrap list such as "a", "c".
                    if (string.IsNullOrEmpty(required_objects))
                    {
                        required_objects += "\"" + schema_object.ObjectName + "\"";

                    }
                    else
                    {
                        required_objects += ", \"" + schema_object.ObjectName + "\"";
                    }

                }
            }

            return output_str;
        }

        /// <summary>
        /// Constructs the JSON String of the given JSON Schema Object
        /// </summary>
        /// <param name="json_schema_object">the json schema object to be converted to json string</param>
        /// <param name="do_name_escape">(Optional) - do name token escape - default - true</param>
        /// <returns>JSON Schema string representation of the object given</returns>
        private string GetSchemaObjectString(JsonSchemaObject json_schema_object, bool do_name_escape = true)
        {
            // A null child yields an empty string. Callers that join several children still add
            // their own commas around it.
            if (json_schema_object == null)
            {
                return string.Empty;
            }

            // One instance serializer is created per object; it is used further down only to write
            // the enum list and the default value.
            JsonInstanceEngine json_instance_serializer = new JsonInstanceEngine();

            StringBuilder sb = new StringBuilder();
            // Unnamed objects (the root, array items, constraint members, additional items) open
            // with a bare brace. Named ones open with "name": {, so the caller decides whether the
            // result is a value or a keyed member by whether ObjectName is set.
            if (string.IsNullOrEmpty(json_schema_object.ObjectName))
            {
                sb.Append(Environment.NewLine).Append("{");
            }
            else
            {
                // do_name_escape is false only when writing pattern properties, where the name is
                // a regular expression and is written exactly as stored instead of passing through
                // DoTokenEscape.
                if (do_name_escape)
                {
                    sb.Append(Environment.NewLine).Append("\"" + JsonUtilities.JsonUtility.DoTokenEscape(json_schema_object.ObjectName, true) + "\": {");
                }
                else
                {
                     sb.Append(Environment.NewLine).Append("\"" + json_schema_object.ObjectName + "\": {");
                }

            }

            // Writing "$schema" also records the version in _version and _schema_version. A tree
            // with several versioned objects leaves the fields holding the last one written.
            if (json_schema_object.Version != JSON_VERSION.INVALID)
            {
                _schema_version = JsonUtilities.JsonUtility.GetVersionString(json_schema_object.Version);
                _version = json_schema_object.Version;
                // This member and the id, title and description members each end with a comma. The
                // comma is either followed by a later member or removed by the TrimEnd at the end
                // of this method.
                sb.Append(Environment.NewLine).Append("\"$schema\": \"" + _schema_version + "\",");
            }

            // id, title and description are escaped through DoTokenEscape and written only when
            // non-empty, so a blank value produces no member.
            if (!string.IsNullOrEmpty(json_schema_object.ObjectID))
            {
                sb.Append(Environment.NewLine).Append("\"id\": \"" + JsonUtilities.JsonUtility.DoTokenEscape(json_schema_object.ObjectID, true) + "\",");
            }

            if (!string.IsNullOrEmpty(json_schema_object.Title))
            {
                sb.Append(Environment.NewLine).Append("\"title\": \"" + JsonUtilities.JsonUtility.DoTokenEscape(json_schema_object.Title, true) + "\",");
            }

            if (!string.IsNullOrEmpty(json_schema_object.Description))
            {
                sb.Append(Environment.NewLine).Append("\"description\": \"" + JsonUtilities.JsonUtility.DoTokenEscape(json_schema_object.Description, true) + "\",");
            }

            // Each typed branch writes "type" first without a trailing comma and prefixes every
            // later member with a comma, so the text stays valid however many optional members are
            // present.
            switch (json_schema_object.ObjectType)
            {
                  case JSON_TYPE.STRING:
                    sb.Append(Environment.NewLine).Append("\"type\": \"string\"");
                    // Nullable lengths are written only when set, through ordinary string
                    // concatenation, so a length of 0 appears as "minLength": 0 and is not
                    // dropped.
                    if (json_schema_object.MinimumLength != null)
                    {
                         sb.Append("," + Environment.NewLine).Append("\"minLength\": " + json_schema_object.MinimumLength);
                    }

                    if (json_schema_object.MaximumLength != null)
                    {
                         sb.Append("," + Environment.NewLine).Append("\"maxLength\": " + json_schema_object.MaximumLength);
                    }

                    if (!string.IsNullOrEmpty(json_schema_object.Pattern))
                    {
                        // The pattern is placed inside quotes exactly as stored.
                        sb.Append("," + Environment.NewLine).Append("\"pattern\": \"" + json_schema_object.Pattern + "\"");
                    }

                    break;

                  case JSON_TYPE.NUMBER:
                    sb.Append(Environment.NewLine).Append("\"type\": \"number\"");

                    if (json_schema_object.MinimumValue != null)
                    {
                        // Bounds are formatted with the invariant culture so the decimal separator
                        // is a '.' whatever the thread culture: 2.5 is written as 2.5 even where
                        // the local format would be 2,5.
                        sb.Append("," + Environment.NewLine).Append("\"minimum\": " + Convert.ToString(json_schema_object.MinimumValue, CultureInfo.InvariantCulture));
                    }

                    if (json_schema_object.MaximumValue != null)
                    {
                        sb.Append("," + Environment.NewLine).Append("\"maximum\": " + Convert.ToString(json_schema_object.MaximumValue, CultureInfo.InvariantCulture));
                    }

                    // The exclusive flags are written only when true, so false and absent produce
                    // the same output.
                    if (json_schema_object.ExclusiveMinimum == true)
                    {
                        sb.Append("," + Environment.NewLine).Append("\"exclusiveMinimum\": true");
                    }

                    if (json_schema_object.ExclusiveMaximum == true)
                    {
                        sb.Append("," + Environment.NewLine).Append("\"exclusiveMaximum\": true");
                    }

                    if (json_schema_object.MultipleOfValue != null)
                    {
                        // multipleOf follows the same invariant-culture formatting as the bounds.
                        sb.Append("," + Environment.NewLine).Append("\"multipleOf\": " + Convert.ToString(json_schema_object.MultipleOfValue, CultureInfo.InvariantCulture));
                    }

                    break;

                    case JSON_TYPE.INTEGER:
                    sb.Append("\n\"type\": \"integer\"");
                    // Integer schemas carry the same numeric members as number schemas: minimum,
                    // maximum, the exclusive flags and multipleOf.
                    if (json_schema_object.MinimumValue != null)
                    {
                        sb.Append(",\n\"minimum\": " + Convert.ToString(json_schema_object.MinimumValue, CultureInfo.InvariantCulture));
                    }
                    if (json_schema_object.MaximumValue != null)
                    {
                        sb.Append(",\n\"maximum\": " + Convert.ToString(json_schema_object.MaximumValue, CultureInfo.InvariantCulture));
                    }

                    if (json_schema_object.ExclusiveMinimum == true)
                    {
                        sb.Append("," + Environment.NewLine).Append("\"exclusiveMinimum\": true");
                    }

                    if (json_schema_object.ExclusiveMaximum == true)
                    {
                        sb.Append("," + Environment.NewLine).Append("\"exclusiveMaximum\": true");
                    }

                    if (json_schema_object.MultipleOfValue != null)
                    {
                        sb.Append(",\n\"multipleOf\": " + Convert.ToString(json_schema_object.MultipleOfValue, CultureInfo.InvariantCulture));
                    }

                    break;

                  case JSON_TYPE.BOOLEAN:
                    // Boolean and null schemas write only their type; the enum, default and
                    // definitions after the switch can still follow.
                    sb.Append("\n\"type\": \"boolean\"");
                    break;

                  case JSON_TYPE.NULL:
                    sb.Append(Environment.NewLine).Append("\"type\": \"null\"");
                    break;

                  case JSON_TYPE.OBJECT:
                    sb.Append(Environment.NewLine).Append("\"type\": \"object\"");
                
                //adding properties
                if (json_schema_object.ObjectList != null && json_schema_object.ObjectList.Count > 0)
                {
                    // Properties are added with a leading comma because "type" has already been
                    // written; DoProperty also appends the "required" array when needed.
                    sb.Append(DoProperty(json_schema_object, true));
                    
                }

                if (json_schema_object.MinimumProperties != null)
                {
                    // minProperties and maxProperties are written only when set, using the
                    // nullable value's ToString.
                    sb.Append("," + Environment.NewLine).Append("\"minProperties\": " + json_schema_object.MinimumProperties.ToString());
                }

                if (json_schema_object.MaximumProperties != null)
                {
                    sb.Append("," + Environment.NewLine).Append("\"maxProperties\": " + json_schema_object.MaximumProperties.ToString());
                
                }

                // A non-empty list of additional-property schemas takes precedence over
                // AdditionalPropertiesBool. With exactly one schema, the output is
                // "additionalProperties": followed by that schema as the value.
                if (json_schema_object.AdditionalPropertiesList != null && json_schema_object.AdditionalPropertiesList.Count > 0)
                {
                    if (json_schema_object.AdditionalPropertiesList.Count > 1)
                    {
                        sb.Append("," + Environment.NewLine).Append("\"additionalProperties\": {");
                    }
                    else
                    {
                        sb.Append("," + Environment.NewLine).Append("\"additionalProperties\": ");
                    }
                    
                    //adding additional properties
                    //NOTATION - a list would mean items enumeration
                    //while a simple type would mean single constraint to the entire object
                    //for items
                    for (int index = 0; index < json_schema_object.AdditionalPropertiesList.Count; ++index)
                    {
                        if (index > 0)
                        {
                            sb.Append(",");
                        }

                        sb.Append(GetSchemaObjectString(json_schema_object.AdditionalPropertiesList[index]));
                    }

                    if (json_schema_object.AdditionalPropertiesList.Count > 1)
                    {
                        sb.Append(Environment.NewLine).Append("}");
                    }

                }
                else
                {
                    // Without schemas, the boolean is written only when false. When
                    // ConvertToObjects reads a schema with the member absent, it uses true, so
                    // omitting true keeps the round trip unchanged.
                    if (!json_schema_object.AdditionalPropertiesBool)
                    {
                        sb.Append("," + Environment.NewLine).Append("\"additionalProperties\": false");
                    }
                }

                    //for dependencies
                    if (json_schema_object.DependenciesObject != null)
                    {
                        if (json_schema_object.DependenciesObject.ObjectList != null && json_schema_object.DependenciesObject.ObjectList.Count > 0)
                        {
                            // Dependencies are written only when the dependencies object has at
                            // least one entry; GetDepedenciesString supplies its own leading
                            // comma.
                            sb.Append(GetDepedenciesString(json_schema_object.DependenciesObject));
                        }
                    }
                    // for patternProperties
                    if (json_schema_object.PatternProperties != null)
                    {
                        if (json_schema_object.PatternProperties.ObjectList != null && json_schema_object.PatternProperties.ObjectList.Count > 0)
                        {
                            // Pattern properties are written only when present;
                            // GetPatternPropString supplies its own leading comma and leaves names
                            // unescaped.
                            sb.Append(GetPatternPropString(json_schema_object.PatternProperties));
                        }
                    }
                    break;

                  case JSON_TYPE.ARRAY:
                    sb.Append(Environment.NewLine).Append("\"type\": \"array\"");
                    // One item schema is written as a single "items" value that applies to every
                    // element, and two or more become an "items" array of per-position schemas.
                    // For example, [string, number] produces "items": [ {string}, {number} ].
                    if (json_schema_object.ObjectList.Count > 1)
                    {
                        sb.Append("," + Environment.NewLine).Append("\"items\": [");
                    }
                    else if (json_schema_object.ObjectList.Count == 1)
                    {
                        sb.Append("," + Environment.NewLine).Append("\"items\": ");
                    }

                    //adding items
                    //NOTATION - a list would mean items enumeration
                    //while a simple type would mean single constraint to the entire object
                    //for items
                    if (json_schema_object.ObjectList != null && json_schema_object.ObjectList.Count > 0)
                    {
                        for (int index = 0; index < json_schema_object.ObjectList.Count; ++index)
                        {
                            if (index > 0)
                            {
                                // Item schemas are separated by ", ", and each is an unnamed
                                // object, so it opens with a bare brace.
                                sb.Append(", ");
                            }

                            sb.Append(GetSchemaObjectString(json_schema_object.ObjectList[index]));
                        }

                    }

                    if (json_schema_object.ObjectList.Count > 1)
                    {
                        sb.Append(Environment.NewLine).Append("]");
                    }

                    if (json_schema_object.MinimumItems != null)
                    {
                        // minItems and maxItems are written only when set; uniqueItems is written
                        // only when true, matching ConvertToObjects, which reads absence as false.
                        sb.Append("," + Environment.NewLine).Append("\"minItems\": " + json_schema_object.MinimumItems);
                    }
                    if (json_schema_object.MaximumItems != null)
                    {
                        sb.Append("," + Environment.NewLine).Append("\"maxItems\": " + json_schema_object.MaximumItems);
                    }
                    if (json_schema_object.UniqueItems)
                    {
                        sb.Append("," + Environment.NewLine).Append("\"uniqueItems\": true");
                    }
                    //additional Items
                    if (json_schema_object.AdditionalItemsList != null && json_schema_object.AdditionalItemsList.Count > 0)
                    {
                        if (json_schema_object.AdditionalItemsList.Count > 1)
                        {
                            sb.Append("," + Environment.NewLine).Append("\"additionalItems\": {");
                        }
                        else
                        {
                            // With a single additional-items schema, that schema follows the key
                            // directly as its value.
                            sb.Append("," + Environment.NewLine).Append("\"additionalItems\": ");
                        }
                    
                    //adding additional items
                    //NOTATION - a list would mean items enumeration
                    //while a simple type would mean single constraint to the entire object
                    for (int index = 0; index < json_schema_object.AdditionalItemsList.Count; ++index)
                    {
                        if (index > 0)
                        {
                            sb.Append(",");
                        }

                        sb.Append(GetSchemaObjectString(json_schema_object.AdditionalItemsList[index]));
                    }

                    if (json_schema_object.AdditionalItemsList.Count > 1)
                    {
                        sb.Append(Environment.NewLine).Append("}");
                    }

                }
                else
                {
                    // Without schemas, additionalItems is written only when the boolean is false,
                    // because ConvertToObjects uses true when the member is absent.
                    if (!json_schema_object.AdditionalItemsBool)
                    {
                        sb.Append("," + Environment.NewLine).Append("\"additionalItems\": false");
                    }
                }

                    break;

                  default:
                    // Objects with no concrete type are either a reference, written as "$ref" with
                    // the URI as stored, or a constraint group written by
                    // GetMultiTypeObjectString. A reference takes precedence when both are set.
                    if (!string.IsNullOrEmpty(json_schema_object.SchemaReferenceUri))
                    {
                        sb.Append(Environment.NewLine).Append("\"$ref\": ");
                        sb.Append('"' + json_schema_object.SchemaReferenceUri + '"');
                    }
                    else if(json_schema_object.ObjectConstraint != JSON_CONSTRAINT_TYPE.INVALID)
                    { 
                        //constraint
                        sb.Append(GetMultiTypeObjectString(json_schema_object));
                    }

                    if (string.IsNullOrEmpty(sb.ToString()))
                    {
                        return string.Empty;
                    }
                    break;
            }

            //adding the enum list
            if (json_schema_object.EnumInstanceObject != null)
            {
                // Only a non-empty enum list is written. The instance serializer's output is
                // appended after a comma as a member of this object.
                if (json_schema_object.EnumInstanceObject.ObjectList != null && json_schema_object.EnumInstanceObject.ObjectList.Count > 0)
                {
                    sb.Append("," + Environment.NewLine).Append(json_instance_serializer.Serialize(json_schema_object.EnumInstanceObject));
                }
            }

            //adding the default value
            if (json_schema_object.DefaultInstanceObject != null)
            {
                // The default instance is serialized with the same instance serializer and written
                // under the "default" key.
                sb.Append("," + Environment.NewLine).Append("\"default\": " + json_instance_serializer.Serialize(json_schema_object.DefaultInstanceObject));
            }

            //adding definitions
            if (json_schema_object.Definitions != null)
            {
                if (json_schema_object.Definitions.ObjectList != null && json_schema_object.Definitions.ObjectList.Count > 0)
                {
                    //definition
                    if (!sb.ToString().EndsWith("{") && !sb.ToString().EndsWith(","))
                    {
                        // A comma is added only when the text does not already end with "{" or
                        // ",". For an unnamed object with no type, the text is just the opening
                        // brace, so "definitions" follows it directly.
                        sb.Append("," + Environment.NewLine).Append("\"definitions\": {");
                    }
                    else
                    {
                        sb.Append(Environment.NewLine).Append("\"definitions\": {");
                    }

                    //adding items
                    //NOTATION - a list would mean items enumeration
                    //while a simple type would mean single constraint to the entire object
                    //for items
                    for (int index = 0; index < json_schema_object.Definitions.ObjectList.Count; ++index)
                    {
                        if (index > 0)
                        {
                            sb.Append(",");
                        }

                        // Each definition is written through the recursive serializer as a named
                        // member, so its name becomes the key inside the "definitions" block.
                        sb.Append(GetSchemaObjectString(json_schema_object.Definitions.ObjectList[index]));
                    }

                    sb.Append(Environment.NewLine).Append("}");


                }
            }

            // TrimEnd removes a dangling comma left by the id, title or description members when
            // nothing followed them. For a reference-less, typeless object with only a title, the
            // text ends "title": "x", and the comma is trimmed before the closing brace is added.
            return sb.ToString().TrimEnd(',') + Environment.NewLine + "}";
        }


        /// <summary>
        /// Converts Json Dependency object to Json String
        /// </summary>
        /// <param name="json_dependencies_object">JSON Schema Object which contains dependencies</param>
        /// <returns>JSON String</returns>
        private string GetDepedenciesString(JsonSchemaObject json_dependencies_object)
        {
            // Returns an empty string for a missing or empty dependencies object, so nothing is
            // appended by the caller.
            if ((json_dependencies_object == null) || (json_dependencies_object.ObjectList == null) || (json_dependencies_object.ObjectList.Count < 1))
            {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder();
            // The block opens with its own leading comma because it always follows "type" and
            // other object members.
            sb.Append("," + Environment.NewLine).Append("\"dependencies\": {");
            // The dependency type is held once for the whole block, so every entry is written in
            // the same form, either property lists or schemas.
            if (json_dependencies_object.DependenciesType == JSON_DEPENDENCY_TYPE.PROPERTY)
            { 
                for (int i = 0; i < json_dependencies_object.ObjectList.Count; ++i)
                {
                    if (i > 0)
                    {
                        sb.Append("," + Environment.NewLine).Append("\"" + json_dependencies_object.ObjectList[i].ObjectName + "\": [");
                    }
                    else
                    {
                        // The first entry gets no leading comma; later ones are prefixed with a
                        // comma and newline.
                        sb.Append(Environment.NewLine).Append("\"" + json_dependencies_object.ObjectList[i].ObjectName + "\": [");
                    }

                    for (int j = 0; j < json_dependencies_object.ObjectList[i].ObjectList.Count; ++j)
                    {
                        if (j > 0)
                        {
                            sb.Append(", ");
                        }
                        // Property dependencies list the names of the dependent properties. An
                        // entry a with children b and c is written as "a": ["b", "c"].
                        sb.Append("\"" + json_dependencies_object.ObjectList[i].ObjectList[j].ObjectName + "\"");

                    }

                    sb.Append("]");

                }

                
            }
            else if (json_dependencies_object.DependenciesType == JSON_DEPENDENCY_TYPE.SCHEMA)
            {
                for (int i = 0; i < json_dependencies_object.ObjectList.Count; ++i)
                {
                    if (i > 0)
                    {
                        sb.Append("," + Environment.NewLine).Append("\"" + json_dependencies_object.ObjectList[i].ObjectName + "\": {");
                    }
                    else
                    {
                        sb.Append(Environment.NewLine).Append("\"" + json_dependencies_object.ObjectList[i].ObjectName + "\": {");
                    }
                    // Schema dependencies write the entry's child properties through DoProperty
                    // with no leading comma, because "properties" is the first member inside the
                    // entry's braces. For example: "a": { "properties": { ... } }.
                    sb.Append(DoProperty(json_dependencies_object.ObjectList[i],false));
                    sb.Append(Environment.NewLine).Append("}"); 

                }
            }

            // The closing brace of the whole dependencies object is added after all entries,
            // whichever form was used.
            sb.Append(Environment.NewLine).Append("}");
            return sb.ToString();
        }


        /// <summary>
        /// Converts Json Pattern_Properties object to Json String
        /// </summary>
        /// <param name="json_pattern_prop_object">JSON Schema Object which contains pattern properties</param>
        /// <returns>JSON String</returns>
        private string GetPatternPropString(JsonSchemaObject json_pattern_prop_object)
        {
            // Missing or empty pattern properties yield an empty string.
            if ((json_pattern_prop_object == null) || (json_pattern_prop_object.ObjectList == null) || (json_pattern_prop_object.ObjectList.Count < 1))
            {
                return string.Empty;
            }
	    
	        StringBuilder sb = new StringBuilder();
            // The block opens with its own leading comma because it follows other object members.
            sb.Append("," + Environment.NewLine).Append("\"patternProperties\": {");
            for(int index = 0; index < json_pattern_prop_object.ObjectList.Count; ++index)
            {
                if (index > 0)
                {
                    sb.Append(", ");
                }

                // Each pattern schema is written with do_name_escape false, so its name, the
                // regular expression, goes into the key unchanged.
                sb.Append(GetSchemaObjectString(json_pattern_prop_object.ObjectList[index],false));
			}

            sb.Append(Environment.NewLine).Append("}");
            return sb.ToString();
	    }

        
        /// <summary>
        /// GetMultiTypeObjectString()
        /// constructs constraint string elements
        /// </summary>
        /// <param name="json_schema_object">JSON Schema Object holding the constraint</param>
        /// <returns>JSON String of the constraint</returns>
        private string GetMultiTypeObjectString(JsonSchemaObject json_schema_object)
        {
            // Without member schemas the constraint produces no text, and the caller's output
            // holds only the header and any id, title or description.
            if ((json_schema_object.ObjectList == null) || (json_schema_object.ObjectList.Count < 1))
            {
                return string.Empty;
            }
         

            StringBuilder sb = new StringBuilder();
            // The keyword comes from GetConstraintString, such as anyOf, and the members follow as
            // an array of unnamed schemas: "anyOf": [ {..}, {..} ].
            sb.Append(Environment.NewLine).Append("\"" + GetConstraintString(json_schema_object.ObjectConstraint) + "\": [");
            for (int index = 0; index < json_schema_object.ObjectList.Count; ++index)
            {
                if (index > 0)
                {
                    sb.Append(",");
                }

                // Each member is serialized recursively, so a member may itself be an object, an
                // array or another constraint group.
                sb.Append(GetSchemaObjectString(json_schema_object.ObjectList[index]));
            }

            sb.Append(Environment.NewLine).Append("]");
            return sb.ToString();
        }

        /// <summary>
        /// GetMultiTypeStringAlternate()
        /// constructs multi type constraing elements
        /// </summary>
        /// <param name="json_schema_object">JSON Schema Object holding the constraint</param>
        /// <returns>JSON String of the constraint types</returns>
        private string GetMultiTypeStringAlternate(JsonSchemaObject json_schema_object)
        {
            if ((json_schema_object.ObjectList == null) || (json_schema_object.ObjectList.Count < 1))
            {
                return string.Empty;
            }
         

            StringBuilder sb = new StringBuilder();
            sb.Append(Environment.NewLine).Append("\"" + GetConstraintString(json_schema_object.ObjectConstraint) + "\": [");
            sb.Append(Environment.NewLine).Append("\"type\": ["); 
            for (int index = 0; index < json_schema_object.ObjectList.Count; ++index)
            {
                if (index > 0)
                {
                    sb.Append(",");
                }
                //no support for nested types in constraints
                if (json_schema_object.ObjectList[index].ObjectType != JSON_TYPE.ARRAY && json_schema_object.ObjectList[index].ObjectType != JSON_TYPE.OBJECT)
                {
                    sb.Append("\"" + GetTypeString(json_schema_object.ObjectList[index].ObjectType) + "\"");
                }
                    
            }

            sb.Append("]");
            sb.Append(Environment.NewLine).Append("]");
            return sb.ToString();
        }

       
        /// <summary>
        /// Returns a transformation of the attribute/value pairs into a Attribute Object
        /// Chooses the parser according to the escape form used in the schema string
        /// </summary>
        /// <param name="top_level_name">Object Name - Default is embraced string "TopLevel"</param>
        /// <param name="json_schema">a single string variable for a Json Object containing {Json FormatSchema String}</param>
        /// <returns>Attribute Object containing all other children Attribute Objects</returns>
        private JsonUtilities.AttributeObject GetSchemaAttribute(string top_level_name, string json_schema)
        {
            // The parser is chosen by how escapes appear in the text, as reported by
            // IsOldEscapeUsed. Both parsers build the same kind of attribute tree; only their
            // rules for escaped delimiters differ.
            if (JsonUtilities.JsonUtility.IsOldEscapeUsed(json_schema))
            {
                return GetSchemaAttributeOld(top_level_name, json_schema);
            }

            return GetSchemaAttributeNew(top_level_name, json_schema);
        }

        /// <summary>
        /// Converts string json format schema into json attribute objects
        /// escaped values are marked with a leading backslash
        /// ^ starts an escaped value and $ ends it
        /// </summary>
        /// <param name="top_level_name">Object Name of the root</param>
        /// <param name="json_schema">Json Schema String</param>
        /// <returns>Attribute Object containing all other children Attribute Objects</returns>
        private JsonUtilities.AttributeObject GetSchemaAttributeOld(string top_level_name, string json_schema)
        {
            // Returns null for empty text; the caller then hands null to ConvertToObjects, which
            // also returns null.
            if (string.IsNullOrEmpty(json_schema))
            {
                return null;
            }

            // current and previous hold the last two structural characters seen, which decide
            // whether a delimiter closes a pending member. previous_real is the raw character just
            // before the one being read.
            char current = '\0';
            char previous = '\0';
            // start_value is the index of the last delimiter that ended a segment. The text
            // between it and the next delimiter is the raw "name: value" member passed to
            // AttributeObject.GetAttributeObject.
            Int32 start_value = 0;
            // Counts open ^...$ value spans. While it is above zero, delimiters only move
            // start_value and build no structure, so braces and brackets inside such a value are
            // treated as text.
            Int32 top_ptr_count = 0;
            // start_enum marks the caret that opened the current value span; the value is read
            // from just after it up to the closing dollar sign.
            Int32 start_enum = 0;
            char previous_real = '\0';
            // Set when a caret appears right after a brace. Until the next dollar sign, every
            // structural character is ignored.
            bool enum_value_state = false;
            // Holds the open ancestors of the object being filled. When an object closes while
            // nested, the next members go to the object on top of this stack.
            Stack<JsonUtilities.AttributeObject> stack_holder = new Stack<JsonUtilities.AttributeObject>();

            string name_holder = string.Empty;

            JsonUtilities.AttributeObject parent_holder = null;
            JsonUtilities.AttributeObject child_holder = null;

            // Trimming is needed because the root is recognised only when its '{' is at index 0.
            // With leading spaces, "  {" would put the brace at index 2 and the root would miss
            // its top_level_name.
            json_schema = json_schema.Trim();
            for (Int32 index = 0; index < json_schema.Length; ++index)
            {
                switch (json_schema[index])
                {
                    case '{':
                        // A delimiter preceded by a backslash, or met while the caret skip state
                        // is active, is treated as ordinary text.
                        if (!(previous_real == '\\' || enum_value_state))
                        {
                            previous = current;
                            current = '{';
                            // Inside a ^...$ value span, a brace only moves start_value, so it
                            // never opens an object.
                            if (top_ptr_count > 0)
                            {
                                start_value = index;
                            }
                            else
                            {
                                if (parent_holder != null)
                                {
                                    // The object being filled is pushed before the new child
                                    // replaces it, so the enclosing object can be resumed when the
                                    // child closes.
                                    JsonUtilities.AttributeObject.PushAttribute(parent_holder, ref stack_holder);
                                }
                                parent_holder = new JsonUtilities.AttributeObject();

                                //getting the object name if the object name is the TopLevelName
                                if (previous == '\0' && index == 0)
                                {
                                    // Only the very first character of the text names the root
                                    // with top_level_name ("TopLevel" or empty, as chosen by
                                    // Deserialize).
                                    parent_holder.Name = top_level_name;
                                }
                                else
                                {
                                    // Any other object takes its name from the segment before the
                                    // brace. For example, ', "address": {' gives the key address.
                                    child_holder = JsonUtilities.AttributeObject.GetAttributeObject(json_schema, start_value + 1, index - start_value - 1);
                                    if (child_holder != null)
                                    {
                                        parent_holder.Name = child_holder.Name;
                                    }
                                }

                                start_value = index;
                            }
                        }
                        break;

                    case ',':
                        if (!(previous_real == '\\' || enum_value_state))
                        {
                            previous = current;
                            current = '{';
                            if (top_ptr_count > 0)
                            {
                                start_value = index;
                            }
                            else
                            {
                                //skip if this is the end of an array or object 
                                if (previous != '}' && previous != ']')
                                {
                                    // A comma ends a plain member, which is parsed from the
                                    // segment since the last delimiter. It is skipped when the
                                    // previous delimiter closed an object or array, since that
                                    // segment holds no member.
                                    child_holder = JsonUtilities.AttributeObject.GetAttributeObject(json_schema, start_value + 1, index - start_value - 1);
                                    if (child_holder != null)
                                    {
                                        if (parent_holder == null)
                                        {
                                            // After a nested object has closed, parent_holder is
                                            // null, so the member belongs to the enclosing object
                                            // on top of the stack.
                                            stack_holder.Peek().AddAttribute(child_holder);
                                        }
                                        else
                                        {
                                            parent_holder.AddAttribute(child_holder);
                                        }
                                    }
                                }

                                start_value = index;
                            }
                        }
                        break;

                    case '}':
                        if (!(previous_real == '\\' || enum_value_state))
                        {
                            previous = current;
                            current = '}';
                            if (top_ptr_count > 0)
                            {
                                start_value = index;
                            }
                            else
                            {
                                if (previous != '}')
                                {
                                    // A closing brace first flushes the last member of the object,
                                    // unless the previous delimiter was also '}'. For example, in
                                    // "a": {"b": 1}} the second brace has no member of its own to
                                    // add.
                                    child_holder = JsonUtilities.AttributeObject.GetAttributeObject(json_schema, start_value + 1, index - start_value - 1);
                                    if (parent_holder == null)
                                    {
                                        stack_holder.Peek().AddAttribute(child_holder);
                                    }
                                    else
                                    {
                                        parent_holder.AddAttribute(child_holder);
                                    }
                                }
                                //check stack
                                if (stack_holder.Count > 0)
                                {
                                    // With ancestors on the stack, the finished object is handed
                                    // to PopAttribute together with the stack.
                                    JsonUtilities.AttributeObject.PopAttribute(parent_holder, ref stack_holder);
                                }
                                else
                                {
                                    // With an empty stack, the object just closed is the root. It
                                    // is pushed so that it is what the method pops and returns
                                    // after the loop.
                                    JsonUtilities.AttributeObject.PushAttribute(parent_holder, ref stack_holder);
                                }
                                // Clearing parent_holder sends the next members to the top of the
                                // stack until another brace or bracket opens a new object.
                                parent_holder = null;
                                start_value = index;
                            }
                        }
                        break;

                    case '[':
                        if (!(previous_real == '\\' || enum_value_state))
                        {
                            previous = current;
                            current = '[';
                            if (top_ptr_count > 0)
                            {
                                start_value = index;
                            }
                            else
                            {
                                if (parent_holder != null)
                                {
                                    JsonUtilities.AttributeObject.PushAttribute(parent_holder, ref stack_holder);
                                }
                                parent_holder = new JsonUtilities.AttributeObject();
                                // An array becomes an attribute object of its own. Its name is the
                                // part of the preceding segment before the first ':', with
                                // newlines, spaces and quotes trimmed: ', "items": [' yields
                                // items.
                                name_holder = JsonUtilities.AttributeObject.GetAttributeString(json_schema, start_value + 1, index - start_value - 1);
                                if (!string.IsNullOrEmpty(name_holder))
                                {
                                    name_holder = name_holder.Trim(Environment.NewLine.ToCharArray());
                                    name_holder = name_holder.Split(':')[0].Trim().Trim('"');
                                    parent_holder.Name = name_holder;
                                }
                                start_value = index;
                            }
                        }
                        break;

                    case ']':
                        if (!(previous_real == '\\' || enum_value_state))
                        {
                            previous = current;
                            current = ']';
                            if (top_ptr_count > 0)
                            {
                                start_value = index;
                            }
                            else
                            {
                                //ignore if ending array
                                if (previous != ']')
                                {
                                    // A closing bracket flushes the last array element unless the
                                    // previous delimiter was also ']'. It then closes the array
                                    // exactly as a closing brace closes an object.
                                    child_holder = JsonUtilities.AttributeObject.GetAttributeObject(json_schema, start_value + 1, index - start_value - 1);
                                    if (parent_holder == null)
                                    {
                                        stack_holder.Peek().AddAttribute(child_holder);
                                    }
                                    else
                                    {
                                        parent_holder.AddAttribute(child_holder);
                                    }
                                }
                                //check stack
                                if (stack_holder.Count > 0)
                                {
                                    JsonUtilities.AttributeObject.PopAttribute(parent_holder, ref stack_holder);
                                }
                                else
                                {
                                    JsonUtilities.AttributeObject.PushAttribute(parent_holder, ref stack_holder);
                                }
                                parent_holder = null;
                                start_value = index;
                            }
                        }
                        break;

                    case '^':
                        if (!(previous_real == '\\' || enum_value_state))
                        {
                            //CASE: New Constraints
                            if (previous == '{' || previous == '}')
                            {
                                // A caret right after a brace starts the skip state instead of a
                                // value span, so the text up to the next dollar sign adds no
                                // attribute.
                                enum_value_state = true;
                            }
                            else
                            {
                                previous = current;
                                current = '^';
                                if (top_ptr_count > 0)
                                {
                                    start_value = index;
                                }
                                else
                                {
                                    // For a value span, the key is read from the segment before
                                    // the caret in the same way as array names. In "pattern":
                                    // ^a{2}$, the key is pattern.
                                    name_holder = JsonUtilities.AttributeObject.GetAttributeString(json_schema, start_value + 1, index - start_value - 1).Trim(Environment.NewLine.ToCharArray());
                                    name_holder = name_holder.Split(':')[0].Trim().Trim('"');
                                    // Opening the span raises the counter, so the braces in a{2}
                                    // are ignored until the dollar sign.
                                    top_ptr_count++;
                                    start_enum = index;
                                    //start_value is the beginning of the actual value
                                    //continue marker is the $ sign
                                    start_value = index;
                                }
                            }
                        }
                        break;

                    case '$':
                        // An unescaped dollar sign either ends the caret skip state or, when a
                        // value span is open, closes it.
                        if (previous_real != '\\')
                        {
                            if (enum_value_state)
                            {
                                enum_value_state = false;
                            }
                            else
                            {
                                previous = current;
                                current = '$';
                                if (top_ptr_count >= 1)
                                {
                                    // The value is the raw text strictly between the caret and the
                                    // dollar sign, a{2} in the pattern example. It is added to the
                                    // current object only when both key and value are non-empty.
                                    string child_string = JsonUtilities.AttributeObject.GetAttributeString(json_schema, start_enum + 1, index - start_enum - 1);
                                    if (!string.IsNullOrEmpty(name_holder) && !string.IsNullOrEmpty(child_string))
                                    {
                                        child_holder = new JsonUtilities.AttributeObject();
                                        child_holder.Name = name_holder;
                                        child_holder.Value = child_string;
                                        parent_holder.AddAttribute(child_holder);
                                    }

                                    // Closing the span lowers the counter and moves start_value,
                                    // so the next member segment begins after the dollar sign.
                                    top_ptr_count--;
                                    start_value = index;
                                }
                            }
                        }
                        break;

                    default:
                        break;
                }
                // The raw previous character is recorded for every character, delimiter or not, so
                // a backslash anywhere escapes the delimiter that follows it.
                previous_real = json_schema[index];
            }

            if (stack_holder.Count > 0)
            {
                // The root pushed when the outermost object closed is what remains on the stack.
                // Text that never closed its root returns null.
                return stack_holder.Pop();
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// Converts string json format schema into json attribute objects
        /// UPDATED - added code for support for escape " string character
        /// ^ starts an escaped value and $ ends it
        /// </summary>
        /// <param name="top_level_name">Object Name of the root</param>
        /// <param name="json_schema">Json Schema String</param>
        /// <returns>Attribute Object containing all other children Attribute Objects</returns>
        private JsonUtilities.AttributeObject GetSchemaAttributeNew(string top_level_name, string json_schema)
        {
            // Same contract as the other parser: empty text gives null, and an unclosed root also
            // gives null.
            if (string.IsNullOrEmpty(json_schema))
            {
                return null;
            }

            char current = '\0';
            char previous = '\0';
            Int32 start_value = 0;
            Int32 top_ptr_count = 0;
            Int32 start_enum = 0;
            char previous_real = '\0';
            // Tracks whether the scan is inside a double-quoted string. Delimiters inside quotes
            // are ignored, so a key or value such as "a,b{c}" does not split members or open
            // objects.
            bool double_quote_state = false;
            bool enum_value_state = false;
            Stack<JsonUtilities.AttributeObject> stack_holder = new Stack<JsonUtilities.AttributeObject>();

            string name_holder = string.Empty;

            JsonUtilities.AttributeObject parent_holder = null;
            JsonUtilities.AttributeObject child_holder = null;

            json_schema = json_schema.Trim();
            for (Int32 index = 0; index < json_schema.Length; ++index)
            {
                switch (json_schema[index])
                {
                    case '{':
                        // Instead of a backslash before each delimiter, this parser ignores
                        // delimiters while inside quotes or while the caret skip state is active.
                        if (!(double_quote_state || enum_value_state))
                        {
                            previous = current;
                            current = '{';
                            if (top_ptr_count > 0)
                            {
                                start_value = index;
                            }
                            else
                            {
                                if (parent_holder != null)
                                {
                                    JsonUtilities.AttributeObject.PushAttribute(parent_holder, ref stack_holder);
                                }
                                parent_holder = new JsonUtilities.AttributeObject();

                                //getting the object name if the object name is the TopLevelName
                                if (previous == '\0' && index == 0)
                                {
                                    parent_holder.Name = top_level_name;
                                }
                                else
                                {
                                    // Objects other than the root take their name from the segment
                                    // before the brace, exactly as in the other parser.
                                    child_holder = JsonUtilities.AttributeObject.GetAttributeObject(json_schema, start_value + 1, index - start_value - 1);
                                    if (child_holder != null)
                                    {
                                        parent_holder.Name = child_holder.Name;
                                    }
                                }

                                start_value = index;
                            }
                        }
                        break;

                    case ',':
                        if (!(double_quote_state || enum_value_state))
                        {
                            previous = current;
                            current = '{';
                            if (top_ptr_count > 0)
                            {
                                start_value = index;
                            }
                            else
                            {
                                //skip if this is the end of an array or object 
                                if (previous != '}' && previous != ']')
                                {
                                    // Members are flushed on commas outside quotes, and the skip
                                    // after a closed object or array works as in the other parser.
                                    child_holder = JsonUtilities.AttributeObject.GetAttributeObject(json_schema, start_value + 1, index - start_value - 1);
                                    if (child_holder != null)
                                    {
                                        if (parent_holder == null)
                                        {
                                            stack_holder.Peek().AddAttribute(child_holder);
                                        }
                                        else
                                        {
                                            parent_holder.AddAttribute(child_holder);
                                        }
                                    }
                                }

                                start_value = index;
                            }
                        }
                        break;

                    case '}':
                        if (!(double_quote_state || enum_value_state))
                        {
                            previous = current;
                            current = '}';
                            if (top_ptr_count > 0)
                            {
                                start_value = index;
                            }
                            else
                            {
                                if (previous != '}')
                                {
                                    child_holder = JsonUtilities.AttributeObject.GetAttributeObject(json_schema, start_value + 1, index - start_value - 1);
                                    if (parent_holder == null)
                                    {
                                        stack_holder.Peek().AddAttribute(child_holder);
                                    }
                                    else
                                    {
                                        parent_holder.AddAttribute(child_holder);
                                    }
                                }
                                //check stack
                                if (stack_holder.Count > 0)
                                {
                                    // Closing an object pops to its parent when one is stacked, or
                                    // pushes the finished root when the stack is empty.
                                    JsonUtilities.AttributeObject.PopAttribute(parent_holder, ref stack_holder);
                                }
                                else
                                {
                                    JsonUtilities.AttributeObject.PushAttribute(parent_holder, ref stack_holder);
                                }
                                parent_holder = null;
                                start_value = index;
                            }
                        }
                        break;

                    case '[':
                        if (!(double_quote_state || enum_value_state))
                        {
                            previous = current;
                            current = '[';
                            if (top_ptr_count > 0)
                            {
                                start_value = index;
                            }
                            else
                            {
                                if (parent_holder != null)
                                {
                                    JsonUtilities.AttributeObject.PushAttribute(parent_holder, ref stack_holder);
                                }
                                parent_holder = new JsonUtilities.AttributeObject();
                                // Array names come from the segment before the bracket, cut at the
                                // first ':' and stripped of newlines, spaces and quotes.
                                name_holder = JsonUtilities.AttributeObject.GetAttributeString(json_schema, start_value + 1, index - start_value - 1);
                                if (!string.IsNullOrEmpty(name_holder))
                                {
                                    name_holder = name_holder.Trim(Environment.NewLine.ToCharArray());
                                    name_holder = name_holder.Split(':')[0].Trim().Trim('"');
                                    parent_holder.Name = name_holder;
                                }
                                start_value = index;
                            }
                        }
                        break;

                    case ']':
                        if (!(double_quote_state || enum_value_state))
                        {
                            previous = current;
                            current = ']';
                            if (top_ptr_count > 0)
                            {
                                start_value = index;
                            }
                            else
                            {
                                //ignore if ending array
                                if (previous != ']')
                                {
                                    child_holder = JsonUtilities.AttributeObject.GetAttributeObject(json_schema, start_value + 1, index - start_value - 1);
                                    if (parent_holder == null)
                                    {
                                        stack_holder.Peek().AddAttribute(child_holder);
                                    }
                                    else
                                    {
                                        parent_holder.AddAttribute(child_holder);
                                    }
                                }
                                //check stack
                                if (stack_holder.Count > 0)
                                {
                                    JsonUtilities.AttributeObject.PopAttribute(parent_holder, ref stack_holder);
                                }
                                else
                                {
                                    JsonUtilities.AttributeObject.PushAttribute(parent_holder, ref stack_holder);
                                }
                                parent_holder = null;
                                start_value = index;
                            }
                        }
                        break;

                    case '^':
                        if (!(double_quote_state || enum_value_state))
                        {
                            //CASE: New Constraints
                            if (previous == '{' || previous == '}')
                            {
                                enum_value_state = true;
                            }
                            else
                            {
                                previous = current;
                                current = '^';
                                if (top_ptr_count > 0)
                                {
                                    start_value = index;
                                }
                                else
                                {
                                    // A value span records its key from the preceding segment and
                                    // suppresses structure until its dollar sign, as in the other
                                    // parser.
                                    name_holder = JsonUtilities.AttributeObject.GetAttributeString(json_schema, start_value + 1, index - start_value - 1).Trim(Environment.NewLine.ToCharArray());
                                    name_holder = name_holder.Split(':')[0].Trim().Trim('"');
                                    top_ptr_count++;
                                    start_enum = index;
                                    //start_value is the beginning of the actual value
                                    //continue marker is the $ sign
                                    start_value = index;
                                }
                            }
                        }
                        break;

                    case '$':
                        // A dollar sign inside quotes is text. Outside quotes it ends the skip
                        // state or closes the open value span.
                        if (!double_quote_state)
                        {
                            if (enum_value_state)
                            {
                                enum_value_state = false;
                            }
                            else
                            {
                                previous = current;
                                current = '$';
                                if (top_ptr_count >= 1)
                                {
                                    // The span's raw text becomes the value of a new attribute
                                    // under the current object, when both key and value are
                                    // non-empty.
                                    string child_string = JsonUtilities.AttributeObject.GetAttributeString(json_schema, start_enum + 1, index - start_enum - 1);
                                    if (!string.IsNullOrEmpty(name_holder) && !string.IsNullOrEmpty(child_string))
                                    {
                                        child_holder = new JsonUtilities.AttributeObject();
                                        child_holder.Name = name_holder;
                                        child_holder.Value = child_string;
                                        parent_holder.AddAttribute(child_holder);
                                    }

                                    top_ptr_count--;
                                    start_value = index;
                                }
                            }
                        }
                        break;

                    case '"':
                        // An unescaped quote toggles the string state. Quotes are not counted
                        // while the caret skip state is active, so quotes inside such text cannot
                        // leave the scanner stuck inside a string.
                        if (double_quote_state && previous_real != '\\' && !enum_value_state)
                        {
                            double_quote_state = false;
                        }
                        else if (!double_quote_state && previous_real != '\\' && !enum_value_state)
                        {
                            double_quote_state = true;
                        }
                        break;

                    default:
                        break;
                }
                // A backslash that follows another backslash resets previous_real to '\0', so an
                // escaped backslash does not escape what follows. In "a\\" the quote after the two
                // backslashes still closes the string, while in "a\"" the quote is escaped and the
                // string stays open.
                previous_real = (previous_real == '\\' && json_schema[index] == '\\') ? '\0' : json_schema[index];
            }

            if (stack_holder.Count > 0)
            {
                // The root that was pushed when the outermost object closed is returned.
                return stack_holder.Pop();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Converts the Attribute Object tree into a JSON Schema Object
        /// </summary>
        /// <param name="attribute_object">Attribute Object</param>
        /// <returns>JSON Schema Object</returns>
        private JsonSchemaObject ConvertToObjects(JsonUtilities.AttributeObject attribute_object)
        {
            // Returns null for a missing node or one without children. Callers such as
            // GetPropertySchema and the items loop therefore drop leaf values and empty objects
            // rather than adding them.
            if (attribute_object == null || attribute_object.ObjectList == null || attribute_object.ObjectList.Count < 1)
            {
                return null;
            }

            JsonSchemaObject schema_object = null;
            JsonSchemaObject default_schema_copy = null;
            JsonSchemaObject child_schema_object = null;
            JsonInstanceObject enum_instance_object = null;
            JsonInstanceObject default_instance_object = null;
            Nullable<double> maximum_value = null;
            Nullable<double> minimum_value = null;
            Nullable<double> multiple_of_value = null;
            long long_value = 0;
            double double_value = 0;

            // The node's "type" member selects the branch below. An absent or unrecognised type
            // yields INVALID and falls to the branch that handles constraints and references.
            JSON_TYPE object_type = GetTypeObject(JsonUtilities.AttributeObject.GetAttributeValue("type", attribute_object.ObjectList));
            // Names, descriptions, ids and titles are unescaped through RemoveTokenEscape, the
            // reverse of the DoTokenEscape calls used when writing.
            string object_name = JsonUtilities.JsonUtility.RemoveTokenEscape(attribute_object.Name, true);
            string description = JsonUtilities.JsonUtility.RemoveTokenEscape(JsonUtilities.AttributeObject.GetAttributeValue("description", attribute_object.ObjectList), true);
            string object_id = JsonUtilities.JsonUtility.RemoveTokenEscape(JsonUtilities.AttributeObject.GetAttributeValue("id", attribute_object.ObjectList), true);
            string title = JsonUtilities.JsonUtility.RemoveTokenEscape(JsonUtilities.AttributeObject.GetAttributeValue("title", attribute_object.ObjectList), true);
            // enum, default and definitions are located before the switch because they are applied
            // after it to whichever object the type branch built.
            JsonUtilities.AttributeObject enum_attribute = JsonUtilities.AttributeObject.GetAttributeObject("enum", attribute_object.ObjectList);
            JsonUtilities.AttributeObject default_attribute = JsonUtilities.AttributeObject.GetAttributeObject("default", attribute_object.ObjectList);
            JsonUtilities.AttributeObject definitions_attribute = JsonUtilities.AttributeObject.GetAttributeObject("definitions", attribute_object.ObjectList);

            switch (object_type)
            {
                case JSON_TYPE.ARRAY:
                    string min_items_string = JsonUtilities.AttributeObject.GetAttributeValue("minItems", attribute_object.ObjectList);
                    string max_items_string = JsonUtilities.AttributeObject.GetAttributeValue("maxItems", attribute_object.ObjectList);
                    // Counts are parsed as long. Missing or unparsable text gives null, so "5.0"
                    // or "five" leave the bound unset instead of failing.
                    Nullable<long> maximum_items = long.TryParse(max_items_string, out long_value) ? (Nullable<long>)long_value : null;
                    Nullable<long> minimum_items = long.TryParse(min_items_string, out long_value) ? (Nullable<long>)long_value : null;

                    bool unique_items = false;
                    // uniqueItems defaults to false; it is read only when the member exists.
                    if (JsonUtilities.AttributeObject.IsAttributeExist("uniqueItems", attribute_object.ObjectList))
                    {
                        unique_items = JsonUtilities.JsonUtility.GetBooleanObject(JsonUtilities.AttributeObject.GetAttributeValue("uniqueItems", attribute_object.ObjectList));
                    }

                    JsonUtilities.AttributeObject additional_items_attribute = JsonUtilities.AttributeObject.GetAttributeObject("additionalItems", attribute_object.ObjectList);
                    if (additional_items_attribute != null)
                    {
                        // additionalItems given as a nested object (children and no scalar value)
                        // is read as schemas, and only the first one found is kept for the
                        // constructor.
                        if (additional_items_attribute.ObjectList != null && string.IsNullOrEmpty(additional_items_attribute.Value))
                        {
                            List<JsonSchemaObject> additional_items_list = new List<JsonSchemaObject>();
                            // If the node itself holds a type, a constraint or a "$ref", it is one
                            // schema. Otherwise each of its children is converted as a separate
                            // schema.
                            if (JsonUtilities.AttributeObject.IsAttributeExist("type", additional_items_attribute.ObjectList) || JsonUtilities.JsonUtility.IsConstraintExist(additional_items_attribute) || JsonUtilities.AttributeObject.IsAttributeExist("$ref", additional_items_attribute.ObjectList))
                            {
                                child_schema_object = ConvertToObjects(additional_items_attribute);
                                if (child_schema_object != null)
                                {
                                    additional_items_list.Add(child_schema_object);
                                }
                            }
                            else
                            {
                                foreach (JsonUtilities.AttributeObject item_attribute in additional_items_attribute.ObjectList)
                                {
                                    child_schema_object = ConvertToObjects(item_attribute);
                                    if (child_schema_object != null)
                                    {
                                        additional_items_list.Add(child_schema_object);
                                    }
                                }
                            }

                            JsonSchemaObject additional_item = null;
                            if (additional_items_list.Count > 0)
                            {
                                additional_item = additional_items_list[0];
                            }
                            schema_object = new JsonSchemaObject(object_name, minimum_items, maximum_items, unique_items, additional_item, description, false);
                        }
                        else if (!string.IsNullOrEmpty(additional_items_attribute.Value))
                        {
                            // A scalar additionalItems value is read as a boolean.
                            bool additional_items_bool = JsonUtilities.JsonUtility.GetBooleanObject(additional_items_attribute.Value);
                            schema_object = new JsonSchemaObject(object_name, minimum_items, maximum_items, unique_items, additional_items_bool, description, false);
                        }
                    }
                    else
                    {
                        // With no additionalItems member, additional items default to allowed
                        // (true), which is why the serializer writes only false.
                        schema_object = new JsonSchemaObject(object_name, minimum_items, maximum_items, unique_items, true, description, false);
                    }

                    if (schema_object == null)
                    {
                        // An additionalItems member that has neither children nor a value leaves
                        // no array object, and the whole array schema converts to null.
                        return null;
                    }
                    schema_object.ObjectID = object_id;

                    //adding items
                    JsonUtilities.AttributeObject items_attribute = JsonUtilities.AttributeObject.GetAttributeObject("items", attribute_object.ObjectList);
                    if (items_attribute != null && items_attribute.ObjectList != null && items_attribute.ObjectList.Count > 0)
                    {
                        // items that itself holds a type, a constraint or a "$ref" is one schema
                        // applying to every element. Otherwise each child is a per-position
                        // schema, mirroring the single-versus-array form written by the
                        // serializer.
                        if (JsonUtilities.AttributeObject.IsAttributeExist("type", items_attribute.ObjectList) || JsonUtilities.JsonUtility.IsConstraintExist(items_attribute) || JsonUtilities.AttributeObject.IsAttributeExist("$ref", items_attribute.ObjectList))
                        {
                            // The "items" key is cleared on the parse node so the single item
                            // schema is unnamed and serializes back as a bare object. This changes
                            // the stored parse tree as well.
                            items_attribute.Name = string.Empty;
                            child_schema_object = ConvertToObjects(items_attribute);
                            if (child_schema_object != null)
                            {
                                schema_object.AddObject(child_schema_object);
                            }
                        }
                        else
                        {
                            foreach (JsonUtilities.AttributeObject item_attribute in items_attribute.ObjectList)
                            {
                                child_schema_object = ConvertToObjects(item_attribute);
                                if (child_schema_object != null)
                                {
                                    schema_object.AddObject(child_schema_object);
                                }
                            }
                        }
                    }
                    break;

                case JSON_TYPE.BOOLEAN:
                    schema_object = new JsonSchemaObject(object_name, object_type, description, false);
                    if (schema_object == null)
                    {
                        return null;
                    }
                    schema_object.ObjectID = object_id;
                    break;

                case JSON_TYPE.INTEGER:
                case JSON_TYPE.NUMBER:
                    string minimum_string = JsonUtilities.AttributeObject.GetAttributeValue("minimum", attribute_object.ObjectList);
                    string maximum_string = JsonUtilities.AttributeObject.GetAttributeValue("maximum", attribute_object.ObjectList);
                    string multiple_of_string = JsonUtilities.AttributeObject.GetAttributeValue("multipleOf", attribute_object.ObjectList);
                    // Bounds are parsed as double with the invariant culture, allowing exponents
                    // and thousands separators: "1e3" and "1,000" both give 1000, while text that
                    // does not parse leaves the bound null.
                    maximum_value = double.TryParse(maximum_string, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double_value) ? (Nullable<double>)double_value : null;
                    minimum_value = double.TryParse(minimum_string, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double_value) ? (Nullable<double>)double_value : null;
                    multiple_of_value = double.TryParse(multiple_of_string, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double_value) ? (Nullable<double>)double_value : null;

                    schema_object = new JsonSchemaObject(object_name, object_type, minimum_value, maximum_value, multiple_of_value, description, false);
                    if (schema_object == null)
                    {
                        return null;
                    }
                    schema_object.ObjectID = object_id;
                    // Absent exclusive flags are passed through GetBooleanObject like present
                    // ones, so the property is always assigned for numbers and integers.
                    schema_object.ExclusiveMaximum = JsonUtilities.JsonUtility.GetBooleanObject(JsonUtilities.AttributeObject.GetAttributeValue("exclusiveMaximum", attribute_object.ObjectList));
                    schema_object.ExclusiveMinimum = JsonUtilities.JsonUtility.GetBooleanObject(JsonUtilities.AttributeObject.GetAttributeValue("exclusiveMinimum", attribute_object.ObjectList));
                    break;

                case JSON_TYPE.NULL:
                    schema_object = new JsonSchemaObject(object_name, object_type, description, false);
                    schema_object.ObjectID = object_id;
                    break;

                case JSON_TYPE.OBJECT:
                    if (object_name.Equals("TopLevel"))
                    {
                        // The root created for a versioned schema records the version taken from
                        // "$schema". Its additionalProperties flag is true unless the member reads
                        // exactly false after trimming, and its property counts use the same long
                        // parsing as elsewhere.
                        schema_object = new JsonSchemaObject(JsonUtilities.JsonUtility.GetJsonVersion(JsonUtilities.AttributeObject.GetAttributeValue("$schema", attribute_object.ObjectList)), title, description, object_id, !JsonUtilities.AttributeObject.GetAttributeValue("additionalProperties", attribute_object.ObjectList).Trim().Equals("false"),
                            long.TryParse(JsonUtilities.AttributeObject.GetAttributeValue("minProperties", attribute_object.ObjectList), out long_value) ? (Nullable<long>)long_value : null,
                            long.TryParse(JsonUtilities.AttributeObject.GetAttributeValue("maxProperties", attribute_object.ObjectList), out long_value) ? (Nullable<long>)long_value : null);
                    }
                    else
                    {
                        string min_properties_string = JsonUtilities.AttributeObject.GetAttributeValue("minProperties", attribute_object.ObjectList);
                        string max_properties_string = JsonUtilities.AttributeObject.GetAttributeValue("maxProperties", attribute_object.ObjectList);
                        Nullable<long> maximum_properties = long.TryParse(max_properties_string, out long_value) ? (Nullable<long>)long_value : null;
                        Nullable<long> minimum_properties = long.TryParse(min_properties_string, out long_value) ? (Nullable<long>)long_value : null;

                        JsonUtilities.AttributeObject additional_properties_attribute = JsonUtilities.AttributeObject.GetAttributeObject("additionalProperties", attribute_object.ObjectList);
                        if (additional_properties_attribute != null)
                        {
                            // additionalProperties follows the same three forms as
                            // additionalItems: a nested schema (first one kept), a scalar boolean,
                            // or absent, which means true.
                            if (additional_properties_attribute.ObjectList != null && string.IsNullOrEmpty(additional_properties_attribute.Value))
                            {
                                List<JsonSchemaObject> additional_properties_list = new List<JsonSchemaObject>();
                                if (JsonUtilities.AttributeObject.IsAttributeExist("type", additional_properties_attribute.ObjectList) || JsonUtilities.JsonUtility.IsConstraintExist(additional_properties_attribute) || JsonUtilities.AttributeObject.IsAttributeExist("$ref", additional_properties_attribute.ObjectList))
                                {
                                    child_schema_object = ConvertToObjects(additional_properties_attribute);
                                    if (child_schema_object != null)
                                    {
                                        additional_properties_list.Add(child_schema_object);
                                    }
                                }
                                else
                                {
                                    foreach (JsonUtilities.AttributeObject property_attribute in additional_properties_attribute.ObjectList)
                                    {
                                        child_schema_object = ConvertToObjects(property_attribute);
                                        if (child_schema_object != null)
                                        {
                                            additional_properties_list.Add(child_schema_object);
                                        }
                                    }
                                }

                                JsonSchemaObject additional_property = null;
                                if (additional_properties_list.Count > 0)
                                {
                                    additional_property = additional_properties_list[0];
                                }
                                schema_object = new JsonSchemaObject(object_name, minimum_properties, maximum_properties, additional_property, description, false);
                            }
                            else if (!string.IsNullOrEmpty(additional_properties_attribute.Value))
                            {
                                bool additional_properties_bool = JsonUtilities.JsonUtility.GetBooleanObject(additional_properties_attribute.Value);
                                schema_object = new JsonSchemaObject(object_name, minimum_properties, maximum_properties, additional_properties_bool, description, false);
                            }
                        }
                        else
                        {
                            schema_object = new JsonSchemaObject(object_name, minimum_properties, maximum_properties, true, description, false);
                        }
                    }

                    if (schema_object == null)
                    {
                        return null;
                    }
                    schema_object.ObjectID = object_id;
                    // Properties are added before dependencies are read, because property
                    // dependencies are resolved by looking up names among these just-added
                    // children.
                    schema_object.AddObjects(GetPropertySchema(attribute_object));

                    //for dependencies
                    JsonUtilities.AttributeObject dependencies_attribute = JsonUtilities.AttributeObject.GetAttributeObject("dependencies", attribute_object.ObjectList);
                    if (dependencies_attribute != null && dependencies_attribute.ObjectList != null && dependencies_attribute.ObjectList.Count > 0)
                    {
                        JSON_DEPENDENCY_TYPE dependency_type = JSON_DEPENDENCY_TYPE.INVALID;
                        List<JsonSchemaObject> dependency_list = new List<JsonSchemaObject>();
                        List<JsonSchemaObject> dependencies = new List<JsonSchemaObject>();
                        JsonSchemaObject dependency_object = null;
                        foreach (JsonUtilities.AttributeObject dependency_attribute in dependencies_attribute.ObjectList)
                        {
                            // The dependency form is decided from the first entry only. An entry
                            // with a "properties" member makes every entry a schema dependency;
                            // otherwise all are property-name lists.
                            if (dependency_type == JSON_DEPENDENCY_TYPE.INVALID)
                            {
                                if (JsonUtilities.AttributeObject.IsAttributeExist("properties", dependency_attribute.ObjectList))
                                {
                                    dependency_type = JSON_DEPENDENCY_TYPE.SCHEMA;
                                }
                                else
                                {
                                    dependency_type = JSON_DEPENDENCY_TYPE.PROPERTY;
                                }
                            }

                            if (dependency_type == JSON_DEPENDENCY_TYPE.SCHEMA)
                            {
                                // For schema dependencies, the entry's own properties are
                                // converted into the list.
                                dependency_list = GetPropertySchema(dependency_attribute);
                            }
                            else if (dependency_type == JSON_DEPENDENCY_TYPE.PROPERTY)
                            {
                                foreach (JsonUtilities.AttributeObject property_attribute in dependency_attribute.ObjectList)
                                {
                                    // For property dependencies, each listed name is looked up
                                    // among this object's properties. Names with no matching
                                    // property are dropped from the dependency.
                                    child_schema_object = JsonSchemaObject.FindSchemaObjectByName(property_attribute.Value, schema_object);
                                    if (child_schema_object != null)
                                    {
                                        dependency_list.Add(child_schema_object);
                                    }
                                }
                            }

                            // Each dependency is wrapped in a schema object named after the
                            // dependency key, with type INVALID, holding the collected list.
                            dependency_object = new JsonSchemaObject(new JsonSchemaObject(dependency_attribute.Name, JSON_TYPE.INVALID, string.Empty, false), dependency_list);
                            dependencies.Add(dependency_object);
                            dependency_list.Clear();
                        }

                        // Dependencies are attached only when at least one entry was processed and
                        // a form was decided.
                        if (dependency_type != JSON_DEPENDENCY_TYPE.INVALID && dependencies.Count > 0)
                        {
                            schema_object.AddDependencies(dependency_type, dependencies);
                        }
                    }

                    // for patternProperties
                    JsonUtilities.AttributeObject pattern_properties_attribute = JsonUtilities.AttributeObject.GetAttributeObject("patternProperties", attribute_object.ObjectList);
                    if (pattern_properties_attribute != null && pattern_properties_attribute.ObjectList != null && pattern_properties_attribute.ObjectList.Count > 0)
                    {
                        foreach (JsonUtilities.AttributeObject pattern_attribute in pattern_properties_attribute.ObjectList)
                        {
                            child_schema_object = ConvertToObjects(pattern_attribute);
                            if (child_schema_object != null)
                            {
                                // Each pattern schema is added under its own name, which is the
                                // regular expression written as the key in the source text.
                                schema_object.AddPatternProperty(child_schema_object, child_schema_object.ObjectName);
                            }
                        }
                    }
                    break;

                case JSON_TYPE.STRING:
                    string min_length_string = JsonUtilities.AttributeObject.GetAttributeValue("minLength", attribute_object.ObjectList);
                    string max_length_string = JsonUtilities.AttributeObject.GetAttributeValue("maxLength", attribute_object.ObjectList);
                    Nullable<long> maximum_length = long.TryParse(max_length_string, out long_value) ? (Nullable<long>)long_value : null;
                    Nullable<long> minimum_length = long.TryParse(min_length_string, out long_value) ? (Nullable<long>)long_value : null;
                    string pattern = JsonUtilities.AttributeObject.GetAttributeValue("pattern", attribute_object.ObjectList);
                    // Lengths use long parsing, so an unparsable length is left null. The pattern
                    // is kept as the raw member value.
                    schema_object = new JsonSchemaObject(object_name, minimum_length, maximum_length, pattern, description, false);
                    if (schema_object == null)
                    {
                        return null;
                    }
                    schema_object.ObjectID = object_id;
                    break;

                default:
                    // Untyped nodes are tried as a constraint group first and as a reference
                    // second. A node with neither leaves schema_object null, and null is returned
                    // after the guarded steps below.
                    if (JsonUtilities.JsonUtility.IsConstraintExist(attribute_object))
                    {
                        schema_object = GetConstraintObject(attribute_object, description, object_id);
                    }
                    else if (JsonUtilities.AttributeObject.IsAttributeExist("$ref", attribute_object.ObjectList) && attribute_object.ObjectList != null && attribute_object.ObjectList.Count > 0)
                    {
                        // Reference resolution can throw: on an empty or invalid URI, or on a
                        // target that cannot be found.
                        schema_object = GetSchemaRefObject(attribute_object, description, object_id);
                    }
                    break;
            }

            // The title is applied after the switch so it reaches every kind of object, including
            // resolved references.
            if (!string.IsNullOrEmpty(title) && schema_object != null)
            {
                schema_object.Title = title;
            }

            //adding the default value
            if (default_attribute != null && schema_object != null)
            {
                // The default is converted against a copy of the schema whose name is replaced
                // with an empty string, leaving schema_object's own name untouched.
                default_schema_copy = JsonSchemaObject.CopyObject(schema_object);
                JsonSchemaObject.ReplaceObjectName(string.Empty, default_schema_copy);
                default_instance_object = JsonUtilities.JsonUtility.ConvertToObjects(default_schema_copy, default_attribute);
                // The default is set before the enum list is built because AddEnumList needs the
                // default's position within that list.
                schema_object.SetDefaultValue(default_instance_object);
            }

            //adding the enum list
            if (enum_attribute != null && schema_object != null && enum_attribute.ObjectList != null && enum_attribute.ObjectList.Count > 0)
            {
                List<JsonInstanceObject> enum_list = new List<JsonInstanceObject>();
                foreach (JsonUtilities.AttributeObject enum_value_attribute in enum_attribute.ObjectList)
                {
                    // Each enum value is converted against the schema it belongs to. Values that
                    // fail to convert are left out of the list.
                    enum_instance_object = JsonUtilities.JsonUtility.ConvertToObjects(schema_object, enum_value_attribute);
                    if (enum_instance_object != null)
                    {
                        enum_list.Add(enum_instance_object);
                    }
                }
                // FindObjectIndex locates the default among the enum values. When there is no
                // default, default_instance_object is still null and is passed as such.
                schema_object.AddEnumList(enum_list, JsonUtilities.JsonUtility.FindObjectIndex(default_instance_object, enum_list));
            }

            //adding definitions
            if (definitions_attribute != null && schema_object != null && definitions_attribute.ObjectList != null && definitions_attribute.ObjectList.Count > 0)
            {
                foreach (JsonUtilities.AttributeObject definition_attribute in definitions_attribute.ObjectList)
                {
                    // Definitions are converted recursively and attached under their names, so a
                    // "$ref" to them can be resolved later from the parse tree, and they are
                    // written back by the serializer.
                    child_schema_object = ConvertToObjects(definition_attribute);
                    if (child_schema_object != null)
                    {
                        schema_object.AddDefinition(child_schema_object);
                    }
                }
            }

            return schema_object;
        }

        /// <summary>
        /// Converts an Attribute Object holding allOf, anyOf, oneOf or not into a constraint JSON Schema Object
        /// </summary>
        /// <param name="attribute_object">Attribute Object</param>
        /// <param name="description">description of the object</param>
        /// <param name="id">id of the object</param>
        /// <returns>JSON Schema Object</returns>
        private JsonSchemaObject GetConstraintObject(JsonUtilities.AttributeObject attribute_object, string description, string id)
        {
            JsonSchemaObject constraint_object = null;
            JSON_CONSTRAINT_TYPE constraint_type = JSON_CONSTRAINT_TYPE.INVALID;

            // Only one keyword is honoured, in the order allOf, anyOf, oneOf, not. A node holding
            // both anyOf and oneOf becomes an anyOf group.
            if (JsonUtilities.AttributeObject.IsAttributeExist("allOf", attribute_object.ObjectList))
            {
                constraint_type = JSON_CONSTRAINT_TYPE.ALLOF;
            }
            else if (JsonUtilities.AttributeObject.IsAttributeExist("anyOf", attribute_object.ObjectList))
            {
                constraint_type = JSON_CONSTRAINT_TYPE.ANYOF;
            }
            else if (JsonUtilities.AttributeObject.IsAttributeExist("oneOf", attribute_object.ObjectList))
            {
                constraint_type = JSON_CONSTRAINT_TYPE.ONEOF;
            }
            else if (JsonUtilities.AttributeObject.IsAttributeExist("not", attribute_object.ObjectList))
            {
                constraint_type = JSON_CONSTRAINT_TYPE.NOT;
            }

            if (constraint_type == JSON_CONSTRAINT_TYPE.INVALID)
            {
                // None of the four keywords yields null, which leaves the caller's schema_object
                // null.
                return constraint_object;
            }

            // The group keeps the node's name, so a constraint used as a property stays keyed by
            // that property name.
            constraint_object = new JsonSchemaObject(attribute_object.Name, constraint_type, description, false);
            constraint_object.ObjectID = id;

            JsonUtilities.AttributeObject constraint_attribute = JsonUtilities.AttributeObject.GetAttributeObject(GetConstraintString(constraint_type), attribute_object.ObjectList);
            if (constraint_object == null || constraint_attribute.ObjectList == null || constraint_attribute.ObjectList.Count < 1)
            {
                return null;
            }

            List<JsonUtilities.AttributeObject> constraint_list = null;
            // A first child named "type" that holds a list is the shorthand for a list of types.
            // For example, a type list of string and null becomes two synthetic nodes, each with a
            // single "type" member.
            if (!string.IsNullOrEmpty(constraint_attribute.ObjectList[0].Name) && constraint_attribute.ObjectList[0].Name.Equals("type") && constraint_attribute.ObjectList[0].ObjectList.Count > 0)
            {
                //a list of types becomes one schema per type
                JsonUtilities.AttributeObject type_holder = null;
                JsonUtilities.AttributeObject type_attribute = null;
                constraint_list = new List<JsonUtilities.AttributeObject>();
                for (int index = 0; index < constraint_attribute.ObjectList[0].ObjectList.Count; ++index)
                {
                    type_holder = new JsonUtilities.AttributeObject();
                    type_attribute = new JsonUtilities.AttributeObject();
                    type_attribute.Name = "type";
                    // Each synthetic node copies only the type value, so the members built from
                    // the shorthand carry no further keywords.
                    type_attribute.Value = constraint_attribute.ObjectList[0].ObjectList[index].Value;
                    type_holder.AddAttribute(type_attribute);
                    constraint_list.Add(type_holder);
                }
            }
            else
            {
                // An unnamed first child means an array of schemas, and each element is converted.
                // A named first child means the keyword holds one schema, as with "not": { ... },
                // and the keyword node itself is converted.
                constraint_list = string.IsNullOrEmpty(constraint_attribute.ObjectList[0].Name) ? constraint_attribute.ObjectList : new List<JsonUtilities.AttributeObject> { constraint_attribute };
            }

            JsonSchemaObject child_schema_object = null;
            foreach (JsonUtilities.AttributeObject child_attribute in constraint_list)
            {
                // Members convert recursively, so they may be typed schemas, nested groups or
                // references. Members that convert to null are skipped.
                child_schema_object = ConvertToObjects(child_attribute);
                if (child_schema_object != null)
                {
                    constraint_object.AddObject(child_schema_object);
                }
            }

            return constraint_object;
        }

        /// <summary>
        /// Resolves a "$ref" Attribute Object into the JSON Schema Object it points to
        /// </summary>
        /// <param name="attribute_object">Attribute Object holding the reference</param>
        /// <param name="description">description of the object</param>
        /// <param name="id">id of the object</param>
        /// <returns>JSON Schema Object</returns>
        private JsonSchemaObject GetSchemaRefObject(JsonUtilities.AttributeObject attribute_object, string description, string id)
        {
            JsonSchemaObject ref_object = null;
            // The URI is trimmed before classification, so surrounding spaces do not change which
            // branch resolves it.
            string reference_uri = JsonUtilities.AttributeObject.GetAttributeValue("$ref", attribute_object.ObjectList).Trim();

            if (string.IsNullOrEmpty(reference_uri))
            {
                throw new ArgumentException("Deserialize (GetSchemaRefObject): The Object reference string cannot be null/empty");
            }

            // GetReferenceType sorts the URI into internal, definitions or external form. Anything
            // it rejects raises an ArgumentException that includes the URI.
            JSON_POINTER_TYPE pointer_type = JsonUtilities.JsonUtility.GetReferenceType(reference_uri);
            if (pointer_type == JSON_POINTER_TYPE.INVALID)
            {
                throw new ArgumentException("Deserialize (GetSchemaRefObject): The following JSON schema reference URI '" + reference_uri + " ' is invalid");
            }

            // A reference object is built first so the name, URI and description are available. In
            // every successful branch it is replaced by the resolved target.
            ref_object = new JsonSchemaObject(attribute_object.Name, pointer_type, reference_uri, description, false);
            ref_object.ObjectID = id;

            if (pointer_type == JSON_POINTER_TYPE.INTERNAL)
            {
                string local_id = ref_object.SchemaReferenceUri;
                // Internal references are matched by id against the whole tree kept from
                // Deserialize, not just the current subtree.
                JsonUtilities.AttributeObject local_object = JsonUtilities.AttributeObject.GetAttributeObjectByID(local_id, _attribute_holder_object);
                if (local_object == null)
                {
                    throw new Exception("Deserialize (GetSchemaRefObject): Unable to find the local JSON schema with reference URI '" + local_id + "' contained in the " + ref_object.ObjectName + " reference object from the Schema");
                }

                // The target is copied and renamed to the referencing key before conversion, so
                // the source node in the tree keeps its own name and can be referenced again.
                JsonUtilities.AttributeObject local_copy = JsonUtilities.AttributeObject.CopyObject(local_object);
                local_copy.Name = ref_object.ObjectName;
                ref_object = ConvertToObjects(local_copy);
                ref_object.ObjectID = id;
            }
            else if (pointer_type == JSON_POINTER_TYPE.DEFINITIONS)
            {
                // Definition references are searched starting from the node that holds the "$ref"
                // and moving outward, as FindDefinitionRefObject walks up the parents.
                JsonUtilities.AttributeObject definition_object = FindDefinitionRefObject(ref_object.SchemaReferenceUri, attribute_object);
                if (definition_object == null)
                {
                    throw new Exception("Deserialize (GetSchemaRefObject): Unable to find the local JSON schema with reference URI '" + ref_object.SchemaReferenceUri + "' contained in the " + ref_object.ObjectName + " reference object from the Schema");
                }

                JsonUtilities.AttributeObject definition_copy = JsonUtilities.AttributeObject.CopyObject(definition_object);
                definition_copy.Name = ref_object.ObjectName;
                ref_object = ConvertToObjects(definition_copy);
                ref_object.ObjectID = id;
            }
            else if (pointer_type == JSON_POINTER_TYPE.EXTERNAL && _schema_ref_list != null && _schema_ref_list.Count > 0)
            {
                // External URIs are split at '#'. Without a fragment, the whole URI must be a
                // registered ID. With one, such as "base#item", the schema registered as "base#"
                // is searched for the ID "item".
                string[] uri_parts = ref_object.SchemaReferenceUri.Split('#');
                JsonSchemaObject external_object = null;
                if (uri_parts.Length == 1 && _schema_ref_list.ContainsKey(ref_object.SchemaReferenceUri))
                {
                    // Registered schemas are copied so that renaming the result and setting its ID
                    // do not alter the registered original.
                    external_object = JsonSchemaObject.CopyObject(_schema_ref_list[ref_object.SchemaReferenceUri]);
                }
                else if (uri_parts.Length > 1 && _schema_ref_list.ContainsKey(uri_parts[0] + "#"))
                {
                    external_object = JsonSchemaObject.CopyObject(JsonSchemaObject.FindSchemaObjectByID(uri_parts[1], _schema_ref_list[uri_parts[0] + "#"]));
                }

                if (external_object == null)
                {
                    throw new Exception("Deserialize (GetSchemaRefObject): Unable to retrieve the JSON schema reference URI '" + ref_object.SchemaReferenceUri + "' contained in the " + ref_object.ObjectName + " reference object from the Schema Reference list");
                }

                // The copy takes the referencing name so it fits into the parent under the key
                // that held the "$ref".
                JsonSchemaObject.ReplaceObjectName(ref_object.ObjectName, external_object);
                ref_object = external_object;
                ref_object.ObjectID = id;
            }
            else
            {
                // This branch is reached by external references when nothing is registered, so
                // registration has to happen before Deserialize for such schemas.
                throw new Exception("Deserialize (GetSchemaRefObject): Unable to find the JSON schema reference URI '" + ref_object.SchemaReferenceUri + "' contained in the " + ref_object.ObjectName + " reference object from the Schema Reference list");
            }

            return ref_object;
        }


        /// <summary>
        /// Finds the reference from the definitions referred by the URI
        /// </summary>
        /// <param name="definitions_object_path">URI pointer to the definition</param>
        /// <param name="attribute_object">starting attribute object</param>
        /// <returns>Attribute Object from definition looked up</returns>
        private JsonUtilities.AttributeObject FindDefinitionRefObject(string definitions_object_path, JsonUtilities.AttributeObject attribute_object)
        {
            if (attribute_object == null || string.IsNullOrEmpty(definitions_object_path))
            {
                return null;
            }

            string[] object_array = definitions_object_path.Split('/');

            // A definitions path needs at least three parts after splitting on '/':
            // "#/definitions/address" gives "#", "definitions", "address". Lookup starts at the
            // third part.
            if (object_array.Length < 3)
            {
                throw new ArgumentException("FindDefinitionObject: Invalid definitions reference");
            }

            JsonUtilities.AttributeObject start_holder = attribute_object;
            JsonUtilities.AttributeObject def_holder = null;
            JsonUtilities.AttributeObject target_obj = null;
            JsonUtilities.AttributeObject temp = null;

            // The search starts at the referencing node and moves to each parent in turn, so the
            // nearest enclosing "definitions" block that contains the path wins.
            while (start_holder != null)
            {
                // At each level, the "definitions" object is looked up through
                // GetObjectInParentByName on the current node.
                def_holder = JsonUtilities.AttributeObject.GetObjectInParentByName("definitions", start_holder);
                if (def_holder != null)
                {
                    int i = 2;
                    temp = def_holder;
                    while(i < object_array.Length && temp != null)
                    {
                        // Path parts are followed one child at a time. "#/definitions/a/b" finds
                        // a, then b inside it, and stops early as soon as a part is missing.
                        target_obj = JsonUtilities.AttributeObject.GetObjectInChildByName(object_array[i], temp);
                        i++;
                        temp = target_obj;
                    }
                }

                // The walk ends at the first level where the full path resolved. If none did, it
                // ends at the root, whose ParentAttribute ends the loop, and the result is the
                // last lookup made.
                if (target_obj != null)
                {
                    break;
                }
                start_holder = start_holder.ParentAttribute;
            }
            return target_obj;

        }

        /// <summary>
        /// GetPropertySchema() - Converts the Attribute Objects into a list of JSON Schema Objects for "properties" definitions
        /// </summary>
        /// <param name="attribute_object">Attribute Object</param>
        /// <returns>List of JSON Schema Objects</returns>
        private List<JsonSchemaObject> GetPropertySchema(JsonUtilities.AttributeObject attribute_object)
        {
            // Returns null when the node has no "properties" member or that member is empty.
            JsonUtilities.AttributeObject json_properties_attribute_object = JsonUtilities.AttributeObject.GetAttributeObject("properties", attribute_object.ObjectList);
            List<JsonSchemaObject> schema_list = null;
            if (json_properties_attribute_object != null && json_properties_attribute_object.ObjectList != null && json_properties_attribute_object.ObjectList.Count > 0)
            {
                //adding the required
                JsonUtilities.AttributeObject json_required_attribute_object = JsonUtilities.AttributeObject.GetAttributeObject("required", attribute_object.ObjectList);

                JsonSchemaObject child_schema_object = null;
                schema_list = new List<JsonSchemaObject>();
                foreach (JsonUtilities.AttributeObject child_attribute_object in json_properties_attribute_object.ObjectList)
                {
                    // Each property converts recursively. A property that yields null is skipped,
                    // so the list can be shorter than the source.
                    child_schema_object = ConvertToObjects(child_attribute_object);
                    //setting required
                    if (child_schema_object != null && json_required_attribute_object != null && json_required_attribute_object.ObjectList != null && json_required_attribute_object.ObjectList.Count > 0)
                    {
                        // IsRequired is set only when a non-empty "required" list exists, using
                        // the property's raw key. Otherwise the value left by the constructor
                        // stays.
                        child_schema_object.IsRequired = JsonUtilities.AttributeObject.GetRequired(child_attribute_object.Name,
                            json_required_attribute_object.ObjectList);

                    }

                    if (child_schema_object != null)
                    {
                        schema_list.Add(child_schema_object);
                    }
                }

            }

            // The list is handed straight to AddObjects or used as the dependency list.
            return schema_list;

        }

        /// <summary>
        /// GetTypeString() - converts the JSON_TYPE to JSON String representation
        /// </summary>
        /// <param name="object_type">JSON_TYPE</param>
        /// <returns>JSON String</returns>
        private string GetTypeString(JSON_TYPE object_type)
        {
            // INVALID is refused with an ArgumentException; any other value outside the listed
            // cases maps to an empty string.
            if (object_type == JSON_TYPE.INVALID)
            {
                throw new ArgumentException("GetTypeString: The object type cannot be invalid");
            }

            string type_string = string.Empty;

            switch (object_type)
            {
                case JSON_TYPE.NUMBER:
                    type_string = "number";
                    break;
                case JSON_TYPE.INTEGER:
                    type_string = "integer";
                    break;
                case JSON_TYPE.ARRAY:
                    type_string = "array";
                    break;
                case JSON_TYPE.BOOLEAN:
                    type_string = "boolean";
                    break;
                case JSON_TYPE.NULL:
                    type_string = "null";
                    break;
                case JSON_TYPE.OBJECT:
                    type_string = "object";
                    break;
                case JSON_TYPE.STRING:
                    type_string = "string";
                    break;
        
                default:
                    type_string = string.Empty;
                    break;
            }

            return type_string;
        }

        /// <summary>
        /// GetTypeObject() - converts the JSON string representation to JSON_TYPE
        /// </summary>
        /// <param name="string_type">Json String Representation</param>
        /// <returns>JSON_TYPE</returns>
        private JSON_TYPE GetTypeObject(string string_type)
        {
            // A missing type string maps to INVALID, which sends ConvertToObjects to its
            // constraint-and-reference branch.
            if (string.IsNullOrEmpty(string_type))
            {
                return JSON_TYPE.INVALID;
            }

            JSON_TYPE json_type = JSON_TYPE.INVALID;

            // Matching is exact after trimming, so "Number" or "STRING" map to INVALID.
            string_type = string_type.Trim();
            switch (string_type)
            {
                case "number":
                    json_type = JSON_TYPE.NUMBER;
                    break;
                case "integer":
                    json_type = JSON_TYPE.INTEGER;
                    break;
                case "array":
                    json_type = JSON_TYPE.ARRAY;
                    break;
                case "boolean":
                    json_type = JSON_TYPE.BOOLEAN;
                    break;
                case "null":
                    json_type = JSON_TYPE.NULL;
                    break;
                case "object":
                    json_type = JSON_TYPE.OBJECT;
                    break;
                case "string":
                    json_type = JSON_TYPE.STRING;
                    break;
                
                default:
                    json_type = JSON_TYPE.INVALID;
                    break;
            }

            return json_type;
        }


        /// <summary>
        /// GetConstraintString() - converts JSON_CONSTRAINT_TYPE object to JSON String
        /// </summary>
        /// <param name="json_constraint">JSON_CONSTRAINT_TYPE - constraint types items - all of, any of, one of and not</param>
        /// <returns>JSON String</returns>
        private string GetConstraintString(JSON_CONSTRAINT_TYPE json_constraint)
        {
            // INVALID maps to an empty string; the other four values map to their keywords.
            if (json_constraint == JSON_CONSTRAINT_TYPE.INVALID)
            {
                return string.Empty;
            }

            string json_string = string.Empty;
            switch (json_constraint)
            {
                case JSON_CONSTRAINT_TYPE.ALLOF:
                    json_string = "allOf";
                    break;
                case JSON_CONSTRAINT_TYPE.ANYOF:
                    json_string = "anyOf";
                    break;
                case JSON_CONSTRAINT_TYPE.ONEOF:
                    json_string = "oneOf";
                    break;
                case JSON_CONSTRAINT_TYPE.NOT:
                    json_string = "not";
                    break;
            }

            return json_string;

        }

        /// <summary>
        /// GetConstraintObject() - converts JSON String Constaint to JSON_CONSTRAINT_TYPE
        /// </summary>
        /// <param name="string_constraint">JSON String Constraint - all of, any of, one of and not</param>
        /// <returns>JSON_CONSTRAINT_TYPE</returns>
        private JSON_CONSTRAINT_TYPE GetContraintObject(string string_constraint)
        {
            JSON_CONSTRAINT_TYPE json_constraint = JSON_CONSTRAINT_TYPE.INVALID;

            string_constraint = string_constraint.Trim();
            switch (string_constraint)
            {
                case "allOf":
                    json_constraint = JSON_CONSTRAINT_TYPE.ALLOF;
                    break;
                case "anyOf":
                    json_constraint = JSON_CONSTRAINT_TYPE.ANYOF;
                    break;
                case "oneOf":
                    json_constraint = JSON_CONSTRAINT_TYPE.ONEOF;
                    break;
                case "not":
                    json_constraint = JSON_CONSTRAINT_TYPE.NOT;
                    break;
                default:
                    json_constraint = JSON_CONSTRAINT_TYPE.INVALID;
                    break;
            }

            return json_constraint;
        }




    }

}
