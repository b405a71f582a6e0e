using Android.Content;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;

namespace TALVAVAN.Utilities
{
	/// <summary>
	/// The form's view pager: tells its listeners of each swipe (its direction and the screen it starts from).
	/// </summary>
	public class FormViewPager : ViewPager
	{
		#region Members

		float _down_x;

		public event ViewPagerEventHandler OnMotionEvent;

		#endregion

		public FormViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public override bool OnTouchEvent(MotionEvent motion_event)
		{
			// A Down only records where the finger started; the swipe is judged when the matching
			// Up arrives.
			if (motion_event.Action == MotionEventActions.Down)
			{
				_down_x = motion_event.GetX();
			}
			else if (motion_event.Action == MotionEventActions.Up && motion_event.GetX() != _down_x && OnMotionEvent != null)
			{
				// An Up left of the Down point counts as LEFT, otherwise RIGHT. An Up at the exact
				// same x raises no event at all.
				SWIPE_DIRECTION direction = (motion_event.GetX() < _down_x) ? SWIPE_DIRECTION.LEFT : SWIPE_DIRECTION.RIGHT;
				OnMotionEvent(this, new ViewPagerEventArgs(direction, CurrentItem));
			}

			// Base handling always runs, so paging works whether or not anything is subscribed.
			return base.OnTouchEvent(motion_event);
		}
	}
}
