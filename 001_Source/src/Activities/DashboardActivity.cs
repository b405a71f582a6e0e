/*
 * Launcher screen that wires a forms button, a backup button and a close icon. Backup first checks
 * that form definitions exist, and closing asks for confirmation before sending the user to the
 * home screen.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Content.Res;

using TALVAVAN.Utilities;
using TALVAVAN.Managers;
using TALVAVAN.Adapters;


namespace TALVAVAN.Activities
{
	[Activity(Label = "TALVAVAN", MainLauncher = true, Icon = "@drawable/icon")]
	public class DashboardActivity : BaseActivity 
	{
		#region Members

        Button _btn_dash_forms;
        Button _btn_dash_backup;

		#endregion

		#region Activity Overrides

		protected override void OnCreate (Bundle bundle)
		{
            base.OnCreate (bundle);

            SetContentView(Resource.Layout.form_dash);

            _btn_dash_forms = FindViewById<Button>(Resource.Id.btn_dash_forms);
            _btn_dash_backup = FindViewById<Button>(Resource.Id.btn_dash_backup);

            _btn_dash_forms.Click += OnBtnFormsClicked;
            _btn_dash_backup.Click += OnBtnBackupClicked;

            FindViewById<ImageView>(Resource.Id.btn_app_close).Click += (sender, eventArks) => {   
                AppClose(); 
                return; 
            };
        }

        public override void OnBackPressed()
        {
            // The base is BaseActivity's empty override, so Back does not finish this activity; it
            // only opens the close confirmation.
            base.OnBackPressed();

            AppClose();
        }

        void AppClose()
        {
			// The confirm action runs DoAppClose; no cancel action is passed.
			DialogUtils.ShowChoiceDialog(this, string.Empty, GetString(Resource.String.DASH_close_dialog_title),
                GetString(Resource.String.DASH_close_dialog_ok), GetString(Resource.String.DASH_close_dialog_cancel),
				() =>
				{
					DoAppClose();
				}, null);
        }

		void DoAppClose()
		{
			// Frees the shared async manager before leaving.
			Utility.AsyncMgr.FreeManager();

			// A MAIN intent with the HOME category starts the device launcher, which moves the app
			// to the background instead of finishing this activity. NewTask lets the launcher
			// start as a separate task.
			Intent i = new Intent ("android.intent.action.MAIN");
			i.AddCategory ("android.intent.category.HOME");
			i.SetFlags (ActivityFlags.NewTask); 
			this.StartActivity (i); 
		}
         
        #endregion

		#region Events

		void OnBtnFormsClicked(object sender, EventArgs eventArgs)
		{
            GoToForms();
		}

        void OnBtnBackupClicked(object sender, EventArgs eventArgs)
        {
            // Backup needs at least one form definition; a null or empty DBManager.FormDefList
            // shows a short toast instead.
            if (DBManager.FormDefList == null || DBManager.FormDefList.Count < 1)
            {
                Utility.ToastShort(GetString(Resource.String.DEF_OUT_NO_DEFS));
                return;
            }

            GoToBackUpDef();
        }
        #endregion
    }
}
