/*
 * Backs a multiple-choice list of form definitions where the first row acts as a select-all entry
 * and each later row shows one form's name in bold. The adapter holds a reference to the list
 * given to the constructor and reads it on every call, so changes to that list show up once the
 * ListView refreshes.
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
	public class FormDefDelAdapter : BaseAdapter<FormDefinitionBuf>
	{
		IList<FormDefinitionBuf> _form_detail_list;
		readonly Activity _activity;
		ListView _list_view;

		public FormDefDelAdapter(Activity activity, ListView list_view, IList<FormDefinitionBuf> form_detail_list)
		{
			_form_detail_list = form_detail_list;
			_activity = activity;
			_list_view = list_view;
		}

		/// <summary>
		/// Row ids are just positions, so an id changes when items are inserted or removed ahead of
		/// it.
		/// </summary>
		public override long GetItemId(int index)
		{
			return index;
		}

		public override FormDefinitionBuf this[int index]
		{
			get {
				return _form_detail_list [index];
			}
		}

		public override int Count
		{
			get 
			{
				int count_res = -1;

				// A null list makes the Count access throw; the catch reports zero rows and logs
				// the exception instead of failing the layout pass.
				try
				{
					count_res = _form_detail_list.Count;
				}
				catch (Exception ex)
				{				
					count_res = 0;
					Utility.Log ("Count(FormDefDelAdapter): " + ex.ToString());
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

			// Position 0 is drawn as the select-all header, so whatever is stored at index 0 of
			// the list is never shown by name.
			if (index == 0)
			{
				view.FindViewById<TextView>(Android.Resource.Id.Text1).TextFormatted = GetFormatedText();
			}
			else
			{
				view.FindViewById<TextView>(Android.Resource.Id.Text1).TextFormatted = GetFormatedText(index);
			}

			return view; 
			
		}

		private ISpanned GetFormatedText(int index)
		{		
			System.Text.StringBuilder text = new System.Text.StringBuilder();
			text.Append ("<b><font color=#0F243E>");
			text.Append (_form_detail_list [index].FormName);
			text.Append ("</font></b>");			
			return Android.Text.Html.FromHtml (text.ToString ());
		}

		private ISpanned GetFormatedText()
		{		
			System.Text.StringBuilder text = new System.Text.StringBuilder();
			text.Append ("<b><font color=#000000>");
			text.Append (Application.Context.GetString (Resource.String.select_all_title));
			text.Append ("</font></b>");			
			return Android.Text.Html.FromHtml (text.ToString ());
		}
	}
}
