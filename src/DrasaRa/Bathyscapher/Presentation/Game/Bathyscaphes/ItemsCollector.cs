/*
 * Collects resources whose colliders enter this object's 2D trigger. ApplyResource does nothing
 * when the storage is full or the current paywall is enabled. Otherwise it plays the pickup sound.
 * Once the tutorial's resource messages have been shown, it stores the pack, tries to give a soft
 * reward for it and collects the resource with that result. Before then it only signals
 * OnResourceIsTaken and collects the resource without storing it.
 */
using System;
using DrasaRa.Bathyscapher.Audio;
using DrasaRa.Bathyscapher.Model.Gaming;
using DrasaRa.Bathyscapher.Model.Gaming.Paywall;
using DrasaRa.Bathyscapher.Model.Gaming.Storaging;
using DrasaRa.Bathyscapher.Model.Tutorial;
using DrasaRa.Bathyscapher.Presentation.Game.Oceans.Decoration;
using UnityEngine;
using Zenject;

namespace DrasaRa.Bathyscapher.Presentation.Game.Bathyscaphes
{
	public class ItemsCollector : MonoBehaviour
	{
		/// <summary>
		/// Emits null once for each pickup made before the tutorial resource messages were shown.
		/// </summary>
		private UniRx.Subject<TorroLor.Null> onResourceIsTaken = new UniRx.Subject<TorroLor.Null>();

		public IObservable<TorroLor.Null> OnResourceIsTaken => onResourceIsTaken;
		
		private ResourceStorage storage;
		private PaywallManager paywallManager;
		private TutorialManager tutorialManager;
		private SoundManager soundManager;
		[Inject]
		private void Inject(IGamingManager gaming, TutorialManager tutorialManager, SoundManager soundManager)
		{
			storage = gaming.State.BathyscapheModule.ResourceStorage;
			paywallManager = gaming.State.PaywallManager;
			this.soundManager = soundManager;
			this.tutorialManager = tutorialManager;
		}

		public void ApplyResource(BasicResourceBehaviour resource)
		{
			if (!storage.IsFull && !paywallManager.CurrentPaywall.IsEnabled)
			{
				soundManager.Play(TypesOfSound.ResourceIsTaken, -1);
				if (tutorialManager.State.ResourcesMessagesShowed)
				{
					var pack = resource.ResourcePack;
					storage.AddResourcePack(pack);
					// The reward result is passed on, so the resource can show whether the soft
					// reward was given.
					bool wasSoftReleased = storage.TryGiveSoftRewardForPack(pack);
					resource.Collect(wasSoftReleased);
				}
				else
				{
					onResourceIsTaken.OnNext(null);
					resource.Collect(false);
				}
			}
		}

		private void OnTriggerEnter2D(Collider2D other)
		{
			// Colliders without BasicResourceBehaviour are ignored.
			var resource = other.GetComponent<BasicResourceBehaviour>();
			if (resource == null)
				return;
			
			ApplyResource(resource);
		}
	}
}
