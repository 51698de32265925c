using SimpleJSON;

namespace TorroLor.Clans.Model
{
	/// <summary>
	/// One of the icons shipped with the game, chosen by its index.
	/// </summary>
	internal class PredefinedIcon : Icon
	{
		#region Fields

		internal readonly int index;

		#endregion

		#region Constructors

		internal PredefinedIcon(int index = 0)
		{
			this.index = index;
		}

		#endregion

		#region Properties

		internal override IconType Type => IconType.PredefinedIcon;

		#endregion

		#region Methods

		internal override JSONNode ToJson()
		{
			var json = base.ToJson();
			json["index"] = index;
			return json;
		}

		#endregion
	}
}
