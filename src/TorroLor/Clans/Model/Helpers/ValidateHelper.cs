namespace TorroLor.Clans.Model.Helpers
{
	internal static class ValidateHelper
	{
		/// <summary>
		/// Country codes travel as two upper-case letters; anything else means no country.
		/// </summary>
		internal static string ValidateCountry(string country)
		{
			if (string.IsNullOrEmpty(country)) {
				return null;
			}
			country = country.Trim().ToUpperInvariant();
			return country.Length == 2 && char.IsLetter(country[0]) && char.IsLetter(country[1]) ? country : null;
		}
	}
}
