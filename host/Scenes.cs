// The build list and what Unity's scene and prefab files would hold: the root objects, the
// components whose place the code cannot find by itself, and the inspector values no code sets.
// Everything else the stand-in engine makes itself: missing objects for Find and GetChild, missing
// components for GetComponent, and a script's null fields of engine or library types before its Awake.
using System;
using System.Collections.Generic;
using System.Linq;
using PixelCrushers.DialogueSystem;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using ZalviRix;
using elmeria;

namespace GameHost
{
    public static class Scenes
    {
        public static void Register()
        {
            Engine.AddScene("StartHere!!!", BuildStart);
            // Build indexes 1 and 2 are the prototype scenes HomeCtrl's buttons load.
            Engine.AddScene("Demo", BuildDemo);
            Engine.AddScene("gameplay test", BuildGameplayTest);
            Engine.AddScene("Main", BuildMain);
            // HomeCtrl's scene: nothing in the code loads it; the host's command line does (--scene Home).
            Engine.AddScene("Home", () => new GameObject("Home").AddComponent<HomeCtrl>());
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
            Managers();
            // StartView finds its LoginBtn and RNAuthPopup children.
            new GameObject("StartView").AddComponent<StartView>();
        }

        private static void Managers()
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
            // the dial's art: the big icon shows the time of day now
            foreach (var time in mePanel.oneDayTimes)
                Add<Image>(time.gameObject, "Big").sprite = Resources.Load<Sprite>("Sprites/dial_" + time.name);
            // the week's calendar: a day icon and its name (UpdateOppo walks DayNormal's children)
            string[] days = { "周一", "周二", "周三", "周四", "周五", "周六", "周日" };
            for (int i = 0; i < days.Length; i++)
            {
                var day = Add<Image>(mePanel.gameObject, "Top/Core/Oppo/DayNormal/Day" + (i + 1));
                Add<Text>(day.gameObject, "Text").text = days[i];
            }
            At(mePanel.gameObject, "Top/BuffTips").SetActive(false);   // shown while an income buff runs
            // shown when the Moment page has unread news
            var redPoint = Add<Image>(mePanel.gameObject, "Top/MomentBtn/RedPoint");
            redPoint.sprite = Resources.Load<Sprite>("Sprites/redPoint");
            redPoint.gameObject.SetActive(false);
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
            // sound effects and music are on in the scene; ReloadPopup switches them off when muted
            var setting = info.settingPopup.GetComponent<SettingPopup>();
            setting.soundEffect = Add<Toggle>(info.settingPopup, "soundEffect");
            setting.soundMusic = Add<Toggle>(info.settingPopup, "soundMusic");
            setting.soundEffect.isOn = setting.soundMusic.isOn = true;
            info.achievementPopup = Popup<AchievementPopup>(info, "AchievementPopup");
            info.useMagicPanelGo = Popup<UseMagicPopup>(info, "UseMagicPopup");
            // An option's ending shows the popup and then hides all popups (TriggerManager): the ending sits outside them.
            var ending = Add<EndingPopup>(canvas, "EndingPopup");
            // the ending's achievement name and effect sit in achParent, hidden when there is none
            ending.achParent = At(ending.gameObject, "achParent");
            ending.achName = Add<Text>(ending.achParent, "achName");
            ending.achEffect = Add<Text>(ending.achParent, "achEffect");
            info.endingPopupGo = ending.gameObject;
            info.chapterReplayGo = Popup<ChapterReplayPopup>(info, "ChapterReplayPopup");
            info.chapterEndGo = Popup<ChapterEndPopup>(info, "ChapterEndPopup");
            info.testPopup = TestPopup(Add<TestPopup>(info.gameObject, "TestPopup"));
            info.magicPopup = Popup<MagicPopup>(info, "MagicPopup");
            info.magicPopup.SetActive(false);
            var magicAnim = Add<TestMagic>(info.gameObject, "MagicAnim");
            magicAnim.assetList = new List<SkeletonDataAsset> { ScriptableObject.CreateInstance<SkeletonDataAsset>() };
            Add<TMPro.TextMeshProUGUI>(magicAnim.gameObject, "magicName");   // TestMagic shows and hides this child (found in children, or it hides itself)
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
            At(go, "Panel/coursePanel").GetComponent<CoursePage>().content = SwitchOff(At(go, "Panel/coursePanel/ScrollView/Viewport/Content"));
            At(go, "Panel/StorePanel").GetComponent<StorePage>().goodsContainer = SwitchOff(At(go, "Panel/StorePanel/goodsContainer"));
            At(go, "Panel/itemPanel").GetComponent<ItemPage>().itemContainer = SwitchOff(At(go, "Panel/itemPanel/itemContainer"));
            // ChapterEndPage hides the ad button's parent (its own group), not the page.
            At(go, "Panel/ChapterEndPanel").GetComponent<ChapterEndPage>().adsBtn = Add<Button>(go, "Panel/ChapterEndPanel/Ads/adsBtn");
            // An event's detail view (head, text, options, confirm and magic buttons) is hidden while only its "new event" button shows.
            var rt = At(go, "Panel/randomThingPanel_new").GetComponent<RandomthingPage>();
            rt.randomThing = At(rt.gameObject, "randomThing").transform;
            rt.smallHead = Add<Image>(rt.randomThing.gameObject, "smallHead");
            rt.descText = Add<Text>(rt.randomThing.gameObject, "descText");
            rt.optionParent = SwitchOff(At(rt.randomThing.gameObject, "optionParent"));   // reloading the page clears the choice
            rt.confirmBtn = Add<Button>(rt.randomThing.gameObject, "confirmBtn");
            rt.useMagicBtn = Add<Button>(rt.randomThing.gameObject, "useMagicBtn");
            // The fried-chicken shop's work and the three trainings (isTrain: the gain is basicConfigure.trainAdd).
            Work(At(go, "Panel/WorkPanel"), "FriedChicken", "打工", "在炸鸡店打了一天工", 1, 30, PropType.Prop_A, 0, false);
            Work(At(go, "Panel/TrainingPanel"), "TrainA", "锻炼感性", "锻炼了体魄", 1, 0, PropType.Prop_A, 0, true);
            Work(At(go, "Panel/TrainingPanel"), "TrainB", "锻炼理性", "锻炼了口才", 1, 0, PropType.Prop_B, 0, true);
            Work(At(go, "Panel/TrainingPanel"), "TrainC", "锻炼力量", "锻炼了心智", 1, 0, PropType.Prop_C, 0, true);
            At(go, "Panel/PeoplePanel").GetComponent<PeoplePage>().peopleItem = PersonItem(At(go, "Panel/PeoplePanel"));
            return go;
        }

