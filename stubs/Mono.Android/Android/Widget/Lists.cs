// Stand-in of the Android host (Mono.Android): adapters and list views. A list builds its rows from
// its adapter's GetView; item clicks and choice modes work on positions (ids = positions).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public interface IAdapter
	{
		int Count { get; }
		long GetItemId(int position);
		View GetView(int position, View convert_view, ViewGroup parent);
	}

	public interface IListAdapter : IAdapter
	{
	}

	public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
	{
		internal event Action Changed;

		public abstract int Count { get; }
		public abstract long GetItemId(int position);
		public abstract View GetView(int position, View convert_view, ViewGroup parent);

		public void NotifyDataSetChanged()
		{
			if (Changed != null)
				Changed();
		}
	}

	public abstract class BaseAdapter<T> : BaseAdapter
	{
		public abstract T this[int position] { get; }
	}

	public enum ChoiceMode
	{
		None = 0,
		Single = 1,
		Multiple = 2
	}

	public abstract class AdapterView : ViewGroup
	{
		protected AdapterView(Context context) : base(context)
		{
		}

		protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public event EventHandler<ItemClickEventArgs> ItemClick;

		public class ItemClickEventArgs : EventArgs
		{
			public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
			{
				Parent = parent;
				View = view;
				Position = position;
				Id = id;
			}

			public AdapterView Parent { get; }
			public View View { get; }
			public int Position { get; }
			public long Id { get; }
		}

		public class AdapterContextMenuInfo : Java.Lang.Object, IContextMenuContextMenuInfo
		{
			public AdapterContextMenuInfo(View target_view, int position, long id)
			{
				TargetView = target_view;
				Position = position;
				Id = id;
			}

			public View TargetView { get; }
			public int Position { get; }
			public long Id { get; }
		}

		protected void RaiseItemClick(View view, int position)
		{
			// The id passed is the position itself, while Android passes the adapter's GetItemId
			// for that position.
			if (ItemClick != null)
				ItemClick(this, new ItemClickEventArgs(this, view, position, position));
		}
	}

	public class ListView : AdapterView
	{
		IListAdapter _adapter;
		readonly SortedSet<int> _checked = new SortedSet<int>();
		bool _layout_requested;

		public ListView(Context context) : base(context)
		{
		}

		public ListView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public ChoiceMode ChoiceMode { get; set; }

		public IListAdapter Adapter
		{
			get { return _adapter; }
			set
			{
				_adapter = value;
				_checked.Clear();
				BaseAdapter base_adapter = value as BaseAdapter;
				if (base_adapter != null)
					base_adapter.Changed += RequestLayout;
				RequestLayout();
			}
		}

		/// <summary>As on Android, the rows are built in the next layout pass, after the current callback has returned.</summary>
		void RequestLayout()
		{
			if (_layout_requested)
				return;
			_layout_requested = true;
			Android.App.Host.Looper.Post(_ =>
			{
				_layout_requested = false;
				Layout();
			}, null);
		}

		/// <summary>Builds the rows from the adapter, reusing the old row views as Android recycles them.</summary>
		public void Layout()
		{
			List<View> old_rows = Enumerable.Range(0, ChildCount).Select(GetChildAt).ToList();
			RemoveAllViews();
			if (_adapter == null)
				return;
			// A row is built for every item in the adapter, while Android builds rows only for the
			// items on screen.
			for (int i = 0; i < _adapter.Count; i++)
			{
				View row = _adapter.GetView(i, i < old_rows.Count ? old_rows[i] : null, this);
				if (row.Parent != null)
					row.Parent.RemoveView(row);
				AddView(row);
				ICheckable checkable = row as ICheckable;
				if (checkable != null && ChoiceMode != ChoiceMode.None)
					checkable.Checked = _checked.Contains(i);
			}
		}

		public void SetItemChecked(int position, bool value)
		{
			if (ChoiceMode == ChoiceMode.Single && value)
				_checked.Clear();
			if (value)
				_checked.Add(position);
			else
				_checked.Remove(position);
			for (int i = 0; i < ChildCount; i++)
			{
				ICheckable checkable = GetChildAt(i) as ICheckable;
				if (checkable != null && ChoiceMode != ChoiceMode.None)
					checkable.Checked = _checked.Contains(i);
			}
		}

		public bool IsItemChecked(int position)
		{
			return _checked.Contains(position);
		}

		public long[] GetCheckItemIds()
		{
			// These are positions, not the adapter's item ids that Android returns for lists with
			// stable ids.
			return _checked.Select(p => (long)p).ToArray();
		}

		/// <summary>The host's tap on row N: the choice mode toggles it, then ItemClick.</summary>
		public void PerformItemClick(int position)
		{
			if (position < 0 || position >= ChildCount)
				throw new ArgumentOutOfRangeException("position", "the list has no row " + position);
			if (ChoiceMode == ChoiceMode.Multiple)
				SetItemChecked(position, !_checked.Contains(position));
			else if (ChoiceMode == ChoiceMode.Single)
				SetItemChecked(position, true);
			RaiseItemClick(GetChildAt(position), position);
		}

		/// <summary>The host's long-press on row N: the context menu of the activity that registered the list.</summary>
		public ContextMenu PerformItemLongClick(int position)
		{
			if (ContextMenuOwner == null)
				return null;
			return ContextMenuOwner.ShowContextMenu(this, new AdapterContextMenuInfo(GetChildAt(position), position, position));
		}
	}
}
