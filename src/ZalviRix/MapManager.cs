/*
 * Drives the map scene. Awake finds the sprite renderers and a Spine skeleton once.
 * InstantiateBuilding spawns one building object per entry in the data manager's building list and
 * registers each controller in PoolManager. Setting CurrentTime stores the value and calls
 * UpdateMapState, which swaps the skin, cross-fades four sprites and then asks every registered
 * controller to update its state. Awake must run before the first time change, and
 * InstantiateBuilding before the two update methods have controllers to walk.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using System.Linq;

namespace ZalviRix
{
    /// <summary>
    /// 单项指引配置数据 支撑界面流程
    /// </summary>
    [System.Serializable]
    public class SingleGuide
    {
        /// <summary>
        /// Placement data for one guide step: the shown area, a text position and text, and an
        /// alignment.
        /// </summary>
        public int id;
        public Vector3 showPos;
        public float showWidth;
        public float showHeight;
        public Vector3 infoPos;
        [Multiline(2)]
        public string info;
        public AlignType alignType;
        /// <summary>
        /// Builds "Guide" followed by the id, so id 3 gives "Guide3".
        /// </summary>
        private string GuideName { get { return "Guide" + id.ToString(); } }
    }

    public class MapManager : MonoBehaviour
    {
        /// <summary>
        /// Awake sets this only when it is still null, so the first MapManager to wake stays the
        /// instance.
        /// </summary>
        private static MapManager instance;

        private SkeletonAnimation mapSkeletonAnim;
        private Spine.Skeleton skeleton;
        private SpriteRenderer mapBg, buildingBg;
        private SpriteRenderer mapMistUp, mapMistDown;
        private Transform buildingArea;

        [HideInInspector] public TimeType _currentTime;

        public static MapManager Instance { get => instance; set { } }
        public TimeType CurrentTime
        {
            get => _currentTime;
            set
            {
                // The value is stored before UpdateMapState runs because that method's skin switch
                // reads CurrentTime rather than its parameter.
                _currentTime = value;
                UpdateMapState(value);
            }
        }

        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            // These lookups go by fixed scene paths, and GetComponent is called on the results
            // directly, so a missing object stops Awake with an exception.
            mapSkeletonAnim = GameObject.Find("MainCanvas/Panel/MePanel/Top/Cloud").GetComponent<SkeletonAnimation>();
            skeleton = mapSkeletonAnim.Skeleton;

            mapBg = transform.Find("Bg/background").GetComponent<SpriteRenderer>();
            buildingBg = transform.Find("Bg/BuildingBg").GetComponent<SpriteRenderer>();
            // MistUp hangs under the cloud skeleton's transform, not under this map.
            mapMistUp = mapSkeletonAnim.transform.Find("MistUp").GetComponent<SpriteRenderer>();
            mapMistDown = transform.Find("Bg/MistDown").GetComponent<SpriteRenderer>();
            buildingArea = transform.Find("BuildingArea");
        }

        public void InstantiateBuilding()
        {
            if (DataManager.Instance.buildingList != null && DataManager.Instance.buildingList.Count > 0)
            {
                // Old buildings are destroyed before rebuilding, but Unity's Destroy takes effect
                // at the end of the frame, so they still sit under buildingArea until then.
                if (buildingArea.childCount > 0)
                {
                    foreach (Transform childTransform in buildingArea)
                    {
                        Destroy(childTransform.gameObject);
                    }
                }
                GameObject buildPrefab = Resources.Load("Prefabs/Building/BuildingOfSpriteType") as GameObject;
                // The shared controller list is emptied so that only the controllers created below
                // are registered.
                PoolManager.Instance.buildingControllers.Clear();
                foreach (var item in DataManager.Instance.buildingList)
                {
                    GameObject building = GameObject.Instantiate(buildPrefab, buildingArea);
                    // Each building is placed by looking up its key in the configured position
                    // table.
                    building.transform.localPosition = DataManager.Instance.basicConfigure.buildingPosition[item.buildingKey];
                    BuildingController tempController = building.GetComponent<BuildingController>();
                    tempController.building = item;
                    tempController.SetSortOrder();
                    tempController.rtList = DataManager.Instance.GetTargetRandomThing(item.buildingKey, LevelManager.Instance.CurrentLevel);
                    tempController.peopleList = DataManager.Instance.GetTargetPeople(item.buildingKey);

                    // Lower-chapter books are appended first and the current level's products
                    // after them, so the controller's list keeps that order.
                    List<elmeria.ProductSO> lowerChapterProductList = DataManager.Instance.GetLowerChapterBook(item.buildingKey, LevelManager.Instance.CurrentLevel);
                    for (int i = 0; i < lowerChapterProductList.Count; i++)
                    {
                        tempController.prodcutList.Add(lowerChapterProductList[i]);
                    }

                    var productList = DataManager.Instance.GetTargetProduct(item.buildingKey, LevelManager.Instance.CurrentLevel).ToList();
                    for (int i = 0; i < productList.Count; i++)
                    {
                        tempController.prodcutList.Add(productList[i]);
                    }
                    PoolManager.Instance.buildingControllers.Add(tempController);
                }

                // Income and labels are refreshed only after every controller is registered,
                // because both read the full list.
                GameManager.Instance.UpdateCoinsPerSecond();
                UpdateBuildingInfo();
            }
        }

        public void UpdateMapState(TimeType timeType)
        {
            string skinName = "";
            switch (CurrentTime)
            {
                case TimeType.Morning:
                    skinName = "mor";
                    break;
                case TimeType.Afternoon:
                    skinName = "aft";
                    break;
                case TimeType.Evening:
                    skinName = "eve";
                    break;
            }
            // The time's skin is copied into a fresh combined skin. Resetting the slots to the
            // setup pose makes the new skin's attachments show.
            Spine.Skin customSkin = new Spine.Skin("custom-skin");
            customSkin.AddSkin(skeleton.Data.FindSkin(skinName));
            skeleton.SetSkin(customSkin);
            skeleton.SetSlotsToSetupPose();

            // The enum's integer value indexes each sprite array, so every array needs an entry at
            // the position of each time value.
            Tools.TimeChangeAnim(mapBg, DataManager.Instance.basicConfigure.mapBgSprites[(int)timeType]);
            Tools.TimeChangeAnim(buildingBg, DataManager.Instance.basicConfigure.buildingBgSprites[(int)timeType]);
            Tools.TimeChangeAnim(mapMistUp, DataManager.Instance.basicConfigure.mapUpMistSprites[(int)timeType]);
            Tools.TimeChangeAnim(mapMistDown, DataManager.Instance.basicConfigure.mapDownMistSprites[(int)timeType]);
            UpdateBuildingState();
        }

        /// <summary>
        /// 更新建筑信息
        /// </summary>
        public void UpdateBuildingInfo()
        {
            if (PoolManager.Instance.buildingControllers.Count > 0)
            {
                foreach (BuildingController tempController in PoolManager.Instance.buildingControllers)
                {
                    BuildingSO building = tempController.building;
                    // Only auto-gain buildings show an income label. The max-level test comes
                    // first, so a building whose level equals its limit shows "(MAX)" even when
                    // that level is 0. For example, level 3 below its limit shows the per-second
                    // gain followed by "/s(Lv.3)".
                    if (building.buildingType == BuildingType.AutoGain)
                    {
                        tempController.ShowInfo();                      
                        if (building.buildingLevel == building.levelLimit)
                        {
                            tempController.SetCpsText(string.Format("{0}/s(MAX)", Tools.FormatNumberViaChinese(building.GetCurrentGainPerSecond())));
                        }
                        else if (building.buildingLevel == 0)
                        {
                            tempController.SetCpsText("");
                        }
                        else
                        {
                            tempController.SetCpsText(string.Format("{0}/s(Lv.{1})", Tools.FormatNumberViaChinese(building.GetCurrentGainPerSecond()), building.buildingLevel));
                        }
                    }
                    else
                    {
                        tempController.HideInfo();
                    }
                    // Tips are refreshed for every building, whatever its type.
                    tempController.SetRTTips();
                }
            }
        }

        public void UpdateBuildingState()
        {
            if (PoolManager.Instance.buildingControllers.Count > 0)
            {
                foreach (BuildingController tempController in PoolManager.Instance.buildingControllers)
                {
                    tempController.UpdateState();
                }
            }
        }

    }
}
