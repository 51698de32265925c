namespace TorroLor
{
	/// <summary>
	/// Element type of signal streams: only null is ever passed.
	/// </summary>
	public sealed class Null
	{
		private Null()
		{
		}
	}
}
