/*
 * Drives gameplay on top of IGamingState. Observables announce recalculation and the start and end
 * of a teleport show, and flags report teleport progress. Methods apply teleports and create and
 * apply lucky wheel rewards.
 */
using System;
using System.Collections;
using DrasaRa.Bathyscapher.Model.Gaming.Chests;
using DrasaRa.Bathyscapher.Model.Gaming.LuckyWheel;
using DrasaRa.Bathyscapher.Model.Gaming.Traveling;
using TorroLor;

namespace DrasaRa.Bathyscapher.Model.Gaming
{
    public interface IGamingManager
    {
        IGamingState State { get; }

        IObservable<Null> OnRecalculated { get; }

        IObservable<TeleportData> OnTeleportShowStarted { get; }

        IObservable<Null> OnTeleportEnded { get; }

        bool TeleportIsActive { get; }

        bool TeleportWaiting { get; }

        bool TeleportIsShow { get; }

        void ApplyTeleport(TeleportData teleportData, Block successCallback = null);

        void SetTeleportEnded();

        /// <summary>
        /// Returns an IEnumerator so a teleport can advance step by step as a coroutine; it takes
        /// the same successCallback as ApplyTeleport.
        /// </summary>
        IEnumerator TeleportTick(TeleportData teleport, Block successCallback);

        LuckyWheelReward CreateLuckyWheelReward(LuckyWheelReward.Base rewardBase);

        void ApplyLuckyWheelReward(LuckyWheelReward reward, Action<IChest> onChestReward = null);

        void OnPostInstallReported();
    }
}
