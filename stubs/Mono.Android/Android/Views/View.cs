// Stand-in of the Android host (Mono.Android): views as the app reads them back (id, text, state, tag,
// clicks, touches), view groups and layout parameters.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Util;

namespace Android.Views
{
	public enum ViewStates
	{
		Visible = 0,
		Invisible = 4,
		Gone = 8
	}

	public class View : Java.Lang.Object
	{
		public View(Context context)
		{
			Context = context;
		}

		public View(Context context, IAttributeSet attrs) : this(context)
		{
		}

		public Context Context { get; }
		public int Id { get; set; } = -1;
		public Java.Lang.Object Tag { get; set; }
		public ViewStates Visibility { get; set; }
		public virtual bool Enabled { get; set; } = true;
		public bool Clickable { get; set; }
		public ViewGroup Parent { get; internal set; }
		public ViewGroup.LayoutParams LayoutParameters { get; set; }
		/// <summary>
		/// Always null, even for a view in a window, where Android returns the window's token.
		/// </summary>
		public Android.OS.IBinder WindowToken { get { return null; } }
		public Android.Content.Res.Resources Resources { get { return Context.Resources; } }
		/// <summary>
		/// Fixed at the screen size for every view, laid out or not; on Android these are 0 until
		/// layout and then the view's measured size.
		/// </summary>
		public int Width { get; } = 720;
		public int Height { get; } = 1280;
		/// <summary>The activity that registered this view for a context menu.</summary>
		internal Android.App.Activity ContextMenuOwner;

		public event EventHandler Click;
		public event EventHandler<TouchEventArgs> Touch;

		public bool HasClickHandler { get { return Click != null; } }

		/// <summary>A tap: the view's own click (after its own state change, as a compound button does).</summary>
		public virtual bool PerformClick()
		{
			if (Click == null)
				return false;
			Click(this, EventArgs.Empty);
			return true;
		}

		/// <summary>The host's touch dispatch: Touch handlers first, then OnTouchEvent.</summary>
		public bool DispatchTouchEvent(MotionEvent e)
		{
			// Touch handlers run even when Enabled is false; Android calls the touch listener only
			// for an enabled view.
			if (Touch != null)
			{
				TouchEventArgs args = new TouchEventArgs(true, e);
				Touch(this, args);
				if (args.Handled)
					return true;
			}
			return OnTouchEvent(e);
		}

		public virtual bool OnTouchEvent(MotionEvent e)
		{
			return false;
		}

		public T FindViewById<T>(int id) where T : View
		{
			return (T)FindView(id);
		}

		public View FindViewById(int id)
		{
			return FindView(id);
		}

		internal virtual View FindView(int id)
		{
			return Id == id ? this : null;
		}

		/// <summary>This view and every view below it.</summary>
		public virtual IEnumerable<View> Tree()
		{
			yield return this;
		}

		/// <summary>
		/// These do nothing here: padding, background and redraw requests change no state that the
		/// view can read back.
		/// </summary>
		public void SetPadding(int left, int top, int right, int bottom) { }
		public void SetBackgroundColor(Android.Graphics.Color color) { }
		public void SetBackgroundResource(int resid) { }
		public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable drawable) { }
		public void Invalidate() { }
		public void DestroyDrawingCache() { }

		public bool Post(Action action)
		{
			Android.App.Application.SynchronizationContext.Post(_ => action(), null);
			return true;
		}

		public class TouchEventArgs : EventArgs
		{
			public TouchEventArgs(bool handled, MotionEvent e)
			{
				Handled = handled;
				Event = e;
			}

			public bool Handled { get; set; }
			public MotionEvent Event { get; }
		}
	}

	public class ViewGroup : View
	{
		readonly List<View> _children = new List<View>();

		public ViewGroup(Context context) : base(context)
		{
		}

		public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public int ChildCount { get { return _children.Count; } }

		public View GetChildAt(int index)
		{
			return index >= 0 && index < _children.Count ? _children[index] : null;
		}

		public virtual void AddView(View child)
		{
			if (child.Parent != null)
				throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
			child.Parent = this;
			_children.Add(child);
		}

		public void RemoveView(View child)
		{
			if (_children.Remove(child))
				child.Parent = null;
		}

		public virtual void RemoveAllViews()
		{
			foreach (View child in _children)
				child.Parent = null;
			_children.Clear();
		}

		internal override View FindView(int id)
		{
			if (Id == id)
				return this;
			foreach (View child in _children)
			{
				View found = child.FindView(id);
				if (found != null)
					return found;
			}
			return null;
		}

		public override IEnumerable<View> Tree()
		{
			yield return this;
			foreach (View view in _children.ToList().SelectMany(c => c.Tree()))
				yield return view;
		}

		public class LayoutParams : Java.Lang.Object
		{
			public const int MatchParent = -1;
			public const int FillParent = -1;
			public const int WrapContent = -2;

			public LayoutParams(int width, int height)
			{
				Width = width;
				Height = height;
			}

			public int Width { get; set; }
			public int Height { get; set; }
		}

		public class MarginLayoutParams : LayoutParams
		{
			public MarginLayoutParams(int width, int height) : base(width, height)
			{
			}

			public int LeftMargin { get; set; }
			public int TopMargin { get; set; }
			public int RightMargin { get; set; }
			public int BottomMargin { get; set; }
		}
	}
}
