/*
 * Base for fragment-based activities, giving them a window with no title bar, a forms shortcut
 * with an optional slide-up transition, a Back key that does nothing, and one tracked loading
 * dialog.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;

using TALVAVAN.Utilities;

namespace TALVAVAN.Activities
{
    public class BaseFragmentActivity : FragmentActivity
    {
        #region Members

        private DialogUtils _loading_dialog;

        #endregion

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            RequestWindowFeature(Android.Views.WindowFeatures.NoTitle);
        }

        protected void GoToForms()
        {
            Intent intent = new Intent(this, typeof(FormDefListActivity));

            StartActivity(intent);

            if (Utility.IsSlideTransitionEnabled)
                OverridePendingTransition(Resource.Drawable.slide_in_up, Resource.Drawable.slide_in_up);
        }

        /// <summary>
        /// Empty override that does not call base, so the Back key does nothing on these screens.
        /// </summary>
        public override void OnBackPressed()
        {
        }

        protected void StartBusyDialog(string status_text)
        {
            _loading_dialog = new DialogUtils();
            _loading_dialog.ShowLoadingDialog(this, status_text, null);
        }

        protected void StopBusyDialog()
        {
            if (_loading_dialog != null)
                _loading_dialog.DismissDialog();
        }
    }
}
