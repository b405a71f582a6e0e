/*
 * Renders a multiple-choice question laid out as a grid: each list row is one option, and each row
 * holds one checkbox per label in OptionsLabel. Checkbox ids are built from the row and column
 * through Utility.CreateViewID, and the click handler decodes them with Utility.ResolveViewID to
 * write the new state back to the screen's model. The model is found through DBManager on every
 * call, with the parent screen index choosing a nested manager or -1 the top-level one.
 */
using System;

using Android.Content;
using Android.Widget;
using Android.Views;
using TALVAVAN.Utilities;
using TALVAVAN.Managers;
using Android.Graphics;

namespace TALVAVAN.Adapters
{		
	public class MultiChoiceListAdapter : BaseAdapter<String>
	{
		readonly Context _context;
		readonly int _screen_index = -1;
		readonly int _parent_screen_index = -1;

		public MultiChoiceListAdapter(Context context, int parent_screen_index, int screen_index)
		{			
			_parent_screen_index = parent_screen_index;
			_context = context;			
			_screen_index = screen_index;
		}

		public override long GetItemId(int index)
		{		
			return index;
		}

		public override String this[int index] 
		{
			get {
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
					count_res = GetFormScreenManager().FormScreenList[_screen_index].Options.Count;
				}
				catch (Exception ex)
				{
					count_res = 0;
					Utility.Log ("Count(MultiChoiceListAdapter): " + ex.ToString());
				}

				return count_res;
			}
		}
			

		public override View GetView(int index, View convert_view, ViewGroup parent)
		{
			View row_view = convert_view;
            int count = GetFormScreenManager().FormScreenList[_screen_index].OptionsLabel.Count;

			// A new row is inflated only when no recycled view is given; the holder caches the
			// option text view and a RelativeLayout, made once per row, that carries the
			// checkboxes.
			if (row_view == null)
			{   	
				row_view = ((LayoutInflater)_context.GetSystemService (Context.LayoutInflaterService)).Inflate (Resource.Layout.item_multi_choice_list, parent, false);
				ViewHolder holder = new ViewHolder ();
				holder.OptionTextView = row_view.FindViewById<TextView> (Resource.Id.item_multi_choice_text_view);
				holder.ViewButtonsGroup = GetRelativeButtonsView ();
				row_view.Tag = holder;				
			}

			ViewHolder viewHolder = (ViewHolder) row_view.Tag;
			RelativeLayout relative_buttons_group_user_view = row_view.FindViewById<RelativeLayout> (Resource.Id.item_multi_choice_buttons_group_view);
			RelativeLayout relative_buttons_group_new_view = (RelativeLayout)viewHolder.ViewButtonsGroup;
            // The button group is cleared and refilled on each bind, so a recycled row never keeps
            // checkboxes or click handlers from the option it showed before.
            relative_buttons_group_new_view.RemoveAllViews();

			AddCheckBoxToRelativeView(relative_buttons_group_new_view, index);           

			// A view can have only one parent and AddView would throw otherwise, so the group is
			// first detached from where it sits, which on a recycled row is this row's own
			// placeholder.
			RelativeLayout relative_buttons_group_parent = (RelativeLayout) relative_buttons_group_new_view.Parent;
			if(relative_buttons_group_parent != null)
			{
				relative_buttons_group_parent.RemoveView(relative_buttons_group_new_view);
			}

			relative_buttons_group_user_view.AddView (relative_buttons_group_new_view);

			viewHolder.OptionTextView.Text = GetFormScreenManager().FormScreenList[_screen_index].Options[index];

			return row_view;
		}      

