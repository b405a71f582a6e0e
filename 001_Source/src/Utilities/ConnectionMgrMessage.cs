/*
 * Handler signature and event kinds raised by the connection manager, from status and data to
 * failures.
 */
namespace TALVAVAN.Utilities
{
	public delegate void ConnMgrEventHandler(object source, ConnMgrEventArgs e);

	public enum CONN_MGR_EVENT_TYPE
	{
		INVALID 					= 0
		, STATUS
		, DATA
		, CONN_FAILURE
		, CONN_LOST
		, SUCCESS
		, FAILURE
		, ERROR
		, CONN_ERROR
		, Default 					= INVALID
	};
}
