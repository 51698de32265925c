// Stand-in for Unity's engine (UnityEngine.Behaviour), not the engine rebuilt: a component that can be enabled and disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        /// <summary>A disabled behaviour gets no Update/LateUpdate; changing it on an active object sends OnEnable/OnDisable.</summary>
        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb) Lifecycle.EnabledChanged(mb);
            }
        }

        public bool isActiveAndEnabled => m_Enabled && !destroyed && Owner != null && Owner.activeInHierarchy;
    }
}
