/*
 * Downloads an update package through Unity's WWW cache and records the result in isDownload.
 * SetDataUpdate shows this object and starts the StartUpdate coroutine, but only while no download
 * is running; otherwise it shows a tip. While a download runs, Update watches for an error, and
 * OnEnable resets the status to unDownload each time the object is shown. On success the saved
 * update version is raised to the target version and the save data is written.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum IsDownload { success, fail, unDownload };
public class UpdateGame : MonoBehaviour
{
    public WWW downloadWWW;
    [System.NonSerialized]public IsDownload isDownload;
    private void OnEnable()
    {
        isDownload = IsDownload.unDownload;
    }

    private void Update()
    {
        // An error seen mid-download ends the attempt at once: the status becomes fail and the
        // object is hidden.
        if (downloadWWW != null && downloadWWW.error != null)
        {
            downloadWWW = null;
            gameObject.SetActive(false);
            isDownload = IsDownload.fail;
        }
    }

    /// <summary>
    /// True only for the networked build, at or beyond the first chapter that needs the package,
    /// while the saved version is still below the target version.
    /// </summary>
    public bool GetIsNeedDataUpdate(int chapterI)
    {
        //只有网络版的才需要支持下载更新包
        return Data.self.build.isWWW
            && chapterI >= Data.self.minNeedUpdateChapterI
            && Data.self.saveUpdateVersion < Data.self.willUpdateVersion;
    }

    public void SetDataUpdate()
    {
        if (downloadWWW == null)
        {
            gameObject.SetActive(true);
            StartCoroutine(StartUpdate());
        }
        else
        {
            UiMgr.self.tipPanel.SetTip("更新包正在下载中......");
        }
    }

    private IEnumerator StartUpdate()
    {
        // The target version is passed as the cache version, so a package already cached for that
        // version is loaded instead of being downloaded again.
        downloadWWW = WWW.LoadFromCacheOrDownload(Data.self.UpdateAddress, Data.self.willUpdateVersion);
        yield return downloadWWW;
        if (downloadWWW.error == null)
        {
            Data.self.saveUpdateVersion = Data.self.willUpdateVersion;
            isDownload = IsDownload.success;
            Data.self.SetSaveData();
        }
        else
        {
            isDownload = IsDownload.fail;
        }
        downloadWWW = null;
        gameObject.SetActive(false);
    }
}
