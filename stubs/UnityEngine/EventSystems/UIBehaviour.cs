// Stand-in for UnityEngine.EventSystems.UIBehaviour (Unity UI): base of the UI components, with the engine messages as overridable methods.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }
    }
}
