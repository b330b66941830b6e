using UnityEngine;
using static Kit;

// The chapter scenes, registered for Application.LoadLevelAsync: a plain level (start, ground, win point) and its camera.
public static partial class MenuScene
{
    static void RegisterLevels()
    {
        for (int i = 0; i < ChapterN; i++) Host.RegisterScene(i + 1, "Chapter" + (i + 1), () => Level(false));
        Host.RegisterScene(ChapterN + 1, EndlessScene, () => Level(true));
    }

    static void Level(bool endless)
    {
        var go = Go("Level");
        var t = go.transform;
        Go("StartPoint", t);
        var ground = Go("Ground", t);
        ground.layer = 10;
        ground.transform.localPosition = new Vector3(0, -0.5f, 50);
        ground.AddComponent<BoxCollider>().size = new Vector3(10, 1, 120);
        if (endless) Add<AttackEndless>(Go("AttackEndless", t), "playerMoveSpeedBase", 5f, "addPlayerMoveSpeedWithLevel", 0.2f);
        else
        {
            var win = Go("WinPoint", t);
            win.transform.localPosition = new Vector3(0, 1, 100);
            var box = win.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(10, 4, 1);
            win.AddComponent<WinPoint>();
            LevelProps(t);
        }
        var cam = CameraRoot();
        go.SetActive(true);
        cam.SetActive(true);
    }
}
