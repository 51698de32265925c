// Stand-in for Zenject's SceneContext: on Awake runs its installers, injects every scene object, then injects each later object before its Awake.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zenject
{
    public class SceneContext : MonoBehaviour
    {
        [SerializeField]
        private List<MonoInstaller> _monoInstallers = new List<MonoInstaller>();

        /// <summary>The installers to run; when empty, the MonoInstallers on this GameObject.</summary>
        public IEnumerable<MonoInstaller> Installers
        {
            get { return _monoInstallers; }
            set { _monoInstallers = value.ToList(); }
        }

        public DiContainer Container { get; private set; }

        private void Awake()
        {
            Container = new DiContainer();
            var installers = _monoInstallers.Count > 0 ? _monoInstallers.ToArray() : GetComponents<MonoInstaller>();
            foreach (var installer in installers) installer.Install(Container);
            Object.BeforeAwake = mb => Container.Inject(mb);
            foreach (var mb in Lifecycle.behaviours.ToArray()) Container.Inject(mb);
        }
    }
}
