using UnityEngine;
using UnityEngine.UI;

namespace TorroLor.Clans.Controller.Panels.PlayerRegister
{
	/// <summary>
	/// Registers the player under the typed nickname and then gives way to the clans.
	/// </summary>
	public class PlayerRegisterClanPanel : ClanPanel
	{
		#region Fields

		[SerializeField] Text nicknameText;
		[SerializeField] Button registerButton;

		#endregion

		#region Methods

		void Start()
		{
			registerButton.onClick.AddListener(Register);
		}

		void Register()
		{
			if (string.IsNullOrEmpty(nicknameText.text)) {
				return;
			}
			core.RegisterPlayer(nicknameText.text, null, null, controller.SwitchRegisterToClans,
				(c, m) => Debug.LogFormat("PlayerRegisterClanPanel: {0}; {1}", c, m));
		}

		#endregion
	}
}
