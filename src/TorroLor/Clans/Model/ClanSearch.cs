namespace TorroLor.Clans.Model
{
	/// <summary>
	/// Search terms: part of the title and, when set, the country.
	/// </summary>
	internal class ClanSearch
	{
		internal string title;
		internal string country;
	}
}
