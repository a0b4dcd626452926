/*
 * Singleton holding building controllers and a list of dialogue variable names. Awake fills the
 * variable list, and GetBuildingCtrlByKey finds a controller by its building key.
 */
using System.Collections.Generic;
using UnityEngine;
using elmeria;

namespace ZalviRix
{
    public class PoolManager : MonoBehaviour
    {
        private static PoolManager instance;      //单例

        public List<BuildingController> buildingControllers = new List<BuildingController>();

        public List<string> dialogueVariables = new List<string>();

        public BuildingController buildingController;

        public List<GoodsSO> uncleBox;

        public static PoolManager Instance
        {
            get { return instance; }
            set { }
        }


        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            else
            {
                // Destroy is deferred to the end of the frame, so a duplicate still runs the
                // additions below on its own list before it is removed.
                Destroy(this.gameObject);
            }

            //添加所有的对话里变量
            dialogueVariables.Add("FriedChickenWorkTap"); // 成为炸鸡厂员工
            dialogueVariables.Add("FriendSealTap"); // 与朋友密谈
            dialogueVariables.Add("PropSealTap"); // 与队长密谈
            dialogueVariables.Add("PropStoreTap"); // 拜韭狙作为自己道具商
            dialogueVariables.Add("SisterCsahBoxTap"); // 全款买辣椒箱子
            dialogueVariables.Add("SisterSealTap"); // 与好姐姐密谈
        }

        public BuildingController GetBuildingCtrlByKey(BuildingNameType key)
        {
            // Find returns the first controller whose building key matches, or null. A miss is
            // logged as an error and null is returned to the caller.
            BuildingController controller = buildingControllers.Find(x => x.building.buildingKey == key);
            if (controller != null)
            {
                return controller;
            }
            Debug.LogError("未找到目标控制器：" + key.ToString());
            return null;
        }

    }
}
