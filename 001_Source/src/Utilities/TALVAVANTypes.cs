/*
 * Protocol enums: remote procedures, packet kinds, client kinds, compression schemes, value types
 * and storage services.
 */
using ProtoBuf;

namespace TALVAVAN.Utilities
{
	public enum PROCEDURE
	{
		INVALID = 0
		, ECHO = 1 
		, PASSWORD_SET
		, FORM_ACTIVE_GET
		, FORM_DEF_GET
		, FORM_INST_SET
		, STORAGE_SERVICE_GET
		, Default = INVALID
	};

	public enum PACKET_TYPE
	{
		INVALID = 0
		, REQUEST
		, RESULT
		, MGT
		, ERROR
		, REDIRECT
		, PING
		, FRAGMENT
		, SERVER_PARAMS
		, CLIENT_PARAMS
		, AUTH
		, Default = INVALID
	};

	public enum CLIENT_TYPE
	{
		INVALID = 0
		, CONSOLE
		, GAME
		, HAND_HELD
		, PC
		, PHONE
		, SMS
		, WEB
		, BOT
		, Default = INVALID
	};

	public enum COMPRESSION
	{
		/// <summary>
		/// The numbers are fixed and not contiguous: 3 is skipped, so QUICK_LZ is 4.
		/// </summary>
		INVALID = 0
		, GZIP = 1
		, LZF = 2
		, QUICK_LZ = 4
		, ZLIB = 5
		, LZ4 = 6
		, LZ4_HC = 7
		, LZ0 = 8
		, ZIP = 9
		, Default = INVALID
	};

	public enum VALUE_TYPE
	{
		/// <summary>
		/// Counting starts at 1 here, so STRING is 2 and default(VALUE_TYPE) is 0, which names no
		/// member.
		/// </summary>
		INVALID = 1
		, STRING
		, DATE
		, NUMBER
		, INTEGER
		, TIME
		, Default = INVALID
	};

	public enum STORAGE_SERVICE
	{
		Invalid = 0
		, AWS_S3
		, Default = Invalid
	};
}
