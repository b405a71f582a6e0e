/*
 * Static data layer over the local SQLite tables FormDefinition and FormInstance, which also keeps
 * in-memory caches of their rows for list screens. Reads use Utility.DBhelper's readable database
 * and fill _form_def_list or FormInstList. Writes use its writable database and then trim or drop
 * the matching cached entries, so the caches follow the tables. Form definitions are loaded lazily
 * through FormDefList, while instance lists are filled only by SetFormInstList, for one form and
 * one completion state. InitFormScreen and SetValuesInForm tie this data to a single shared
 * FormScreenManager, which must exist before stored values can be loaded into it.
 */
using System;
using System.Threading;
using System.Text;
using System.Collections.Generic;

using Android.App;
using Android.OS;
using Android.Content;
using Android.Database;
using Android.Database.Sqlite;

using TALVAVAN.Utilities;
using TALVAVAN.ProtoBuffers;
using TALVAVAN.DBUtilities;

namespace TALVAVAN.Managers
{
	public class DBManager
	{
		/// <summary>
		/// Cache of definition rows sorted by FormName, without their FormDef column; it is set to
		/// null after any insert so that the next FormDefList read reloads it.
		/// </summary>
		private static List<FormDefinitionBuf> _form_def_list;
		public static List<FormDefinitionBuf> FormDefList { 
			get {
				// Reloads whenever the cache is null or has fewer than two entries, so with zero
				// or one stored definition every read queries the database again.
				if ((_form_def_list == null) || (_form_def_list.Count < 2)) {
					SetFormDefList ();
				}
				return _form_def_list;
			}
		}

		public static List<FormDefinitionBuf> FormDefListShadow { 
			get {
				// Index 0 holds a new empty FormDefinitionBuf and the real entries start at index
				// 1; with no definitions the result is an empty list, not null.
				List<FormDefinitionBuf> shadow_list = new List<FormDefinitionBuf> ();
				if ((FormDefList != null) && (FormDefList.Count > 0)) {
					shadow_list.Add (new FormDefinitionBuf ());
					foreach (FormDefinitionBuf fdb in FormDefList) {
						shadow_list.Add (fdb);
					}
				}
				return shadow_list;
			}
			private set { }
		}

		/// <summary>
		/// Filled by SetFormInstList for one form and one completion value; set to null if that
		/// load fails.
		/// </summary>
		public static List<FormInstanceBuf> FormInstList { get; private set; }
		public static List<FormInstanceBuf> FormInstListShadow { 
			get {
				// Same layout as FormDefListShadow, except that it returns null instead of an
				// empty list when FormInstList is null or empty.
				List<FormInstanceBuf> shadow_list = new List<FormInstanceBuf> ();

				if ((FormInstList != null) && (FormInstList.Count > 0)) {
					shadow_list.Add (new FormInstanceBuf ());
					foreach (FormInstanceBuf fib in FormInstList) {
						shadow_list.Add (fib);
					}
					return shadow_list;
				}
				return null;
			}
			private set { }
		}

		private static FormScreenManager _form_manager_screen;
		public static FormScreenManager FormManagerScreen { 
			get { return _form_manager_screen; }
		}

		/// <summary>
		/// Keeps the existing screen manager and only resets it when the requested id is non-empty
		/// and equals its FormID. Any other id, including null or empty, builds a new manager from
		/// the stored definition, which is an empty string when none is found.
		/// </summary>
		public static void InitFormScreen (string form_id)
		{
			if (!string.IsNullOrEmpty (form_id) 
				&& (_form_manager_screen != null)
				&& (!string.IsNullOrEmpty (_form_manager_screen.FormID))
				&& form_id.Equals (_form_manager_screen.FormID)) {
				_form_manager_screen.ResetFormScreens ();
			} else {
				_form_manager_screen = (
					new FormScreenManager (form_id, GetFormDef (form_id))
				);
			}
		}

