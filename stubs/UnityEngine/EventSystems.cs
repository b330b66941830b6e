// Stand-in for Unity's UnityEngine.EventSystems: the UI behaviour bases and the event data handed to drag handlers.
namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class BaseRaycaster : UIBehaviour { }

    public class BaseEventData
    {
        public GameObject selectedObject;
    }
}
