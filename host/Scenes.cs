// The build list and what Unity's scene and prefab files would hold: the root objects, the
// components whose place the code cannot find by itself, and the inspector values no code sets.
// Everything else comes from the stand-in engine's conventions (DESIGN.md).
using System;
using System.Collections.Generic;
using System.Linq;
using PixelCrushers.DialogueSystem;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using ZalviRix;

namespace GameHost
{
    public static class Scenes
    {
        public static void Register()
        {
            Engine.AddScene("StartHere!!!", BuildStart);
            // Build indexes 1 and 2 are the prototype scenes HomeCtrl's buttons load (issue 13 fills them).
            Engine.AddScene("Demo", () => { });
            Engine.AddScene("gameplay test", () => { });
            Engine.AddScene("Main", BuildMain);
            Engine.RegisterPrefab("Prefabs/Building/BuildingOfSpriteType", BuildingPrefab());
        }

        // Transform.Find makes the missing objects of the path (the engine's convention).
        private static GameObject At(GameObject parent, string path)
        {
            return parent.transform.Find(path).gameObject;
        }

        private static T Add<T>(GameObject parent, string path) where T : Component
        {
            return At(parent, path).AddComponent<T>();
        }

        private static void BuildStart()
        {
            // MainManager and its managers and the Dialogue System's manager live on (DontDestroyOnLoad);
            // a reloaded scene's copies would only destroy themselves.
            if (MainManager.Instance == null)
            {
                new GameObject("Dialogue Manager").AddComponent<DialogueSystemController>();
                var main = new GameObject("MainManager");
                main.AddComponent<MainManager>();
                Add<EventManager>(main, "EventManager");
                Add<GameManager>(main, "GameManager");
                Add<DataManager>(main, "DataManager").basicConfigure = Resources.Load<ConfigureSO>("Data/BasicConfigure");
                var save = Add<SaveManager>(main, "SaveManager");
                save.saveBasic = ScriptableObject.CreateInstance<SaveBasicSO>();
                save.achBasic = ScriptableObject.CreateInstance<AchBasicSO>();
                Add<LevelManager>(main, "LevelManager");
                Add<LoadingManager>(main, "LoadingManager");
                Add<AudioManager>(main, "AudioManager");
                Add<AdsManager>(main, "AdsManager");
                Add<AntiAddictionManager>(main, "AntiAddictionManager");
                Add<ZalviRix.TapTap>(main, "TapTap");
                Add<TapMomentManager>(main, "TapMomentManager");
                Add<AchievementManager>(main, "AchievementManager");
                Add<OfflineManager>(main, "OfflineManager");
                Add<PoolManager>(main, "PoolManager");
                // the conversation starts when TriggerManager switches it on
                Add<DialogueSystemTrigger>(main, "DialogueTrigger").gameObject.SetActive(false);
                Add<TriggerManager>(main, "TriggerManager");
            }
            // StartView finds its LoginBtn and RNAuthPopup children.
            new GameObject("StartView").AddComponent<StartView>();
        }