		public static void SetFormDefList ()
		{
			// Clearing first means the cache ends up empty, not null, when the table has no rows
			// or the query fails, so later FormDefList reads query again.
			InitFormDefList ();
			ICursor cursor = null;
	
			try {
				StringBuilder sql_cmd = new StringBuilder ();
				sql_cmd.Append ("SELECT ");
				sql_cmd.Append ("ID");
				sql_cmd.Append (",").Append ("FormID");
				sql_cmd.Append (",").Append ("FormName");
				sql_cmd.Append (",").Append ("FormDate");
				sql_cmd.Append ("  FROM ");
				sql_cmd.Append ("FormDefinition");
				sql_cmd.Append ("  ORDER BY ");
				sql_cmd.Append ("FormName");
				sql_cmd.Append ("  ASC");

				cursor = (
					Utility.DBhelper.ReadableDatabase.RawQuery (sql_cmd.ToString (), null)
				);

				if (!cursor.MoveToFirst ()) {
					return;
				}

				//Generate form in list
				do {
					// ID is read as text and parsed. FormDef is not selected, so entries carry
					// null in its place and the definition body is fetched per form by GetFormDef.
					FormDefinitionBuf form_buf = new FormDefinitionBuf (
						long.Parse (cursor.GetString (cursor.GetColumnIndex ("ID"))),
						cursor.GetString (cursor.GetColumnIndex ("FormID")),
						cursor.GetString (cursor.GetColumnIndex ("FormName")),
						cursor.GetString (cursor.GetColumnIndex ("FormDate")),
						null
					);

					_form_def_list.Add (form_buf);

				} while (cursor.MoveToNext ());

			} catch (Exception except) {
				Utility.Log ("SetFormList: " + except.ToString ());
			} finally {
				if (cursor != null) {
					cursor.Close ();
				}
			}
		}

		/// <summary>
		/// Returns the definition body for one form id, using only the first matching row. It
		/// returns an empty string when the id is null or empty, when no row matches, or when the
		/// query throws.
		/// </summary>
		private static string GetFormDef (string form_id)
		{
			if (string.IsNullOrEmpty (form_id)) {
				return string.Empty;
			}

			string str_form_def = string.Empty;
			ICursor cursor = null;

			try {
				StringBuilder sql_cmd = new StringBuilder ();
				sql_cmd.Append ("SELECT ");
				sql_cmd.Append ("FormDef");
				sql_cmd.Append ("  FROM ");
				sql_cmd.Append ("FormDefinition");
				sql_cmd.Append ("  WHERE ");
				sql_cmd.Append ("FormID");
				sql_cmd.Append ("=?");

				cursor = (
					Utility.DBhelper.ReadableDatabase.RawQuery (sql_cmd.ToString (), new string[] { form_id })
				);

				if (cursor.MoveToFirst ()) {
					// The column value passes through the FormDefinitionBuf constructor and is
					// read back from FormDef, so any conversion that class applies is part of the
					// result.
					FormDefinitionBuf form_buf = new FormDefinitionBuf (
						                             -1L,
						                             form_id,
						                             cursor.GetString (cursor.GetColumnIndex ("FormDef"))
					                             );
					str_form_def = form_buf.FormDef;
				}

			} catch (Exception except) {
				Utility.Log ("GetFormDef: " + except.ToString ());
				str_form_def = string.Empty;
			} finally {
				if (cursor != null) {
					cursor.Close ();
				}
			}
			return str_form_def;
		}

