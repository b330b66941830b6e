/*
 * Slides UI rects with DOTween: enabling the object tweens each rect to its endV3 entry, and
 * hideThisTF tweens each back to its initV3 entry. The three arrays are indexed together, so both
 * position arrays need at least as many entries as travelTF.
 */
using UnityEngine;
using DG.Tweening;
using DG;
using UnityEngine.UI;

public class PanelMove : MonoBehaviour {

	public RectTransform[] travelTF;

	public Vector3[] initV3;
	public Vector3[] endV3;

	public float moveSpeed = 0.7f; 

	// Use this for initialization
	void Start () {
		
	
	}

	void Awake() {

		

	}

	void OnEnable()  {
		
		for(int i=0; i<travelTF.Length;i++) {
			travelTF[i].DOAnchorPos3D(endV3[i], moveSpeed).SetEase(Ease.InCubic);
		}

	}

	void OnDisable()  {

	}

	public void hideThisTF() {

		for(int i=0; i<travelTF.Length;i++) {

			// Only the last rect's tween deactivates the object when it completes, so the next
			// enable replays the slide-in.
			if(i == travelTF.Length-1) {
				travelTF[i].DOAnchorPos3D(initV3[i], moveSpeed).SetEase(Ease.InCubic).OnComplete(()=>
						{
							                gameObject.SetActive(false);
						});
			}else {
				travelTF[i].DOAnchorPos3D(initV3[i], moveSpeed).SetEase(Ease.InCubic);
			}

		}

	}

	// Update is called once per frame
	void Update () {
	
	}




	
	
}
