/*
 * Error categories numbered implicitly from 1 after INVALID = 0, so CONFLICT is 1 and
 * AUTHENTICATION_FAILURE is 15; Default aliases INVALID.
 */
namespace TALVAVAN.Utilities
{
	public enum ERROR_CODE {
		INVALID 							= 0
		, CONFLICT										
		, FORBIDDEN									
		, INTERNAL_SERVER_ERROR								
		, ITEM_NOT_FOUND									
		, BAD_REQUEST										
		, NOT_ALLOWED									
		, NOT_AUTHORIZED									
		, POLICY_VIOLATION								
		, REGISTRATION_REQUIRED							
		, DB_PROXY_ERROR									
		, RESOURCE_CONSTRAINT								
		, SERVICE_UNAVAILABLE								
		, UNDEFINED_CONDITION								
		, UNEXPECTED_REQUEST									
		, AUTHENTICATION_FAILURE								
		, Default 							= INVALID
	} ;
}
