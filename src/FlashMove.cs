/*
 * Moves the parent Biont once each time this component is enabled. It either shifts the Biont by
 * addPositionV3, places it at that offset from the player, or drops it onto the scene surface
 * below. With isAutoHide it then deactivates itself, so enabling it again repeats the jump.
 */
using UnityEngine;

public class FlashMove : MonoBehaviour {
    [System.NonSerialized]
    public Biont parentBiont;

    public enum RelativePositionType
    {
        Self,
        Player,
        Ground
    }

    public RelativePositionType relativePositionType;

    public Vector3 addPositionV3;

    public bool isAutoHide;

	void Awake () {
        parentBiont = GetComponentInParent<Biont>();
    }
	
	void OnEnable () {
        if (relativePositionType == RelativePositionType.Self)
        {
            parentBiont.myTF.position += addPositionV3;
        }
        else if (relativePositionType == RelativePositionType.Player)
        {
            // With no player, the position is left unchanged.
            if (Player.self != null)
            {
                parentBiont.myTF.position = addPositionV3 + Player.self.myTF.position;
            }

        }
        else if (relativePositionType == RelativePositionType.Ground)
        {
            RaycastHit hit;
            // Casts straight down up to 100 units against the scene layers only. With no hit the
            // position stays, and addPositionV3 is not used in this mode.
            if (Physics.Raycast(parentBiont.myTF.position, -Vector3.up, out hit, 100, Data.self.sceneLayerMask))
            {
                parentBiont.myTF.position = hit.point;
            }
        }

        if (isAutoHide)
        {
            gameObject.SetActive(false);
        }
    }
}
