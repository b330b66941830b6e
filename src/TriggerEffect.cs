/*
 * One-shot trigger zone: when something on the player layer enters, it sets the chosen effect on
 * effectTarget, or the player's control flag, to isEnable and then destroys itself.
 */
using UnityEngine;

public class TriggerEffect : MonoBehaviour
{
    public enum EffectEnum
    {
        Move,
        Rotate,
        UseGravity,
        PlayerDisControl
    }
    public GameObject effectTarget;
    public EffectEnum _effectEnum;
    public bool isEnable=true;
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == Data.self.playerLayer)
        {
            switch (_effectEnum)
            {
                case EffectEnum.Move:
                    effectTarget.GetComponent<DoMove>().enabled = isEnable;
                    break;
                case EffectEnum.Rotate:
                    effectTarget.GetComponent<DoRotate>().enabled = isEnable;
                    break;
                case EffectEnum.UseGravity:
                    effectTarget.GetComponent<Rigidbody>().useGravity = isEnable;
                    break;
                case EffectEnum.PlayerDisControl:
                    Player.self.curIsDisControl = isEnable;
                    break;
            }
            // Destroyed after the first player contact, so the effect is applied only once;
            // objects on other layers leave the trigger in place.
            Destroy(gameObject);
        }
    }
}
