/*
 * Slides a row of shop item panels 276 units to the right each time the object is enabled. When
 * the object is disabled, it snaps them back to the starting positions cached in Awake.
 */
using UnityEngine;
using DG.Tweening;

public class DoShopMove : MonoBehaviour
{
    public RectTransform[] GoodsItems;

    [System.NonSerialized]
    public Vector2[] GoodsPosOld = new Vector2[5];


    private bool isFirst = false;

    private void Awake()
    {
        // Caches exactly five starting positions, so GoodsItems must hold at least five entries
        // when Awake runs.
        for (int i = 0; i < 5; i++)
        {
            GoodsPosOld[i] = new Vector2();
            GoodsPosOld[i] = GoodsItems[i].anchoredPosition;
        }
    }

    void Start()
    {

    }

    private void OnEnable()
    {
        WindowMove();
        isFirst = true;

    }
    private void OnDisable()
    {

        if (isFirst)
        {
            WindowBack();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void WindowMove()
    {
        for (int i = 0; i < GoodsItems.Length; i++)
        {
            // Duration grows with index, so the items arrive staggered; item 2 takes 0.2 * 3 = 0.6
            // s. SetUpdate(true) moves them even while timeScale is 0.
            GoodsItems[i].DOAnchorPos(GoodsPosOld[i] + new Vector2(276, 0), 0.2f * (i+1), false).SetLoops(1).SetUpdate(true);
        }
    }

    public void WindowBack()
    {
        for (int i = 0; i < GoodsItems.Length; i++)
        {
            // Killing first stops a running slide from overwriting the restored position.
            GoodsItems[i].DOKill();
            GoodsItems[i].anchoredPosition = GoodsPosOld[i];
        }

    }
}
