// Stand-in of the Android host (Xamarin.Android.Support.v4): the view pager. It keeps the pages within
// one of the current one, as Android's default off-screen limit does; a drag of the finger past a
// threshold pages left or right on touch up.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Support.V4.View
{
	public abstract class PagerAdapter : Java.Lang.Object
	{
		public abstract int Count { get; }
		public abstract Java.Lang.Object InstantiateItem(ViewGroup container, int position);
		public abstract void DestroyItem(Android.Views.View container, int position, Java.Lang.Object @object);
		public virtual void SetPrimaryItem(Android.Views.View container, int position, Java.Lang.Object @object) { }
	}

	public class ViewPager : ViewGroup
	{
		PagerAdapter _adapter;
		int _current;
		float _down_x;
		readonly Dictionary<int, Java.Lang.Object> _pages = new Dictionary<int, Java.Lang.Object>();
		readonly List<IOnPageChangeListener> _listeners = new List<IOnPageChangeListener>();

		public ViewPager(Context context) : base(context)
		{
		}

		public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public interface IOnPageChangeListener
		{
			void OnPageScrollStateChanged(int state);
			void OnPageScrolled(int position, float position_offset, int position_offset_pixels);
			void OnPageSelected(int position);
		}

		public PagerAdapter Adapter
		{
			get { return _adapter; }
			set
			{
				_adapter = value;
				_current = 0;
				Populate();
			}
		}

		public int CurrentItem
		{
			get { return _current; }
			set { SetCurrentItem(value, false); }
		}

		/// <summary>The page shown now (a fragment of a FragmentPagerAdapter).</summary>
		public Java.Lang.Object CurrentPage { get { return _pages.ContainsKey(_current) ? _pages[_current] : null; } }

		public void AddOnPageChangeListener(IOnPageChangeListener listener)
		{
			_listeners.Add(listener);
		}

		/// <summary>
		/// smooth_scroll is ignored and the page changes at once; listeners never hear
		/// OnPageScrolled or OnPageScrollStateChanged, which Android's pager raises as it scrolls.
		/// </summary>
		public void SetCurrentItem(int item, bool smooth_scroll)
		{
			if (_adapter == null || _adapter.Count == 0)
				return;
			item = Math.Max(0, Math.Min(item, _adapter.Count - 1));
			if (item == _current)
				return;
			_current = item;
			Populate();
			foreach (IOnPageChangeListener listener in _listeners.ToList())
				listener.OnPageSelected(item);
		}

		void Populate()
		{
			RemoveAllViews();
			foreach (int position in _pages.Keys.Where(p => Math.Abs(p - _current) > 1).ToList())
			{
				_adapter.DestroyItem(this, position, _pages[position]);
				_pages.Remove(position);
			}
			if (_adapter == null)
				return;
			// The off-screen limit is fixed at one page on each side here, while Android's pager
			// lets OffscreenPageLimit change it.
			for (int position = Math.Max(0, _current - 1); position <= Math.Min(_adapter.Count - 1, _current + 1); position++)
			{
				if (!_pages.ContainsKey(position))
					_pages[position] = _adapter.InstantiateItem(this, position);
			}
			if (_pages.ContainsKey(_current))
			{
				_adapter.SetPrimaryItem(this, _current, _pages[_current]);
				Android.Support.V4.App.Fragment fragment = _pages[_current] as Android.Support.V4.App.Fragment;
				if (fragment != null && fragment.View != null)
				{
					if (fragment.View.Parent != null)
						fragment.View.Parent.RemoveView(fragment.View);
					AddView(fragment.View);
				}
			}
		}

		public override bool OnTouchEvent(MotionEvent e)
		{
			if (e.Action == MotionEventActions.Down)
				_down_x = e.GetX();
			else if (e.Action == MotionEventActions.Up)
			{
				float dx = e.GetX() - _down_x;
				if (dx < -Width / 4)
					SetCurrentItem(_current + 1, true);
				else if (dx > Width / 4)
					SetCurrentItem(_current - 1, true);
			}
			return true;
		}
	}
}
