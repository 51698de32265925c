namespace TorroLor
{
	/// <summary>
	/// The code is long-based and negative like FailCode and GameErrorCodes.
	/// </summary>
	public delegate void FailBlock(long code, string message);
}
