namespace TorroLor.GameCore.Features.CoreDefaults.Analytics
{
	/// <summary>
	/// Extra delivery options of an analytics event; the default asks for none.
	/// </summary>
	public struct AdditionalProps
	{
	}
}
