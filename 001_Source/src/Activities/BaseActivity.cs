/*
 * Shared base for the app's plain activities. Subclasses call its protected GoTo methods to open
 * other screens, its busy-dialog methods to show and update one loading dialog, and ShowError to
 * turn an ERROR_HINT into a long toast. Navigation targets are chosen partly from static state in
 * DBManager and Utility. Each navigation step starts the next activity without finishing the
 * current one. The busy dialog is held in a single field, so only one is tracked per activity.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using TALVAVAN.Utilities;
using TALVAVAN.Managers;

using System;

namespace TALVAVAN.Activities
{
    /// <summary>
    /// Base Activity class providing navigation, busy dialog and error helpers.
    /// </summary>
    [Activity(Label = "Base Activity")]
    public class BaseActivity : Activity
    {
        #region Members

        string _loading_text = string.Empty;

        /// <summary>
        /// The one loading dialog this activity tracks. StartBusyDialog sets it, and StopBusyDialog
        /// and UpdateStatusText do nothing while it is null.
        /// </summary>
        private DialogUtils _loading_dialog;

        #endregion

        #region Base Overrides

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Removes the title bar. Android requires this before any content view is set, so
            // subclasses must call base.OnCreate before SetContentView, as DashboardActivity does.
            RequestWindowFeature(WindowFeatures.NoTitle);
        }

        protected override void OnResume()
        {
            base.OnResume();
        }
        #endregion

        // Navigation
        #region Navigation

        public override void OnBackPressed()
        {
        }

        /// <summary>
        /// Opens the dashboard with a slide-down animation when Utility.IsSlideTransitionEnabled is
        /// set; the other screen helpers use slide-up instead.
        /// </summary>
        protected void GoToHome()
		{
			Intent intent = new Intent(this, typeof(DashboardActivity));

			StartActivity(intent);

			// OverridePendingTransition only takes effect when called right after StartActivity,
			// so it must stay directly after that call. The same resource is passed for both enter
			// and exit.
			if (Utility.IsSlideTransitionEnabled)
				OverridePendingTransition(Resource.Drawable.slide_in_down, Resource.Drawable.slide_in_down);
		}

        protected void GotToFormView()
		{
			Intent intent = new Intent(this, typeof(FormPagerActivity));

			StartActivity(intent);

			if (Utility.IsSlideTransitionEnabled)
				OverridePendingTransition(Resource.Drawable.slide_in_up, Resource.Drawable.slide_in_up);
		}

        protected void GoToDownload()
        {
        }

        protected void GoToForms()
        {
            // Clears the shared action values on Utility before the definition list is opened.
            Utility.ActionChild = null;
            Utility.ActionParent = null;

			Intent intent = new Intent(this, typeof(FormDefListActivity));

			StartActivity(intent);

			if (Utility.IsSlideTransitionEnabled)
				OverridePendingTransition(Resource.Drawable.slide_in_up, Resource.Drawable.slide_in_up);
        }

        public void GoToInst()
        {
            Intent intent = null;

            // Opens the instance list only when DBManager holds at least one form instance; a null
            // or empty list falls back to the definition list. No transition override is applied
            // on this path.
            if (DBManager.FormInstList != null && DBManager.FormInstList.Count > 0)
                intent = new Intent(this, typeof(FormInstListActivity));
            else
                intent = new Intent(this, typeof(FormDefListActivity));

			StartActivity(intent);
        }

        protected void GoToDelDef()
        {
			Intent intent = new Intent(this, typeof(FormDefDelActivity));

			StartActivity(intent);

			if (Utility.IsSlideTransitionEnabled)
				OverridePendingTransition(Resource.Drawable.slide_in_up, Resource.Drawable.slide_in_up);
        }

		protected void GoToDelInst()
		{
			Intent intent = new Intent(this, typeof(FormInstDelActivity));

			StartActivity(intent);

			if (Utility.IsSlideTransitionEnabled)
				OverridePendingTransition(Resource.Drawable.slide_in_up, Resource.Drawable.slide_in_up);
		}

		/// <summary>
		/// Backup and upload open the same FormDefOutActivity and differ only in the "out_activity"
		/// extra, which carries Utility.IS_BACKUP or Utility.IS_UPLOAD for that activity to read.
		/// </summary>
		protected void GoToBackUpDef()
        {
			Intent intent = new Intent(this, typeof(FormDefOutActivity));

            intent.PutExtra("out_activity", Utility.IS_BACKUP);

			StartActivity(intent);

			if (Utility.IsSlideTransitionEnabled)
				OverridePendingTransition(Resource.Drawable.slide_in_up, Resource.Drawable.slide_in_up);
        }

		protected void GoToUploadDef()
		{
			Intent intent = new Intent(this, typeof(FormDefOutActivity));

            intent.PutExtra("out_activity", Utility.IS_UPLOAD);

			StartActivity(intent);

			if (Utility.IsSlideTransitionEnabled)
				OverridePendingTransition(Resource.Drawable.slide_in_up, Resource.Drawable.slide_in_up);
		}

        protected void StartBusyDialog(string status_text)
        {
            // Dismisses any dialog already showing before the field is replaced, so an earlier
            // dialog is not left on screen without a reference to it.
            StopBusyDialog();
 
            _loading_dialog = new DialogUtils();
            _loading_dialog.ShowLoadingDialog(this, status_text, null);
        }

        protected void StopBusyDialog()
        {
            if (_loading_dialog != null)
                _loading_dialog.DismissDialog();
        }

        protected void UpdateStatusText(string status_text)
        {
            // Silently ignored when no busy dialog has been started.
            if (_loading_dialog == null)
                return;
            
            _loading_dialog.UpdateStatusText(status_text);
        }

        #endregion

        #region Event(s)

        protected void ShowError(ERROR_HINT error_hint)
        {
            // Each listed hint shows its own string resource as a long toast. Any value without a
            // case reaches default and shows nothing.
            switch (error_hint)
            {
                case ERROR_HINT.ARGUMENT:
                    Utility.ToastLong(GetString(Resource.String.error_code_400));
                    break;
                case ERROR_HINT.DATA_CORRUPT:
                    Utility.ToastLong(GetString(Resource.String.error_code_500));
                    break;
                case ERROR_HINT.NOT_ALLOWED:
                    Utility.ToastLong(GetString(Resource.String.error_code_403));
                    break;
                case ERROR_HINT.PASSWORD_CHANGE:
                    Utility.ToastLong(GetString(Resource.String.error_code_passwd_change));
                    break;
                case ERROR_HINT.PROXY_ERROR:
                    Utility.ToastLong(GetString(Resource.String.error_code_500proxy));
                    break;
                case ERROR_HINT.STORAGE_SERVICE:
                    Utility.ToastLong(GetString(Resource.String.error_code_storage_endpoint));
                    break;
                case ERROR_HINT.AUTH:
                    Utility.ToastLong(GetString(Resource.String.error_code_401));
                    break;
                case ERROR_HINT.AUTH_ERROR:
                    Utility.ToastLong(GetString(Resource.String.error_code_401auth));
                    break;
                case ERROR_HINT.UNDEFINDED:
                    Utility.ToastLong(GetString(Resource.String.error_code_undefined));
                    break;
                case ERROR_HINT.STORAGE_UPLOAD:
                    Utility.ToastLong(GetString(Resource.String.error_code_storage_upload));
                    break;
                case ERROR_HINT.PREF_DOMAIN:
                    Utility.ToastLong(GetString(Resource.String.error_code_prefs_server));
                    break;
                case ERROR_HINT.PREF_USER_NAME:
                    Utility.ToastLong(GetString(Resource.String.error_code_prefs_user_name));
                    break;
                case ERROR_HINT.PREF_PASSWORD:
                    Utility.ToastLong(GetString(Resource.String.error_code_prefs_user_pwd));
                    break;
                case ERROR_HINT.INVALID_OPS:
                    Utility.ToastLong(GetString(Resource.String.error_code_user_invalid_ops));
                    break;
                case ERROR_HINT.NO_CONNECTION:
                    Utility.ToastLong(GetString(Resource.String.error_code_no_connection));
                    break;
                default:
                    break;
            }
        }

        #endregion   
    }
}
