/*
 * Plays Dialogue System conversations for random-thing events and routes the game afterwards.
 * OnEvent turns the two random-thing dialogue events into ShowDialogue calls. ShowDialogue
 * installs a fresh conversation-end handler, then either starts the conversation through a sibling
 * DialogueSystemTrigger or, when the conversation has no valid entry, runs the same follow-up at
 * once. The end handler records the dialogue as seen, triggers dialogue achievements and guide
 * steps, restores building clicks through RTDialogueEnd, and posts events that return to the
 * building or set the chapter target. Option dialogues also apply the page's choice.
 */
using PixelCrushers.DialogueSystem;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using elmeria;

namespace ZalviRix
{
    public class TriggerManager : MonoBehaviour, IListener
    {
        private static TriggerManager instance;      //单例
        private DialogueSystemTrigger dialogueTrigger;

        [HideInInspector]
        public Canvas dialogueCanves;

        private Button dialogueSkipBtn;

        /// <summary>
        /// False while a conversation is running; RTDialogueEnd sets it back to true.
        /// </summary>
        public bool canClick = true;

        DialogueSystemEvents.TransformEvent conversationStart;
        DialogueSystemEvents.TransformEvent conversationEnd;

        /// <summary>
        /// Lets guide step 5 start only once per TriggerManager instance.
        /// </summary>
        private bool isFirst = true;
        public static TriggerManager Instance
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
                Destroy(this.gameObject);
            }
            // Awake expects a sibling named DialogueTrigger under the same parent, with a Canvas
            // child that holds SkipBtn. It also expects a DialogueManager instance carrying
            // DialogueSystemEvents. If any of these is absent, the lookup throws here.
            dialogueTrigger = transform.parent.Find("DialogueTrigger").GetComponent<DialogueSystemTrigger>();
            dialogueCanves = dialogueTrigger.transform.Find("Canvas").GetComponent<Canvas>();
            dialogueSkipBtn = dialogueTrigger.transform.Find("Canvas/SkipBtn").GetComponent<Button>();
            dialogueSkipBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayUiSound(MusicType.CLICK_CLOSE);
                DialogueManager.StopConversation();
            });
            conversationStart = DialogueManager.instance.GetComponent<DialogueSystemEvents>().conversationEvents.onConversationStart;
            conversationEnd = DialogueManager.instance.GetComponent<DialogueSystemEvents>().conversationEvents.onConversationEnd;
        }

        /// <summary>
        /// 加载数据时订阅(必须放在onEnable之前)
        /// </summary>
        public void Init()
        {
        }


        /// <summary>
        /// 注册监听
        /// </summary>
        public void AddListeners()
        {
            // Only the two random-thing types are handled in OnEvent; the mission types registered
            // here fall through its switch and do nothing.
            EventManager.Instance.RemoveEvent(EVENT_TYPE.MISSION_START);
            EventManager.Instance.AddListener(EVENT_TYPE.MISSION_START, this);
            EventManager.Instance.RemoveEvent(EVENT_TYPE.MISSION_END);
            EventManager.Instance.AddListener(EVENT_TYPE.MISSION_END, this);

            EventManager.Instance.RemoveEvent(EVENT_TYPE.SHOW_MISSION_DIALOGUE);
            EventManager.Instance.AddListener(EVENT_TYPE.SHOW_MISSION_DIALOGUE, this);

            EventManager.Instance.RemoveEvent(EVENT_TYPE.SHOW_RANDOM_THING_DIALOGUE);
            EventManager.Instance.AddListener(EVENT_TYPE.SHOW_RANDOM_THING_DIALOGUE, this);

            EventManager.Instance.RemoveEvent(EVENT_TYPE.SHOW_RANDOM_THING_DIALOGUE_OPTION);
            EventManager.Instance.AddListener(EVENT_TYPE.SHOW_RANDOM_THING_DIALOGUE_OPTION, this);

        }

        public void OnEvent(EVENT_TYPE eventType, Component sender, Object param = null)
        {
            switch (eventType)
            {
                case EVENT_TYPE.SHOW_RANDOM_THING_DIALOGUE: // 显示任意事件
                    {
                        // param must be a PassString, and its value is the conversation name.
                        string randomThingdialogue = (param as PassString).value;
                        ShowDialogue(randomThingdialogue);
                    }
                    break;
                case EVENT_TYPE.SHOW_RANDOM_THING_DIALOGUE_OPTION: // 显示任意事件抉择
                    {
                        string randomThingdialogue = (param as PassString).value;
                        // For option dialogues, the sender is the RandomthingPage whose DealOption
                        // runs after the conversation.
                        RandomthingPage rrandomthingPage = sender as RandomthingPage;
                        ShowDialogue(randomThingdialogue, rrandomthingPage, true);
                    }
                    break;

            }
        }

        /// <summary>
        /// Both paths end with the same follow-up: RTDialogueEnd, then one of three branches.
        /// Option dialogues get DealOption plus MOVE_IN_BUILDING_POPUP and HIDE_ALL_POPUP;
        /// "gameTarget_phrase" gets SET_CHAPTER_TARGET; anything else gets MOVE_IN_BUILDING_POPUP.
        /// Without a valid entry, the follow-up runs immediately, the dialogue is not marked seen,
        /// and no achievement or guide check runs.
        /// </summary>
        void ShowDialogue(string dialogueName, RandomthingPage sender = null, bool isDeal = false)
        {
            // 对话开始时执行
            conversationStart.RemoveAllListeners();
            conversationStart.AddListener(t =>
            {
                Debug.Log("对话开始");
            });

            // 对话结束时执行
            conversationEnd.RemoveAllListeners();
            // The end event is cleared first, so only this call's handler runs when the
            // conversation ends, using the dialogueName, sender and isDeal it captured.
            conversationEnd.AddListener(t =>
            {
                // 是否是第一次打开主题剧情
                if (GameManager.Instance.lookDialogueDic.ContainsKey(dialogueName))
                {
                    // The achievement basics are saved only when a dialogue becomes seen for the
                    // first time; ending an already seen dialogue saves nothing.
                    if (!GameManager.Instance.lookDialogueDic[dialogueName])
                    {
                        GameManager.Instance.lookDialogueDic[dialogueName] = true;
                        SaveManager.Instance.SaveAchBasic();
                    }
                }
                else
                {
                    GameManager.Instance.lookDialogueDic.Add(dialogueName, true);
                    SaveManager.Instance.SaveAchBasic();
                }

                AchievementManager.Instance.ActiveAcievement(AchievementListenerType.Dialogue);

                // Guide step 5 follows the first ending of chap0/xuzhang_zhizi_choose2 while the
                // guide check passes. Step 7 follows introduce/a4 whenever Oppos is 0 or less,
                // with no once-only guard.
                if (GameManager.Instance.CheckGuide() && dialogueName == "chap0/xuzhang_zhizi_choose2" && isFirst)
                {
                    isFirst = false;

                    GameManager.Instance.guideId = 5;
                    EventManager.Instance.PostNotification(EVENT_TYPE.GUIDE_STEP_START, this, new PassInt(5));
                }

                if (GameManager.Instance.CheckGuide() && dialogueName == "introduce/a4" && GameManager.Instance.Oppos <= 0)
                {
                    GameManager.Instance.guideId = 7;
                    EventManager.Instance.PostNotification(EVENT_TYPE.GUIDE_STEP_START, this, new PassInt(7));
                }
                 

                // RTDialogueEnd runs before the routing events, so the trigger is hidden and
                // clicks are enabled again before DealOption and the popups respond.
                RTDialogueEnd();
                if (isDeal)
                {
                    sender.DealOption();
                    // 完成处理后就要跳转回房间内
                    EventManager.Instance.PostNotification(EVENT_TYPE.MOVE_IN_BUILDING_POPUP, this);
                    EventManager.Instance.PostNotification(EVENT_TYPE.HIDE_ALL_POPUP, this);
                }
                else
                {
                    if (dialogueName == "gameTarget_phrase")
                    {
                        EventManager.Instance.PostNotification(EVENT_TYPE.SET_CHAPTER_TARGET, this);
                    }
                    else
                    {
                        EventManager.Instance.PostNotification(EVENT_TYPE.MOVE_IN_BUILDING_POPUP, this);
                    }
                }

            });
            if (DialogueManager.ConversationHasValidEntry(dialogueName))
            {
                // 该主线剧情已经播放过
                if (GameManager.Instance.lookDialogueDic.ContainsKey(dialogueName) && GameManager.Instance.lookDialogueDic[dialogueName])
                {
                    // Only dialogues already marked seen get a skip button; a first viewing does
                    // not.
                    dialogueSkipBtn.gameObject.SetActive(true);
                }
                else
                {
                    dialogueSkipBtn.gameObject.SetActive(false);
                }
                canClick = false;    // 禁止点击建筑物
                // The conversation name is set before the trigger object is activated, and
                // RTDialogueEnd deactivates it again, so each dialogue gets a fresh activation.
                dialogueTrigger.conversation = dialogueName;
                dialogueTrigger.gameObject.SetActive(true);

            }
            else
            {
                RTDialogueEnd();
                if (isDeal)
                {
                    sender.DealOption();
                    // 完成处理后就要跳转回房间内
                    EventManager.Instance.PostNotification(EVENT_TYPE.MOVE_IN_BUILDING_POPUP, this);
                    EventManager.Instance.PostNotification(EVENT_TYPE.HIDE_ALL_POPUP, this);
                }
                else
                {
                    if (dialogueName == "gameTarget_phrase")
                    {
                        EventManager.Instance.PostNotification(EVENT_TYPE.SET_CHAPTER_TARGET, this);
                    }
                    else
                    {
                        EventManager.Instance.PostNotification(EVENT_TYPE.MOVE_IN_BUILDING_POPUP, this);
                    }
                }
            }
        }

        void RTDialogueEnd()
        {
            Debug.Log("对话结束");
            canClick = true;
            dialogueTrigger.gameObject.SetActive(false);
            // RELOAD_POPUP is posted on every ending, including dialogues with no valid entry.
            EventManager.Instance.PostNotification(EVENT_TYPE.RELOAD_POPUP, this);
        }


    }
}
