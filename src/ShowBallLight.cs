/*
 * Checks the distance to Player.self every frame. The first time the player comes within 10 units,
 * it enables the attached DoScale. Once shown, it destroys its own object if CanDestroy is set and
 * the player is more than 10 units away.
 */
using UnityEngine;

public class ShowBallLight : MonoBehaviour
{
    private bool isShow = false;

    public bool isAlwaysShow = false;
    public bool CanDestroy = false;
    public DoScale doScale;

	void Start ()
    {

	}
    private void OnEnable()
    {
        // Always-show objects start scaling on enable instead of waiting for the player.
        if (isAlwaysShow)
        {
            doScale.enabled = true;
        }
    }
    // Update is called once per frame
    void Update ()
    {
        showLight();
    }

    void showLight()
    {
        if (!Player.self)
        {
            return;
        }
        if (isShow)
        {
            if (Vector3.Distance(transform.position, Player.self.transform.position) > 10)
            {
                if (CanDestroy)
                    Destroy(gameObject);
            }
        }
        if (Vector3.Distance(transform.position, Player.self.transform.position) < 10 && !isShow)
        {
            if (!isAlwaysShow)
            {
                doScale.enabled = true;
            }
            isShow = true;
        }
    }
    
}