        private static void BuildMain()
        {
            var camera = new GameObject("Main Camera");
            camera.AddComponent<Camera>();
            camera.tag = "MainCamera";

            var canvas = new GameObject("MainCanvas");
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<MainView>();
            var mePanel = Add<MePanel>(canvas, "Panel/MePanel");
            // index i is TimeType(2 - i): evening, afternoon, morning
            mePanel.oneDayTimes = new[] { "Evening", "Afternoon", "Morning" }
                .Select(n => At(mePanel.gameObject, "Top/Core/Oppo/OneDay/" + n).transform).ToArray();
            // the week's calendar: a day icon and its name (UpdateOppo walks DayNormal's children)
            string[] days = { "周一", "周二", "周三", "周四", "周五", "周六", "周日" };
            for (int i = 0; i < days.Length; i++)
            {
                var day = Add<Image>(mePanel.gameObject, "Top/Core/Oppo/DayNormal/Day" + (i + 1));
                Add<Text>(day.gameObject, "Text").text = days[i];
            }
            Add<GroundView>(canvas, "GroundView");

            var info = Add<InfoPanelCtrl>(canvas, "InfoPanel");
            // Toasts live outside the popups' parent, which HIDE_ALL_POPUP empties.
            info.justInfoFatherGo = At(canvas, "Infos");
            info.justInfoPanelGo = At(canvas, "Infos/JustInfo");
            info.chapTargetPanelGo = At(info.gameObject, "ChapTarget");
            info.chapTargetPanelGo.tag = "Target";
            info.buildingPopup = BuildingPopup(At(info.gameObject, "BuildingPopup"));
            info.offlineGainPopup = Popup<OfflineGainPopup>(info, "OfflineGainPopup");
            info.offlineGainPopup.SetActive(false);
            info.settingPopup = Popup<SettingPopup>(info, "SettingPopup");
            info.achievementPopup = Popup<AchievementPopup>(info, "AchievementPopup");
            info.useMagicPanelGo = Popup<UseMagicPopup>(info, "UseMagicPopup");
            info.endingPopupGo = Popup<EndingPopup>(info, "EndingPopup");
            info.chapterReplayGo = Popup<ChapterReplayPopup>(info, "ChapterReplayPopup");
            info.chapterEndGo = Popup<ChapterEndPopup>(info, "ChapterEndPopup");
            info.testPopup = TestPopup(Add<TestPopup>(info.gameObject, "TestPopup"));
            info.magicPopup = Popup<MagicPopup>(info, "MagicPopup");
            info.magicPopup.SetActive(false);
            var magicAnim = Add<TestMagic>(info.gameObject, "MagicAnim");
            magicAnim.assetList = new List<SkeletonDataAsset> { ScriptableObject.CreateInstance<SkeletonDataAsset>() };
            info.magicAnimGo = magicAnim.gameObject;

            new GameObject("MapManager").AddComponent<MapManager>();
            new GameObject("MenuManager").AddComponent<MenuManager>();
            new GameObject("GuideManager").AddComponent<GuideManager>();
        }

        private static GameObject Popup<T>(InfoPanelCtrl info, string name) where T : Component
        {
            return Add<T>(info.gameObject, name).gameObject;
        }

        // Tabs of the building popup: panel, its page class, its toggle and the toggle's tap type (index-aligned lists).
        private static readonly (string panel, Type page, string toggle, BuildingTapType tap)[] Tabs =
        {
            ("randomThingPanel_new", typeof(RandomthingPage), "RandomthingToggle", BuildingTapType.Randomthing),
            ("SelfHomePanel", typeof(SelfHomePage), "SelfHomeToggle", BuildingTapType.SelfHome),
            ("BuildingPanel", typeof(BuildingPage), "BuildingToggle", BuildingTapType.Building),
            ("MissionPanel", typeof(MissionPage), "MissionToggle", BuildingTapType.Mission),
            ("WorkPanel", typeof(WorkPage), "WorkToggle", BuildingTapType.Work),
            ("CashBoxPanel", typeof(CashBoxPage), "CashBoxToggle", BuildingTapType.CashBox),
            ("StorePanel", typeof(StorePage), "StoreToggle", BuildingTapType.Store),
            ("BoxPanel", typeof(BoxPage), "BoxToggle", BuildingTapType.Box),
            ("PeoplePanel", typeof(PeoplePage), "peopleToggle", BuildingTapType.People),
            ("itemPanel", typeof(ItemPage), "itemToggle", BuildingTapType.Item),
            ("coursePanel", typeof(CoursePage), "courseToggle", BuildingTapType.Course),
            ("TrainingPanel", typeof(WorkPage), "TrainingToggle", BuildingTapType.Training),
            ("DaysPanel", typeof(DaysPage), "DaysToggle", BuildingTapType.None),
            ("ChapterEndPanel", typeof(ChapterEndPage), "ChapterEndToggle", BuildingTapType.ChapterEnd),
            ("GainBuffPanel", typeof(GainBuffPage), "GainBuffToggle", BuildingTapType.GainBuff),
        };

