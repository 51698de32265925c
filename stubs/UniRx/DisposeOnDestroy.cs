// Stand-in for UniRx's destroy trigger: a hidden component that disposes what AddTo(component) tied to its GameObject.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    internal class DisposeOnDestroy : MonoBehaviour
    {
        internal readonly List<IDisposable> disposables = new List<IDisposable>();

        private void OnDestroy()
        {
            foreach (var d in disposables.ToArray()) d.Dispose();
            disposables.Clear();
        }
    }
}
