/*
 * Marker that tags a canvas for UIDepthMgr to give it its own sorting order.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BRARIRA.UIDepth
{
    [RequireComponent(typeof(Canvas), typeof(GraphicRaycaster))]
    public class UIDepthMark : MonoBehaviour
    {
    }
}
