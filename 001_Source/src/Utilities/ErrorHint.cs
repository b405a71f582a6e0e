/*
 * Values are implicit, from PASSWORD_CHANGE = 1 to NO_CONNECTION = 15, so inserting a member
 * renumbers every later one.
 */
namespace TALVAVAN.Utilities
{
	// ErrorHint provide additional information.
	public enum ERROR_HINT
	{
		INVALID 								= 0
		, PASSWORD_CHANGE
		, ARGUMENT
		, STORAGE_SERVICE						
		, PROXY_ERROR
		, DATA_CORRUPT
		, NOT_ALLOWED
		, AUTH
		, AUTH_ERROR
		, UNDEFINDED
		, STORAGE_UPLOAD
		, PREF_DOMAIN
		, PREF_USER_NAME
		, PREF_PASSWORD
		, INVALID_OPS
		, NO_CONNECTION
		, Default 								= INVALID
	} ; 

}