        // A person's item (the prefab, hidden): two heart slots whose heart shows, with its art, once lit.
        private static GameObject PersonItem(GameObject list)
        {
            var person = At(list, "peopleItem");
            person.AddComponent<SinglePeople>().goodParent = At(person, "goodParent").transform;
            for (int i = 0; i < 2; i++)
            {
                var heart = Add<Image>(person, "goodParent/" + i + "/LockHeart/Heart");
                heart.sprite = Resources.Load<Sprite>("Sprites/heart");
                heart.gameObject.SetActive(false);
            }
            person.SetActive(false);
            return person;
        }

        // A list whose choice can be taken back (the pages set isOn false and hide their button; Unity's allowSwitchOff).
        private static Transform SwitchOff(GameObject list)
        {
            list.AddComponent<ToggleGroup>().allowSwitchOff = true;
            return list.transform;
        }

        private static void Work(GameObject panel, string name, string title, string desc, int costTime, int addCash, PropType propType, int addValue, bool isTrain)
        {
            var item = Add<SingleWorkView>(panel, name);
            Add<Text>(item.gameObject, "nameText").text = title;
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

        // The elmeria prototype: DataController and ChapCtrl on the root, their panels below. The panels call the managers
        // of "StartHere!!!" (EventManager, GameManager, DataManager, AchievementManager, AudioManager); made here when
        // none live on, their DataManager holds the prototype's own lists.
        private static void BuildDemo()
        {
            var demo = new GameObject("Demo");
            var data = demo.AddComponent<DataController>();
            var chap = demo.AddComponent<ChapCtrl>();
            data.currentThing = "";
            data.randomThingsList = Resources.LoadAll<RandomThingSO>("Data/RandomThings").ToList();
            data.courses = Resources.LoadAll<CourseSO>("Data/Courses").ToList();
            data.peopleList = Resources.LoadAll<PeopleSO>("Data/People").ToList();
            data.productList = Resources.LoadAll<ProductSO>("Data/Products").ToList();
            data.allMagicList = Resources.LoadAll<MagicSO>("Data/Magics").ToList();
            if (MainManager.Instance == null)
            {
                Managers();
                var manager = GameObject.Find("MainManager/DataManager").GetComponent<DataManager>();
                manager.peopleList = data.peopleList;
                manager.productList = data.productList;
                manager.allMagicList = data.allMagicList;
                manager.achievementList = Resources.LoadAll<AchievementSO>("Data/Acievements").ToList();
            }
            Add<Text>(demo, "infoPanel/dataPanel/chapterText").text = "章节 1";

            // The bottom tabs show the main page or the event page; ChapCtrl's Start switches the main one on.
            var group = Add<ToggleGroup>(demo, "Bottom");
            var main = At(demo, "MainPage");
            main.SetActive(false);
            var events = At(demo, "RandomThingPage");
            events.AddComponent<RandomThingPanel>();
            events.SetActive(false);
            chap.mainTab = Tab(group, "mainTab", main);
            chap.randomThingTab = Tab(group, "randomThingTab", events);

            chap.propretyGo = Add<PropretyCtrl>(main, "Proprety").gameObject;
            Add<MagicCtrl>(main, "Magic");
            chap.magicGo = At(main, "Magic/info");   // the magics are shown from chapter 2
            Add<ItemCtrl>(main, "Item");
            Add<PeopleCtrl>(main, "People").peopleItem = PersonItem(At(main, "People"));
            // The scene's triggers: a button a person lists that person, a button a magic gives that magic.
            foreach (var person in data.peopleList)
                Trigger(At(main, "People/Triggers"), EVENT_TYPE.ACTIVE_PEOPLE, person.peopleKey);
            foreach (var magic in data.allMagicList)
                Trigger(At(main, "Magic/Triggers"), EVENT_TYPE.GET_MAGIC, magic.magicKey);
            var mission = Add<MissionCtrl>(main, "Mission");
            var missionItem = Add<SingleMissionCtrl>(mission.gameObject, "missionItem");
            var done = Add<Text>(missionItem.gameObject, "doneTips");
            done.text = "已完成";
            missionItem.doneTips = done.gameObject;
            missionItem.gameObject.SetActive(false);
            mission.missionItem = missionItem.gameObject;
            // SignelCourse looks four levels up from an item for LearnBtn and Paint.
            Add<CoursePanel>(main, "Course").content = At(main, "Course/ScrollView/Viewport/Content").transform;
            At(main, "Course/LearnBtn").SetActive(false);   // shown while a course is chosen
            Add<StoreOneCtrl>(main, "Store");

            // Work: the boring button draws the events of no chapter, one button a chapter draws that chapter's,
            // the four trainings are wired in the inspector; chapter N's button shows from chapter N.
            var work = Add<WorkCtrl>(main, "Work");
            work.randomThingKeyList = data.randomThingsList.Where(x => x.chapType == ChapType.Pre).Select(x => x.randomThingKey).ToList();
            work.chapRandomThingBtn = Enumerable.Range(1, 5).Select(n => Add<Button>(work.gameObject, "WorkPanel/chap" + n + "Btn")).ToList();
            chap.chapOneShowList = new List<GameObject> { work.chapRandomThingBtn[0].gameObject };
            chap.chapTwoShowList = new List<GameObject> { work.chapRandomThingBtn[1].gameObject };
            chap.chapThreeShowList = new List<GameObject> { work.chapRandomThingBtn[2].gameObject };
            chap.chapFourShowList = new List<GameObject> { work.chapRandomThingBtn[3].gameObject };
            chap.chapFiveShowList = new List<GameObject> { work.chapRandomThingBtn[4].gameObject };
            Add<Button>(work.gameObject, "WorkPanel/daydreamBtn").onClick.AddListener(work.DayDreamClick);
            Add<Button>(work.gameObject, "WorkPanel/countSheepBtn").onClick.AddListener(work.CountSheepClick);
            Add<Button>(work.gameObject, "WorkPanel/fightBtn").onClick.AddListener(work.FightBtnClick);
            Add<Button>(work.gameObject, "WorkPanel/plankBtn").onClick.AddListener(work.PlankBtnClick);
        }

        private static void Trigger(GameObject parent, EVENT_TYPE passType, string passKey)
        {
            var trigger = Add<PeopleTrigger>(parent, passKey);
            trigger.passType = passType;
            trigger.passKey = passKey;
            trigger.gameObject.AddComponent<Button>().onClick.AddListener(trigger.OnTriggerHappened);
        }

        private static GameObject Tab(ToggleGroup group, string name, GameObject page)
        {
            var toggle = Add<Toggle>(group.gameObject, name);
            toggle.group = group;
            toggle.onValueChanged.AddListener(page.SetActive);
            return toggle.gameObject;
        }

        // The dialogue test: its button starts conversation "qwe" (wired in the inspector).
        private static void BuildGameplayTest()
        {
            var test = new GameObject("TestConversation").AddComponent<TestConversationCtrl>();
            test.dialogueBtn = Add<Button>(test.gameObject, "dialogueBtn");
            test.dialogueBtn.onClick.AddListener(test.ClickStartDialogue);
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
