/*
 * Manages the clan UI as a single active panel under a given root. It picks registration or the
 * clan landing panel from State.Registered and resets its shown flag when that panel reports it
 * has closed. After registration it swaps panels. The shown flag is exposed as an observable so
 * the game can react to the clan UI opening and closing.
 */
using UnityEngine;
using TorroLor.Clans.Controller.Panels.Landing;
using TorroLor.Clans.Controller.Panels;
using TorroLor.Clans.Controller.Panels.PlayerRegister;
using UniRx;
using System;

namespace TorroLor.Clans.Controller {

	internal class ClansController {

		readonly ClanCore core;
		readonly ClanFullSettings settings;

		ClanPanel currentPanel;
		RectTransform root;

		BoolReactiveProperty isShowed = new BoolReactiveProperty(false);

		internal ClansController (ClanCore core, ClanFullSettings settings) {
			this.core = core;
			this.settings = settings;
		}

		/// <summary>
		/// Returns early on equal values, so a value is assigned only when it actually changes.
		/// </summary>
		internal bool IsShowed { get { return isShowed.Value; } private set { if (isShowed.Value == value) { return; }isShowed.Value = value; } }
		internal IObservable<bool> OnShowStateChanged { get { return isShowed; } }
		/// <summary>
		/// Set by ClanCore right after construction. It must be set before Open, which reads
		/// Registered.
		/// </summary>
		internal IState State { private get; set; }
		ClansConfiguration Config => settings.configuration;

		internal void Open (RectTransform root) {
			// A second Open while a panel is showing is ignored, even with a different root.
			if (IsShowed) {
				return;
			}

			IsShowed = true;
			this.root = root;

			if (State.Registered) {
				OpenClans ();
			} else {
				OpenRegistration ();
			}
		}

		internal void PanelClosed (ClanPanel panel) {
			// Only the current panel can end the session, so close reports from stale panels are
			// ignored.
			if (!IsShowed || panel == null || currentPanel != panel) {
				return;
			}

			currentPanel = null;
			IsShowed = false;
			root = null;

			// Unloading is requested once the clan UI is fully closed.
			ResourceUnloadManager.RequestUnload ();
		}

		internal void SwitchRegisterToClans () {
			if (currentPanel == null || !(currentPanel is PlayerRegisterClanPanel) || !State.Registered) {
				return;
			}

			var oldPanel = currentPanel;
			// The new panel becomes current before the old one closes. If closing reports back
			// through PanelClosed, the identity check ignores it, and the UI stays marked as
			// shown.
			OpenClans ();
			oldPanel.Close ();
		}

		void OpenRegistration () {
			currentPanel = GameObject.Instantiate<PlayerRegisterClanPanel>(Config.Panels.PlayerRegister, root);
			currentPanel.Inject(core, this, settings);
			currentPanel.Open ();
		}

		void OpenClans () {
			currentPanel = GameObject.Instantiate<LandingClanPanel>(Config.Panels.Landing, root);
			currentPanel.Inject(core, this, settings);
			currentPanel.Open ();
		}
	}

}
