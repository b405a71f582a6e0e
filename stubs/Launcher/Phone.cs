// Stand-in of the phone: the launcher, the touch screen, the system pickers and the sensors,
// driven by typed commands (see the README). The tests drive the app through this class too.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;

namespace Launcher
{
	public class Phone
	{
		ContextMenu _menu;
		Activity _menu_activity;

		/// <summary>Starts the app as Android does, printing what the phone shows to output.</summary>
		public void Start(System.IO.TextWriter output)
		{
			Host.Output = output;
			Host.Start(typeof(TALVAVAN.Activities.DashboardActivity).Assembly);
		}

		/// <summary>Runs one command on the main thread, then lets the app run until it is idle.</summary>
		public void Run(string line)
		{
			string[] args = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (args.Length == 0 || args[0].StartsWith("#"))
				return;
			switch (args[0])
			{
				case "screen":
					Host.Print(Describe());
					break;
				case "tap":
					if (args.Length > 2)
						((ListView)Find(args[1])).PerformItemClick(int.Parse(args[2]));
					else
						Tap(Find(args[1]));
					break;
				case "hold":
					_menu = ((ListView)Find(args[1])).PerformItemLongClick(int.Parse(args[2]));
					_menu_activity = Host.Top;
					Host.Print("menu: " + string.Join(" | ", _menu.Items.Select(i => Name(i.ItemId) + " " + i.TitleFormatted)));
					break;
				case "menu":
					IMenuItem item = _menu.Items.First(i => i.ItemId == Id(args[1]));
					_menu = null;
					_menu_activity.OnContextItemSelected(item);
					break;
				case "type":
					((TextView)Enabled(Find(args[1]))).Text = string.Join(" ", args.Skip(2));
					break;
				case "date":
					((DatePicker)Find(args[1])).UpdateDate(int.Parse(args[2]), int.Parse(args[3]) - 1, int.Parse(args[4]));
					break;
				case "time":
					((TimePicker)Find(args[1])).SetTime(int.Parse(args[2]), int.Parse(args[3]));
					break;
				case "swipe":
					View pager = Root().Tree().First(v => v is Android.Support.V4.View.ViewPager);
					// Each swipe is three fixed points on y 640 (600, 360, then 100 for left,
					// reversed for right), not a finger's varying path.
					Touch(pager, args[1] == "left" ? new float[] { 600, 640, 360, 640, 100, 640 } : new float[] { 100, 640, 360, 640, 600, 640 });
					break;
				case "draw":
					Touch(Find(args[1]), args.Skip(2).Select(a => float.Parse(a, CultureInfo.InvariantCulture)).ToArray());
					break;
				case "button":
					((AlertDialog)Host.TopDialog).PressButton(args[1]);
					break;
				case "back":
					if (ZXing.Mobile.MobileBarcodeScanner.IsScanning)
						ZXing.Mobile.MobileBarcodeScanner.CancelScan();
					else
						Host.Back();
					break;
				case "pick":
					Host.AnswerRequest(args.Length > 1 ? string.Join(" ", args.Skip(1)) : null);
					break;
				case "scan":
					ZXing.Mobile.MobileBarcodeScanner.SeeImage(string.Join(" ", args.Skip(1)));
					break;
				case "gps":
					double[] v = args.Skip(1).Select(a => double.Parse(a, CultureInfo.InvariantCulture)).ToArray();
					Android.Locations.LocationManager.DeliverFix(v[0], v[1], v[2], (float)v[3], (float)v[4]);
					break;
				default:
					throw new ArgumentException("unknown command: " + args[0]);
			}
			Host.RunUntilIdle();
		}

		//----------------------------------------------------------------------------------------
		// the screen
		//----------------------------------------------------------------------------------------
		/// <summary>The top dialog's view, else the top activity's.</summary>
		public View Root()
		{
			if (Host.TopDialog != null && Host.TopDialog.ContentView != null)
				return Host.TopDialog.ContentView;
			if (Host.TopDialog != null)
				throw new InvalidOperationException("an alert dialog is open: answer it with `button`");
			return Host.Top.ContentView;
		}

