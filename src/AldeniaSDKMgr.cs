using UnityEngine;

/// <summary>
/// Bridge to the activity SDK; uiPos is an ActivityUiPos value.
/// </summary>
public class AldeniaSDKMgr : MonoBehaviour
{
    public static AldeniaSDKMgr self;

    void Awake()
    {
        self = this;
    }

    public void showActivityPanel(int uiPos)
    {
        ActivitySdk.ActivityPanel.Show(uiPos);
    }
}
