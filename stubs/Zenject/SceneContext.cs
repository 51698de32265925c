// Stand-in for Zenject's SceneContext: on Awake runs the MonoInstallers on its GameObject, injects every scene object, then injects each later object before its Awake.
using System.Linq;
using UnityEngine;

namespace Zenject
{
    public class SceneContext : MonoBehaviour
    {
        public DiContainer Container { get; private set; }

        private void Awake()
        {
            Container = new DiContainer();
            foreach (var installer in GetComponents<MonoInstaller>()) installer.Install(Container);
            Object.BeforeAwake = mb => Container.Inject(mb);
            foreach (var mb in Lifecycle.behaviours.ToArray()) Container.Inject(mb);
        }
    }
}
