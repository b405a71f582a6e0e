/*
 * Builds and searches a tree of name/value nodes, where each node keeps its children in a list and
 * a back-link to the node it was added under. SplitAttributeObject turns one piece of text of the
 * form name: value into a node, and GetAttributeObject cuts that text out of a larger string
 * first. PushAttribute and PopAttribute build the tree with a caller-owned stack: the bottom entry
 * is the root, a non-null node is attached to the current top, and a null closes the top group
 * into the entry below it. The static lookups then search one list or the whole tree by name,
 * value or child id, and PrintObject dumps a tree as text.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace JsonUtilities
{
    /// <summary>
    /// This class is used to build an attribute object hierarchy from a flat list of attribute strings.
    /// Individual attribute strings are fed to this class, until it is determined that these strings can be grouped together to form an attribute object.
    /// Attribute objects are added to an attribute stack until an object group is formed.  The group is then added to the parent attribute.
    /// Multiple attribute layers can be built using this group, including one or more sub-objects.
    /// From this building stack, an attribute object list is returned when there are enough individual attribute strings to build a complete attribute object hierarchy.
    /// Normally, this class is the intermediate layer used to convert a flat string list to an attribute object hierarchy, which contains Name/Value pairs, groups, attribute lists, and is fully navigable.
    /// </summary>
    internal class AttributeObject
    {
        public string Name
        {
            get
            {
                return _name;
            }

            set
            {
                _name = value;
            }
        }

        public string Value
        {
            get
            {
                return _value;
            }

            set
            {
                _value = value;
            }
        }

        /// <summary>
        /// Set only by SplitAttributeObject: true when the trimmed value text begins and ends with
        /// a double quote, in which case exactly those two outer quotes were removed from Value.
        /// </summary>
        public bool IsString { get; private set; }

        /// <summary>
        /// Returns the live list, so items added straight to it skip AddAttribute and keep whatever
        /// ParentAttribute they had.
        /// </summary>
        public List<AttributeObject> ObjectList
        {
            get
            {
                return _attribute_object_list;
            }
        }

        /// <summary>
        /// Null for a node that was never passed to AddAttribute; GetObjectInParentByName stops its
        /// upward walk at such a node.
        /// </summary>
        public AttributeObject ParentAttribute
        { 
            get
            { 
                return _parent_attributte_object;
            }
        }

        /// <summary>
        /// The parent link is set before the append, which is what lets GetObjectInParentByName
        /// climb the tree. A node added under a second parent is re-pointed to it but stays in the
        /// first parent's list. The list is re-created here if the public field was set to null.
        /// </summary>
        public void AddAttribute(AttributeObject attribute_object)
        { 
            if(attribute_object == null)
            { 
                return;
            }

            if(_attribute_object_list == null)
            { 
                _attribute_object_list = new List<AttributeObject>();
            }
            attribute_object._parent_attributte_object = this;

            _attribute_object_list.Add(attribute_object);
        }

        /// <summary>
        /// Children are appended in list order; null entries inside the list are dropped by
        /// AddAttribute.
        /// </summary>
        public void AddAttributes(List<AttributeObject> attribute_object_list)
        { 
            if(attribute_object_list == null || attribute_object_list.Count < 1)
            { 
                return;
            }

            foreach(var ao in attribute_object_list)
            { 
                this.AddAttribute(ao);
            }
        }

        /// <summary>
        /// parent_id is the nesting depth, not an identifier: it goes up by one per level, so
        /// siblings print the same number. For example, a root printed with 0 shows 0, its children
        /// 1 and their children 2.
        /// </summary>
        public static string PrintObject(AttributeObject attribute_object, int parent_id=0)
        {
            if(attribute_object == null)
            { 
                return string.Empty;
            }

            StringBuilder text = new StringBuilder();


            text.Append("Atrribute PID:  " + parent_id + "\n");
            text.Append("         Name:  " + attribute_object.Name + "\n");
            text.Append("         Value:  " + attribute_object.Value + "\n");
            text.Append("------------------------------------------------------------------ \n");

            ++parent_id;
            foreach(var ao in attribute_object.ObjectList)
            { 
                text.Append(PrintObject(ao, parent_id));
            }

            return text.ToString();
        }

        public static string PrintObjects(List<AttributeObject> attribute_object_list, int parent_id = 0)
        { 
            if(attribute_object_list == null || attribute_object_list.Count < 1)
            { 
                return string.Empty;
            }

            StringBuilder text = new StringBuilder();
            foreach(var ao in attribute_object_list)
            { 
                text.Append(PrintObject(ao, parent_id));
            }

            return text.ToString();
        }

        /// <summary>
        /// Deep copy: each child is copied recursively and re-parented to its copy through
        /// AddAttribute. The top copy keeps the original's parent reference but is not added to
        /// that parent's list. IsString is not copied and stays false.
        /// </summary>
        public static AttributeObject CopyObject(AttributeObject attribute_object)
        { 
            if(attribute_object == null)
            { 
                return null;
            }

            AttributeObject new_ao = new AttributeObject();

            new_ao.Name = attribute_object.Name;
            new_ao.Value = attribute_object.Value;
            new_ao._parent_attributte_object = attribute_object._parent_attributte_object;

            foreach(var ao in attribute_object.ObjectList)
            { 
               new_ao.AddAttribute(CopyObject(ao));
            }
            return new_ao;
        }

        /// <summary>
        /// Searches only the given list, with no recursion, and uses a case-sensitive ordinal match
        /// on Name.
        /// </summary>
        public static bool IsAttributeExist(string name, List<AttributeObject> attribute_object_list)
        { 
            foreach(var ao in attribute_object_list)
            { 
                if(ao.Name.Equals(name))
                { 
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only the characters of Environment.NewLine are trimmed from both ends. Spaces and tabs
        /// stay and are trimmed later by SplitAttributeObject.
        /// </summary>
        public static string GetAttributeString(string str_data, int start_index, int length)
        {

            return str_data.Substring(start_index, length).Trim(Environment.NewLine.ToCharArray());
        }

        public static AttributeObject GetAttributeObject(string str_data, int start_index, int length)
        { 
           
            AttributeObject attribute = SplitAttributeObject(GetAttributeString(str_data, start_index, length));

            if(attribute == null)
            { 
                return null;
            }

            return attribute;
        }

        public static AttributeObject SplitAttributeObject(string attribute_string)
        {
            if(string.IsNullOrWhiteSpace(attribute_string))
            { 
                return null;
            }

            // When the text starts with a quote, name_end is one past the second double quote; for
            // "a:b": "x" that is 4 + 1 = 5. Without a closing quote, IndexOf gives -1 and name_end
            // falls back to 0.
            int name_end = attribute_string.TrimStart().StartsWith("\"") ? attribute_string.IndexOf('"', attribute_string.IndexOf('"') + 1) + 1 : 0;
            string[] nv_pair = attribute_string.IndexOf(':', name_end) < 0 ? new string[] { attribute_string } : new string[] { attribute_string.Substring(0, attribute_string.IndexOf(':', name_end)), attribute_string.Substring(attribute_string.IndexOf(':', name_end) + 1) };

            if(nv_pair == null || nv_pair.Length < 1)
            { 
                return null;
            }

            AttributeObject attribute = null;


            // Text with no colon becomes a node with only a Value, and its Name stays an empty
            // string.
            if(nv_pair.Length == 1)
            { 
                attribute = new AttributeObject();
                attribute.IsString = IsEnclosed('"', nv_pair[0].Trim());
                // A value in double quotes loses only its outer pair, so inner quotes survive. Any
                // other value has all leading and trailing double quotes trimmed, then all single
                // quotes, so 'abc' becomes abc.
                attribute.Value = attribute.IsString ? nv_pair[0].Trim().Substring(1, nv_pair[0].Trim().Length - 2) : nv_pair[0].Trim().Trim(new char[] {'"'}).Trim(new char[] { '\'' });

                return attribute;
               
            }

            attribute = new AttributeObject();
            attribute.Name = nv_pair[0].Trim().Trim(new char[] {'"'}).Trim(new char[] { '\'' });

            if(nv_pair.Length > 1)
            {
                attribute.IsString = IsEnclosed('"', nv_pair[1].Trim());
                attribute.Value = attribute.IsString ? nv_pair[1].Trim().Substring(1, nv_pair[1].Trim().Length - 2) : nv_pair[1].Trim().Trim(new char[] {'"'}).Trim(new char[] { '\'' });
            }

            return attribute;
        }

        /// <summary>
        /// The key "name" is special: it returns the Name of the first entry whose Value is empty,
        /// not the value of an entry named name. Example: for [form:"" , id:x], asking for "name"
        /// returns form. Any other key returns the Value of the first entry with that Name, and a
        /// miss returns an empty string.
        /// </summary>
        public static string GetAttributeValue(string name, List<AttributeObject> attribute_object_list)
        {
            if(name.Equals("name"))
            { 
                foreach(var ao in attribute_object_list)
                {
                    if(string.IsNullOrEmpty(ao.Value))
                    {
                        return ao.Name;
                    }
                }
            }
            else
            { 
                foreach (var ao in attribute_object_list)
                {
                    if (ao.Name.Equals(name))
                    {
                        return ao.Value;
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the children of the first entry with a matching Name, or null when none matches.
        /// </summary>
        public static List<AttributeObject> GetAttributeObjectList(string name, List<AttributeObject> attribute_object_list)
        {
            foreach(var ao in attribute_object_list)
            { 
                if(ao.Name.Equals(name))
                { 
                    return ao.ObjectList;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first entry in this list only whose Name matches; a null or empty name
        /// returns null at once.
        /// </summary>
        public static AttributeObject GetAttributeObject(string name, List<AttributeObject> attribute_object_list)
        { 
            if(string.IsNullOrEmpty(name))
            { 
                return null;
            }

            foreach(var ao in attribute_object_list)
            { 
                if(ao.Name.Equals(name))
                { 
                    return ao;
                }
            }

            return null;
        }
        /// <summary>
        /// Depth-first, pre-order search below the given node; the given node itself is never
        /// tested. A node matches when one of its own children has Name id and a Value equal to
        /// attribute_id. The node that owns that id child is returned, not the id entry itself.
        /// </summary>
        public static AttributeObject GetAttributeObjectByID(string attribute_id, AttributeObject attribute_object)
        { 
            if(string.IsNullOrEmpty(attribute_id) || attribute_object == null || attribute_object.ObjectList == null || attribute_object.ObjectList.Count < 1)
            { 
                return null;
            }

            string id = string.Empty;
            AttributeObject ao_children = null;

            foreach(var ao in attribute_object.ObjectList)
            { 
                id = GetAttributeValue("id", ao.ObjectList);
                if(!string.IsNullOrEmpty(id))
                { 
                    if(attribute_id.Equals(id))
                    { 
                        return ao;
                    }
                }

                // A child's subtree is searched completely before the next sibling, so the first
                // match in document order wins.
                ao_children = GetAttributeObjectByID(attribute_id, ao);

                if(ao_children != null)
                { 
                    return ao_children;
                }
            }

            return null;
        }

        /// <summary>
        /// Walks upward. The node itself matches first, then its siblings other than itself in list
        /// order, then the same test is repeated from its parent. A node without a parent, such as
        /// the root, is never tested and ends the search with null. Example: in root→A→{B,C},
        /// searching for A from B finds no sibling named A, moves up to A and returns A.
        /// </summary>
        public static AttributeObject GetObjectInParentByName(string attribute_name, AttributeObject attribute_object)
        { 

            if(string.IsNullOrEmpty(attribute_name) || attribute_object == null || attribute_object.ParentAttribute == null)
            { 
                return null;
            }

            if(attribute_name.Equals(attribute_object.Name))
            { 
                return attribute_object;
            }

            AttributeObject aoChildRetVal = null;
            foreach (var ao in attribute_object.ParentAttribute.ObjectList)
            { 
                if(ao == attribute_object)
                { 
                    continue;
                }

                if(attribute_name.Equals(ao.Name))
                {
                    aoChildRetVal = ao;
                    break;
                }
            }

            if (aoChildRetVal == null)
            {
                aoChildRetVal = GetObjectInParentByName(attribute_name, attribute_object.ParentAttribute);
            }

            return aoChildRetVal;
        }
        /// <summary>
        /// Depth-first and pre-order like GetAttributeObjectByID, but matches on the child's own
        /// Name, and the starting node is not tested. A node with no children returns null.
        /// </summary>
        public static AttributeObject GetObjectInChildByName(string attribute_name, AttributeObject attribute_object)
        { 
            if(string.IsNullOrEmpty(attribute_name) || attribute_object == null || attribute_object.ObjectList.Count < 1)
            { 
                return null;
            }

            AttributeObject ao_in_child = null;
            foreach(var ao in attribute_object.ObjectList)
            { 
                if(ao.Name.Equals(attribute_name))
                { 
                    return ao;
                }

                ao_in_child = GetObjectInChildByName(attribute_name, ao);
                if(ao_in_child != null && ao_in_child.Name.Equals(attribute_name))
                { 
                    return ao_in_child;
                }

            }

            return null;

        }

        /// <summary>
        /// Checks Values, not Names: returns true if any entry in the list has a Value equal to
        /// attribute_name, using a case-sensitive match and no recursion.
        /// </summary>
        public static bool GetRequired(string attribute_name, List<AttributeObject> attribute_object_list)
        { 
            if(attribute_object_list == null || attribute_object_list.Count < 1 || string.IsNullOrEmpty(attribute_name))
            { 
                return false;
            }

            foreach(var ao in attribute_object_list)
            { 
                if(ao.Value.Equals(attribute_name))
                { 
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A null node or null stack is ignored, so nothing is pushed.
        /// </summary>
        public static void PushAttribute(AttributeObject attribute_object, ref Stack<AttributeObject> attribute_stack)
        { 
            if(attribute_object == null || attribute_stack == null)
            { 
                return;
            }
            attribute_stack.Push(attribute_object);
        }

        /// <summary>
        /// A non-null node is attached to the current top and is not pushed, which makes it a leaf
        /// of the open group. A null node closes the top group: it is popped and attached to the
        /// entry below it. Example: with stack [root, group], PopAttribute(null) leaves [root] and
        /// group becomes a child of root.
        /// </summary>
        public static void PopAttribute(AttributeObject attribute_object, ref Stack<AttributeObject> attribute_stack)
        { 
            if(attribute_stack == null || attribute_stack.Count < 1)
            { 
                return;
            }

            // The bottom entry is never popped. A null with only one entry left reaches
            // AddAttribute as null and does nothing, so the root stays available to the caller.
            if(attribute_object == null && attribute_stack.Count > 1)
            { 
                attribute_object = attribute_stack.Pop();
            }

            attribute_stack.Peek().AddAttribute(attribute_object);
        }


        /// <summary>
        /// Needs at least two characters, so a lone quote is not counted as enclosed; the first and
        /// last characters must both equal the given character.
        /// </summary>
        private static bool IsEnclosed(char enclosure_xter, string string_to_check)
        { 
            if(string.IsNullOrEmpty(string_to_check) || string_to_check.Length < 2)
            { 
                return false;
            }

            if(string_to_check[0].Equals(enclosure_xter))
            { 
                if(string_to_check[string_to_check.Length - 1].Equals(enclosure_xter))
                { 
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Name and Value start as empty strings because the lookups call Name.Equals and
        /// Value.Equals on every node they visit.
        /// </summary>
        private            string               _name = string.Empty;
        private            string               _value = string.Empty;
        private AttributeObject _parent_attributte_object;
        /// <summary>
        /// Created with each node, so ObjectList is an empty list, not null, for leaves; the
        /// recursive walks rely on this when they iterate it.
        /// </summary>
        public List<AttributeObject> _attribute_object_list = new List<AttributeObject>();
    }
}
