/*
 * Creates one FormPagerFragment per screen in a form, taking the page count from either the
 * top-level screen manager or the one nested under a parent screen. FragmentRef maps each position
 * to the fragment built for it, and every fragment gets the same parent index, this adapter and
 * the finished callback.
 */
using System;
using System.Collections.Generic;

using Android.OS;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Support.V4.App;

using TALVAVAN.Utilities;
using TALVAVAN.Managers;
using TALVAVAN.Fragments;

namespace TALVAVAN.Adapters
{
	public class FormPagerAdapter : FragmentPagerAdapter
    {				
		private readonly int _parent_screen_index = -1;
        public Dictionary<int, FormPagerFragment> FragmentRef;
        private Action _finished_callback;

        public FormPagerAdapter (int parent_screen_index, FragmentManager fm, Action finished_callback = null)
            : base(fm)
        {			
			_parent_screen_index = parent_screen_index;
            _finished_callback = finished_callback;
            FragmentRef = new Dictionary<int, FormPagerFragment> ();
        }

        public override int Count {
            get {
                int count_res = -1;

                try
                {				
                    // If the manager or its screen list is missing, the access throws and the
                    // pager shows zero pages after logging.
                    count_res = GetFormScreenManager().FormScreenList.Count;
                }
                catch (Exception ex)
                {   								
                    count_res = 0;
                    Utility.Log ("Count(FormPagerAdapter): " + ex.ToString());
                }

                return count_res;
            }
        }

        public override Android.Support.V4.App.Fragment GetItem (int index)
        {                        					
			FormPagerFragment frg = new FormPagerFragment (_parent_screen_index, index, this, _finished_callback);
            // Dictionary.Add throws on a repeated key, so this relies on GetItem being called only
            // once per position for the adapter's life.
            FragmentRef.Add(index, frg);
            return frg;
        }

		public override void DestroyItem (View container, int position, Java.Lang.Object @object) 
		{
            base.DestroyItem (container, position, @object);
        }

		private FormScreenManager GetFormScreenManager()
		{
			// Index -1 means no parent and selects the top-level manager; for example, 2 selects
			// the manager held by top-level screen 2.
			if (_parent_screen_index > -1) {
				return DBManager.FormManagerScreen.FormScreenList [_parent_screen_index].FormManagerScreen;
			}

			return DBManager.FormManagerScreen;
		}
    }
}
