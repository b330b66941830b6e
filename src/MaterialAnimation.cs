/*
 * Plays a sprite-sheet animation by moving the material's main-texture window one cell every t
 * seconds. It then resets the texture and deactivates the parent object, and each enable starts a
 * new run.
 */
using UnityEngine;
using System.Collections;

public class MaterialAnimation : MonoBehaviour
{
    private const string MAIN_TEX_STR = "_MainTex";

    /// <summary>
    /// 动画片间隔
    /// </summary>
    public float t;
    /// <summary>
    /// 动画片列
    /// </summary>
    public int x;
    /// <summary>
    /// 动画片行
    /// </summary>
    public int y;

    //====================================================================================================
    //Init (Awake -> Start -> Update)
    //====================================================================================================
    void OnEnable()
    {
        StartCoroutine(StartPlay());
    }
    IEnumerator StartPlay()
    {
        // Rows run from y - 1 down to 0 because texture offsets start at the bottom, so the top
        // row plays first; with x = 4 and y = 2, cell j = 1 in row 1 uses offset (0.25, 0.5).
        for (int i = y - 1; i >= 0; i--)
        {
            for (int j = 0; j < x; j++)
            {
                renderer.material.SetTextureScale(MAIN_TEX_STR, new Vector2(1.0f / x, 1.0f / y));
                renderer.material.SetTextureOffset(MAIN_TEX_STR, new Vector2(1.0f / x * j, 1.0f / y * i));
                yield return new WaitForSeconds(t);
            }
        }

		//播放完毕复原-----
		renderer.material.SetTextureScale(MAIN_TEX_STR, Vector2.one);
		renderer.material.SetTextureOffset(MAIN_TEX_STR, Vector2.zero);

		transform.parent.gameObject.SetActive(false);
	}
}
