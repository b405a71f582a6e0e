// Stand-in of the Android host (Mono.Android): date and time pickers with their listeners, and toasts.
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public class DatePicker : FrameLayout
	{
		IOnDateChangedListener _listener;

		public DatePicker(Context context) : base(context)
		{
		}

		public DatePicker(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public interface IOnDateChangedListener
		{
			void OnDateChanged(DatePicker view, int year, int month_of_year, int day_of_month);
		}

		public int Year { get; private set; } = 1970;
		/// <summary>0-based, as on Android.</summary>
		public int Month { get; private set; }
		public int DayOfMonth { get; private set; } = 1;
		public long MinDate { get; set; }
		public long MaxDate { get; set; }

		public void Init(int year, int month_of_year, int day_of_month, IOnDateChangedListener listener)
		{
			Year = year;
			Month = month_of_year;
			DayOfMonth = day_of_month;
			_listener = listener;
		}

		/// <summary>The user sets a date (month 0-based): the listener hears it.</summary>
		public void UpdateDate(int year, int month, int day_of_month)
		{
			// The date is not clamped to MinDate and MaxDate, and the listener hears every call,
			// where Android clamps the date and notifies only when it changes.
			Year = year;
			Month = month;
			DayOfMonth = day_of_month;
			if (_listener != null)
				_listener.OnDateChanged(this, year, month, day_of_month);
		}
	}

	public class TimePicker : FrameLayout
	{
		IOnTimeChangedListener _listener;

		public TimePicker(Context context) : base(context)
		{
		}

		public TimePicker(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public interface IOnTimeChangedListener
		{
			void OnTimeChanged(TimePicker view, int hour_of_day, int minute);
		}

		public int Hour { get; set; }
		public int Minute { get; set; }
		public Java.Lang.Integer CurrentHour { get { return new Java.Lang.Integer(Hour); } set { Hour = value; } }
		public Java.Lang.Integer CurrentMinute { get { return new Java.Lang.Integer(Minute); } set { Minute = value; } }
		public bool Is24HourView { get; private set; }

		public void SetIs24HourView(Java.Lang.Boolean is_24_hour_view)
		{
			Is24HourView = is_24_hour_view;
		}

		public void SetOnTimeChangedListener(IOnTimeChangedListener listener)
		{
			_listener = listener;
		}

		/// <summary>The user sets a time: the listener hears it.</summary>
		public void SetTime(int hour, int minute)
		{
			Hour = hour;
			Minute = minute;
			if (_listener != null)
				_listener.OnTimeChanged(this, hour, minute);
		}
	}

	public enum ToastLength
	{
		Short = 0,
		Long = 1
	}

	public class Toast : Java.Lang.Object
	{
		readonly string _text;

		Toast(string text)
		{
			_text = text;
		}

		/// <summary>
		/// The duration is ignored in this stub.
		/// </summary>
		public static Toast MakeText(Context context, string text, ToastLength duration)
		{
			return new Toast(text);
		}

		public static Toast MakeText(Context context, int res_id, ToastLength duration)
		{
			return new Toast(context.GetString(res_id));
		}

		public void SetGravity(GravityFlags gravity, int x_offset, int y_offset) { }

		public void Show()
		{
			Android.App.Host.Toast(_text);
		}
	}
}
