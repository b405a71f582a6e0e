/*
 * Converts between JsonInstanceObject trees and JSON text in both directions. Serialize walks the
 * tree recursively through GetJsonDataObjectString and starts each named member on a new line.
 * Deserialize checks its inputs and an optional UTF-8 byte limit, then stores the schema in a
 * field. It then scans the text one character at a time into nested AttributeObject containers and
 * passes the result, with the stored schema, to JsonUtility.ConvertToObjects. The scan has two
 * variants, chosen by JsonUtility.IsOldEscapeUsed: one ignores structural characters preceded by a
 * backslash, the other ignores them inside double-quoted strings.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using JsonUtilities;

namespace JsonEngine
{
	/// <summary>
	/// Because Deserialize writes the schema to a field that the scan later reads, concurrent
	/// Deserialize calls on one instance can see each other's schema.
	/// </summary>
	public class JsonInstanceEngine
	{
		/// <summary>
		/// Set by Deserialize just before the scan and read by DoSchemaInstanceScan, so it holds
		/// the schema of the most recent Deserialize call.
		/// </summary>
		private JsonSchemaObject _top_level_json_schema_object;
		/// <summary>
		/// -1 disables the size check; any other value is the largest instance allowed, counted in
		/// UTF-8 bytes.
		/// </summary>
		private int _instance_size_byte_limit = -1;
		
		public JsonInstanceEngine (int instance_size_byte_limit = -1)
		{
			_instance_size_byte_limit = instance_size_byte_limit;
		}
        
        /// <summary>
        /// Rejects null with ArgumentException. An unnamed top-level object or array is written
        /// after a leading line break, so the output starts with a newline.
        /// </summary>
        public string Serialize(JsonInstanceObject json_data_object)
		{
			if (json_data_object == null) 
			{
				throw new ArgumentException ("The JSON data object cannot be null");
			}
			
			return GetJsonDataObjectString (json_data_object, false);
        }

		/// <summary>
		/// Both arguments are required, and an empty instance string is rejected as well as null.
		/// Validation happens before the schema field is overwritten, so a rejected call leaves the
		/// field unchanged.
		/// </summary>
		public JsonInstanceObject Deserialize(JsonSchemaObject json_schema_object, string json_instance)
		{
			if (json_schema_object == null) 
			{
				throw new ArgumentException ("Deserialize:The Json Schema Object cannot be null");
			}
			
			if (string.IsNullOrEmpty (json_instance)) 
			{
				throw new ArgumentException ("Deserialize:The Json Instance string cannot be null/empty");
			}

			// Counts bytes, not characters: "é" is one char but two UTF-8 bytes, so with a limit
			// of 1 it is rejected.
			if ( _instance_size_byte_limit != -1 && Encoding.UTF8.GetBytes(json_instance).Length > _instance_size_byte_limit )
			{
				throw new ArgumentException ("Deserialize:The Json Instance string size in bytes cannot exceed the specified maximum of " + _instance_size_byte_limit + " bytes");
			}

			_top_level_json_schema_object = json_schema_object;
			
			return DoSchemaInstanceScan(json_instance);
        }

		/// <summary>
		/// Builds the text for one node and recurses into ObjectList for arrays and objects. A null
		/// node yields an empty string. is_array_item suppresses the "name": prefix because array
		/// elements are written bare even when they carry a name.
		/// </summary>
		private string GetJsonDataObjectString(JsonInstanceObject json_instance_object, bool is_array_item)
		{
			if (json_instance_object == null) 
			{
				return string.Empty;
			}
			
			StringBuilder sb = new StringBuilder();
			switch (json_instance_object.ObjectType) 
			{
				case JSON_TYPE.NUMBER:
					if (!string.IsNullOrEmpty (json_instance_object.ObjectName) && !is_array_item) 
					{
						sb.Append (Environment.NewLine).Append ("\"" + JsonUtility.DoTokenEscape (json_instance_object.ObjectName, false) + "\": ");
					}
					
					// Invariant culture keeps the decimal point as '.', so 1.5 is written as 1.5
					// and never as 1,5 under a comma-decimal locale.
					sb.Append (Convert.ToString (json_instance_object.ObjectDoubleValue, CultureInfo.InvariantCulture));
					break;
				case JSON_TYPE.INTEGER:
					if (!string.IsNullOrEmpty (json_instance_object.ObjectName) && !is_array_item) 
					{
						sb.Append (Environment.NewLine).Append ("\"" + JsonUtility.DoTokenEscape (json_instance_object.ObjectName, false) + "\": ");
					}
					
					sb.Append (Convert.ToString (json_instance_object.ObjectIntegerValue, CultureInfo.InvariantCulture));
					break;
				case JSON_TYPE.BOOLEAN:
					if (!string.IsNullOrEmpty (json_instance_object.ObjectName) && !is_array_item) 
					{
						sb.Append (Environment.NewLine).Append ("\"" + JsonUtility.DoTokenEscape (json_instance_object.ObjectName, false) + "\": ");
					}
					
					sb.Append (JsonUtility.GetBooleanString(json_instance_object.ObjectBooleanValue));
					break;
				case JSON_TYPE.STRING:
					if (!string.IsNullOrEmpty (json_instance_object.ObjectName) && !is_array_item) 
					{
						sb.Append (Environment.NewLine).Append ("\"" + JsonUtility.DoTokenEscape (json_instance_object.ObjectName, false) + "\": ");
					}
					
					sb.Append ("\"" + JsonUtility.DoTokenEscape(json_instance_object.ObjectStringValue, false) + "\"");
					break;
				case JSON_TYPE.NULL:
					if (!string.IsNullOrEmpty (json_instance_object.ObjectName) && !is_array_item) 
					{
						sb.Append (Environment.NewLine).Append ("\"" + JsonUtility.DoTokenEscape (json_instance_object.ObjectName, false) + "\": ");
					}
					
					sb.Append ("null");
					break;
				case JSON_TYPE.ARRAY:
					if (!string.IsNullOrEmpty (json_instance_object.ObjectName) && !is_array_item) 
					{
						sb.Append (Environment.NewLine).Append ("\"" + JsonUtility.DoTokenEscape (json_instance_object.ObjectName, false) + "\": [");
					} 
					else 
					{
						// An unnamed array, or an array nested directly in another array, opens
						// with a bare bracket on a new line.
						sb.Append (Environment.NewLine).Append ("[");
					}
					
					if (json_instance_object.ObjectList != null && json_instance_object.ObjectList.Count > 0) 
					{
						for (int i = 0; i < json_instance_object.ObjectList.Count; i++) 
						{
							if (i > 0) 
							{
								// Items are joined with ", "; a named member that follows still
								// adds its own line break, so the separator ends up before the
								// newline.
								sb.Append (", ");
							}
							
							// Children are flagged as array items so that their names, if any, are
							// not written inside the brackets.
							sb.Append (GetJsonDataObjectString (json_instance_object.ObjectList [i], true));
						}
					}
					
					sb.Append ("]");
					break;
				case JSON_TYPE.OBJECT:
					// An object inside an array, or one without a name, is written as a bare
					// brace.
					if (string.IsNullOrEmpty (json_instance_object.ObjectName) || is_array_item) 
					{
						sb.Append (Environment.NewLine).Append ("{");
					} 
					else 
					{
						sb.Append (Environment.NewLine).Append ("\"" + JsonUtility.DoTokenEscape (json_instance_object.ObjectName, false) + "\":  {");
					}
					
					if (json_instance_object.ObjectList != null && json_instance_object.ObjectList.Count > 0) 
					{
						for (int i = 0; i < json_instance_object.ObjectList.Count; i++) 
						{
							if (i > 0) 
							{
								sb.Append (", ");
							}
							
							// Object members are passed false so each writes its own "name":
							// prefix.
							sb.Append (GetJsonDataObjectString(json_instance_object.ObjectList [i], false));
						}
					}
					
					sb.Append (Environment.NewLine).Append ("}");
					break;
				// An unrecognised type produces an empty string for that node rather than an
				// exception.
				default:
					sb = new StringBuilder ();
					break;
        	}
       
			return sb.ToString ();
		}

		/// <summary>
		/// The root container is named "TopLevel" before conversion against the stored schema.
		/// </summary>
		private JsonInstanceObject DoSchemaInstanceScan(string json_schema_instance)
		{			
			AttributeObject attribute = GetInstanceAttribute ("TopLevel", json_schema_instance);			
			
			return JsonUtility.ConvertToObjects(_top_level_json_schema_object, attribute);
		}

		/// <summary>
		/// Decides once per document which escape convention the text uses and routes the whole
		/// scan to the matching variant.
		/// </summary>
		private AttributeObject GetInstanceAttribute (string top_level_name, string json_schema_instance)
		{
			if (JsonUtility.IsOldEscapeUsed (json_schema_instance))
			{
				return GetInstanceAttributeOld (top_level_name, json_schema_instance);
			}
			else
			{
				return GetInstanceAttributeNew (top_level_name, json_schema_instance);
			}
		}
		
		/// <summary>
		/// start_index marks the last structural character seen, and the text between it and the
		/// current one is the pending segment parsed by AttributeObject. curr_char and prev_char
		/// hold the last two structural characters, so a segment ending at a container close is not
		/// parsed again. top_container is the container being filled. After a close it becomes
		/// null, so later members go to the container on top of the stack.
		/// </summary>
		private AttributeObject GetInstanceAttributeOld (string top_level_name, string json_schema_instance)
		{			
    		char prev_char = '\0';
    		char curr_char = '\0';
			int start_index = 0;
			char prev_char_old = '\0';
    		string attribute_name = string.Empty;

			Stack<AttributeObject> attribute_stack = new Stack<AttributeObject> ();
			AttributeObject top_container = null;
			AttributeObject attribute_object = null;

			for (int index = 0; index < json_schema_instance.Length; index++)
			{
				switch (json_schema_instance[index])
				{
					case '{':
						// A brace preceded by a backslash is treated as text, not as structure.
						if (prev_char_old != '\\')
						{
							prev_char = curr_char;
							curr_char = '{';
							if (top_container != null) 
							{
								// The container being filled is saved on the stack before a nested
								// one replaces it.
								AttributeObject.PushAttribute (top_container, ref attribute_stack);
							}
							
							// The first structural character in the text opens the root, which
							// gets top_level_name. Later braces take their name from the preceding
							// segment, such as "address": before the brace.
							if (prev_char == '\0') 
							{
								top_container = new AttributeObject ();
								top_container.Name = top_level_name;
							} 
							else 
							{
								attribute_object = AttributeObject.GetAttributeObject (json_schema_instance, start_index + 1, index - start_index - 1);
								top_container = new AttributeObject ();
								if (attribute_object != null) 
								{
									top_container.Name = attribute_object.Name;
								}
							}
							
							start_index = index;
						}
						
						break;
					case ',':
						if (prev_char_old != '\\')
						{							
							prev_char = curr_char;
							curr_char = ',';
							// A comma right after a close has only whitespace in its segment. For
							// example, in {"a":{"b":1},"c":2} the second comma follows '}' and is
							// skipped.
							if (prev_char != '}' && prev_char != ']') 
							{
								attribute_object = AttributeObject.GetAttributeObject (json_schema_instance, start_index + 1, index - start_index - 1);
								if (attribute_object != null) 
								{
									if (top_container == null) 
									{
										attribute_stack.Peek().AddAttribute (attribute_object);
									} 
									else 
									{
										top_container.AddAttribute (attribute_object);
									}
								}
							}
							
							start_index = index;
						}
						
						break;
					case '}':
						if (prev_char_old != '\\')
						{							
							prev_char = curr_char;
							curr_char = '}';
							// Two closes in a row, as in }}, have no member between them, so
							// nothing is parsed.
							if (prev_char != '}') 
							{
								attribute_object = AttributeObject.GetAttributeObject (json_schema_instance, start_index + 1, index - start_index - 1);
								if (top_container == null) 
								{
									attribute_stack.Peek ().AddAttribute (attribute_object);
								} 
								else 
								{
									top_container.AddAttribute (attribute_object);
								}
							}
							
							// With an enclosing container still on the stack, the finished one is
							// handed to PopAttribute. The outermost container is pushed instead,
							// so it remains on the stack to be returned.
							if (attribute_stack.Count > 0) 
							{
								AttributeObject.PopAttribute (top_container, ref attribute_stack);
							}
							else 
							{
								AttributeObject.PushAttribute (top_container, ref attribute_stack);
							}
							
							top_container = null;
							start_index = index;
						}
						
						break;
					case '[':
						if (prev_char_old != '\\')
						{
							prev_char = curr_char;
							curr_char = '[';
							if (top_container != null) 
							{
								AttributeObject.PushAttribute (top_container, ref attribute_stack);
							}
							
							top_container = new AttributeObject ();
							// The array name comes from the preceding segment. For example, '
							// "tags": ' is split at the first ':' and trimmed of spaces and quotes
							// to give tags.
							attribute_name = AttributeObject.GetAttributeString (json_schema_instance, start_index + 1, index - start_index - 1);
							if (!string.IsNullOrEmpty (attribute_name)) 
							{
								// Line-break characters are trimmed first so a key written on its
								// own line still yields a clean name.
								attribute_name = attribute_name.Trim (Environment.NewLine.ToCharArray ());
								attribute_name = attribute_name.Split (':') [0].Trim ().Trim ('"');
								top_container.Name = attribute_name;
							}
							
							start_index = index;
						}
						
						break;
					case ']':
						if (prev_char_old != '\\')
						{							
							prev_char = curr_char;
							curr_char = ']';
							if (prev_char != ']') 
							{
								attribute_object = AttributeObject.GetAttributeObject (json_schema_instance, start_index + 1, index - start_index - 1);
								if (top_container == null) 
								{
									attribute_stack.Peek ().AddAttribute (attribute_object);
								} 
								else 
								{
									top_container.AddAttribute (attribute_object);
								}
							}
							
							if (attribute_stack.Count > 0) 
							{
								AttributeObject.PopAttribute (top_container, ref attribute_stack);
							}
							else 
							{
								AttributeObject.PushAttribute (top_container, ref attribute_stack);
							}
							
							top_container = null;
							start_index = index;
						}
						
						break;
				}
           			
				// Only the single previous raw character is remembered, so any structural
				// character directly after a backslash is skipped.
				prev_char_old = json_schema_instance[index];
    		}
       			
    		// The last container pushed is the root. Text with no brace or bracket, such as a bare
    		// 42, leaves the stack empty and yields null.
    		if (attribute_stack.Count > 0) 
			{
				return attribute_stack.Pop ();
			}
			else
			{
				return null;
			}
		}
		
		/// <summary>
		/// Follows the same container logic as the old variant. Structural characters are ignored
		/// only while inside a double-quoted string, so braces, brackets and commas inside values
		/// do not split segments.
		/// </summary>
		private AttributeObject GetInstanceAttributeNew (string top_level_name, string json_schema_instance)
		{			
    		char prev_char = '\0';
    		char curr_char = '\0';
			int start_index = 0;
			char prev_char_old = '\0';
    		bool in_quotes = false;
    		string attribute_name = string.Empty;

			Stack<AttributeObject> attribute_stack = new Stack<AttributeObject> ();
			AttributeObject top_container = null;
			AttributeObject attribute_object = null;

			for (int index = 0; index < json_schema_instance.Length; index++)
			{
				switch (json_schema_instance[index])
				{
					case '{':
						if (!in_quotes)
						{
							prev_char = curr_char;
							curr_char = '{';
							if (top_container != null) 
							{
								AttributeObject.PushAttribute (top_container, ref attribute_stack);
							}
							
							if (prev_char == '\0') 
							{
								top_container = new AttributeObject ();
								top_container.Name = top_level_name;
							} 
							else 
							{
								attribute_object = AttributeObject.GetAttributeObject (json_schema_instance, start_index + 1, index - start_index - 1);
								top_container = new AttributeObject ();
								if (attribute_object != null) 
								{
									top_container.Name = attribute_object.Name;
								}
							}
							
							start_index = index;
						}
						
						break;
					case ',':
						if (!in_quotes)
						{							
							prev_char = curr_char;
							curr_char = ',';
							if (prev_char != '}' && prev_char != ']') 
							{
								attribute_object = AttributeObject.GetAttributeObject (json_schema_instance, start_index + 1, index - start_index - 1);
								if (attribute_object != null) 
								{
									if (top_container == null) 
									{
										attribute_stack.Peek().AddAttribute (attribute_object);
									} 
									else 
									{
										top_container.AddAttribute (attribute_object);
									}
								}
							}
							
							start_index = index;
						}
						
						break;
					case '}':
						if (!in_quotes)
						{							
							prev_char = curr_char;
							curr_char = '}';
							if (prev_char != '}') 
							{
								attribute_object = AttributeObject.GetAttributeObject (json_schema_instance, start_index + 1, index - start_index - 1);
								if (top_container == null) 
								{
									attribute_stack.Peek ().AddAttribute (attribute_object);
								} 
								else 
								{
									top_container.AddAttribute (attribute_object);
								}
							}
							
							if (attribute_stack.Count > 0) 
							{
								AttributeObject.PopAttribute (top_container, ref attribute_stack);
							}
							else 
							{
								AttributeObject.PushAttribute (top_container, ref attribute_stack);
							}
							
							top_container = null;
							start_index = index;
						}
						
						break;
					case '[':
						if (!in_quotes)
						{
							prev_char = curr_char;
							curr_char = '[';
							if (top_container != null) 
							{
								AttributeObject.PushAttribute (top_container, ref attribute_stack);
							}
							
							top_container = new AttributeObject ();
							// A root-level array has no preceding key, so it takes top_level_name
							// directly instead of parsing an empty segment.
							attribute_name = prev_char == '\0' ? top_level_name : AttributeObject.GetAttributeString (json_schema_instance, start_index + 1, index - start_index - 1);
							if (!string.IsNullOrEmpty (attribute_name)) 
							{
								attribute_name = attribute_name.Trim (Environment.NewLine.ToCharArray ());
								attribute_name = attribute_name.Split (':') [0].Trim ().Trim ('"');
								top_container.Name = attribute_name;
							}
							
							start_index = index;
						}
						
						break;
					case ']':
						if (!in_quotes)
						{							
							prev_char = curr_char;
							curr_char = ']';
							if (prev_char != ']') 
							{
								attribute_object = AttributeObject.GetAttributeObject (json_schema_instance, start_index + 1, index - start_index - 1);
								if (top_container == null) 
								{
									attribute_stack.Peek ().AddAttribute (attribute_object);
								} 
								else 
								{
									top_container.AddAttribute (attribute_object);
								}
							}
							
							if (attribute_stack.Count > 0) 
							{
								AttributeObject.PopAttribute (top_container, ref attribute_stack);
							}
							else 
							{
								AttributeObject.PushAttribute (top_container, ref attribute_stack);
							}
							
							top_container = null;
							start_index = index;
						}
						
						break;
					// An unescaped quote toggles string state, while a quote right after a
					// backslash stays inside the string.
					case '"':
						if (in_quotes && prev_char_old != '\\')
						{
							in_quotes = false;
						}
						else if (!in_quotes && prev_char_old != '\\')
						{
							in_quotes = true;
						}
						
						break;
				}
           			
				// A pair of backslashes cancels out. In "a\\" the second backslash resets the
				// remembered character to '\0', so the closing quote is not taken as escaped and
				// the string ends there.
				prev_char_old = (prev_char_old == '\\' && json_schema_instance[index] == '\\') ? '\0' : json_schema_instance[index];
    		}
       			
    		if (attribute_stack.Count > 0) 
			{
				return attribute_stack.Pop ();
			}
			else
			{
				return null;
			}
		}
	}
}
