using SimpleJSON;

namespace TorroLor.Clans.Model
{
	/// <summary>
	/// A player's membership in a clan; Role None marks a join request waiting for a moderator.
	/// </summary>
	internal class ClanUser
	{
		#region Properties

		internal string Id { get; private set; }
		internal string ClanId { get; private set; }
		internal ClanRole Role { get; private set; }
		internal long Score { get; set; }
		internal bool PushesEnabled { get; set; }

		#endregion

		#region Methods

		internal static ClanUser FromJson(JSONNode json)
		{
			if (json == null) {
				return null;
			}
			return new ClanUser {
				Id = json["id"],
				ClanId = json["clan_id"],
				Role = (ClanRole)json["role"].AsInt,
				Score = json["score"].AsLong,
				PushesEnabled = json["pushes"].AsBool
			};
		}

		internal JSONNode ToJson()
		{
			var json = new JSONObject();
			json["id"] = Id;
			json["clan_id"] = ClanId;
			json["role"] = (int)Role;
			json["score"] = Score;
			json["pushes"] = PushesEnabled;
			return json;
		}

		/// <summary>
		/// Accepts a join request or raises a member to moderator, as the server does.
		/// </summary>
		internal void Promote()
		{
			if (Role < ClanRole.Moderator) {
				Role++;
			}
		}

		internal void Demote()
		{
			if (Role == ClanRole.Moderator) {
				Role = ClanRole.Member;
			}
		}

		#endregion
	}
}
