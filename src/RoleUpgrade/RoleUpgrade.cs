/*
 * Shows a model of the current role, with its weapon and wing, inside the upgrade panel, and plays
 * a growth effect each time BtnCtl reports an upgrade. Each time the panel is enabled, it rereads
 * the selected role and equipment and rebuilds the model. It also adds its close action to
 * UiMgr.PanelAction and removes the last entry again when disabled.
 */
using UnityEngine;

namespace RoleUpgrade
{
    // 角色升级界面
    public class RoleUpgrade : MonoBehaviour
    {

        // 模特的位置（实例化指定模特时用）
        public Transform RolePos;

        private int curPlayerI, curWeaponI,curWingI;

        private Transform RoleTF;

        private Transform[] Weapon;
        private Transform Wing;

        // 升级特效
        public GameObject GrowEffect;

        private GameObject growEff;

        private Animator _animator;

        public BtnCtl btnCtl;

        /// <summary>
        /// Subscribed once in Awake rather than in OnEnable, so reopening the panel does not add
        /// duplicate handlers.
        /// </summary>
        private void Awake()
        {
            // 监听按钮升级事件
            btnCtl.SuccessAction += CreateEff;
        }
        #region Unity缺省函数

        private void OnEnable()
        {
            // 获得数据
            GetValue();

            // 克隆出对应的模特
            CloneTF();

            UiMgr.self.PanelAction.Add(() =>
            close());
        }

        private void OnDisable()
        {
            UiMgr.self.isFromStrong = false;

            // Pops the last back action, which assumes panels close in the reverse order they
            // opened.
            if (UiMgr.self.PanelAction.Count >= 1)
                UiMgr.self.PanelAction.RemoveAt(UiMgr.self.PanelAction.Count - 1);
        }
        #endregion

        // 克隆出对应的模特和武器赋值给 RoleTF 和 Weapon
        private void CloneTF()
        {

            // 清除已有的模型
            if (RoleTF)
                Destroy(RoleTF.gameObject);

            // 克隆人物
            RoleTF = UiMgr.self.CloneRole(curPlayerI, RolePos,this.transform);

            // 清除挂点上已有的武器
            int weaponPosCount = RoleTF.GetComponent<FindPos>().WeaponPos.Length;
            Weapon = new Transform[weaponPosCount];
            for (int i = 0; i < weaponPosCount; i++)
            {
                if (Weapon[i])
                    Destroy(Weapon[i].gameObject);
            }

            // 克隆武器和翅膀
            Weapon = UiMgr.self.CloneWeapon(curPlayerI,curWeaponI, RoleTF,this.transform);

            if (Wing)
                Destroy(Wing.gameObject);

            // Weapons and wing are attached to the new RoleTF, so the role must be cloned first.
            Wing = UiMgr.self.CloneWing(curPlayerI, curWingI,RoleTF,this.transform);
        }

        private void GetValue()
        {
            curPlayerI = Data.self.curPlayerI;
            curWeaponI = Data.self.savePlayers[curPlayerI].weaponI;
            curWingI = Data.self.savePlayers[curPlayerI].normalWingI;
        }

        // 围绕角色产生升级效果
        private void CreateEff(object sender, System.EventArgs e)
        {
            // Because worldPositionStays is false, this spawn position becomes the effect's local
            // offset under RoleTF, so the effect sits on the role.
            growEff = (GameObject)Instantiate(GrowEffect, Vector3.zero, Quaternion.identity);
            BRARIRA.UIDepth.UIDepthMgr.self.SetRendersDepth(gameObject, growEff.gameObject);
            growEff.transform.SetParent(RoleTF, false);
            // Plays the upgrade animation on the first Animator found under the cloned role.
            _animator = RoleTF.GetComponentInChildren<Animator>();
            _animator.SetTrigger("3");
        }

        //  关闭和开启界面
        public void close()
        {
            this.gameObject.SetActive(false);
        }

        public void OpenPanel()
        {
            this.gameObject.SetActive(true);
        }
    }
}
