/*
 * Opens the ZXing barcode scanner for one form screen and hands the scanned text to that screen's
 * IsInputDataSet, then closes. The screen is identified by screen_index and parent_screen_index,
 * taken from the intent or from saved state; a parent index of 0 or more means the screen belongs
 * to that parent's sub-form. A missing intent, a negative screen index or an unusable scan each
 * produce a toast.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Widget;
using ZXing.Mobile;
using TALVAVAN.Utilities;
using TALVAVAN.Activities;
using TALVAVAN.Managers;

namespace TALVAVAN.Activities
{
    [Activity (Label = "Scan")]			
    public class FormScanActivity : BaseActivity
    {
        /// <summary>
        /// Stays -1 unless an index is supplied. A negative value closes the activity before
        /// scanning.
        /// </summary>
        int _index = -1;
        /// <summary>
        /// -1 selects the top-level form manager in GetFormScreenManager.
        /// </summary>
        int _parent_index = -1;
        MobileBarcodeScanner _code_scanner;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Without an intent there are no screen indexes to read, so the screen closes with a
            // toast.
            if (Intent == null)
            {
                Utility.ToastLong(GetString(Resource.String.str_save_file_err) + "(Scan: Screen Index null)");
                Finish();            
                return;
            }

            SetSavedInstance(bundle);

            if (_index < 0)
            {
                Utility.ToastLong(GetString(Resource.String.str_save_file_err) + "(Scan: Screen Index Invalid)");
                Finish();           
                return;
			}
                    
			// Each OnCreate that passes the checks starts a new scan, including one after
			// recreation.
			DoScan();
		}

        protected override void OnSaveInstanceState(Bundle out_state)
        {
            base.OnSaveInstanceState(out_state);
            out_state.PutInt("parent_screen_index", _parent_index);
            out_state.PutInt("screen_index", _index);
        }

        private void SetSavedInstance(Bundle in_state)
        {
            try
            {
                if (in_state != null)
                {
                    // saved state.
                    _parent_index = in_state.GetInt("parent_screen_index");
                    _index = in_state.GetInt("screen_index");
                }
                else
                {
                    // Both extras default to -1. A missing screen_index is caught by the check in
                    // OnCreate.
                    _index = Intent.GetIntExtra("screen_index", -1);
                    _parent_index = Intent.GetIntExtra("parent_screen_index", -1);
                }
            }
            catch (Exception e)
            {
                Utility.Log(e.ToString());
            }            
        }

        private async void DoScan()
        {
            _code_scanner = new MobileBarcodeScanner();
            _code_scanner.UseCustomOverlay = false;
            _code_scanner.TopText = this.GetString(Resource.String.str_scan_top_txt);
            _code_scanner.BottomText = this.GetString(Resource.String.str_scan_bot_txt);

            // The scan is awaited, and its result is handled after the scanner returns.
            var result = await _code_scanner.Scan();
            HandleScanResult(result);
        }

        void HandleScanResult(ZXing.Result result)
        {
            // The conditions short-circuit, so IsInputDataSet sees only non-empty text. A false
            // return from it shows the same toast as an empty scan.
            if (result == null || string.IsNullOrEmpty(result.Text) || 
                !GetFormScreenManager().FormScreenList[_index].IsInputDataSet(result.Text))
            {
                Utility.ToastLong(GetString(Resource.String.str_save_file_err) + "(Scan: Scanned Text Invalid)");
            }

            // We're back from scanning.
            Finish();
        }

        private FormScreenManager GetFormScreenManager()
        {
            if (_parent_index > -1)
            {
                // A sub-form's manager sits on the parent screen entry of the top-level
                // FormScreenList.
                return DBManager.FormManagerScreen.FormScreenList[_parent_index].FormManagerScreen;
            }

            return DBManager.FormManagerScreen;
        }
    }
}
