/*
 * Lists a single-choice form element's options, one row per option, each with a radio group
 * holding one button per option label. The element is found by screen index, optionally under a
 * parent screen, through the same lookup FormAnnotateActivity uses. Every GetView call rebuilds
 * the row's radio buttons and encodes the row and label index into each button's id. The click
 * handler decodes that id and writes the choice back to the element, and the next rebuild reads
 * the checked state back from it.
 */
using System;

using Android.Content;
using Android.Views;
using Android.Widget;

using TALVAVAN.Managers;
using TALVAVAN.Utilities;

namespace TALVAVAN.Adapters
{
    public class SingleChoiceListAdapter : BaseAdapter<string>
    {
        #region Members

        readonly Context _context;
        readonly int _screen_index = -1;
        readonly int _parent_screen_index = -1;

        #endregion

        #region Constructor

        public SingleChoiceListAdapter(Context context, int parent_screen_index, int screen_index)
        {
            _parent_screen_index = parent_screen_index;

            _context = context;

            _screen_index = screen_index;
        }

        #endregion

        #region Extensions

        public override long GetItemId(int index)
        {
            // Row ids are simply the row position.
            return index;
        }

		#endregion

		#region BaseAdapter Overrides/Implementation

		public override string this[int index]
		{
			get
			{
                // There is no exception handling here, so an out-of-range screen or option index
                // throws to the caller.
                return GetFormScreenManager().FormScreenList[_screen_index].Options[index];
			}
		}

		public override int Count
		{
			get
			{
                int count = -1;

                try
                {
                    // Any failure finding the element or its options, such as a bad index or a
                    // null list, is logged and reported as zero rows, so the list shows empty.
                    count = GetFormScreenManager().FormScreenList[_screen_index].Options.Count;
                }
                catch (Exception ex)
                {
                    count = 0;

                    Utility.Log("Count(SingleChoiceListAdapter): " + ex.ToString());
                }

                return count;
			}
		}

        // Create a new view for each item referenced by the Adapter
        public override View GetView(int index, View convert_view, ViewGroup parent)
        {
            View row = convert_view;

            // A new row gets its own RadioGroup, kept in a ViewHolder on the row's Tag; a recycled
            // row reuses that group.
            if (row == null) // no view to re-use, create new
            {
                row = ((LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.form_row_item_single_choice_list, parent, false);
                
                ViewHolder view_holder = new ViewHolder();

                view_holder.OptionTextView = row.FindViewById<TextView>(Resource.Id.optionTextView);

                view_holder.RadioButtonsGroup = new RadioGroup(_context);
                
                RelativeLayout.LayoutParams rl_params = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                rl_params.AddRule(LayoutRules.CenterHorizontal);
                rl_params.AddRule(LayoutRules.AlignParentRight);
                rl_params.RightMargin = 25;

                view_holder.RadioButtonsGroup.LayoutParameters = rl_params;

                row.Tag = view_holder;
            }

            ViewHolder holder = (ViewHolder)row.Tag;

            // The group is emptied and refilled on every call, because a recycled row may have
            // shown a different option.
            RadioGroup btns_group = holder.RadioButtonsGroup;

            // remove any radio group items
            btns_group.RemoveAllViews();

			// add radio buttons to group
            int radio_id = -1;

			for (int i = 0; i < GetFormScreenManager().FormScreenList[_screen_index].OptionsLabel.Count; i++)
			{
                // Utility.CreateViewID packs the row index and label index into the button id,
                // which OnBtnRadioClicked unpacks with Utility.ResolveViewID.
                radio_id = Utility.CreateViewID(index, i);

                var rdo_btn = GetRadioButton(_context, GetFormScreenManager().FormScreenList[_screen_index].OptionsLabel[i], radio_id);

                // The checked state comes from the element's stored choice for this row and label,
                // not from the recycled view.
                rdo_btn.Checked = GetFormScreenManager().FormScreenList[_screen_index].IsSingleChoiceListIndexChecked(index, i);

				// IsReadOnly is nullable: when it is null the buttons stay enabled, and when it is
				// true they are disabled.
				if (GetFormScreenManager().IsReadOnly != null)
				{
				    rdo_btn.Enabled = !(bool)GetFormScreenManager().IsReadOnly;
				}

                btns_group.AddView(rdo_btn);
			}

            // A view can have only one parent, so the group is detached from its current parent
            // before being added to this row's optionViewRL.
            RelativeLayout rl_view = (RelativeLayout)btns_group.Parent;

            if (rl_view != null)
			    rl_view.RemoveView(btns_group); 

            rl_view = row.FindViewById<RelativeLayout>(Resource.Id.optionViewRL);

			holder.OptionTextView.Text = GetFormScreenManager().FormScreenList[_screen_index].Options[index];

            rl_view.AddView(btns_group);

			return row;
        }

		#endregion

		#region Helpers

		RadioButton GetRadioButton(Context context, string label_text, int id)
        {
            RelativeLayout.LayoutParams rl_params = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            rl_params.AddRule(LayoutRules.CenterHorizontal);
            rl_params.AddRule(LayoutRules.AlignParentLeft);
            rl_params.BottomMargin = 25;

            RadioButton rdo_btn = new RadioButton(context);

            rdo_btn.SetPadding(40, 0, 12, 10);

            rdo_btn.SetButtonDrawable(Resource.Drawable.form_radio_button_selector);

            rdo_btn.SetTextAppearance(context, Resource.Style.form_option_label_style);
            rdo_btn.Text = label_text;

            rdo_btn.Id = id;

            rdo_btn.Click += OnBtnRadioClicked;

            return rdo_btn;
        }

        /// <summary>
        /// Writes the clicked row and label back to the element; the RadioGroup itself keeps one
        /// checked button per row.
        /// </summary>
        void OnBtnRadioClicked(object sender, EventArgs eventArgs)
        {
            var rdo_btn = (RadioButton)sender;

            int index = -1;
            int option_label_index = -1;

            Utility.ResolveViewID(rdo_btn.Id, ref index, ref option_label_index);

            GetFormScreenManager().FormScreenList[_screen_index].IsSingleChoiceListSet(index, option_label_index); 
        }

        FormScreenManager GetFormScreenManager()
        {
            if (_parent_screen_index > -1) 
                return DBManager.FormManagerScreen.FormScreenList[_parent_screen_index].FormManagerScreen;

            return DBManager.FormManagerScreen;
        } 

        #endregion
	}
}
