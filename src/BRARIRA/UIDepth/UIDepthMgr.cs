/*
 * Stacks the canvases marked with UIDepthMark under this object so that the 3D renderers inside
 * each one draw just above that canvas's UI and below the next canvas. Start gives the i-th marked
 * canvas sorting order 2*i and its renderers 2*i+1. For example, canvas 0 gets 0 with renderers at
 * 1, and canvas 1 gets 2 with renderers at 3.
 */
using UnityEngine;

namespace BRARIRA.UIDepth
{
    public class UIDepthMgr : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so it is only usable from Start onward.
        /// </summary>
        public static UIDepthMgr self;

        private void Awake() {
            self = this;
        }

        private void Start() {
            // The search includes inactive children, so hidden panels are ordered too.
            var markCanvases = GetComponentsInChildren<UIDepthMark>(true);
            for (var i = 0; i < markCanvases.Length; i++) {
                var canvas = markCanvases[i].GetComponent<Canvas>();
                canvas.overrideSorting = true;
                canvas.sortingOrder = 2 * i;
                SetRendersDepth(canvas, canvas.GetComponentsInChildren<Renderer>(true));
            }
        }

        private void SetRendersDepth(Canvas canvas, Renderer[] renders) {
            var depth = canvas.sortingOrder + 1;
            for (var j = 0; j < renders.Length; j++) {
                renders[j].sortingOrder = depth;
            }
        }

        /// <summary>
        /// Lets other code put renderers added later at the right depth. It uses the nearest canvas
        /// above canvasChildrenObj and every renderer under renderParentObj, inactive ones
        /// included.
        /// </summary>
        public void SetRendersDepth(GameObject canvasChildrenObj, GameObject renderParentObj) {
            SetRendersDepth(canvasChildrenObj.GetComponentInParent<Canvas>(), renderParentObj.GetComponentsInChildren<Renderer>(true));
        }
    }
}
