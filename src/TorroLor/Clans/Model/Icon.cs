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

		/// <returns>The icon written in the JSON (an object or its text), or null when there is none.</returns>
		internal static Icon FromJson(JSONNode json)
		{
			if (json != null && json.Tag == JSONNodeType.String) {
				json = string.IsNullOrEmpty(json.Value) ? null : JSONNode.Parse(json.Value);
			}
			if (json == null) {
				return null;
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
