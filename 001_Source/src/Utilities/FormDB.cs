/*
 * Maps a form id to a text file bundled in the app's assets and returns that file's whole contents
 * as a string. It can also assemble a form document from a schema, a name, an id and a list of
 * screens, and serialize it to text through the JSON engine.
 */
using System.IO;
using System.Collections.Generic;

using FormScreenEngine;
using JsonEngine;

using Android.App;

namespace TALVAVAN.Utilities
{
	public class FormDB
	{
		/// <summary>
		/// The switch compares ids exactly and case-sensitively, so "Form1" does not match "form1".
		/// A null id matches no case and so returns an empty string.
		/// </summary>
		public static string GetForm(string form_id)
		{
			string the_resutls = string.Empty;
			string file_name = string.Empty;

			switch (form_id) 
			{
			case "form1":
				file_name = "Form01.txt";
				break;
			
			case "form2":
				file_name = "Form02.txt";
				break;
			
			case "form3":
				file_name = "Form03.txt";
				break;
			
			case "form4":
				file_name = "Form04.txt";
				break;
			
			case "form5":
				file_name = "Form05.txt";
				break;
			
			case "form6":
				file_name = "Form06.txt";
				break;
			
			case "form7":
				file_name = "Form07.txt";
				break;
			
			case "form7b":
				file_name = "Form07b.txt";
				break;
			
			case "form8":
				file_name = "Form08.txt";
				break;
			
			case "form9":
				file_name = "Form09.txt";
				break;
			
			case "form9b":
				file_name = "Form09b.txt";
				break;
			
			case "form10":
				file_name = "Form10.txt";
				break;
			
			case "form11":
				file_name = "Form11.txt";
				break;
			
			case "form12":
				file_name = "Form12.txt";
				break;

			case "8ea7d320-3b13-4f56-aa8d-8dfe4b841983":
				file_name = "Form13.txt";
				break;
			}

			// If the id matched no case, file_name is still empty, so the method returns
			// string.Empty without touching the assets. A caller cannot tell an unknown id from an
			// asset file that is empty.
			if(string.IsNullOrEmpty(file_name))
			{
				return the_resutls;
			}

			// Disposing the reader also closes the stream from Assets.Open. An asset name with no
			// matching file throws from Open, and nothing here catches it.
			using (var stream_reader = new System.IO.StreamReader(Application.Context.Assets.Open(file_name)))
			{
				the_resutls = stream_reader.ReadToEnd();
			}

			return the_resutls;

		}

		/// <summary>
		/// Creates four child values in this order: formName, formID, formNameScreenID and
		/// formScreens. Each is bound to the schema object of that name inside
		/// form_schema.ObjectVerbose, and the four are wrapped in one instance built on
		/// ObjectVerbose itself. formNameScreenID is filled with form_name, not form_id.
		/// </summary>
		private static string MakeForm(FormScreenEngine.FormSchema form_schema, string form_name, string form_id, string default_name_save_widet, List<JsonEngine.JsonInstanceObject> form_screens)
		{
			var json_instance_engine = new JsonEngine.JsonInstanceEngine(-1);

			var new_object_children_list = new List<JsonEngine.JsonInstanceObject> ();
			var new_child_json_instance_object = new JsonEngine.JsonInstanceObject (JsonEngine.JsonSchemaObject.FindSchemaObjectByName ("formName", form_schema.ObjectVerbose), form_name);
			new_object_children_list.Add(new_child_json_instance_object);

			new_child_json_instance_object = new JsonEngine.JsonInstanceObject (JsonSchemaObject.FindSchemaObjectByName ("formID", form_schema.ObjectVerbose), form_id);
			new_object_children_list.Add(new_child_json_instance_object);

			new_child_json_instance_object = new JsonEngine.JsonInstanceObject (JsonSchemaObject.FindSchemaObjectByName ("formNameScreenID", form_schema.ObjectVerbose), form_name);
			new_object_children_list.Add(new_child_json_instance_object);

			var form_screen_object = new JsonEngine.JsonInstanceObject (JsonSchemaObject.FindSchemaObjectByName ("formScreens", form_schema.ObjectVerbose), form_screens);
			new_object_children_list.Add(form_screen_object);

			var new_json_instance_object = new JsonInstanceObject (form_schema.ObjectVerbose, new_object_children_list);

			return json_instance_engine.Serialize (new_json_instance_object);
		}
	}
}
