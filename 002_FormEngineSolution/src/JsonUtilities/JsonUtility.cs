/*
 * Converts a parsed attribute tree (AttributeObject) into typed instance objects
 * (JsonInstanceObject) by walking it alongside a JsonSchemaObject, and supplies the string, type
 * and $ref helpers that walk relies on. ConvertToObjects is the hub: it switches on the schema's
 * type and recurses into array items and object properties. For children the schema does not
 * describe, it applies additionalItems, additionalProperties or patternProperties schemas, or
 * builds a schema on the fly with GuessJsonType and GuessInnerSchema. A schema with none of the
 * handled types but with a constraint goes through DoConstriant, which tries each sub-schema with
 * IsValidJsonSchema; that method calls back into ConvertToObjects, so the recursion runs in both
 * directions. The methods are static and share no state beyond the constants.
 */
using System;
using System.Collections.Generic;
using JsonEngine;
using System.Text.RegularExpressions;

namespace JsonUtilities
{
    /// <summary>
    /// Holds only constants and static methods, so callers use it through the type name; being
    /// internal, it is reachable only from its own assembly.
    /// </summary>
    internal class JsonUtility
    {
        public const char TOKEN_OPEN = '{';       // JSON token open delimiter is left squiggly brace.
        public const char TOKEN_CLOSE = '}';      // JSON token close delimiter is right squiggly brace.
        public const char TOKEN_SEPERATOR = ':';  // JSON token seperator character
        public const char TOKEN_COMMA = ',';      // JSON token delimiter character
        public const char TOKEN_ENUM_OPEN = '[';  // JSON token enumeration open is left bracket
        public const char TOKEN_ENUM_CLOSE = ']'; // JSON token enumeration close is right bracket
        /// <summary>
        /// Caret and dollar are added or removed as escapes only in schema mode by DoTokenEscapeX
        /// and RemoveTokenEscapeOld, but IsOldEscapeUsed detects their escapes in any text.
        /// </summary>
        public const char TOKEN_CARET = '^';      // JSON token caret is '^'
        public const char TOKEN_DOLLAR = '$';     // JSON token dollar is '$'
        public const char TOKEN_QUOTE = '\"';     // JSON token quotation mark
        /// <summary>
        /// Keyword names as they are spelled in schema text; IsConstraintExist searches an
        /// attribute's children for the four combinator names (allOf, anyOf, oneOf, not) by these
        /// exact strings.
        /// </summary>
        public const string AdditionalProperties = "additionalProperties"; // JSON schema valid property
        public const string AdditionalItems = "additionalItems"; // JSON schema valid property
        public const string Required = "required";           // JSON schema valid property
        public const string Properties = "properties";       // JSON schema valid property
        public const string Enum = "enum";                   // JSON schema valid property
        public const string Items = "items";                 // JSON schema valid property
        /// <summary>
        /// Not a schema keyword: when a constraint fails, ConvertToObjects treats an attribute with
        /// this name like an unnamed one, so the error message for the root carries no name.
        /// </summary>
        public const string TopLevel = "TopLevel";           // JSON schema valid property
        public const string AllOf = "allOf";                 // JSON schema valid property
        public const string AnyOf = "anyOf";                 // JSON schema valid property
        public const string OneOf = "oneOf";                 // JSON schema valid property
        public const string Not = "not";                     // JSON schema valid property
        public const string SchemaRef = "$ref";              // JSON schema valid property
        public const string ID = "id";                       // JSON schema valid property
        public const string Default = "default";             // JSON schema valid property
        public const string Title = "title";                 // JSON schema valid property
        public const string Definitions = "definitions";     // JSON schema valid property
        public const string Dependencies = "dependencies";   // JSON schema valid property
        public const string PatternProperties = "patternProperties";   // JSON schema valid property
        /// <summary>
        /// GetJsonVersion looks for either URI as a substring anywhere in the schema text, and both
        /// map to V4; GetVersionString produces only the draft-04 form.
        /// </summary>
        public const string SchemaVersion4 = "http://json-schema.org/draft-04/schema#"; // JSON Version 4 schema
        public const string SchemaVersionCurrent = "http://json-schema.org/schema#";  // JSON Version current schema
        /// <summary>
        /// GetReferenceType tries this pattern last, after the local and definitions patterns, so a
        /// string is classed as EXTERNAL only when neither of those matched.
        /// </summary>
        public const string RegExRemoteURI =
            @"^(http|https|ftp|file|[a-zA-Z0-9]*)\://|[a-zA-Z0-9\-\.]+\.[a-zA-Z](:[a-zA-Z0-9]*)?/?" +
                                                     @"([a-zA-Z0-9\-\._\?\,\'/\\\+&amp;%\$#\=~])*[^\.\,\)\(\s]$";
        /// <summary>
        /// Anchor form: a '#', then a letter, then at least one more letter, digit, underscore or
        /// backslash. '#cat' matches; '#c' and '#/cat' do not.
        /// </summary>
        public const string RegExLocalURI = "^#[a-zA-Z][a-zA-Z0-9\\\\_]+$";
        /// <summary>
        /// A '#/definitions' prefix followed by one or more slash-separated segments shaped like
        /// anchor names. '#/definitions/address' and '#/definitions/a1/b2' match; '#/definitions/'
        /// alone does not.
        /// </summary>
        public const string RegExDefinitionsURI = "^#/(definitions)([/][a-zA-Z][a-zA-Z0-9\\\\_]+)+$";

        // *******************************************************************
        // Bool data types object to string
        // *******************************************************************
        public static string GetBooleanString(bool? bool_value)
        {
            // Comparing a bool? with true or false is false when it has no value, so null skips
            // both branches and becomes the JSON literal null.
            if (bool_value == true)
            {
                return "true";
            }
            else if (bool_value == false)
            {
                return "false";
            }

            return "null";
        }

        /// <summary>
        /// Never throws. Null, empty text and any text other than the two literals give false, and
        /// ConvertToObjects relies on this to store unrecognised BOOLEAN values.
        /// </summary>
        public static bool GetBooleanObject(string bool_string)
        {
            if (string.IsNullOrEmpty(bool_string))
            {
                return false;
            }

            // Surrounding whitespace is trimmed first and the comparison is ordinal, so ' true '
            // gives true but 'True' gives false.
            bool_string = bool_string.Trim();
            if (bool_string.Equals("true"))
            {
                return true;
            }
            else if (bool_string.Equals("false"))
            {
                return false;
            }

            return false;
        }