        private static GameObject BuildingPopup(GameObject go)
        {
            var popup = go.AddComponent<BuildingPopup>();
            popup.panels = new List<Transform>();
            popup.toggles = new List<Toggle>();
            var group = Add<ToggleGroup>(go, "SwitchBtns");
            foreach (var tab in Tabs)
            {
                var panel = At(go, "Panel/" + tab.panel);
                panel.AddComponent(tab.page);
                popup.panels.Add(panel.transform);
                var toggle = Add<Toggle>(go, "SwitchBtns/" + tab.toggle);
                toggle.group = group;
                toggle.gameObject.AddComponent<TapToggle>().tapType = tab.tap;
                popup.toggles.Add(toggle);
            }
            // SignelCourse looks four levels up from an item for LearnBtn and Paint.
            At(go, "Panel/coursePanel").GetComponent<CoursePage>().content = At(go, "Panel/coursePanel/ScrollView/Viewport/Content").transform;
            // An event's detail view (head, text, options, confirm and magic buttons) is hidden while only its "new event" button shows.
            var rt = At(go, "Panel/randomThingPanel_new").GetComponent<RandomthingPage>();
            rt.randomThing = At(rt.gameObject, "randomThing").transform;
            rt.smallHead = Add<Image>(rt.randomThing.gameObject, "smallHead");
            rt.descText = Add<Text>(rt.randomThing.gameObject, "descText");
            rt.optionParent = At(rt.randomThing.gameObject, "optionParent").transform;
            rt.optionParent.gameObject.AddComponent<ToggleGroup>().allowSwitchOff = true;   // reloading the page clears the choice
            rt.confirmBtn = Add<Button>(rt.randomThing.gameObject, "confirmBtn");
            rt.useMagicBtn = Add<Button>(rt.randomThing.gameObject, "useMagicBtn");
            // The fried-chicken shop's work and the three trainings (isTrain: the gain is basicConfigure.trainAdd).
            Work(At(go, "Panel/WorkPanel"), "FriedChicken", "在炸鸡店打了一天工", 1, 30, PropType.Prop_A, 0, false);
            Work(At(go, "Panel/TrainingPanel"), "TrainA", "锻炼了体魄", 1, 0, PropType.Prop_A, 0, true);
            Work(At(go, "Panel/TrainingPanel"), "TrainB", "锻炼了口才", 1, 0, PropType.Prop_B, 0, true);
            Work(At(go, "Panel/TrainingPanel"), "TrainC", "锻炼了心智", 1, 0, PropType.Prop_C, 0, true);
            return go;
        }

        private static void Work(GameObject panel, string name, string desc, int costTime, int addCash, PropType propType, int addValue, bool isTrain)
        {
            var item = Add<SingleWorkView>(panel, name);
            item.desc = desc;
            item.costTime = costTime;
            item.addCash = addCash;
            item.propType = propType;
            item.addValue = addValue;
            item.isTrain = isTrain;
        }

        // One magic toggle a magic (the popup collects the active Toggles below toggleParent).
        private static GameObject TestPopup(TestPopup popup)
        {
            popup.toggleParent = At(popup.gameObject, "Magics").transform;
            int count = Resources.LoadAll<elmeria.MagicSO>("Data/Magics").Length;
            for (int i = 0; i < count; i++)
            {
                var item = Add<TestMagicToggle>(popup.toggleParent.gameObject, "Magic" + i);
                item.toggle = item.gameObject.AddComponent<Toggle>();
                item.magicName = Add<Text>(item.gameObject, "magicName");   // read in the popup's OnEnable, before the item wakes
            }
            return popup.gameObject;
        }

        // The building prefab with its mission (BuildingController.mission is set nowhere in code).
        private static GameObject BuildingPrefab()
        {
            var go = new GameObject("BuildingOfSpriteType");
            var building = go.AddComponent<BuildingController>();
            building.mission = Resources.LoadAll<MissionSO>("Data/Missions").FirstOrDefault();
            building.buildingParent = At(go, "Building").transform;
            building.buildingRenderer = Add<SpriteRenderer>(go, "Building/building");
            building.tips = At(go, "Tips");
            building.adsTips = At(go, "Tips/adsTips");
            building.endTips = At(go, "Tips/endTips");
            // its parent is shown and hidden with the cps label
            building.cpsText = Add<Text>(go, "Cps/cpsText");
            return go;
        }
    }
}
