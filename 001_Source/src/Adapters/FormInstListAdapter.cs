/*
 * Shows saved form instances in a single-line list with no header row: position n renders list
 * entry n as its bold form name over an italic saved-date line. The supplied list is read live on
 * each call.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Text;
using Android.Views;
using Android.Widget;
using TALVAVAN.Utilities;
using TALVAVAN.ProtoBuffers;

namespace TALVAVAN.Adapters
{
	public class FormInstListAdapter : BaseAdapter<FormInstanceBuf>
	{
		IList<FormInstanceBuf> _adapter_list;
		readonly Activity _activity;
		readonly ListView _list_view;

		public FormInstListAdapter(Activity activity, ListView list_view, IList<FormInstanceBuf> adapter_list)
		{
			_adapter_list = adapter_list;
			_activity = activity;
			_list_view = list_view;
		}

		public override long GetItemId(int index)
		{
			return index;
		}

		public override FormInstanceBuf this[int index]
		{
			get {
				return _adapter_list [index];
			}
		}

		public override int Count
		{
			get 
			{
				int count_res = -1;

				try
				{
					count_res = _adapter_list.Count;
				}
				catch (Exception ex)
				{				
					// When the list is null, Count throws, and the catch logs it and returns zero
					// so the list is simply empty.
					count_res = 0;
					Utility.Log ("Count(FormInstListAdapter): " + ex.ToString());
				}

				return count_res;
			}
		}

		public override View GetView(int index, View convert_view, ViewGroup parent)
		{
			View view = convert_view;

			if (view == null)
			{   	
				view = _activity.LayoutInflater.Inflate(Android.Resource.Layout.SimpleListItem1, null);				
			}

			view.FindViewById<TextView>(Android.Resource.Id.Text1).TextFormatted = GetFormatedText(index);
			// Gravity is reset on every bind because the row view may be recycled.
			view.FindViewById<TextView>(Android.Resource.Id.Text1).Gravity = GravityFlags.Left;
					
			return view; 
			
		}

		private ISpanned GetFormatedText(int index)
		{		
			System.Text.StringBuilder text = new System.Text.StringBuilder();
			text.Append ("<b><font color=#0F243E>");
			text.Append (_adapter_list [index].FormName);
			text.Append ("</font></b><br><small><i><font color=#36454F>");
			// The saved date becomes the format argument of form_list_saved_date_row.
			text.Append (Application.Context.GetString (Resource.String.form_list_saved_date_row, _adapter_list [index].SavedDate));			
			text.Append ("</font></i></small>");			
			return Android.Text.Html.FromHtml (text.ToString ());
		}
	}
}