		/// <summary>
		/// Deletes the given definitions and every instance whose FormID matches any of them;
		/// returns false for a null or empty list or on any exception.
		/// </summary>
		public static bool DeleteFormDefs (List<FormDefinitionBuf> form_delete_list)
		{
			if ((form_delete_list == null) || (form_delete_list.Count < 1)) {
				return false;
			}

			bool ret_val = false;
			FormDefListShadow = null;

			try {
				StringBuilder sql_cmd = new StringBuilder ();
				sql_cmd.Append ("DELETE FROM").Append (" ");
				sql_cmd.Append ("FormDefinition").Append (" ");
				sql_cmd.Append ("WHERE").Append (" ");

				// Builds one OR chain from the primary keys; for keys 3 and 7 the command becomes
				// DELETE FROM FormDefinition WHERE ID = 3 OR ID = 7.
				for (int i = 0; i < form_delete_list.Count; i++) {
					if (i == 0) {
						sql_cmd.Append ("ID")
							.Append (" = ").Append (form_delete_list [i].PrimaryKey.ToString ());
					} else {
						sql_cmd.Append (" OR ").Append ("ID")
							.Append (" = ").Append (form_delete_list [i].PrimaryKey.ToString ());
					}

					//Also cleanup in the existing form def list if any
					if (_form_def_list != null) {
						// Removes only the first cached entry with the same key. This happens
						// before any SQL runs, so if a command later throws, the cache no longer
						// lists rows that are still stored.
						for (int j = 0; j < _form_def_list.Count; j++) {
							if (_form_def_list [j].PrimaryKey.Equals (form_delete_list [i].PrimaryKey)) {
								_form_def_list.RemoveAt (j);
								break;
							}
						}//end for(_form_def_list)
					}//end if(_form_def_list)
				}

				//First do a delete of related instances in the other table
				string delete_instance_cmd = GetInstanceSQL (form_delete_list);
				// Instances are removed by FormID before their definitions, so no instance row is
				// left pointing at a deleted definition; a 500 ms pause follows before the second
				// command.
				Utility.DBhelper.WritableDatabase.ExecSQL (delete_instance_cmd);
				Thread.Sleep (500);

				//Now cleanup the form def
				Utility.DBhelper.WritableDatabase.ExecSQL (sql_cmd.ToString ());
				ret_val = true;

			} catch (Exception except) {
				Utility.Log ("DeleteFormDefs: " + except.ToString ());
				ret_val = false;
			} finally {
				// The helper is closed after every write in this class, whether or not the write
				// succeeded.
				Utility.DBhelper.Close ();
			}
			return ret_val;
		}

		/// <summary>
		/// Inserts each buffer and keeps going after a failed row. The result is true only if no
		/// row failed, so an empty list returns true.
		/// </summary>
		public static bool InsertFormDef (List<FormDefinitionBuf> form_def_list)
		{
			if (form_def_list == null) {
				return false;
			}

			bool ret_val = false;
			InitFormDefList ();

			try {
				ContentValues cv = null;
				ret_val = true;
				for (int i = 0; i < form_def_list.Count; i++) {
					cv = new ContentValues ();
					cv.Put ("FormID", form_def_list [i].FormID);
					cv.Put ("FormName", form_def_list [i].FormName);
					cv.Put ("FormDate", form_def_list [i].FormDate);
					cv.Put ("FormDef", form_def_list [i].String64Buffer);
					// Insert returns the new row id, or -1 when the row could not be written.
					if (Utility.DBhelper.WritableDatabase.Insert (
						"FormDefinition", null, cv
					) < 0) {
						ret_val = false;
					}
				}

			} catch (Exception except) {
				Utility.Log ("InsertFormDef: " + except.ToString ());
				ret_val = false;
			} finally {
				Utility.DBhelper.Close ();
				// Clearing up front and setting the cache to null here forces FormDefList to
				// reload from the table on its next read.
				_form_def_list = null;
			}
			return ret_val;
		}

		/// <summary>
		/// Single-buffer version; returns true when Insert gives a row id of zero or more.
		/// </summary>
		public static bool InsertFormDef (FormDefinitionBuf form_def_buf)
		{
			if (form_def_buf == null) {
				return false;
			}

			bool ret_val = false;
			InitFormDefList ();

			try {
				ContentValues cv = null;
				cv = new ContentValues ();
				cv.Put ("FormID", form_def_buf.FormID);
				cv.Put ("FormName", form_def_buf.FormName);
				cv.Put ("FormDate", form_def_buf.FormDate);
				cv.Put ("FormDef", form_def_buf.String64Buffer);
				ret_val = Utility.DBhelper.WritableDatabase.Insert (
					"FormDefinition", null, cv
				) > -1;

			} catch (Exception except) {
				Utility.Log ("InsertFormDef: " + except.ToString ());
				ret_val = false;
			} finally {
				Utility.DBhelper.Close ();
				_form_def_list = null;
			}
			return ret_val;
		}

