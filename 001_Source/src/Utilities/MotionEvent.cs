/*
 * Touch action phases and horizontal swipe directions, each with INVALID = 0 as Default.
 */
namespace TALVAVAN.Utilities
{
	public enum MOTION_EVENT_TYPE
	{
		INVALID 								= 0
		, ACTION_DOWN
		, ACTION_MOVE
		, ACTION_UP
		, Default 								= INVALID
	} ;

	public enum SWIPE_DIRECTION
	{
		INVALID 								= 0
		, LEFT
		, RIGHT
		, Default 								= INVALID
	} ;
}