		/// <summary>A visible view by id name or number; a view with no id by its type name or its text.</summary>
		public View Find(string id)
		{
			int value = Id(id);
			View view = Root().Tree().FirstOrDefault(v => (value != 0 ? v.Id == value : v.GetType().Name == id || (v is TextView && ((TextView)v).Text == id)) && v.Visibility == ViewStates.Visible);
			if (view == null)
				throw new ArgumentException("no view " + id + " on this screen");
			return view;
		}

		int Id(string id)
		{
			int value;
			return int.TryParse(id, out value) ? value : Host.App.Resources.GetIdentifier("@id/" + id);
		}

		string Name(int id)
		{
			try
			{
				return Host.App.Resources.GetResourceEntryName(id);
			}
			catch (Android.Content.Res.Resources.NotFoundException)
			{
				System.Reflection.FieldInfo android_id = typeof(Android.Resource.Id).GetFields().FirstOrDefault(f => (int)f.GetValue(null) == id);
				return android_id != null ? "android:" + android_id.Name : id.ToString();
			}
		}

		/// <summary>No one can tap or type into a disabled view.</summary>
		static View Enabled(View view)
		{
			// A disabled view throws here, where a phone silently ignores taps and typing on it.
			if (!view.Enabled)
				throw new InvalidOperationException("the view is disabled");
			return view;
		}

		/// <summary>A tap goes to the innermost view that handles clicks.</summary>
		static void Tap(View view)
		{
			Enabled(view);
			while (view != null && !view.HasClickHandler && !(view is CompoundButton))
				view = view.Parent;
			if (view != null)
				view.PerformClick();
		}

		static void Touch(View view, float[] points)
		{
			for (int i = 0; i + 1 < points.Length; i += 2)
			{
				// One x,y pair sends only Down, and two pairs send Down then Up; a real touch
				// always ends in Up or Cancel, so one pair leaves the gesture open.
				MotionEventActions action = i == 0 ? MotionEventActions.Down : i + 2 >= points.Length ? MotionEventActions.Up : MotionEventActions.Move;
				// Every event has a down time and event time of zero, where a real touch carries
				// the times it happened.
				view.DispatchTouchEvent(MotionEvent.Obtain(0, 0, action, points[i], points[i + 1], 0));
			}
		}

		/// <summary>The top screen: the dialog, or the activity with each visible view.</summary>
		public string Describe()
		{
			if (Host.IsHome)
				return "HOME";
			if (Host.SystemScreen != null)
				return "system screen: " + Host.SystemScreen;
			if (Host.TopDialog != null)
				return "dialog: " + Host.TopDialog.Describe();
			List<string> lines = new List<string> { "screen: " + Host.Top.GetType().Name };
			Describe(Host.Top.ContentView, lines, "  ");
			return string.Join(Environment.NewLine, lines);
		}

		void Describe(View view, List<string> lines, string indent)
		{
			if (view == null || view.Visibility != ViewStates.Visible)
				return;
			string text = view.GetType().Name + (view.Id != -1 ? " " + Name(view.Id) : "");
			if (view is TextView && ((TextView)view).Text.Length > 0)
				text += " \"" + ((TextView)view).Text.Replace("\n", " / ") + "\"";
			if (view is ICheckable && ((ICheckable)view).Checked)
				text += " [checked]";
			if (!view.Enabled)
				text += " [disabled]";
			if (view is ImageView && ((ImageView)view).Bitmap != null)
				text += " [image " + ((ImageView)view).Bitmap.Width + "x" + ((ImageView)view).Bitmap.Height + "]";
			if (view is DatePicker)
				text += string.Format(" {0:0000}-{1:00}-{2:00}", ((DatePicker)view).Year, ((DatePicker)view).Month + 1, ((DatePicker)view).DayOfMonth);
			if (view is TimePicker)
				text += string.Format(" {0:00}:{1:00}", ((TimePicker)view).Hour, ((TimePicker)view).Minute);
			bool interesting = view.Id != -1 || view is TextView || view is ICheckable || view is ImageView || view.GetType().Assembly != typeof(View).Assembly;
			if (interesting)
				lines.Add(indent + text);
			ViewGroup group = view as ViewGroup;
			if (group == null)
				return;
			for (int i = 0; i < group.ChildCount; i++)
			{
				if (view is ListView)
					lines.Add(indent + "  row " + i + ":");
				Describe(group.GetChildAt(i), lines, indent + (view is ListView ? "    " : interesting ? "  " : ""));
			}
		}
	}
}