		/// <summary>
		/// A PrimaryKey above -1 marks a row that already exists and is updated by ID; -1 or any
		/// lower value inserts a new row.
		/// </summary>
		public static bool SetFormInstance (FormInstanceBuf form_instance_buf)
		{	
			if (form_instance_buf == null) {
				return false;
			}
			if (form_instance_buf.PrimaryKey > -1) {
				return UpdateFormInstance (form_instance_buf);
			} else {
				return InsertFormInstance (form_instance_buf);
			}
		}

		private static bool InsertFormInstance (FormInstanceBuf form_instance_buf)
		{
			if (form_instance_buf == null) {
				return false;
			}

			bool ret_val = false;
			try {
				ContentValues cv = new ContentValues ();
				cv.Put ("FormID", form_instance_buf.FormID);
				cv.Put ("FormName", form_instance_buf.FormName);
				cv.Put ("FormInstance", form_instance_buf.String64Buffer);
				cv.Put ("IsFormComplete", form_instance_buf.IsComplete);
				cv.Put ("FormDate", form_instance_buf.SavedDate);
				// The attachment column is written only when there is text, so an instance without
				// attachments keeps the column's default.
				if (!string.IsNullOrEmpty (form_instance_buf.Attachments)) {
					cv.Put ("FormAttachement", form_instance_buf.Attachments);
				}

				ret_val = Utility.DBhelper.WritableDatabase.Insert (
					"FormInstance", null, cv
				) > -1;

			} catch (Exception except) {
				Utility.Log ("InsertFormInstance: " + except.ToString ());
				ret_val = false;
			} finally {
				Utility.DBhelper.Close ();
			} 
			return ret_val;
		}

		/// <summary>
		/// Rewrites the name, body, completion flag, date and, if non-empty, the attachments of the
		/// row with this ID. FormID is never changed, and an empty attachment value keeps the
		/// stored one. A null argument throws inside the try and returns false.
		/// </summary>
		public static bool UpdateFormInstance (FormInstanceBuf form_instance_buf)
		{
			bool ret_val = false;
			try {
				ContentValues cv = new ContentValues ();
				cv.Put ("FormName", form_instance_buf.FormName);
				cv.Put ("FormInstance", form_instance_buf.String64Buffer);
				cv.Put ("IsFormComplete", form_instance_buf.IsComplete);
				cv.Put ("FormDate", form_instance_buf.SavedDate);
				if (!string.IsNullOrEmpty (form_instance_buf.Attachments)) {
					cv.Put ("FormAttachement", form_instance_buf.Attachments);
				}
				String[] where_clause_args = new String[] {
					form_instance_buf.PrimaryKey.ToString ()
				};
				// Success means at least one row changed, so a key with no stored row returns
				// false and the cache is left alone.
				ret_val = (
					Utility.DBhelper.WritableDatabase.Update (
						"FormInstance",
						cv,
						"ID = ? ",
						where_clause_args
					) > 0
				);

				//If a new instance was saved as draft, but then updated to complete now
				//without going to the pending screen, remove that entry from that list
				if (ret_val && (form_instance_buf.IsComplete == DBConstants.TRUE)
					&& (FormInstList != null) && (FormInstList.Count > 0)) {
					
					int index = -1;
					// There is no break, so the last matching entry is the one removed.
					for (int i = 0; i < FormInstList.Count; i++) {
						if (form_instance_buf.PrimaryKey.Equals (FormInstList [i].PrimaryKey)) {
							index = i;
						}
					}

					if (index > -1) {
						FormInstList.RemoveAt (index);
					}

				}//end if(set list)
				
			} catch (Exception except) {
				Utility.Log ("UpdateFormInstance: " + except.ToString ());
				ret_val = false;
			} finally {
				Utility.DBhelper.Close ();
			} 
			return ret_val;
		}

