/*
 * Each Update checks the trap against Player.self and does nothing while there is no player. A
 * flag makes the door, upward elevator and downward elevator moves start only once. A ground trap
 * spawns boomEffect and destroys itself.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

/// <summary>
/// Level trap driven by the player's z distance. Door and upward elevator types slide once by
/// Diretion, ground traps blow up once passed, and downward elevators move after the player touches
/// them.
/// </summary>
public class grounTrap : MonoBehaviour
{
    public trapType trap_type;
    public float duration;
    public float speed;
    public Vector3 Diretion;
    public float R;
    bool istween;
    public GameObject boomEffect;
    public AudioClip destroyAC;

    // Use this for initialization
    void Start()
    {
        istween = false;

    }

    // Update is called once per frame
    void Update()
    {
        if (!Player.self) return;
        if (trap_type == trapType.elevlatorU || trap_type == trapType.door)
        {

            // With positive R the trap fires only while the player is still in front of it and
            // within R. Example: R 5, trap z 100, player z 96: the gap of 4 is at most 5 and 96 is
            // below 100, so it moves.
            if (R > 0)
            {
                if (( transform.position.z - Player.self.transform.position.z) <= R)
                {
                    if (Player.self.transform.position.z < transform.position.z && !istween)
                    {
                        istween = true;
                        // speed is passed as the DOTween duration in seconds, not as a velocity,
                        // and Diretion is a local-space offset.
                        this.transform.DOLocalMove(this.transform.localPosition + Diretion, speed).SetEase(Ease.InCubic);
                    }
                }
            }
            else
            {

                // With R at zero or below, the trap waits until the player is at least |R| past
                // it. Example: R -2, trap z 100, player z 102 gives -2 <= -2, so it fires.
                if ((transform.position.z - Player.self.transform.position.z) <= R && !istween)
                {
                    istween = true;
                    this.transform.DOLocalMove(this.transform.localPosition + Diretion, speed).SetEase(Ease.InCubic);

                }
            }

        }
        else if (trap_type == trapType.groundTrap)
        {
            // Example: R 4 and trap z 100 fire once the player's z passes 102.
            if (Player.self.myTF.position.z > transform.position.z + 0.5f * R)
            {
                Data.self.objectPool.SetSpawn(boomEffect, transform.position, Quaternion.identity, null, true);
                if (destroyAC != null)
                {
                    Data.self.SetPlayEffectAC(destroyAC);
                }
                // The trap is destroyed outright, not recycled through the pool.
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Waits duration seconds, then moves in world space with DOMove over speed seconds and linear
    /// easing, unlike the local-space moves in Update.
    /// </summary>
    IEnumerator move(Vector3 direction)
    {
        yield return new WaitForSeconds(duration);
        this.transform.DOMove(this.transform.position + direction, speed).SetEase(Ease.Linear);

    }

    /// <summary>
    /// on makes the downward elevator start only on its first collision with the player.
    /// </summary>
    private bool on;
    void OnCollisionEnter(Collision other)
    {

        if (other.gameObject.layer == Data.self.playerLayer)
        {
            if (trap_type == trapType.elevatorD && !on)
            {
                on = true;
                StartCoroutine(move(Diretion));
            }
        }
    }
}
