using Android.Content;
using Android.Util;
using Android.Widget;

namespace TALVAVAN.Utilities
{
	/// <summary>
	/// The container of the end screen's save buttons.
	/// </summary>
	public class DashboardLayout : LinearLayout
	{
		/// <summary>
		/// Android calls this signature when it inflates the layout from XML.
		/// </summary>
		public DashboardLayout(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
	}
}