		/// <summary>
		/// Reloads FormInstList with the instances of one form that have the given completion
		/// value; a null or empty id returns at once and leaves the current list untouched.
		/// </summary>
		public static void SetFormInstList (string form_id, int is_complete)
		{
			if (string.IsNullOrEmpty (form_id)) {
				return;
			}
			InitFormInstList ();
			ICursor cursor = null;

			try {

				StringBuilder sql_cmd = new StringBuilder ();
				sql_cmd.Append ("SELECT ");
				sql_cmd.Append ("FormInstance").Append (".").Append ("ID");
				sql_cmd.Append (", ").Append ("FormDefinition").Append (".").Append (
					"FormName");
				sql_cmd.Append (" AS FormDefName");
				sql_cmd.Append (", ").Append ("FormInstance").Append (".").Append ("FormName");
				sql_cmd.Append (", ").Append ("FormInstance").Append (".").Append ("FormDate");
				sql_cmd.Append (", ").Append ("FormInstance").Append (".").Append ("FormAttachement");
				sql_cmd.Append ("  FROM ");
				sql_cmd.Append ("FormInstance");
				// The inner join drops instances whose FormID has no definition row, and the
				// definition name comes back as FormDefName next to the instance's own FormName.
				sql_cmd.Append ("  INNER JOIN  ").Append ("FormDefinition");
				sql_cmd.Append ("  ON  ").Append ("FormInstance").Append (".").Append ("FormID");
				sql_cmd.Append (" = ");
				sql_cmd.Append ("FormDefinition").Append (".").Append ("FormID");
				sql_cmd.Append (" WHERE ");
				sql_cmd.Append ("FormInstance").Append (".").Append ("FormID");
				sql_cmd.Append (" = ?");
				sql_cmd.Append (" AND ");
				sql_cmd.Append ("FormInstance").Append (".").Append (
					"IsFormComplete");
				sql_cmd.Append (" = ");
				// is_complete is appended as a number while form_id is bound as a parameter; with
				// 1 the clause ends in IsFormComplete = 1.
				sql_cmd.Append (is_complete);

				cursor = (
					Utility.DBhelper.ReadableDatabase.RawQuery (sql_cmd.ToString (), new string[] { form_id })
				);

				if (!cursor.MoveToFirst ()) {
					return;
				}

				// The screen manager is prepared only when at least one row was found; with no
				// rows the list stays empty and the current manager is not touched.
				InitFormScreen (form_id);

				do {
					FormInstanceBuf form_inst_buf = new FormInstanceBuf (
						cursor.GetLong (cursor.GetColumnIndex ("ID")),
						form_id,
						cursor.GetString (cursor.GetColumnIndex ("FormName")),
						cursor.GetString (cursor.GetColumnIndex ("FormDate")),
						cursor.GetString (cursor.GetColumnIndex ("FormAttachement"))
					);
					form_inst_buf.IsComplete = is_complete;
					form_inst_buf.FormDefName = (
						cursor.GetString (cursor.GetColumnIndex ("FormDefName"))
					);
					if (!string.IsNullOrEmpty (form_inst_buf.FormDefName)) {
						// Spaces become underscores, so a definition named Site Visit is stored as
						// Site_Visit; a null or empty name is left as it is.
						form_inst_buf.FormDefName = form_inst_buf.FormDefName.Replace (" ", "_");
					}

					FormInstList.Add (form_inst_buf);

				} while (cursor.MoveToNext ());

			} catch (Exception except) {
				Utility.Log ("GetFormInstance: " + except.ToString ());
				// After a failure the list is null, so FormInstListShadow returns null and the
				// next SetFormInstList call creates a fresh list.
				FormInstList = null;
			} finally {
				if (cursor != null) {
					cursor.Close ();
				}
			}
		}

