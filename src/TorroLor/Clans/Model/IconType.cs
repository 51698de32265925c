/*
 * Clan icon source, predefined or custom; PredefinedIcon is value 0.
 */
namespace TorroLor.Clans.Model
{
	internal enum IconType
	{
		PredefinedIcon,
		CustomIcon
	}
}