		private View GetRelativeButtonsView ()
		{			
			RelativeLayout relative_buttons_group = new RelativeLayout (_context);

			// The group is sized to its content and pinned to the right edge with a 25 pixel right
			// margin.
			RelativeLayout.LayoutParams layout_params = new RelativeLayout.LayoutParams (RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
			layout_params.AddRule (LayoutRules.CenterHorizontal);
			layout_params.AddRule (LayoutRules.AlignParentRight);
			layout_params.RightMargin = 25;
			relative_buttons_group.LayoutParameters = layout_params;
			return relative_buttons_group;

		}

		private void AddCheckBoxToRelativeView(RelativeLayout view_layout, int index)
		{
			if (view_layout == null) {
				return;
			}


            CheckBox btn = null;
			int id = -1;
			int previous = -1;
			// Checkboxes are stacked top to bottom: each one after the first is placed Below the
			// previous id, so ids must be unique within the group for the layout rules to resolve.
			for (var i = 0; i < GetFormScreenManager().FormScreenList [_screen_index].OptionsLabel.Count; i++) {

				id = Utility.CreateViewID (index, i);
				btn = GetCheckButton (_context, GetFormScreenManager().FormScreenList [_screen_index].OptionsLabel [i], id, previous);                
				// The initial check state comes from the stored answer for this option row and
				// label column.
				btn.Checked = GetFormScreenManager().FormScreenList [_screen_index].IsMultiChoiceListIndexChecked (index, i);

				// A null IsReadOnly leaves the checkbox enabled; true disables it so the answer
				// can't be changed.
				if (GetFormScreenManager().IsReadOnly != null) {
					btn.Enabled = !(bool)GetFormScreenManager().IsReadOnly;
				}

				view_layout.AddView (btn);

				previous = id;
			}     					
		}

		private CheckBox GetCheckButton (Context context, string label_text, int id)
		{
			RelativeLayout.LayoutParams params_to_check = new RelativeLayout.LayoutParams (RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);			
			params_to_check.BottomMargin = 25;
		
			CheckBox btn_check = new CheckBox (context);
			btn_check.SetPadding (40, 0, 12, 0);
			btn_check.LayoutParameters = params_to_check;
			btn_check.SetButtonDrawable(TALVAVAN.Resource.Drawable.btn_check_state);
            btn_check.SetTextAppearance(context, TALVAVAN.Resource.Style.item_multi_chioce_text_view_appearance);
			btn_check.Text = label_text + "    ";
			btn_check.Id = id;			
			btn_check.Click += OnBtnCheckClicked;

			return btn_check;
		}

		private CheckBox GetCheckButton (Context context, string label_text, int id, int previous_id)
		{
			RelativeLayout.LayoutParams params_element = new RelativeLayout.LayoutParams (RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
			params_element.AddRule (LayoutRules.CenterHorizontal);
			params_element.AddRule (LayoutRules.AlignParentLeft);			
			params_element.BottomMargin = 25;
			// With previous_id -1 the checkbox is the first in the group and gets no Below rule,
			// so it sits at the top.
			if (previous_id != -1) {
				params_element.AddRule (LayoutRules.Below, previous_id);                
			}

			CheckBox btn_check = new CheckBox (context);
			btn_check.SetPadding (40, 0, 0, 0);
			btn_check.SetButtonDrawable (TALVAVAN.Resource.Drawable.btn_check_state);			
			btn_check.SetTextAppearance(context, TALVAVAN.Resource.Style.item_multi_chioce_text_view_appearance);
			btn_check.LayoutParameters = params_element;
			btn_check.Text = label_text;
			btn_check.Id = id;			
			btn_check.Click += OnBtnCheckClicked; 

			return btn_check;
		}

		void OnBtnCheckClicked(object sender, EventArgs eventArgs)
		{			
			CheckBox btn_check = (CheckBox)sender;
			int listIndex = -1;
			int index = -1;
			// The id is split back into the option row and label column it was built from, so it
			// must have come from CreateViewID.
			Utility.ResolveViewID (btn_check.Id, ref listIndex, ref index);			
			// The new checked value is stored in the model at once, so later redraws read it back
			// through IsMultiChoiceListIndexChecked.
			GetFormScreenManager().FormScreenList[_screen_index].IsMultiChoiceListSet (listIndex, index, btn_check.Checked);
		}

		private FormScreenManager GetFormScreenManager()
		{
			// Parent index -1 means the screen lives in the top-level manager; any other value,
			// for example 1, looks it up in the manager nested in top-level screen 1.
			if (_parent_screen_index > -1) {
				return DBManager.FormManagerScreen.FormScreenList [_parent_screen_index].FormManagerScreen;
			}

			return DBManager.FormManagerScreen;
		}
	}
}
