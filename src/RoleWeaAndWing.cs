using UnityEngine;

/// <summary>
/// Hero model of the role-select carousel (its root carries FindPos). The selected hero shows
/// normally and the others, and any hero not owned, show blackObj, their dark look; weapon and
/// wing copies are rebuilt from the save when asked.
/// </summary>
public class RoleWeaAndWing : MonoBehaviour
{
    public int playerI;
    public GameObject blackObj;
    Transform[] weaponTFs = new Transform[0];
    Transform wingTF;

    public void ShowBlack(bool isBlack, bool isCloneWeapon, bool isCloneWing)
    {
        blackObj.SetActive(isBlack || Data.self.savePlayers[playerI].level <= 0);
        Transform panelTF = UiMgr.self.selectRolePanel.transform;
        if (isCloneWeapon)
        {
            for (int i = 0; i < weaponTFs.Length; i++)
                Destroy(weaponTFs[i].gameObject);
            weaponTFs = UiMgr.self.CloneWeapon(playerI, Data.self.savePlayers[playerI].weaponI, transform, panelTF);
        }
        if (isCloneWing)
        {
            if (wingTF)
                Destroy(wingTF.gameObject);
            wingTF = UiMgr.self.CloneWing(playerI, Data.self.savePlayers[playerI].normalWingI, transform, panelTF);
        }
    }
}
