/*
 * Exposes the local player and whether it is validated; OnPlayerValidated is an observable of
 * Null, and UpdatePlayer takes optional callbacks.
 */
using TorroLor;
using TorroLor.GameServer;
using System;

namespace DrasaRa.Bathyscapher.Model.Core.Providing
{
    public interface IPlayerProvider
    {
        bool IsPlayerValidated { get; }
        LocalPlayer Player { get; }

        IObservable<Null> OnPlayerValidated { get; }
        void UpdatePlayer(Block onSuccess = null, FailBlock onFail = null);
    }
}