		/// <summary>
		/// Deletes the given instances by primary key, then their attachment files in
		/// Utility.AttachmentsDir; returns false for a null or empty list or on any exception.
		/// </summary>
		public static bool DeleteFormInst (List<FormInstanceBuf> form_delete_list)
		{		
			if ((form_delete_list == null) || (form_delete_list.Count < 1)) {
				return false;
			}

			bool ret_val = false;
			FormInstListShadow = null;

			try {
				StringBuilder sql_cmd = new StringBuilder ();
				sql_cmd.Append ("DELETE FROM").Append (" ");
				sql_cmd.Append ("FormInstance").Append (" ");
				sql_cmd.Append ("WHERE").Append (" ");

				//If list is not null and has items in it. Then delete the instances
				//and attachments for those instances
				for (int i = 0; i < form_delete_list.Count; i++) {
					if (i == 0) {
						sql_cmd.Append ("ID")
							.Append (" = ").Append (form_delete_list [i].PrimaryKey.ToString ());
					} else {
						sql_cmd.Append (" OR ").Append ("ID")
							.Append (" = ").Append (form_delete_list [i].PrimaryKey.ToString ());
					}

					//Also cleanup in the existing form inst list if any
					if (FormInstList != null) {
						for (int j = 0; j < FormInstList.Count; j++) {
							if (FormInstList [j].PrimaryKey.Equals (form_delete_list [i].PrimaryKey)) {
								FormInstList.RemoveAt (j);
								break;
							}
						}//end for FormInstList
					}//end if(_form_inst_list)
				}//end for form_delete_list

				Utility.DBhelper.WritableDatabase.ExecSQL (sql_cmd.ToString ());

				//The instances are gone, so also delete their attachments
				foreach (FormInstanceBuf form_inst_buf in form_delete_list) {
					Utility.DeleteFileList (Utility.AttachmentsDir, form_inst_buf.AttachmentList);
				}
				ret_val = true;

			} catch (Exception except) {
				Utility.Log ("DeleteFormInst: " + except.ToString ());
				ret_val = false;
			} finally {
				Utility.DBhelper.Close ();
			}
			return ret_val;
		}

		/// <summary>
		/// Single-instance version of the method above, with the same order: cache entry, then row,
		/// then attachment files.
		/// </summary>
		public static bool DeleteFormInst (FormInstanceBuf form_inst_buf)
		{		
			if (form_inst_buf == null) {
				return false;
			}

			bool ret_val = false;
			FormInstListShadow = null;

			try {
				StringBuilder sql_cmd = new StringBuilder ();

				sql_cmd.Append ("DELETE FROM").Append (" ");
				sql_cmd.Append ("FormInstance").Append (" ");
				sql_cmd.Append ("WHERE").Append (" ");
				sql_cmd.Append ("ID")
					.Append (" = ").Append (form_inst_buf.PrimaryKey.ToString ());

				//Also cleanup in the existing form inst list if any
				if (FormInstList != null) {
					for (int j = 0; j < FormInstList.Count; j++) {
						if (FormInstList [j].PrimaryKey.Equals (form_inst_buf.PrimaryKey)) {
							FormInstList.RemoveAt (j);
							break;
						}
					}//end for FormInstList
				}//end if(_form_inst_list)

				Utility.DBhelper.WritableDatabase.ExecSQL (sql_cmd.ToString ());

				Utility.DeleteFileList (Utility.AttachmentsDir, form_inst_buf.AttachmentList);
				ret_val = true;

			} catch (Exception except) {
				Utility.Log ("DeleteFormInst: " + except.ToString ());
				ret_val = false;
			} finally {
				Utility.DBhelper.Close ();
			}
			return ret_val;
		}

