using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace TALVAVAN.Utilities
{
	public enum CONNECTION_EVENT
	{
		/// <summary>
		/// Values are explicit and 3 is unassigned, so casting 3 gives an unnamed value.
		/// </summary>
		INVALID									= 0,

		//	Connection Success, data is null
		CONNECTION_SUCCESS					= 1,

		//	Connection Failure, data is Error Code
		CONNECTION_FAILURE 					= 2,

		//	Connection Lost, data is Error Code
		CONNECTION_LOSS 						= 4,

		//	Application data, data is Element List
		CONNECTION_DATA 						= 5,

		//	Connection Debug, Out of band, Connection Status
		CONNECTION_DEBUG 						= 6,

		//	Connection has been redirected, null
		CONNECTION_REDIRECT 					= 7,

		//	Connection Credentials, null
		CONNECTION_PARAMS						= 8,

		CONNECTION_ERROR						= 9,

		CONNECTION_INVALID_PACKET = 10,

		/// <summary>
		/// Default aliases INVALID (0), matching a zero-initialised value.
		/// </summary>
		Default									= INVALID
	};
}
