/*
 * Runs one selectable work or training option. The object is a toggle whose children show a time
 * icon, a name and a gain text, and whose parent holds a picture and a confirm button shared with
 * sibling options. Selecting the toggle rebinds that shared button to this option, recolours the
 * labels and picks a picture by prop type. Deselecting it hides the button and restores the
 * default picture. Confirming spends costTime from GameManager.Oppos, adds cash and one prop stat,
 * counts the work or training, saves and hides all popups. Gains pass through AchievementManager:
 * cash is modified only for work, and props only for training.
 */
using elmeria;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace ZalviRix
{
    public class SingleWorkView : MonoBehaviour
    {
        private Toggle workToggle;
        private GameObject timeIcon;
        private Text nameText;
        private TMP_Text gainText;
        private Button confirmBtn;
        private GameObject gainTips;
        private Image paint;

        public string desc;

        public int addCash;
        /// <summary>
        /// For work options, returns addCash after the WorkGain achievement modifier. Training
        /// options return the raw value.
        /// </summary>
        public int AddCash
        {
            get
            {
                var result = addCash;
                if (!isTrain)
                {
                    result = (int)AchievementManager.Instance.GetRealData(addCash, AchievementEffectType.WorkGain);
                }
                return result;
            }
            set { addCash = value; }
        }

        public PropType propType;
        public int addValue;
        /// <summary>
        /// For training, the raw addValue passes through the TrainingPropA, B or C modifier that
        /// matches propType. Work options and any other prop type return it unchanged.
        /// </summary>
        public int AddValue
        {
            get
            {
                var result = addValue;
                switch (propType)
                {
                    case PropType.Prop_A:
                        if (isTrain)
                        {
                            result = (int)AchievementManager.Instance.GetRealData(addValue, AchievementEffectType.TrainingPropA);
                        }
                        break;
                    case PropType.Prop_B:
                        if (isTrain)
                        {
                            result = (int)AchievementManager.Instance.GetRealData(addValue, AchievementEffectType.TrainingPropB);
                        }
                        break;
                    case PropType.Prop_C:
                        if (isTrain)
                        {
                            result = (int)AchievementManager.Instance.GetRealData(addValue, AchievementEffectType.TrainingPropC);
                        }
                        break;
                    default:
                        break;
                }
                return result;
            }
            set { addValue = value; }
        }

        public int costTime;
        public bool isTrain;

        void Awake()
        {
            // Expects a Toggle on this object and children named TimeIcon, GainText and nameText.
            // Paint and WorkBtn are looked up on the parent, so sibling options share them.
            workToggle = GetComponent<Toggle>();
            timeIcon = transform.Find("TimeIcon").gameObject;
            // costTime is read only here, so the icon reflects the value at Awake; changing
            // costTime later does not update it.
            if (costTime > 0)
            {
                timeIcon.SetActive(true);
            }
            else
            {
                timeIcon.SetActive(false);
            }
            gainText = transform.Find("GainText").GetComponent<TMP_Text>();
            nameText = transform.Find("nameText").GetComponent<Text>();
            paint = transform.parent.Find("Paint").GetComponent<Image>();
            confirmBtn = transform.parent.Find("WorkBtn").GetComponent<Button>();
            gainTips = confirmBtn.transform.Find("GainTipsSpine").gameObject;

            workToggle.onValueChanged.RemoveAllListeners();
            workToggle.onValueChanged.AddListener((bool value) =>
            {
                if (value)
                {
                    confirmBtn.gameObject.SetActive(true);
                    // Because the confirm button is shared, the listener bound by a previously
                    // selected sibling is removed and replaced, so a click applies this option.
                    confirmBtn.onClick.RemoveAllListeners();
                    confirmBtn.onClick.AddListener(() =>
                    {
                        AudioManager.Instance.PlayUiSound(MusicType.ACHIEVE_GET);
                        CurrentBtnClicked();
                    });
                    // Selected labels use a light cream colour (RGB 255, 254, 228). The unselected
                    // branch below restores a dark tone (68, 15, 49).
                    nameText.color = new Color(1, 254.0f / 255.0f, 228.0f / 255.0f);
                    gainText.color = new Color(1, 254.0f / 255.0f, 228.0f / 255.0f);
                    // The gain tip appears only for a positive prop gain, using the training
                    // modifier when isTrain is set.
                    if (AddValue > 0)
                    {
                        gainTips.SetActive(true);
                    }
                    else
                    {
                        gainTips.SetActive(false);
                    }
                    switch (propType)
                    {
                        // Picture indices 1–3 match Prop_A to Prop_C in both trainingPaintSprites
                        // and workPaintSprites. Index 0 is the picture shown when nothing is
                        // selected.
                        case PropType.Prop_A:
                            if (isTrain)
                            {
                                paint.sprite = DataManager.Instance.basicConfigure.trainingPaintSprites[1];
                            }
                            else
                            {
                                paint.sprite = DataManager.Instance.basicConfigure.workPaintSprites[1];
                            }
                            break;
                        case PropType.Prop_B:
                            if (isTrain)
                            {
                                paint.sprite = DataManager.Instance.basicConfigure.trainingPaintSprites[2];
                            }
                            else
                            {
                                paint.sprite = DataManager.Instance.basicConfigure.workPaintSprites[2];
                            }
                            break;
                        case PropType.Prop_C:
                            if (isTrain)
                            {
                                paint.sprite = DataManager.Instance.basicConfigure.trainingPaintSprites[3];
                            }
                            else
                            {
                                paint.sprite = DataManager.Instance.basicConfigure.workPaintSprites[3];
                            }
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    if (isTrain)
                    {
                        paint.sprite = DataManager.Instance.basicConfigure.trainingPaintSprites[0];
                    }
                    else
                    {
                        paint.sprite = DataManager.Instance.basicConfigure.workPaintSprites[0];
                    }
                    confirmBtn.gameObject.SetActive(false);
                    nameText.color = new Color(68.0f / 255.0f, 15.0f / 255.0f, 49.0f / 255.0f);
                    gainText.color = new Color(68.0f / 255.0f, 15.0f / 255.0f, 49.0f / 255.0f);
                }
            });
        }

        void Start()
        {
            if (isTrain)
            {
                // Training options take their prop gain from the shared trainAdd configuration,
                // overriding the serialized addValue before the label is built.
                AddValue = DataManager.Instance.basicConfigure.trainAdd;
            }
            if (gainText != null)
            {
                gainText.text = string.Format("收益:  {0} + {1}", Tools.ToNeededString(propType), AddValue);
                // The cash suffix depends on the raw addCash being positive but prints the
                // modified AddCash.
                if (addCash > 0)
                {
                    gainText.text += string.Format("  <sprite=9> +{0}", AddCash);
                }
            }
        }

        public void CurrentBtnClicked()
        {
            // Oppos acts as the available time. With Oppos 3, a costTime of 2 passes and leaves 1,
            // while a costTime of 4 only posts a notice and changes nothing.
            if (GameManager.Instance.Oppos < costTime)
            {
                EventManager.Instance.PostNotification(EVENT_TYPE.INFO_JUST_INFO, this, new PassString("时间不够"));
            }
            else
            {
                GameManager.Instance.Oppos -= costTime;
                if (AddCash > 0)
                {
                    GameManager.Instance.Cash += AddCash;
                }
                // Only the stat matching propType grows; any other prop type adds no stat but
                // still spends time and cash gains.
                switch (propType)
                {
                    case PropType.Prop_A:
                        GameManager.Instance.PropA += AddValue;
                        break;
                    case PropType.Prop_B:
                        GameManager.Instance.PropB += AddValue;
                        break;
                    case PropType.Prop_C:
                        GameManager.Instance.PropC += AddValue;
                        break;
                }
                // The description notice is posted only when desc is not empty.
                if (desc != "")
                {
                    EventManager.Instance.PostNotification(EVENT_TYPE.INFO_JUST_INFO, this, new PassString(desc));
                }
                if (isTrain)
                {
                    GameManager.Instance.TrainingTimes += 1;
                }
                else
                {
                    GameManager.Instance.WorkTimes += 1;
                }
                // Stats are saved before HIDE_ALL_POPUP closes the view.
                SaveManager.Instance.SaveGameBasic();
                EventManager.Instance.PostNotification(EVENT_TYPE.HIDE_ALL_POPUP, this);
            }
        }
    }
}
