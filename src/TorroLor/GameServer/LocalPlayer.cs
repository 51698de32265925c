using TorroLor.Clans.Model;

namespace TorroLor.GameServer
{
	/// <summary>
	/// The player of this device as the game server knows them; the game keeps the score up to date.
	/// </summary>
	public class LocalPlayer
	{
		#region Fields

		Icon icon;

		#endregion

		#region Constructors

		public LocalPlayer(string id)
		{
			Id = id;
		}

		#endregion

		#region Properties

		public string Id { get; private set; }
		public string Nickname { get; internal set; }
		public string IconJson { get; internal set; }
		public string Country { get; internal set; }
		public long Score { get; set; }

		/// <summary>
		/// Read from IconJson on first use and kept until ResetIcon.
		/// </summary>
		internal Icon Icon => icon ?? (icon = string.IsNullOrEmpty(IconJson) ? null : Icon.FromJson(IconJson));

		#endregion

		#region Methods

		internal void ResetIcon()
		{
			icon = null;
		}

		#endregion
	}
}
