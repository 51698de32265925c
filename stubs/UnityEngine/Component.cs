// Stand-in for Unity's engine (UnityEngine.Component), not the engine rebuilt: a part attached to a GameObject.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject Owner;

        public GameObject gameObject => Owner;

        public Transform transform => Owner?.transform;

        /// <summary>
        /// With no owner, the component keeps its own name, whereas Unity always uses the
        /// GameObject's name.
        /// </summary>
        public override string name { get => Owner is null ? base.name : Owner.name; set { if (Owner is null) base.name = value; else Owner.name = value; } }

        public T GetComponent<T>() => Owner.GetComponent<T>();

        public T[] GetComponents<T>() => Owner.GetComponents<T>();

        public T GetComponentInChildren<T>(bool includeInactive = false) => Owner.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Owner.GetComponentsInChildren<T>(includeInactive);
    }
}
