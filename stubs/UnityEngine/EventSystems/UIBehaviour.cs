// Stand-in for Unity's engine (UnityEngine.EventSystems.UIBehaviour), not the UI system rebuilt: the base of UI widgets.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }
}
