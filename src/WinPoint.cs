/*
 * When the player's collider enters this trigger, the game is flagged as won and the player is
 * switched to its win state.
 */
using UnityEngine;

public class WinPoint : MonoBehaviour
{
    void Start()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == Data.self.playerLayer)
        {
            Player pla = other.GetComponent<Player>();
            Data.self.isGameWin = true;
            pla.SetWinState();
        }
    }
}
