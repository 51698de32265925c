using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace TorroLor.Clans.Controller.Panels.Landing
{
	/// <summary>
	/// The first clan panel of a registered player: syncs the state once and shows the player's
	/// clan with its members, or that the player has none.
	/// </summary>
	public class LandingClanPanel : ClanPanel
	{
		#region Fields

		[SerializeField] Text clanText;

		#endregion

		#region Methods

		public override void Open()
		{
			base.Open();
			Refresh();
			core.FullStateInitialize(false, Refresh, (c, m) => Debug.LogFormat("LandingClanPanel: {0}; {1}", c, m));
		}

		void Refresh()
		{
			if (this == null || clanText == null) {
				return;
			}
			var state = core.State;
			if (!state.IsUserInClan) {
				clanText.text = state.UserStatus.ToString();
				return;
			}
			var text = new StringBuilder(state.Clan.Title);
			foreach (var user in state.Clan.Users) {
				var profile = state.ProfileCache.GetProfile(user.Id);
				text.Append('\n').Append(profile != null ? profile.nickname : user.Id).Append(" (").Append(user.Role).Append(')');
			}
			clanText.text = text.ToString();
		}

		#endregion
	}
}
