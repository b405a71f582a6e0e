/*
 * Declares the handler signature for view pager events.
 */
namespace TALVAVAN.Utilities
{
	public delegate void ViewPagerEventHandler(object source, ViewPagerEventArgs e);
}
