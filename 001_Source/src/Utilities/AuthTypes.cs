/*
 * Enums for authentication results, mechanism, client or server mode, and the awaited message.
 */
namespace TALVAVAN.Utilities
{
	public enum ATHENTICATION_EVENT
	{
		INVALID 								= 0
		, AUTHENTICATION_SUCCESS
		, AUTHENTICATION_FAILURE
		, AUTHENTICATION_ERROR
		, Default 								= INVALID
	} ;

	public enum AUTH_MECHANISM
	{
		INVALID 								= 0
		, SASL_SCRAM_SHA_1
		, Default 								= INVALID
	} ;

	/// <summary>
	/// INVALID is 2 here, so an unset AUTH_MODE reads as CLIENT; likewise an unset AUTH_STATE reads
	/// as EXPECTING_FIRST_MESSAGE.
	/// </summary>
	public enum AUTH_MODE
	{
		CLIENT 									= 0
		, SERVER
		, INVALID
		, Default 								= INVALID
	} ;

	public enum AUTH_STATE
	{
		EXPECTING_FIRST_MESSAGE 				= 0
		, EXPECTING_FINAL_MESSAGE
		, EXPECTING_NOTHING
		, INVALID
		, Default 								= INVALID
	} ;
}
