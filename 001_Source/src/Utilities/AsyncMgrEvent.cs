/*
 * Handler signature and outcome kinds for asynchronous manager events.
 */
namespace TALVAVAN.Utilities
{
	public delegate void AsyncMgrEventHandler(object source, AsyncMgrEventArgs e);

	public enum ASYNC_MGR_EVENT_TYPE {
		INVALID 								= 0
		, SUCCESS
		, FAILURE
		, VOID
		, ERROR
		, Default 								= INVALID
	} ;
}
