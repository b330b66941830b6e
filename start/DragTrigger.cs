using System;
using UnityEngine;
using UnityEngine.EventSystems;

// Host-side stand-in for the scene's EventTrigger: the begin/drag/end entries wired to a widget's BaseEventData handlers.
public class DragTrigger : MonoBehaviour
{
    public Action<BaseEventData> onBeginDrag, onDrag, onEndDrag;

    public static DragTrigger On(GameObject go, Action<BaseEventData> begin, Action<BaseEventData> drag, Action<BaseEventData> end = null)
    {
        var d = go.AddComponent<DragTrigger>();
        d.onBeginDrag = begin; d.onDrag = drag; d.onEndDrag = end;
        return d;
    }
}
