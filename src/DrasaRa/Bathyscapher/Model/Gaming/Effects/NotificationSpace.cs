using System;

namespace DrasaRa.Bathyscapher.Model.Gaming.Effects {
	/// <summary>
	/// Where an effect is shown; an effect may be shown in several places.
	/// </summary>
	[Flags]
	public enum NotificationSpace {
		Tray = 1,
		InGame = 2,
		WithShader = 4
	}
}
