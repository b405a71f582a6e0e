// Stand-in of the Android host (Mono.Android): windows, the display, touches, menus and the keyboard.
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Android.Content;

namespace Android.Views
{
	public enum WindowFeatures
	{
		NoTitle = 1
	}

	public class Window : Java.Lang.Object
	{
		public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable drawable) { }
	}

	public enum SurfaceOrientation
	{
		Rotation0 = 0,
		Rotation90 = 1,
		Rotation180 = 2,
		Rotation270 = 3
	}

	public class Display : Java.Lang.Object
	{
		/// <summary>
		/// This stub always reports Rotation0, whatever the screen's orientation.
		/// </summary>
		public SurfaceOrientation Rotation { get { return SurfaceOrientation.Rotation0; } }

		/// <summary>
		/// Only the width and height are copied; Density is left as it was, while Android fills in
		/// the density as well.
		/// </summary>
		public void GetMetrics(Android.Util.DisplayMetrics metrics)
		{
			Android.Util.DisplayMetrics screen = Android.App.Application.Context.Resources.DisplayMetrics;
			metrics.WidthPixels = screen.WidthPixels;
			metrics.HeightPixels = screen.HeightPixels;
		}
	}

	public interface IWindowManager
	{
		Display DefaultDisplay { get; }
	}

	internal class WindowManagerImpl : Java.Lang.Object, IWindowManager
	{
		public Display DefaultDisplay { get; } = new Display();
	}

	public enum MotionEventActions
	{
		Down = 0,
		Up = 1,
		Move = 2,
		Cancel = 3
	}

	public class MotionEvent : Java.Lang.Object
	{
		public MotionEventActions Action { get; private set; }
		public float RawX { get; private set; }
		public float RawY { get; private set; }

		/// <summary>
		/// GetX and GetY return the raw screen coordinates here, while Android gives coordinates
		/// relative to the view.
		/// </summary>
		public float GetX() { return RawX; }
		public float GetY() { return RawY; }

		public static MotionEvent Obtain(long down_time, long event_time, MotionEventActions action, float x, float y, int meta_state)
		{
			return new MotionEvent { Action = action, RawX = x, RawY = y };
		}
	}

	//----------------------------------------------------------------------------------------
	// menus
	//----------------------------------------------------------------------------------------
	public interface IContextMenuContextMenuInfo
	{
	}

	public interface IMenuItem
	{
		int ItemId { get; }
		string TitleFormatted { get; }
		IContextMenuContextMenuInfo MenuInfo { get; }
	}

	public interface IMenu
	{
		IList<IMenuItem> Items { get; }
	}

	public interface IContextMenu : IMenu
	{
		IContextMenu SetHeaderTitle(string title);
	}

	internal class MenuItem : Java.Lang.Object, IMenuItem
	{
		public int ItemId { get; set; }
		public string TitleFormatted { get; set; }
		public IContextMenuContextMenuInfo MenuInfo { get; set; }
	}

	public class ContextMenu : Java.Lang.Object, IContextMenu
	{
		readonly IContextMenuContextMenuInfo _info;

		public ContextMenu(IContextMenuContextMenuInfo info)
		{
			_info = info;
		}

		public IList<IMenuItem> Items { get; } = new List<IMenuItem>();
		public string HeaderTitle { get; private set; }

		public IContextMenu SetHeaderTitle(string title)
		{
			HeaderTitle = title;
			return this;
		}

		internal void Add(int id, string title)
		{
			Items.Add(new MenuItem { ItemId = id, TitleFormatted = title, MenuInfo = _info });
		}
	}

	/// <summary>Reads Resources/menu/NAME.xml: each item's android:id and android:title.</summary>
	public class MenuInflater : Java.Lang.Object
	{
		readonly Context _context;

		public MenuInflater(Context context)
		{
			_context = context;
		}

		/// <summary>
		/// Only a ContextMenu can be inflated in this stub; any other menu throws
		/// InvalidCastException.
		/// </summary>
		public void Inflate(int menu_res, IMenu menu)
		{
			XNamespace android = "http://schemas.android.com/apk/res/android";
			foreach (XElement item in XDocument.Load(_context.Resources.GetFile(menu_res)).Descendants("item"))
				((ContextMenu)menu).Add(_context.Resources.GetIdentifier((string)item.Attribute(android + "id")), _context.Resources.GetText((string)item.Attribute(android + "title")));
		}
	}
}

namespace Android.Views.InputMethods
{
	public enum HideSoftInputFlags
	{
		None = 0
	}

	/// <summary>The soft keyboard: the launcher types text directly, so there is nothing to hide.</summary>
	public class InputMethodManager : Java.Lang.Object
	{
		public bool HideSoftInputFromWindow(Android.OS.IBinder token, HideSoftInputFlags flags)
		{
			return true;
		}
	}
}

namespace Android.OS
{
	public interface IBinder
	{
	}
}

namespace Java.Lang
{
	public class IllegalStateException : System.Exception
	{
		public IllegalStateException(string message) : base(message)
		{
		}
	}
}