        // *******************************************************************
        // Methods for manipulating data type lists
        // *******************************************************************
        public static JsonInstanceObject GetInstanceObject(string object_name, List<JsonInstanceObject> json_instance_object_list)
        {
            // A linear search that returns the first entry whose ObjectName equals object_name
            // exactly. Entries with empty names are skipped rather than compared. The result is
            // null when the name is empty, the list is null or empty, or nothing matches.
            if (string.IsNullOrEmpty(object_name) || json_instance_object_list == null ||
                json_instance_object_list.Count < 1)
            {
                return null;
            }

            foreach (JsonInstanceObject json_instance_object in json_instance_object_list)
            {
                if(!string.IsNullOrEmpty(json_instance_object.ObjectName) && 
                    json_instance_object.ObjectName.Equals(object_name))
                {
                    return json_instance_object;
                }
            }

            return null;
        }

        /// <summary>
        /// The main routine that converts a JSON SCHEMA OBJECT into a JSON INSTANCE OBJECT.
        /// </summary>
        /// <param name="json_schema_object">The JSON SCHEMA OBJECT to convert.</param>
        /// <param name="attribute_object">The JSON ATTRIBUTE OBJECT to use as the source of data to convert.</param>
        /// <returns>A JSON INSTANCE OBJECT type.</returns>
        public static JsonInstanceObject ConvertToObjects(JsonSchemaObject json_schema_object, AttributeObject attribute_object)
        {
            // Every caller in this method that adds results to a list checks for null first, so a
            // null here simply leaves that child out of its parent.
            if (json_schema_object == null || attribute_object == null)
            {
                return null;
            }

            AttributeObject temp_attribute_object = null;
            List<JsonInstanceObject> object_list = null;
            JsonInstanceObject json_instance_object = null;
            JsonInstanceObject temp_instance_object = null;
            // Only the schema's declared type picks the conversion; the attribute's shape is not
            // checked first. IsValidJsonSchema performs that check before it calls back into this
            // method.
            JSON_TYPE object_type = json_schema_object.ObjectType;

            switch (object_type)
            {
                case JSON_TYPE.NUMBER:
                    {
                        // Parsed with the invariant culture, so '1.5' means one and a half on any
                        // locale. Text that does not parse throws FormatException, which
                        // IsValidJsonSchema reports as a failed match.
                        json_instance_object = new JsonInstanceObject(json_schema_object,
                            Convert.ToDouble(attribute_object.Value, System.Globalization.CultureInfo.InvariantCulture));
                        break;
                    }
                case JSON_TYPE.INTEGER:
                    {
                        // Unlike NUMBER, this parse uses the current culture and accepts only
                        // whole numbers in Int64 range. '2.0' throws FormatException, and values
                        // beyond the range throw OverflowException.
                        json_instance_object = new JsonInstanceObject(json_schema_object,
                            Convert.ToInt64(attribute_object.Value));
                        break;
                    }
                case JSON_TYPE.STRING:
                    {
                        // String values are unescaped in instance mode before they are stored;
                        // RemoveTokenEscape picks the quote form or the bracket form by looking at
                        // the text.
                        json_instance_object = new JsonInstanceObject(json_schema_object,
                        RemoveTokenEscape(attribute_object.Value, false));
                        break;
                    }
                case JSON_TYPE.BOOLEAN:
                    {
                        // Unrecognised text becomes false rather than an error.
                        json_instance_object = new JsonInstanceObject(json_schema_object,
                            GetBooleanObject(attribute_object.Value));
                        break;
                    }
                case JSON_TYPE.NULL:
                    {
                        // A NULL instance carries no value, so the attribute's Value is not read.
                        json_instance_object = new JsonInstanceObject(json_schema_object);
                        break;
                    }
                case JSON_TYPE.ARRAY:
                    {
                        // Exactly one item schema means a homogeneous array, and every attribute
                        // element is converted against that same schema. Any other count, zero
                        // included, is treated as a tuple matched position by position, with all
                        // elements surplus when there are no item schemas.
                        if (json_schema_object.ObjectList.Count == 1)
                        {
                            // Is this a list, if yes then process all members of the attribute list against the same schema.
                            JsonSchemaObject temp_schema_object = json_schema_object.ObjectList[0];
                            object_list = new List<JsonInstanceObject>();

                            foreach (AttributeObject temp_object in attribute_object.ObjectList)
                            {
                                temp_instance_object = ConvertToObjects(temp_schema_object,
                                    temp_object);
                                if (temp_instance_object != null)
                                {
                                    object_list.Add(temp_instance_object);
                                }
                            }
                        }
                        else
                        {
                            // This is a heterogeneous list so parse individual members of the list with the corresponding index
                            // using the same index value.
                            // NOTE:  It is possible that the corresponding JSON SCHEMA OBJECT is empty, this should be permitted
                            // if the instance in the JSON instance is empty as well. If it is not empty then a condition must
                            // be triggered that reports this error.
                            object_list = new List<JsonInstanceObject>();
                            // Stops at the shorter list. With 3 item schemas and 2 elements, 2 are
                            // converted and the last schema goes unused. With 2 schemas and 5
                            // elements, 2 are converted here and indexes 2 to 4 are left for the
                            // surplus handling below.
                            for (int i = 0; i < json_schema_object.ObjectList.Count && i < attribute_object.ObjectList.Count; i++)
                            {
                                temp_instance_object = ConvertToObjects(json_schema_object.ObjectList[i],
                                    attribute_object.ObjectList[i]);
                                if (temp_instance_object != null)
                                {
                                    object_list.Add(temp_instance_object);
                                }
                            }

                            if (attribute_object.ObjectList.Count > json_schema_object.ObjectList.Count)
                            {
                                // A non-empty additionalItems list decides how surplus elements
                                // are converted; otherwise the type of each surplus element is
                                // guessed from its data.
                                if (json_schema_object.AdditionalItemsList != null && json_schema_object.AdditionalItemsList.Count > 0)
                                {
                                    // test_count adds the additionalItems count to the positional
                                    // count and must not exceed the element count. With 2
                                    // positional and 2 additional schemas, an array of 3 elements
                                    // gives 4 > 3 and throws ArgumentException, while 4 or more
                                    // elements pass.
                                    int test_count = json_schema_object.AdditionalItemsList.Count + json_schema_object.ObjectList.Count;
                                    int additional_items_offset = 0;
                                    // Note:  This need not be by the same process using the index value if it can be determined
                                    // how many additional attribute members there are and if they are the same type based on the proper schema definition.
                                    // Note also by section 5.17.1.1 the additionalItems keyword which
                                    // defines each additional attribute.
                                    if (test_count > attribute_object.ObjectList.Count)
                                    {
                                        throw new ArgumentException("ConvertToObjects: The number of additional items in the JSON ARRAY " +
                                            "instance list is less than the number permitted in the associated schema.");
                                    }

                                    JsonSchemaObject temp_schema_object = null;
                                    // Every element from index ObjectList.Count onward is
                                    // converted against AdditionalItemsList[0], so that single
                                    // schema covers all surplus elements.
                                    for (int i = json_schema_object.ObjectList.Count; i < attribute_object.ObjectList.Count; i++)
                                    {
                                        // The subtraction value below is permissible because the index value of the schema
                                        // and the attribute object will be the same, but there may be an offset due to the heterogeneous
                                        // members of the two list objects.
                                        additional_items_offset = i - json_schema_object.ObjectList.Count;
                                        try
                                        {
                                            temp_schema_object = json_schema_object.AdditionalItemsList[0];
                                            if (temp_schema_object == null) // We should never create a null schema. If this is triggered then it is a bug.
                                            {
                                                temp_schema_object = json_schema_object.AdditionalItemsList[0]; // Use the fact the schema is homogeneous to fall back to default.
                                            }
                                            temp_instance_object = ConvertToObjects(temp_schema_object,
                                                attribute_object.ObjectList[i]);
                                            if (temp_instance_object != null)
                                            {
                                                object_list.Add(temp_instance_object);
                                            }
                                        }
                                        catch
                                        {
                                            // Rethrown with the original stack, so one element
                                            // that fails to convert aborts the whole array.
                                            throw;
                                        }
                                    }
                                }
                                else
                                {
                                    // Without additionalItems, each surplus element gets a schema
                                    // built from its own data: GuessJsonType picks the type, and
                                    // arrays or objects also get inner schemas from
                                    // GuessInnerSchema.
                                    JSON_TYPE additional_json_type = JSON_TYPE.INVALID;
                                    JsonSchemaObject temp_schema_object = null;

                                    for (int i = json_schema_object.ObjectList.Count; i < attribute_object.ObjectList.Count; i++)
                                    {
                                        additional_json_type = GuessJsonType(attribute_object.ObjectList[i]);
                                        // The empty name matches array elements, whose attributes
                                        // are unnamed; GuessObjectListType relies on that same
                                        // convention.
                                        temp_schema_object = new JsonSchemaObject(string.Empty, additional_json_type,
                                            string.Empty, false);
                                        // Only container types need child schemas; scalars convert
                                        // straight from Value.
                                        if (temp_schema_object.ObjectType == JsonEngine.JSON_TYPE.ARRAY ||
                                            temp_schema_object.ObjectType == JsonEngine.JSON_TYPE.OBJECT)
                                        {
                                            temp_schema_object.AddObjects(
                                                GuessInnerSchema(temp_schema_object.ObjectType,
                                                attribute_object.ObjectList[i].ObjectList)
                                                );
                                        }

                                        temp_instance_object = ConvertToObjects(temp_schema_object,
                                            attribute_object.ObjectList[i]);
                                        if (temp_instance_object != null)
                                        {
                                            object_list.Add(temp_instance_object);
                                        }
                                    }
                                }
                            }
                        }
                        // An array with no elements, or whose elements all converted to null,
                        // produces no instance, so null is returned for it.
                        if (object_list.Count > 0)
                        {
                            json_instance_object = new JsonInstanceObject(json_schema_object, object_list);
                        }
                        break;
                    }
                case JSON_TYPE.OBJECT:
                    {
                        // Each schema property is matched to an instance attribute by name. The
                        // schema name is quote-escaped before the lookup, so a schema name with a
                        // quote matches the attribute name that holds the backslash-quote form.
                        object_list = new List<JsonInstanceObject>();
                        temp_attribute_object = null;
                        foreach (JsonSchemaObject temp_object in json_schema_object.ObjectList)
                        {
                            temp_attribute_object = AttributeObject.
                                GetAttributeObject(DoTokenEscape(temp_object.ObjectName, false), attribute_object.ObjectList);
                            temp_instance_object = ConvertToObjects(temp_object, temp_attribute_object);
                            if (temp_instance_object != null)
                            {
                                object_list.Add(temp_instance_object);
                            }
                        }

                        // Collects instance properties that no schema property claims, comparing
                        // each attribute name with the escaped schema names. With schema
                        // properties a and b and instance properties a, b and c, only c remains.
                        List<AttributeObject> additional_list = attribute_object.ObjectList.FindAll(ao => json_schema_object.ObjectList.Find(so => DoTokenEscape(so.ObjectName, false).Equals(ao.Name)) == null);
                        if (additional_list.Count > 0)
                        {
                            // A non-empty additionalProperties list takes precedence;
                            // patternProperties are consulted only when that list is absent or
                            // empty.
                            if(json_schema_object.AdditionalPropertiesList != null && json_schema_object.AdditionalPropertiesList.Count > 0)
                            {
                                // The check reduces to comparing the two additional counts. Two
                                // additionalProperties schemas with a single unmatched property
                                // throws; one schema with three unmatched properties passes.
                                int test_count = json_schema_object.AdditionalPropertiesList.Count + json_schema_object.ObjectList.Count;
                                int additional_props_offset = 0; // Specifically you need to instance a schema for each additional
                                                                 // object property in the associated attribute object list to 
                                                                 // then call this function.
                                if(test_count > json_schema_object.ObjectList.Count + additional_list.Count)
                                {
                                    throw new ArgumentException("ConvertToObjects: The number of additional properties in the JSON OBJECT " +
                                        "instance list is less than the number permitted in the associated schema.");
                                }

                                JsonSchemaObject additional_props = null;
                                for (int i = 0; i < additional_list.Count; i++)
                                {
                                    additional_props_offset = i;
                                    try
                                    {
                                        // additional_props_offset equals i, so the ith unmatched
                                        // property takes the ith schema while one exists. With
                                        // schemas S0 and S1 and unmatched properties p, q and r, p
                                        // uses S0, q uses S1 and r falls back to S0.
                                        if(json_schema_object.AdditionalPropertiesList.Count > additional_props_offset)
                                        {
                                            additional_props = JsonSchemaObject.CopyObject(
                                                json_schema_object.AdditionalPropertiesList[additional_props_offset]);
                                        }
                                        else // past the last schema instance, the first one is assumed to hold the type for the rest of the additional types in the attribute object list.
                                        {
                                            additional_props = JsonSchemaObject.CopyObject(
                                                json_schema_object.AdditionalPropertiesList[0]);
                                        }

                                        // Renaming is applied to the result of CopyObject, not to
                                        // the entry held in AdditionalPropertiesList.
                                        JsonSchemaObject.ReplaceObjectName(additional_list[i].Name, additional_props); // must do this to find it later!!

                                        temp_instance_object = ConvertToObjects(additional_props,
                                            additional_list[i]);
                                        if(temp_instance_object != null)
                                        {
                                            object_list.Add(temp_instance_object);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        // Rethrown unchanged, so one additional property that
                                        // fails to convert aborts the whole object.
                                        throw;
                                    }
                                }
                            }
                            else
                            {
                                // Without additionalProperties, each unmatched property first
                                // tries the patternProperties schemas, whose names act as regular
                                // expressions, and otherwise falls back to a schema guessed from
                                // its data.
                                JSON_TYPE additional_json_type = JSON_TYPE.INVALID;
                                JsonSchemaObject temp_schema_object = null;

                                for (int i = 0; i < additional_list.Count; i++)
                                {
                                    temp_schema_object = null;
                                    additional_json_type = GuessJsonType(additional_list[i]);
                                    // A pattern match is passed through CopyObject and renamed to
                                    // the property name, as on the additionalProperties path; a
                                    // guessed schema is created with that name from the start.
                                    temp_schema_object = GetPatternProp(additional_list[i], json_schema_object);
                                    if (temp_schema_object == null)
                                    {
                                        temp_schema_object = new JsonSchemaObject(additional_list[i].Name,
                                            additional_json_type, string.Empty, false);
                                        if (temp_schema_object.ObjectType == JsonEngine.JSON_TYPE.ARRAY ||
                                            temp_schema_object.ObjectType == JsonEngine.JSON_TYPE.OBJECT)
                                        {
                                            temp_schema_object.AddObjects(
                                                GuessInnerSchema(temp_schema_object.ObjectType,
                                                additional_list[i].ObjectList)
                                                );
                                        }
                                    }
                                    else
                                    {
                                        // We must do this to successfully process this attribute in the next call.
                                        temp_schema_object = JsonSchemaObject.CopyObject(temp_schema_object);
                                        JsonSchemaObject.ReplaceObjectName(additional_list[i].Name, temp_schema_object);
                                    }

                                    temp_instance_object = ConvertToObjects(temp_schema_object,
                                        additional_list[i]);
                                    if(temp_instance_object != null)
                                    {
                                        object_list.Add(temp_instance_object);
                                    }
                                }
                            }
                        }
                        // An object instance is produced when any property converted, or when at
                        // least one schema property is marked required. For example, a schema with
                        // a required property and an empty instance object still yields an
                        // instance with an empty list.
                        if (object_list.Count > 0 || json_schema_object.ObjectList.Exists(so => so.IsRequired))
                        {
                            json_instance_object = new JsonInstanceObject(json_schema_object, object_list);
                        }
                        break;
                    }
                // Any other ObjectType, INVALID included, lands here. When there is no constraint
                // either, the result stays null.
                default:
                    {
                        // Otherwise default to the Object Constraint 
                        if (json_schema_object.ObjectConstraint != JSON_CONSTRAINT_TYPE.INVALID)
                        {
                            // Unlike the typed cases, an unsatisfied constraint is an error rather
                            // than a silent null; this includes a 'not' whose sub-schema matched.
                            // The message names the attribute unless it is unnamed or is the
                            // TopLevel root.
                            json_instance_object = DoConstriant(json_schema_object, attribute_object);
                            if (json_instance_object == null)
                            {
                                if (string.IsNullOrEmpty(attribute_object.Name) || attribute_object.Name.Equals(TopLevel))
                                {
                                    throw new ArgumentException("ConvertToObject: The JSON Instance Attribute Object is not " +
                                        "consistent with the schema definition");
                                }
                                throw new ArgumentException("ConvertToObject: The JSON Instance Attribute Object '" + attribute_object.Name + "' is not " +
                                    "consistent with the schema definition");
                            }
                        }                        
                        break;
                    }
            }

            return json_instance_object;
        }

        /// <summary>
        /// Returns the index of the first entry for which Equals with json_instance_object is true.
        /// The result is -1 when nothing matches, the list is empty, or either argument is null.
        /// </summary>
        public static int FindObjectIndex(JsonInstanceObject json_instance_object,
            List<JsonInstanceObject> json_instance_object_list)
        {
            if(json_instance_object == null || json_instance_object_list == null || json_instance_object_list.Count < 0)
            {
                return -1;
            }

            for(int i = 0; i < json_instance_object_list.Count; i++)
            {
                if (json_instance_object_list[i].Equals(json_instance_object))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Applies the schema's combinator to the sub-schemas in its ObjectList, testing each
        /// through IsValidJsonSchema. It returns the instance built by a passing sub-schema, or
        /// null for failure. A schema with no sub-schemas gives null, which ConvertToObjects turns
        /// into an ArgumentException.
        /// </summary>
        private static JsonInstanceObject DoConstriant(JsonSchemaObject json_schema_object, AttributeObject attribute_object)
        {
            if (json_schema_object == null || attribute_object == null ||
                json_schema_object.ObjectList == null || json_schema_object.ObjectList.Count < 1)
            {
                return null;
            }

            JsonInstanceObject json_instance_object = null;
            // For 'not', any matching sub-schema rejects the attribute with null. When none match,
            // the attribute is converted against a schema guessed from its own data, so the result
            // reflects the instance rather than any sub-schema.
            if (json_schema_object.ObjectConstraint == JSON_CONSTRAINT_TYPE.NOT)
            {
                foreach (JsonSchemaObject temp_object in json_schema_object.ObjectList)
                {
                    if (IsValidJsonSchema(temp_object, attribute_object, ref json_instance_object) == true)
                    {
                        // If the JSON instance OBJECT is valid then the bias is not to create a JSON instance object in this case.
                        // Use the JSON Schema OBJECT to assume the desired JSON instance OBJECT.
                        return null;
                    }
                }

                JsonSchemaObject default_schema = new JsonSchemaObject(attribute_object.Name, GuessJsonType(attribute_object),
                    string.Empty, false);
                if (default_schema.ObjectType == JsonEngine.JSON_TYPE.ARRAY ||
                    default_schema.ObjectType == JsonEngine.JSON_TYPE.OBJECT)
                {
                    default_schema.AddObjects(
                        GuessInnerSchema(default_schema.ObjectType, attribute_object.ObjectList)
                        );
                }

                return ConvertToObjects(default_schema,
                    attribute_object);
            }
            else if (json_schema_object.ObjectConstraint == JSON_CONSTRAINT_TYPE.ALLOF)
            {
                // Every sub-schema must match, and each success overwrites json_instance_object,
                // so the instance returned is the one built by the last sub-schema. For allOf
                // [number, integer] with 5, both match and the integer schema's instance is
                // returned.
                foreach (JsonSchemaObject temp_object in json_schema_object.ObjectList)
                {
                    if(IsValidJsonSchema(temp_object, attribute_object, ref json_instance_object) == false)
                    {
                        return null; // Fail on first failure to validate does not matter what other JSON schema might contain
                    }
                }
                return json_instance_object; // Success!
            }
            else if (json_schema_object.ObjectConstraint == JSON_CONSTRAINT_TYPE.ANYOF)
            {
                // The first matching sub-schema wins and later ones are not tried. For anyOf
                // [string, integer] with 7, the string test fails and the instance from the
                // integer schema is returned.
                foreach (JsonSchemaObject temp_object in json_schema_object.ObjectList)
                {
                    if(IsValidJsonSchema(temp_object, attribute_object, ref json_instance_object) == true)
                    {
                        return json_instance_object; // Success with the first successful validation match!
                    }
                }
                return null; // Make sure we only force a final decision based on the first succssfull validation
            }
            else if (json_schema_object.ObjectConstraint == JSON_CONSTRAINT_TYPE.ONEOF)
            {
                // one_of_bin counts matches, and the loop stops as soon as a second match appears;
                // only a count of exactly one returns that match's instance. oneOf [number,
                // integer] with 7 matches both, because NUMBER also accepts integers, so it fails.
                int one_of_bin = 0; // using a tri-state option based on heuristics
                JsonInstanceObject temp_instance_object = null;
                foreach (JsonSchemaObject temp_object in json_schema_object.ObjectList)
                {
                    if (IsValidJsonSchema(temp_object, attribute_object, ref temp_instance_object) == true)
                    {
                        one_of_bin++;
                        json_instance_object = temp_instance_object;
                    }
                    if (one_of_bin > 1) // greater than one validates to fail
                    {
                        break; // Fail on first failure to validate does not matter what other JSON schema might contain
                    }
                }
                if (one_of_bin == 1)
                {
                    return json_instance_object; // Success!
                }
                return null; // All failures fail the oneOf operation
            }

            // Reached only for a constraint value other than the four handled above.
            return null;
        }

        /// <summary>
        /// Checks whether the attribute's shape fits the schema's type. On a fit it converts the
        /// attribute and hands the result out through the ref parameter. A fit whose conversion
        /// returns null still counts as a match and passes null out. Schema types outside the
        /// switch never fit. On a mismatch or an exception, json_instance_object keeps its previous
        /// value.
        /// </summary>
        private static bool IsValidJsonSchema(JsonSchemaObject json_schema_object, AttributeObject attribute_object,
            ref JsonInstanceObject json_instance_object)
        {
            if (json_schema_object == null || attribute_object == null)
            {
                return false;
            }

            bool is_test_complete = false;

            try
            {
                switch (json_schema_object.ObjectType)
                {
                    case JSON_TYPE.ARRAY:
                        {
                            // Containers are told apart by their children: an unnamed first child
                            // means array and a named one means object. An empty container gives
                            // INVALID, so it fits neither an array nor an object schema.
                            if (GuessObjectListType(attribute_object.ObjectList) == JSON_TYPE.ARRAY)
                            {
                                is_test_complete = true;
                            }
                            break;
                        }
                    case JSON_TYPE.BOOLEAN:
                        {
                            if (GuessJsonType(attribute_object) == JSON_TYPE.BOOLEAN)
                            {
                                is_test_complete = true;
                            }
                            break;
                        }
                    case JSON_TYPE.INTEGER:
                        {
                            if (GuessJsonType(attribute_object) == JSON_TYPE.INTEGER)
                            {
                                is_test_complete = true;
                            }
                            break;
                        }
                    case JSON_TYPE.NUMBER:
                        {
                            // A number schema also accepts integer-looking values, so '3' fits a
                            // number schema, while '3.5' does not fit an integer schema.
                            if (GuessJsonType(attribute_object) == JSON_TYPE.NUMBER ||
                                GuessJsonType(attribute_object) == JSON_TYPE.INTEGER)
                            {
                                is_test_complete = true;
                            }
                            break;
                        }
                    case JSON_TYPE.NULL:
                        {
                            if (GuessJsonType(attribute_object) == JSON_TYPE.NULL)
                            {
                                is_test_complete = true;
                            }
                            break;
                        }
                    case JSON_TYPE.STRING:
                        {
                            if (GuessJsonType(attribute_object) == JSON_TYPE.STRING)
                            {
                                is_test_complete = true;
                            }
                            break;
                        }
                    case JSON_TYPE.OBJECT:
                        {
                            if (GuessObjectListType(attribute_object.ObjectList) == JSON_TYPE.OBJECT)
                            {
                                is_test_complete = true;
                            }
                            break;
                        }
                }

                if (is_test_complete == true)
                {
                    // The conversion runs against the result of CopyObject, renamed to the
                    // attribute's name.
                    JsonSchemaObject temp_schema_object = JsonSchemaObject.CopyObject(json_schema_object);
                    JsonSchemaObject.ReplaceObjectName(attribute_object.Name, temp_schema_object);
                    json_instance_object = ConvertToObjects(temp_schema_object, attribute_object);
                }
            }
            catch
            {
                // Any exception from the conversion, for example a FormatException from a number
                // that will not parse, counts as a failed match instead of propagating, so
                // DoConstriant can move on to the next sub-schema.
                is_test_complete = false;
            }

            return is_test_complete;
        }

        /// <summary>
        /// True when the attribute's ObjectList holds a child named allOf, anyOf, oneOf or not; a
        /// null attribute gives false.
        /// </summary>
        public static bool IsConstraintExist(AttributeObject attribute_object)
        {
            if (attribute_object == null)
            {
                return false;
            }
            else if(AttributeObject.IsAttributeExist(AllOf, attribute_object.ObjectList) ||
                AttributeObject.IsAttributeExist(AnyOf, attribute_object.ObjectList) ||
                AttributeObject.IsAttributeExist(OneOf, attribute_object.ObjectList) ||
                AttributeObject.IsAttributeExist(Not, attribute_object.ObjectList))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the first patternProperties entry whose name, used as a regular expression,
        /// matches anywhere in the attribute's name, so entry order settles overlaps. A pattern
        /// '^x-' claims 'x-id' but not 'id'. The result is null when there are no pattern
        /// properties or none match.
        /// </summary>
        private static JsonSchemaObject GetPatternProp(AttributeObject attribute_object, JsonSchemaObject json_schema_object)
        {
            if (json_schema_object == null || json_schema_object.PatternProperties == null || 
                json_schema_object.PatternProperties.ObjectList == null  || json_schema_object.PatternProperties.ObjectList.Count < 1)
            {
                return null;
            }

            foreach (JsonSchemaObject temp_object in json_schema_object.PatternProperties.ObjectList)
            {
                if(Regex.Match(attribute_object.Name, temp_object.ObjectName).Success)
                {
                    return temp_object;
                }
            }

            return null;
        }

        /// <summary>
        /// Checks a $ref string against the pattern for the given pointer type; the default INVALID
        /// accepts a string that matches any of the three. '#/definitions/address' passes as
        /// DEFINITIONS or with no type, but fails as INTERNAL.
        /// </summary>
        public static bool IsValidReferenceUrl(string uri_string, JSON_POINTER_TYPE ref_type = JSON_POINTER_TYPE.INVALID)
        {
            if(string.IsNullOrEmpty(uri_string))
            {
                return false;
            }

            if(ref_type == JSON_POINTER_TYPE.INTERNAL)
            {
                return Regex.Match(uri_string, RegExLocalURI).Success;
            }
            else if(ref_type == JSON_POINTER_TYPE.DEFINITIONS)
            {
                return Regex.Match(uri_string, RegExDefinitionsURI).Success;
            }
            else if(ref_type == JSON_POINTER_TYPE.EXTERNAL)
            {
                return Regex.Match(uri_string, RegExRemoteURI).Success;
            }
            else if(ref_type == JSON_POINTER_TYPE.INVALID)
            {
                return (Regex.Match(uri_string, RegExRemoteURI).Success ||
                    Regex.Match(uri_string, RegExDefinitionsURI).Success ||
                    Regex.Match(uri_string, RegExLocalURI).Success);
            }

            return false;
        }

        /// <summary>
        /// Classifies the string by testing the anchor pattern, then the definitions path, then the
        /// remote pattern, and returns the first that matches. '#cat' gives INTERNAL,
        /// '#/definitions/address' gives DEFINITIONS, and empty text gives INVALID.
        /// </summary>
        public static JSON_POINTER_TYPE GetReferenceType(string uri_string)
        {
            if (string.IsNullOrEmpty(uri_string))
            {
                return JSON_POINTER_TYPE.INVALID;
            }
            if (Regex.Match(uri_string, RegExLocalURI).Success)
            {
                return JSON_POINTER_TYPE.INTERNAL;
            }
            else if (Regex.Match(uri_string, RegExDefinitionsURI).Success)
            {
                return JSON_POINTER_TYPE.DEFINITIONS;
            }
            else if (Regex.Match(uri_string, RegExRemoteURI).Success)
            {
                return JSON_POINTER_TYPE.EXTERNAL;
            }

            return JSON_POINTER_TYPE.INVALID;
        }

        /// <summary>
        /// Only V4 has a URI; INVALID, which is also Default, yields an empty string.
        /// </summary>
        public static string GetVersionString(JSON_VERSION version)
        {
            if (version == JSON_VERSION.V4)
            {
                return SchemaVersion4; // The current default which will be the most current revision in the future!
            }
            return string.Empty;
        }

        /// <summary>
        /// Either version URI found anywhere in the text selects V4, not only as the value of
        /// $schema; text with neither gives INVALID.
        /// </summary>
        public static JSON_VERSION GetJsonVersion(string json_schema_string)
        {
            if (string.IsNullOrEmpty(json_schema_string))
            {
                return JSON_VERSION.INVALID;
            }

            if (json_schema_string.Contains(SchemaVersion4) ||
                json_schema_string.Contains(SchemaVersionCurrent))
            {
                return JSON_VERSION.V4;
            }

            return JSON_VERSION.INVALID;
        }

        /// <summary>
        /// Infers the container kind from the first child only: unnamed means array, named means
        /// object, and a null or empty list means INVALID. Later children are not inspected.
        /// </summary>
        private static JSON_TYPE GuessObjectListType(List<AttributeObject> attribute_list)
        {
            if (attribute_list == null || attribute_list.Count < 1)
            {
                return JSON_TYPE.INVALID;
            }
            else if (string.IsNullOrEmpty(attribute_list[0].Name))
            {
                return JSON_TYPE.ARRAY;
            }

            return JSON_TYPE.OBJECT;
        }

        /// <summary>
        /// Infers a JSON type from an attribute's text in a fixed order: the IsString flag, then
        /// the trimmed literals true, false and null, then whole numbers, then decimals, with
        /// anything else treated as a string. '42' gives INTEGER, '4.2e1' gives NUMBER, and '1,000'
        /// gives NUMBER because thousands separators are allowed for decimals only.
        /// </summary>
        private static JSON_TYPE GuessJsonType(AttributeObject attribute_object)
        {
            if (attribute_object == null)
            {
                return JSON_TYPE.INVALID;
            }

            double double_number = 0;
            Int64 int_number = 0;

            if (!string.IsNullOrEmpty(attribute_object.Value))
            {
                if (attribute_object.IsString)
                {
                    return JSON_TYPE.STRING;
                }

                if (attribute_object.Value.Trim().Equals("true") ||
                    attribute_object.Value.Trim().Equals("false"))
                {
                    return JSON_TYPE.BOOLEAN;
                }
                else if (attribute_object.Value.Trim().Equals("null"))
                {
                    return JSON_TYPE.NULL;
                }
                else if (Int64.TryParse(attribute_object.Value, out int_number))
                {
                    return JSON_TYPE.INTEGER;
                }
                else if (Double.TryParse(attribute_object.Value, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out double_number))
                {
                    return JSON_TYPE.NUMBER;
                }

                return JSON_TYPE.STRING; // Assumed to be a string if not valid. Invalid strings tokens may still be valid.
            }
            else if (attribute_object.ObjectList != null && attribute_object.ObjectList.Count > 0)
            {
                return GuessObjectListType(attribute_object.ObjectList);
            }

            // No value and no children, as with an empty object or array, gives INVALID, which the
            // inner-schema guessers skip.
            return JSON_TYPE.INVALID;
        }

        /// <summary>
        /// Dispatches to the object or array guesser by type; any other type yields null.
        /// </summary>
        private static List<JsonSchemaObject> GuessInnerSchema(JSON_TYPE json_type, List<AttributeObject> attribute_object_list)
        {
            if (json_type == JsonEngine.JSON_TYPE.OBJECT)
            {
                return GuessInnerObjectPropSchema(attribute_object_list);
            }
            else if (json_type == JsonEngine.JSON_TYPE.ARRAY)
            {
                return GuessInnerArrayItemSchema(attribute_object_list);
            }
            return null;
        }

        /// <summary>
        /// Builds one schema per child whose guessed type is not INVALID, named after that child.
        /// Child containers get no inner schemas here; when ConvertToObjects converts them, all
        /// their members come out unmatched or surplus and are guessed in turn, so guessing reaches
        /// every depth one level at a time.
        /// </summary>
        private static List<JsonSchemaObject> GuessInnerObjectPropSchema(List<AttributeObject> attribute_object_list)
        {
            if (attribute_object_list == null || attribute_object_list.Count < 1)
            {
                return null;
            }

            List<JsonSchemaObject> new_list = new List<JsonSchemaObject>();
            JSON_TYPE guess_type = JSON_TYPE.INVALID;

            foreach (AttributeObject temp_object in attribute_object_list)
            {
                guess_type = GuessJsonType(temp_object);
                if (guess_type != JSON_TYPE.INVALID)
                {
                    new_list.Add(new JsonSchemaObject(temp_object.Name, guess_type, string.Empty, false));
                }
                // Invalid types are ignored
            }

            return new_list;
        }

        /// <summary>
        /// Guesses per element as the object guesser does, then collapses the list to one schema
        /// when every element has the same type, which ConvertToObjects treats as a homogeneous
        /// array. Elements 1, 2 and 3 give a single INTEGER schema; 1 and 2.5 keep two positional
        /// schemas, INTEGER and NUMBER.
        /// </summary>
        private static List<JsonSchemaObject> GuessInnerArrayItemSchema(List<AttributeObject> attribute_object_list)
        {
            if (attribute_object_list == null || attribute_object_list.Count < 1)
            {
                return null;
            }

            List<JsonSchemaObject> new_list = new List<JsonSchemaObject>();
            JSON_TYPE guess_type = JSON_TYPE.INVALID;

            foreach (AttributeObject temp_object in attribute_object_list)
            {
                guess_type = GuessJsonType(temp_object);
                if (guess_type != JSON_TYPE.INVALID)
                {
                    new_list.Add(new JsonSchemaObject(temp_object.Name, guess_type, string.Empty, false));
                }
                // Invalid types are ignored
            }

            // Make sure that if this is truly a homogeneous list that set it as such. We really shouldn't be in this mode
            // when we are looking to guess the schema form the array items so fix it now.

            // By standard a homogeneous list has only one member.
            bool is_homogeneous = true;
            // Pairwise comparison that stops at the first pair of differing types. An empty list
            // stays marked homogeneous, but the count test below leaves it untouched.
            for (int i = 0; i < new_list.Count; i++)
            {
                for (int j = (i + 1); j < new_list.Count; j++)
                {
                    if (new_list[i].ObjectType != new_list[j].ObjectType)
                    {
                        is_homogeneous = false;
                        break;
                    }
                }
                if (is_homogeneous == false)
                {
                    break;
                }
            }

            // If we have more than one we need to reset the list
            if (is_homogeneous == true && new_list.Count > 0)
            {
                // The result of CopyObject on the first schema, still named after the first
                // element, becomes the only entry.
                JsonSchemaObject temp_schema = JsonSchemaObject.CopyObject(new_list[0]);
                new_list.Clear();
                new_list.Add(temp_schema);
            }

            return new_list;
        }

        // There may be other token escapes that I am not aware of that need checking.
        public static string DoTokenEscapeX(string text_string, bool is_schema)
        {
            if(string.IsNullOrEmpty(text_string))
            {
                return text_string;
            }

            string escaped_text = text_string;

            // Need only check for these if text is part of schema in JSON ESCAPE format.
            if (text_string.Contains(TOKEN_CARET.ToString()) && is_schema)
            {
                escaped_text = escaped_text.Replace("^", "\\^");
            }
            if (text_string.Contains(TOKEN_DOLLAR.ToString()) && is_schema)
            {
                escaped_text = escaped_text.Replace("$", "\\$");
            }

            // Escape all special characters
            if (text_string.Contains(TOKEN_OPEN.ToString()))
            {
                if (is_schema)
                {
                    escaped_text = escaped_text.Replace("{", "\\{");
                }
                else
                {
                    escaped_text = escaped_text.Replace("{", "\\\\{");
                }
            }
            if (text_string.Contains(TOKEN_CLOSE.ToString()))
            {
                if (is_schema)
                {
                    escaped_text = escaped_text.Replace("}", "\\}");
                }
                else
                {
                    escaped_text = escaped_text.Replace("}", "\\\\}");
                }
            }
            if (text_string.Contains(TOKEN_ENUM_OPEN.ToString()))
            {
                if (is_schema)
                {
                    escaped_text = escaped_text.Replace("[", "\\[");
                }
                else
                {
                    escaped_text = escaped_text.Replace("[", "\\\\[");
                }
            }
            if (text_string.Contains(TOKEN_ENUM_CLOSE.ToString()))
            {
                if (is_schema)
                {
                    escaped_text = escaped_text.Replace("]", "\\]");
                }
                else
                {
                    escaped_text = escaped_text.Replace("]", "\\\\]");
                }
            }
            if (text_string.Contains(TOKEN_COMMA.ToString()))
            {
                if (is_schema)
                {
                    escaped_text = escaped_text.Replace(",", "\\,");
                }
                else
                {
                    escaped_text = escaped_text.Replace(",", "\\\\,");
                }
            }

            return escaped_text;
        }

        /// <summary>
        /// Escapes only double quotes, turning a"b into a\"b, and is_schema does not change the
        /// result. ConvertToObjects applies it to schema property names before comparing them with
        /// attribute names.
        /// </summary>
        public static string DoTokenEscape(string text_string, bool is_schema)
        {
            if (string.IsNullOrEmpty(text_string))
            {
                return text_string;
            }

            string escaped_text = text_string;
           
            if (text_string.Contains(TOKEN_QUOTE.ToString()))
            {
                    escaped_text = escaped_text.Replace("\"", "\\\"");
            }

            return escaped_text;
        }

        /// <summary>
        /// Picks the unescape form by inspecting the text. Bracket-style escapes go through
        /// RemoveTokenEscapeOld with is_schema. Anything else, including any text containing an
        /// escaped quote, goes through RemoveTokenEscapeNew, which ignores is_schema. In instance
        /// mode a\\,b becomes a,b, while a\,b is returned unchanged because only the doubled form
        /// is removed there.
        /// </summary>
        public static string RemoveTokenEscape(string escaped_text_string, bool is_schema)
        {
            if (IsOldEscapeUsed(escaped_text_string) == true)
            {
                return RemoveTokenEscapeOld(escaped_text_string, is_schema);
            }
            else
            {
                return RemoveTokenEscapeNew(escaped_text_string);
            }
        }

        /// <summary>
        /// Reverses DoTokenEscapeX. Schema mode strips one backslash before ^, $, braces, brackets
        /// and commas. Instance mode strips a doubled backslash before braces, brackets and commas
        /// and leaves escaped ^ and $ alone. In schema mode a doubled escape loses only one
        /// backslash, so \\{ becomes \{.
        /// </summary>
        public static string RemoveTokenEscapeOld(string escaped_text_string, bool is_schema)
        {
            if (string.IsNullOrEmpty(escaped_text_string))
            {
                return escaped_text_string;
            }

            string text_string = escaped_text_string;

            if (escaped_text_string.Contains(@"\" + TOKEN_CARET) && is_schema)
            {
                text_string = text_string.Replace(@"\" + TOKEN_CARET, TOKEN_CARET.ToString());
            }
            if (escaped_text_string.Contains(@"\" + TOKEN_DOLLAR) && is_schema)
            {
                text_string = text_string.Replace(@"\" + TOKEN_DOLLAR, TOKEN_DOLLAR.ToString());
            }

            // Escape all special characters
            if (escaped_text_string.Contains(@"\" + TOKEN_OPEN) || escaped_text_string.Contains(@"\\" + TOKEN_OPEN))
            {
                if (is_schema)
                {
                    text_string = text_string.Replace(@"\" + TOKEN_OPEN, TOKEN_OPEN.ToString());
                }
                else
                {
                    text_string = text_string.Replace(@"\\" + TOKEN_OPEN, TOKEN_OPEN.ToString());
                }
            }
            if (escaped_text_string.Contains(@"\" + TOKEN_CLOSE) || escaped_text_string.Contains(@"\\" + TOKEN_CLOSE))
            {
                if (is_schema)
                {
                    text_string = text_string.Replace(@"\" + TOKEN_CLOSE, TOKEN_CLOSE.ToString());
                }
                else
                {
                    text_string = text_string.Replace(@"\\" + TOKEN_CLOSE, TOKEN_CLOSE.ToString());
                }
            }
            if (escaped_text_string.Contains(@"\" + TOKEN_ENUM_OPEN) || escaped_text_string.Contains(@"\\" + TOKEN_ENUM_OPEN))
            {
                if (is_schema)
                {
                    text_string = text_string.Replace(@"\" + TOKEN_ENUM_OPEN, TOKEN_ENUM_OPEN.ToString());
                }
                else
                {
                    text_string = text_string.Replace(@"\\" + TOKEN_ENUM_OPEN, TOKEN_ENUM_OPEN.ToString());
                }
            }
            if (escaped_text_string.Contains(@"\" + TOKEN_ENUM_CLOSE) || escaped_text_string.Contains(@"\\" + TOKEN_ENUM_CLOSE))
            {
                if (is_schema)
                {
                    text_string = text_string.Replace(@"\" + TOKEN_ENUM_CLOSE, TOKEN_ENUM_CLOSE.ToString());
                }
                else
                {
                    text_string = text_string.Replace(@"\\" + TOKEN_ENUM_CLOSE, TOKEN_ENUM_CLOSE.ToString());
                }
            }
            if (escaped_text_string.Contains(@"\" + TOKEN_COMMA) || escaped_text_string.Contains(@"\\" + TOKEN_COMMA))
            {
                if (is_schema)
                {
                    text_string = text_string.Replace(@"\" + TOKEN_COMMA, TOKEN_COMMA.ToString());
                }
                else
                {
                    text_string = text_string.Replace(@"\\" + TOKEN_COMMA, TOKEN_COMMA.ToString());
                }
            }

            return text_string;
        }

        /// <summary>
        /// Turns each backslash-quote pair into a bare quote and leaves every other backslash as it
        /// is, undoing DoTokenEscape.
        /// </summary>
        public static string RemoveTokenEscapeNew(string escaped_text_string)
        {
            if (string.IsNullOrEmpty(escaped_text_string))
            {
                return escaped_text_string;
            }

            string text_string = escaped_text_string;

            if (text_string.Contains(@"\" + TOKEN_QUOTE))
            {
                text_string = text_string.Replace(@"\" + TOKEN_QUOTE, TOKEN_QUOTE.ToString());
            }

            return text_string;
        }

        // There may be other token escapes that I am not aware of that need checking.
        public static bool IsOldEscapeUsed(string escaped_text_string)
        {
            // Null or empty text also gives false, and RemoveTokenEscapeNew then returns it
            // unchanged.
            if (string.IsNullOrEmpty(escaped_text_string) || escaped_text_string.Contains(@"\" + TOKEN_QUOTE))
            {
                return false;
            }

            // Need only check for these if text is part of schema in JSON ESCAPE format.
            if (escaped_text_string.Contains(@"\" + TOKEN_CARET))
            {
                return true;
            }
            if (escaped_text_string.Contains(@"\" + TOKEN_DOLLAR))
            {
                return true;
            }

            // Escape all special characters
            if (escaped_text_string.Contains(@"\" + TOKEN_OPEN) || escaped_text_string.Contains(@"\\" + TOKEN_OPEN))
            {
                return true;
            }
            if (escaped_text_string.Contains(@"\" + TOKEN_CLOSE) || escaped_text_string.Contains(@"\\" + TOKEN_CLOSE))
            {
                return true;
            }
            if (escaped_text_string.Contains(@"\" + TOKEN_ENUM_OPEN) || escaped_text_string.Contains(@"\\" + TOKEN_ENUM_OPEN))
            {
                return true;
            }
            if (escaped_text_string.Contains(@"\" + TOKEN_ENUM_CLOSE) || escaped_text_string.Contains(@"\\" + TOKEN_ENUM_CLOSE))
            {
                return true;
            }
            if (escaped_text_string.Contains(@"\" + TOKEN_COMMA) || escaped_text_string.Contains(@"\\" + TOKEN_COMMA))
            {
                return true;
            }

            return false;
        }
    }
}
