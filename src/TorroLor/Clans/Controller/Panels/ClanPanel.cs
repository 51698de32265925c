using UnityEngine;

namespace TorroLor.Clans.Controller.Panels
{
	/// <summary>
	/// A top-level clan panel: built from its prefab, injected by ClansController, and telling the
	/// controller when it closes.
	/// </summary>
	public abstract class ClanPanel : MonoBehaviour
	{
		#region Fields

		internal ClanCore core;
		internal ClansController controller;
		internal ClanFullSettings settings;

		#endregion

		#region Methods

		internal void Inject(ClanCore core, ClansController controller, ClanFullSettings settings)
		{
			this.core = core;
			this.controller = controller;
			this.settings = settings;
		}

		public virtual void Open()
		{
			gameObject.SetActive(true);
		}

		public void Close()
		{
			controller.PanelClosed(this);
			Destroy(gameObject);
		}

		#endregion
	}
}