		/// <summary>
		/// Loads one stored instance with its body, completion flag and attachments. A key of -1
		/// marks an unsaved instance and returns null, as do a missing row and a failed query.
		/// </summary>
		public static FormInstanceBuf GetFormInst (long form_pry_key, string form_name)
		{
			if (form_pry_key == -1) {
				return null;
			}

			FormInstanceBuf form_inst_buf = null;
			ICursor cursor = null;
			try {
				StringBuilder sql_cmd = new StringBuilder ();

				sql_cmd.Append ("SELECT ");
				sql_cmd.Append ("FormInstance");
				sql_cmd.Append (", ");
				sql_cmd.Append ("IsFormComplete");
				sql_cmd.Append (", ");
				sql_cmd.Append ("FormAttachement");
				sql_cmd.Append ("  FROM ");
				sql_cmd.Append ("FormInstance");
				sql_cmd.Append ("  WHERE ");
				sql_cmd.Append ("ID");
				sql_cmd.Append (" = ");
				sql_cmd.Append (form_pry_key);

				cursor = (
					Utility.DBhelper.ReadableDatabase.RawQuery (sql_cmd.ToString (), null)
				);

				if (cursor.MoveToFirst ()) {
					// The second argument is the supplied form_name, not a value read from the
					// row.
					form_inst_buf = new FormInstanceBuf ( 
						form_pry_key,
						form_name,
						cursor.GetInt (cursor.GetColumnIndex ("IsFormComplete")),
						cursor.GetString (cursor.GetColumnIndex ("FormInstance")),
						cursor.GetString (cursor.GetColumnIndex ("FormAttachement"))
					);
				}

			} catch (Exception except) {
				Utility.Log ("GetFormInst: " + except.ToString ());
				form_inst_buf = null;
			} finally {
				if (cursor != null) {
					cursor.Close ();
				}
			}
			return form_inst_buf;
		}

		/// <summary>
		/// Builds the FormInstance delete for every FormID in the list, doubling single quotes
		/// inside each id. An id a'b becomes FormID = 'a''b', a null id matches '', and a null or
		/// empty list gives an empty string.
		/// </summary>
		private static string GetInstanceSQL (List<FormDefinitionBuf> form_delete_list)
		{
			if ((form_delete_list == null) || (form_delete_list.Count < 1)) {
				return string.Empty;
			}
			StringBuilder sql_cmd = new StringBuilder ();
			sql_cmd.Append ("DELETE FROM").Append (" ");
			sql_cmd.Append ("FormInstance").Append (" ");
			sql_cmd.Append ("WHERE").Append (" ");

			for (int i = 0; i < form_delete_list.Count; i++) {
				string form_id = (form_delete_list [i].FormID ?? string.Empty).Replace ("'", "''");
				if (i == 0) {
					sql_cmd.Append ("FormID")
						.Append (" = '").Append (form_id).Append ("'");
				} else {
					sql_cmd.Append (" OR ").Append ("FormID")
						.Append (" = '").Append (form_id).Append ("'");
				}
			}
			return sql_cmd.ToString ();
		}

		/// <summary>
		/// Loads a stored instance into the current screen manager. _form_manager_screen must
		/// already exist, for example from SetFormInstList; otherwise the call throws inside the
		/// try and returns false.
		/// </summary>
		public static bool SetValuesInForm (long form_pry_key, string form_name)
		{
			bool ret_val = false;
			try {
				// With the manager's own non-empty FormID this takes the reset branch of
				// InitFormScreen, so earlier values are cleared before the stored ones are set.
				InitFormScreen (_form_manager_screen.FormID);

				FormInstanceBuf form_inst_buf = GetFormInst (form_pry_key, form_name);
				if (form_inst_buf != null) {
					//Populated the form with existing values
					_form_manager_screen.SetFormValues (form_inst_buf);
					ret_val = true;
				}
			} catch (Exception except) {
				Utility.Log ("SetValuesInForm: " + except.ToString ());
				ret_val = false;
			}
			return ret_val;
		}

		/// <summary>
		/// Reuses the existing list object, so a reference handed out earlier through FormDefList
		/// is emptied as well.
		/// </summary>
		private static void InitFormDefList ()
		{
			if (_form_def_list == null) {
				_form_def_list = new List<FormDefinitionBuf> ();
			}
			_form_def_list.Clear ();
		}

		/// <summary>
		/// Works like InitFormDefList, but on FormInstList.
		/// </summary>
		private static void InitFormInstList ()
		{
			if (FormInstList == null) {
				FormInstList = new List<FormInstanceBuf> ();
			}
			FormInstList.Clear ();
		}
	}
}
