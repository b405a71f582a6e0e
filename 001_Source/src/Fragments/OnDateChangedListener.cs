/*
 * Forwards each date change from an Android DatePicker to the form screen at a fixed index in the
 * given FormScreenManager.
 */
using System;
using Android.Widget;

namespace TALVAVAN.Fragments
{
    class OnDateChangedListener : Java.Lang.Object, DatePicker.IOnDateChangedListener
    {
        private int _screen_index; 
        private Managers.FormScreenManager _screen_manager; 

        public OnDateChangedListener() : base() { }

        public OnDateChangedListener(Managers.FormScreenManager screen_manager, int screen_index) : this()
        {
            _screen_index = screen_index;
            _screen_manager = screen_manager;
        }


        public void OnDateChanged(DatePicker date_picker, int year, int month, int day)
        {
            // DatePicker months are zero-based, so January arrives as 0 and is passed on as 1.
            _screen_manager.FormScreenList[_screen_index].IsDateDataSet(year, month + 1, day);
        }
    }
}
