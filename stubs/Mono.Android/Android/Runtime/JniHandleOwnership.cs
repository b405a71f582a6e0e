// Stand-in of the Android host (Mono.Android): how a managed peer owns its Java handle.
namespace Android.Runtime
{
	public enum JniHandleOwnership
	{
		DoNotTransfer = 0,
		TransferLocalRef = 1,
		TransferGlobalRef = 2
	}
}
