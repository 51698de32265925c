// Stand-in for Zenject's MonoInstaller: a scene component whose InstallBindings fills the SceneContext's container.
using UnityEngine;

namespace Zenject
{
    public abstract class MonoInstaller : MonoBehaviour
    {
        protected DiContainer Container { get; private set; }

        public abstract void InstallBindings();

        internal void Install(DiContainer container)
        {
            Container = container;
            InstallBindings();
        }
    }
}
