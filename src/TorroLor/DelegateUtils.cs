using TorroLor.SQBA.Utils;

namespace TorroLor
{
	/// <summary>
	/// Null-safe invocation of the SDK's callbacks.
	/// </summary>
	public static class DelegateUtils
	{
		#region Methods

		public static void SafeInvoke(this Block block)
		{
			if (block != null) {
				block();
			}
		}

		public static void SafeInvoke<T>(this Block<T> block, T arg)
		{
			if (block != null) {
				block(arg);
			}
		}

		public static void SafeInvoke<T1, T2>(this Block<T1, T2> block, T1 arg1, T2 arg2)
		{
			if (block != null) {
				block(arg1, arg2);
			}
		}

		/// <summary>
		/// With no code given, the code is Common (-1) and the message is null, as in PurchasesGlobalBlock.
		/// </summary>
		public static void SafeInvoke(this FailBlock block, long code = (long)FailCode.Common, string message = null)
		{
			if (block != null) {
				block(code, message);
			}
		}

		#endregion
	}
}
