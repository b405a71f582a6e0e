using System;
namespace TALVAVAN.DBUtilities
{
	/// <summary>
	/// Table, column and index names, plus the SQL that creates and drops the two form tables. The
	/// names inside the SQL text repeat the constants above, so a rename must change both.
	/// </summary>
	public class DBConstants
	{
        /// <summary>
        /// Flag values for IsFormComplete, which is stored as INTEGER because SQLite has no boolean
        /// type.
        /// </summary>
        public const int FALSE = 0;
        public const int TRUE = 1;

		//Name of the table to store Form Definations
		public const String DB_TABLE_DEFINITION = "FormDefinition";

		//Name of the table to store all form instances saved by User
		public const String DB_TABLE_INSTANCE = "FormInstance";
		
		//primary key of FormDefination and FormInstance tables
		public const String FORM_PRY_KEY = "ID";
		
		//to store form deffinations
		public const String FORM_DEF_KEY = "FormDef";

		//to store FormID, unique to each form
		public const String FORM_ID_KEY = "FormID";

		//to store form name
		public const String FORM_NAME_KEY = "FormName";
		
		//to store Form Instance
		public const String FORM_INSTANCE_KEY = "FormInstance";

		//to store form complete flag (if flag is 1, do not overwrite form instance when user saves.it indicated that user has completed the form.
		public const String FORM_COMPLETE_KEY = "IsFormComplete";
		
		//to store form attachements
		public const String FORM_ATTACHEMENT_KEY = "FormAttachement";

        public const String FORM_DATE_KEY = "FormDate";

		/**
		 * table creation query for FormDefination
		 */
		public static String TABLE_DEF_CREATE_STRING
		{
			get
			{
                System.Text.StringBuilder SB = new System.Text.StringBuilder();
                // IF NOT EXISTS lets this run on every open without failing once the table exists.
                SB.Append("CREATE TABLE IF NOT EXISTS FormDefinition");
                SB.Append("  (");
                SB.Append("ID              INTEGER PRIMARY KEY AUTOINCREMENT");
                // One definition per FormID. Inserting a second definition with the same FormID
                // fails the UNIQUE constraint.
                SB.Append(", ").Append("FormID               TEXT NOT NULL UNIQUE");
                SB.Append(", ").Append("FormName             TEXT NOT NULL");
				SB.Append(", ").Append("FormDef              TEXT NOT NULL");
				SB.Append(", ").Append("FormDate             TEXT NOT NULL");
				SB.Append(")");
				return SB.ToString();
			}

		}

		/**
		 * query for FormInstance
		 */
		public static String TABLE_INST_CREATE_STRING
		{
			get
			{
                System.Text.StringBuilder SB = new System.Text.StringBuilder();
                SB.Append("CREATE TABLE IF NOT EXISTS FormInstance");
                SB.Append(" (");
                SB.Append("ID               INTEGER PRIMARY KEY AUTOINCREMENT");
                SB.Append(", ").Append("FormID                TEXT NOT NULL");
                // Here FormName is unique, not FormID. Many instances may share one form, but
                // every saved instance needs its own name.
                SB.Append(", ").Append("FormName                TEXT NOT NULL UNIQUE");
                SB.Append(", ").Append("FormInstance          TEXT NOT NULL");
				// FormAttachement is the only nullable column. Every other column must be given on
				// insert.
				SB.Append(", ").Append("FormAttachement       TEXT");
				SB.Append(", ").Append("IsFormComplete          INTEGER NOT NULL");
				SB.Append(", ").Append("FormDate       TEXT NOT NULL");
                SB.Append(")");
				return SB.ToString();
			}
		}

		/**
		 * create index for FormDefination with FormID
		 */
		public static String INDEX_DEF_CREATE_STRING
		{
			get
			{
                System.Text.StringBuilder SB = new System.Text.StringBuilder();
                // This index name must equal the one built in INDEX_DEF_DROP_STRING.
                SB.Append("CREATE INDEX IF NOT EXISTS FormDefinition_FormID");
                SB.Append("  ON  FormDefinition(FormID)");
                return SB.ToString();
			}
		}

		/**
		 * create indext for FormInstance with FormID
		 */
		public static String INDEX_INST_CREATE_STRING
		{
			get
			{
                System.Text.StringBuilder SB = new System.Text.StringBuilder();
                SB.Append("CREATE INDEX IF NOT EXISTS FormInstance_FormID");
                SB.Append("  ON  FormInstance(FormID)");
                return SB.ToString();
		    }
		}

		/**
		 * query to drop FormDefination table
		 */
		public static String TABLE_DEF_DROP_STRING
		{
			get
			{
                System.Text.StringBuilder SB = new System.Text.StringBuilder();
                SB.Append("DROP TABLE IF EXISTS  FormDefinition");
                return SB.ToString();
			}
		}

		/**
		 * query to drop FormInstance table
		 */
		public static String TABLE_INST_DROP_STRING
		{
			get
			{
                System.Text.StringBuilder SB = new System.Text.StringBuilder();
                SB.Append("DROP TABLE IF EXISTS  FormInstance");
                return SB.ToString();
			}
		}

		/**
		 *  query to drop index of FormDefination with FormID
		 */
		public static String INDEX_DEF_DROP_STRING
		{
			get
			{
                System.Text.StringBuilder SB = new System.Text.StringBuilder();
                // The two parts join into FormDefinition_FormID, the name used in
                // INDEX_DEF_CREATE_STRING.
                SB.Append("DROP INDEX IF EXISTS  FormDefinition");
                SB.Append("_FormID");
                return SB.ToString();
			}
		}

		/**
		 *  query to drop index of FormInstance with FormID
		 */
		public static String INDEX_INST_DROP_STRING
		{
			get
			{
                System.Text.StringBuilder SB = new System.Text.StringBuilder();
                // Joins into FormInstance_FormID, matching INDEX_INST_CREATE_STRING.
                SB.Append("DROP INDEX IF EXISTS  FormInstance");
                SB.Append("_FormID");
                return SB.ToString();
			}
		}
	}
}
