/*
 * Event-argument types used to send notifications from pager gestures, a connection manager, an
 * async manager and the application itself. Each value is set only by a constructor, except the
 * form-definition list, which AddFormDef fills. A property that the chosen constructor does not
 * set keeps its default: 0 for numbers and enums, and null for strings and lists.
 */
using System;
using System.Collections.Generic;

using TALVAVAN.ProtoBuffers;

namespace TALVAVAN.Utilities
{
	/// <summary>
	/// Which of the three values means anything depends on the constructor used. For example, new
	/// ViewPagerEventArgs(direction, 3) sets SwipeDirection and PagerItemIndex = 3, but MotionEvent
	/// keeps the enum's zero value.
	/// </summary>
	public class ViewPagerEventArgs : EventArgs
	{
		private SWIPE_DIRECTION _swipe_direction;
		private MOTION_EVENT_TYPE _motion_event;
		private int _pager_item_index;

		public SWIPE_DIRECTION SwipeDirection{ get { return _swipe_direction; } }
		public MOTION_EVENT_TYPE MotionEvent { get { return _motion_event; }}
		public int PagerItemIndex{ get { return _pager_item_index; }}

		public ViewPagerEventArgs(MOTION_EVENT_TYPE motion_event)
		{
			_motion_event = motion_event;
		}
			
		/// <summary>
		/// Chains to the motion-only constructor, so this overload sets both MotionEvent and
		/// SwipeDirection.
		/// </summary>
		public ViewPagerEventArgs(MOTION_EVENT_TYPE motion_event, SWIPE_DIRECTION swipe_direction) : this(motion_event)
		{
			_swipe_direction = swipe_direction;
		}

		public ViewPagerEventArgs(SWIPE_DIRECTION swipe_direction)
		{
			_swipe_direction = swipe_direction;
		}

		public ViewPagerEventArgs(SWIPE_DIRECTION swipe_direction, int pager_item_index) : this(swipe_direction)
		{
			_pager_item_index = pager_item_index;
		}
	}

	public class ConnMgrEventArgs : EventArgs
	{
		public CONN_MGR_EVENT_TYPE EventType { get; private set; }
		public int StatusValue { get; private set; }
		public string StatusValueString { get; private set; }
		public string RequesterID { get; private set; }
		public ERROR_HINT ErrorHint { get; private set; }
		public List<FormDefinitionBuf> FormDefList { get; private set; }

		/// <summary>
		/// The int and string overloads fill different properties. The int goes to StatusValue and
		/// leaves StatusValueString null. The string goes to StatusValueString and leaves
		/// StatusValue at 0.
		/// </summary>
		public ConnMgrEventArgs(string requester_id, CONN_MGR_EVENT_TYPE event_type, int status_value)
		{
			EventType = event_type;
			StatusValue = status_value;
			RequesterID = requester_id;
		}

		public ConnMgrEventArgs(string requester_id, CONN_MGR_EVENT_TYPE event_type, string status_value)
		{
			EventType = event_type;
			StatusValueString = status_value;
			RequesterID = requester_id;
		}

		public ConnMgrEventArgs(string requester_id, CONN_MGR_EVENT_TYPE event_type)
		{
			EventType = event_type;
			RequesterID = requester_id;
		}

		/// <summary>
		/// This overload always sets EventType to ERROR, so an error hint can only arrive together
		/// with an ERROR event.
		/// </summary>
		public ConnMgrEventArgs(string requester_id, ERROR_HINT error_hint)
		{
			EventType = CONN_MGR_EVENT_TYPE.ERROR;
			ErrorHint = error_hint;
			RequesterID = requester_id;
		}

		/// <summary>
		/// A null definition is ignored. The list is created only on the first non-null add, so
		/// FormDefList stays null until then, and readers must check for null. Adding the same
		/// definition twice stores it twice.
		/// </summary>
		public void AddFormDef(FormDefinitionBuf form_def_buf)
		{
			if(form_def_buf == null){ return; }

			if(FormDefList == null){ FormDefList = new List<FormDefinitionBuf> (); }
			FormDefList.Add (form_def_buf);
		}
	}

	public class AsyncMgrEventArgs : EventArgs
	{
		public string CallerID { get; private set; }

		public ASYNC_MGR_EVENT_TYPE EventType { get; private set; }
		
		public int EventCode { get; private set; }
		
		/// <summary>
		/// When no code is passed, EventCode is -1.
		/// </summary>
		public AsyncMgrEventArgs(string caller_id, ASYNC_MGR_EVENT_TYPE event_type, int event_code = -1)
		{			
			CallerID = caller_id;
			EventType = event_type;
			EventCode = event_code;
		}
	}

	/// <summary>
	/// Application event arguments.
	/// </summary>
	public class TALVAVANEventArgs : EventArgs
	{
		/// <summary>
		/// Gets the event.
		/// </summary>
		/// <value>The event.</value>
		public TALVAVAN_EVENT Event{ get; private set; }
		/// <summary>
		/// Gets the error code.
		/// </summary>
		/// <value>The error code.</value>
		public ERROR_CODE ErrorCode{ get; private set; }
		/// <summary>
		/// Gets the error hint.
		/// </summary>
		/// <value>The hint.</value>
		public ERROR_HINT ErrorHint{ get; private set; }
		/// <summary>
		/// Gets the message.
		/// </summary>
		/// <value>The message.</value>
		public string Message{ get; private set; }

		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="TALVAVAN.Utilities.TALVAVANEventArgs"/> class.
		/// </summary>
		/// <param name="event_type">Event type.</param>
		public TALVAVANEventArgs(TALVAVAN_EVENT event_type)
		{
			Event = event_type;
		}

		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="TALVAVAN.Utilities.TALVAVANEventArgs"/> class.
		/// </summary>
		/// <param name="error_code">Error code.</param>
		/// <param name="error_hint">Error hint.</param>
		public TALVAVANEventArgs(ERROR_CODE error_code, ERROR_HINT error_hint = ERROR_HINT.INVALID)
		{
			// An error event must carry a real code, so ERROR_CODE.INVALID throws
			// ArgumentException. ERROR_HINT.INVALID is allowed and is the default hint.
			if (error_code == ERROR_CODE.INVALID)
			{
				throw new ArgumentException ("AuthenticationEventArgs: Invalid ");
			}

			ErrorCode = error_code;
			// This constructor always sets Event to ERROR. The event-only constructor leaves
			// ErrorCode and ErrorHint at their enum zero values and Message null.
			Event = TALVAVAN_EVENT.ERROR;
			ErrorHint = error_hint;
		}

	}

}
