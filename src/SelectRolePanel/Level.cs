/*
 * Draws the current hero's level as red number sprites, rebuilding them only when the level
 * differs from the cached one. The initial -1 forces the first draw.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SelectRolePanel
{
    public class Level : MonoBehaviour {

        public Image[] RoleLevel;
        int CurRoleLevel = -1;

        void Update()
        {
            ShowLevel();
        }

        void ShowLevel()
        {
            if (CurRoleLevel != Data.self.savePlayers[Data.self.curPlayerI].level)
            {
                CurRoleLevel = Data.self.savePlayers[Data.self.curPlayerI].level;
                UiMgr.self.SetImageNumber(CurRoleLevel, RoleLevel, UiMgr.NumSpriteEnum.Red);
            }
        }
    }
}
