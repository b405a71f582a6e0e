/*
 * Binds a multiple-choice ListView to the options of one form screen, identified by its index
 * within either the top-level screen manager or the one nested under a parent screen. Every call
 * looks the screen up again through DBManager, so the adapter holds no copy of the options and
 * reflects changes on the next redraw.
 */
using System;
using Android.App;
using Android.Content;
using Android.Text;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using TALVAVAN.Utilities;
using TALVAVAN.Managers;
using TALVAVAN.ProtoBuffers;

namespace TALVAVAN.Adapters
{       
	public class MultiChoiceAdapter : BaseAdapter<String>
	{					
		readonly Activity _activity;
		readonly ListView _list_view;
		readonly int _screen_index = -1;
		readonly int _parent_screen_index = -1;

		public MultiChoiceAdapter(Activity activity, ListView list_view, int parent_screen_index, int screen_index)
		{			
			_parent_screen_index = parent_screen_index;
			_activity = activity;			
			_list_view = list_view;
			_screen_index = screen_index;
		}

		public override long GetItemId(int index)
		{		
			return index;
		}

		public override String this[int index] 
		{
			get 
			{
				return GetFormScreenManager().FormScreenList[_screen_index].Options [index];
			}
		}

		public override int Count
		{
			get 
			{
				int count_res = -1;

				try
				{					
					// A bad screen index or missing manager throws here; the catch logs it and
					// shows an empty list.
					count_res = GetFormScreenManager().FormScreenList[_screen_index].Options.Count;
				}
				catch (Exception ex)
				{				
					count_res = 0;
					Utility.Log ("Count(MultiChoiceAdapter): " + ex.ToString());
				}

				return count_res;
			}
		}

		public override View GetView(int index, View convert_view, ViewGroup parent)
		{
			View view = convert_view;

			if (view == null)
			{   	
				view = _activity.LayoutInflater.Inflate(Android.Resource.Layout.SimpleListItemMultipleChoice, null);				
			}

			view.FindViewById<TextView>(Android.Resource.Id.Text1).Text = GetFormScreenManager().FormScreenList[_screen_index].Options [index];			
			view.FindViewById<TextView>(Android.Resource.Id.Text1).SetTextAppearance(view.Context, TALVAVAN.Resource.Style.item_multi_chioce_text_appearance);			
			// The ListView's checked state for this row is reset from the screen's stored answers
			// each time the row is bound, keeping recycled rows in step with the model.
			_list_view.SetItemChecked (index, GetFormScreenManager().FormScreenList[_screen_index].IsMultiChoiceIndexChecked(index));
			
			return view; 
			
		}       

		private FormScreenManager GetFormScreenManager()
		{
			if (_parent_screen_index > -1) {
				return DBManager.FormManagerScreen.FormScreenList [_parent_screen_index].FormManagerScreen;
			}

			return DBManager.FormManagerScreen;
		}
	}
}
