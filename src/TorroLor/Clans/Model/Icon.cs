using SimpleJSON;

namespace TorroLor.Clans.Model
{
	/// <summary>
	/// A clan or player icon; it travels as JSON with its IconType under "type".
	/// </summary>
	internal abstract class Icon
	{
		#region Properties

		internal abstract IconType Type { get; }

		#endregion

		#region Methods

		internal static Icon CreateDefaultIcon()
		{
			return new PredefinedIcon();
		}

		/// <returns>The icon written in the JSON, or null when there is none.</returns>
		internal static Icon FromJson(JSONNode json)
		{
			if (json == null) {
				return null;
			}
			if (json.Tag == JSONNodeType.String) {
				json = JSONNode.Parse(json.Value);
			}
			return new PredefinedIcon(json["index"].AsInt);
		}

		internal virtual JSONNode ToJson()
		{
			var json = new JSONObject();
			json["type"] = (int)Type;
			return json;
		}

		#endregion
	}
}
