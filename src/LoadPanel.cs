/*
 * Shows a loading screen with a random tip and a fill bar that follows an asynchronous scene load.
 * OnEnable resets the bar, picks the tip and stops the background and speech audio. The caller
 * then runs one of the StartLoadScene coroutines, which drives the bar and hides the panel when
 * loading ends. The two overloads differ only in loading by build index or by scene name.
 */
using UnityEngine; using System.Collections; using UnityEngine.UI;
public class LoadPanel : MonoBehaviour {
    public Text TipText;
    [TextArea(1, 2)] // 最小1行，最大2行。
    public string[] TipStrings;
    public Image progaressIma;
    void OnEnable() {			
        progaressIma.fillAmount = 0;
        // The int overload of Random.Range excludes its maximum, so the index runs from 0 to
        // TipStrings.Length - 1. TipStrings must not be empty.
        TipText.text = "小提示：" + TipStrings[UnityEngine.Random.Range(0, TipStrings.Length)];
        Data.self.bgAS.Stop();
        Data.self.speakAS.Stop();
    }
    public IEnumerator StartLoadScene(int sceneI) {
        float DisplayProgress = 0.0f; //（显示上）加载进度
        float ToProgress = 0.0f; // 实际加载进度
        yield return new WaitForEndOfFrame();
        AsyncOperation SceneAsyncOperation = new AsyncOperation();
        SceneAsyncOperation = Application.LoadLevelAsync(sceneI);
        while (!SceneAsyncOperation.isDone) {
            ToProgress = SceneAsyncOperation.progress;
            // The shown value climbs 0.01 per frame toward the real progress, which is re-read
            // only after the bar catches up. A reading of 0.3 takes about 30 frames to reach.
            while (DisplayProgress < ToProgress) {
                DisplayProgress += 0.01f;
                progaressIma.fillAmount = DisplayProgress;
                yield return null;
            }
            yield return null;
        }
        // After the load is done the bar keeps climbing 0.01 per frame up to 1. From 0.9 it needs
        // about ten more frames before the panel hides.
        ToProgress = 1.0f;
        while (DisplayProgress < ToProgress) {
            DisplayProgress += 0.01f;
            progaressIma.fillAmount = DisplayProgress;
            yield return null;
        }
        gameObject.SetActive(false); //由于启动场景只为了做游戏准备工作，所以这时就可以将它的画布隐藏了
    }
    public IEnumerator StartLoadScene(string sceneStr) {
        float DisplayProgress = 0.0f; //（显示上）加载进度
        float ToProgress = 0.0f; // 实际加载进度
        yield return new WaitForEndOfFrame();
        AsyncOperation SceneAsyncOperation = new AsyncOperation();
        SceneAsyncOperation = Application.LoadLevelAsync(sceneStr);
        while (!SceneAsyncOperation.isDone) {
            ToProgress = SceneAsyncOperation.progress;
            while (DisplayProgress < ToProgress) {
                DisplayProgress += 0.01f;
                progaressIma.fillAmount = DisplayProgress;
                yield return null;
            }
            yield return null;
        }
        ToProgress = 1.0f;
        while (DisplayProgress < ToProgress) {
            DisplayProgress += 0.01f;
            progaressIma.fillAmount = DisplayProgress;
            yield return null;
        }
        gameObject.SetActive(false); //由于启动场景只为了做游戏准备工作，所以这时就可以将它的画布隐藏了
    }
}
