/*
 * Forwards each time change from an Android TimePicker to the form screen at a fixed index in the
 * given FormScreenManager.
 */
using System;
using Android.Widget;

namespace TALVAVAN.Fragments
{
    class OnTimeChangedListener : Java.Lang.Object, TimePicker.IOnTimeChangedListener
    {
        private int _screen_index; 
        private Managers.FormScreenManager _screen_manager; 

        public OnTimeChangedListener() : base() { }

        public OnTimeChangedListener(Managers.FormScreenManager screen_manager, int screen_index) : this()
        {
            _screen_index = screen_index;
            _screen_manager = screen_manager;
        }

        public void OnTimeChanged(TimePicker time_picker, int hour, int minute)
        {
            // TimePicker reports only hour and minute, so the seconds are always passed as zero.
            _screen_manager.FormScreenList[_screen_index].IsTimeDataSet(hour, minute, 0);
        }
    }
}
