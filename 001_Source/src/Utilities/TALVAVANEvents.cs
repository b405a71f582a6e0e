


/*
 * Handler signature and result kinds for application events, numbered explicitly from 0 to 4.
 */
using ProtoBuf;

namespace TALVAVAN.Utilities
{
	public delegate void TALVAVANEventHandler(object source, TALVAVANEventArgs e);

	public enum TALVAVAN_EVENT
	{
		INVALID = 0,
		SUCCESS = 1,
		FAILURE = 2,
		ERROR = 3,
		DATA = 4,
		Default = INVALID
	} ;
}
