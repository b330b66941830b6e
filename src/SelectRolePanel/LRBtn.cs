/*
 * The left and right arrows rotate the hero carousel one slot with a 0.2 second tween, then replay
 * the featured hero's animation and voice.
 */
using UnityEngine;

namespace SelectRolePanel
{
    public class LRBtn : MonoBehaviour
    {
        public void LBtn()
        {
            UiMgr.self.selectRolePanel.roles.Move(false, 0.2f);
            UiMgr.self.selectRolePanel.roles.SetRoleAnimAndAudio();
           

        }
        public void RBtn()
        {
    
            UiMgr.self.selectRolePanel.roles.Move(true, 0.2f);
            UiMgr.self.selectRolePanel.roles.SetRoleAnimAndAudio();
        }
    }
}
