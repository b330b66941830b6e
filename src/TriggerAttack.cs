/*
 * Damages the player on every trigger entry, with damage that grows with enemy level. For example,
 * attackBase 10 and addAttackWithLevel 5 deal 20 at level 2. The value is recomputed on each
 * enable, following the same first-enable order as RunEnemy.
 */
using UnityEngine;

public class TriggerAttack : MonoBehaviour {
    
    public int attackBase;
    public int addAttackWithLevel;
    private int curAttack;

    private bool isStarted;

    private void OnEnable() {
        if (isStarted) {
            SetInit();
        }
    }

    private void Start() {
        isStarted = true;
        SetInit();
    }

    private void SetInit() {
        // Uses the level current at enable time; later level changes are not picked up until the
        // next enable.
        curAttack = attackBase + addAttackWithLevel * Data.self.curEnemyLevelI;
    }
    
    private void OnTriggerEnter(Collider other) {
        if (other.gameObject.layer == Data.self.playerLayer) {
            other.GetComponent<Player>().SetReceiveAttack(curAttack, Vector3.zero);
        }
    }
}
