/*
 * Drives one course entry in a magic-learning list. Awake looks up the entry's own labels, slider
 * and icon by child path, and four levels up it finds a LearnBtn and Paint shared with its
 * siblings. UpdateCourse fills these from the CourseSO and rewires the toggle, so selecting this
 * entry points LearnBtn at its LearnClick. Each click spends time from GameManager.Oppos, raises a
 * stat and adds progress at a rate that AddOrderProp picks from three talent tiers. Reaching 100
 * teaches the magic and adds knowledge.
 */
using ZalviRix;


namespace elmeria
{
    using UnityEngine;
    using UnityEngine.UI;

    public class SignelCourse : MonoBehaviour
    {
        /// <summary>
        /// Hidden from the Inspector yet dereferenced by UpdateCourse, so it has to be assigned in
        /// code before that call.
        /// </summary>
        [Header("UI")] [HideInInspector] public Toggle courseToggle;
        private GameObject timeIcon;

        private Text courseNameText;
        private Image magicIcon;
        private Text costText;
        private Text getText;
        private Slider processSlider;
        private Text processText;
        private Button learnBtn;
        private Image paint;
        private Text requireText;
        
        private Text talentText;
        public CourseSO course;


        /// <summary>
        /// Base progress per click for each talent tier. The getters pass these through
        /// AchievementManager with LearnMagicSpeedRate, while the setters store the base value.
        /// </summary>
        public float _someTalent = 15;
        public float SomeTalent
        {
            get{ return  (float)ZalviRix.AchievementManager.Instance.GetRealData(_someTalent, AchievementEffectType.LearnMagicSpeedRate);}
            set { _someTalent = value; }
        }
        public float _manyTalent = 20;
        public float ManyTalent
        {
            get{ return  (float)ZalviRix.AchievementManager.Instance.GetRealData(_manyTalent, AchievementEffectType.LearnMagicSpeedRate);}
            set { _manyTalent = value; }
        }
        public float _fullTalent = 25;
        public float FullTalent
        {
            get{ return  (float)ZalviRix.AchievementManager.Instance.GetRealData(_fullTalent, AchievementEffectType.LearnMagicSpeedRate);}
            set { _fullTalent = value; }
        }


        public void Awake()
        {
            timeIcon = transform.Find("TimeIcon").gameObject;


            courseNameText = transform.Find("magicName").GetComponent<Text>();
            magicIcon = transform.Find("magicIcon").GetComponent<Image>();
            costText = transform.Find("cost").GetComponent<Text>();
            getText = transform.Find("get").GetComponent<Text>();
            processSlider = transform.Find("process").GetComponent<Slider>();
            processText = processSlider.transform.GetComponentInChildren<Text>();
            requireText = transform.Find("require/requireText").GetComponent<Text>();
            talentText = transform.Find("require/talentText").GetComponent<Text>();
            // Found four levels up, so these are shared by every course entry under the same
            // ancestor. The selected toggle decides which course the button serves.
            learnBtn = transform.parent.parent.parent.parent.Find("LearnBtn").GetComponent<Button>();
            paint = transform.parent.parent.parent.parent.Find("Paint").GetComponent<Image>();
        }

        void Start()
        {

        }


        public void UpdateCourse()
        {
            if (course == null)
            {
                Debug.LogError("课程不存在");
                return;
            }

            // A null label means Awake has not run yet, so the lookups are done here first.
            if (courseNameText == null)
            {
                Awake();
            }
            
          
           

            courseNameText.text = course.courseName;
            magicIcon.sprite =
                ZalviRix.DataManager.Instance.basicConfigure.magicIconSprites[course.getMagicKey];
            getText.text = $"学习完成获得 魔法知识 + {course.gainValue}";

            if (course.costTime > 0)
            {
                timeIcon.SetActive(true);
            }
            else
            {
                timeIcon.SetActive(false);
            }


            processSlider.value = course.currentProcess;
            processText.text = $"进度: {course.currentProcess} %";

            // At 100 or more the slider is hidden and the toggle is locked, so a finished course
            // cannot be selected again.
            if (course.currentProcess >= 100)
            {
                processSlider.gameObject.SetActive(false);
                courseToggle.interactable = false;
            }
            else
            {
                processSlider.gameObject.SetActive(true);
                courseToggle.interactable = true;
            }

            requireText.text = $"需要：{Tools.ToNeededString(course.orderType)} {course.orderNum}";

            talentText.text = GetTalentText();


            // LearnClick calls UpdateCourse after every click, so clearing first stops toggle
            // handlers from piling up.
            courseToggle.onValueChanged.RemoveAllListeners();

            courseToggle.onValueChanged.AddListener(value =>
            {
                if (value)
                {
                    // Selected entries show paint sprite 1 and deselected ones show sprite 0.
                    paint.sprite = ZalviRix.DataManager.Instance.basicConfigure.magicPaintSprites[1];
                    learnBtn.gameObject.SetActive(true);
                    // The shared button's listeners are replaced, so it acts for the course
                    // selected last.
                    learnBtn.onClick.RemoveAllListeners();
                    learnBtn.onClick.AddListener(() =>
                    {
                        ZalviRix.AudioManager.Instance.PlayUiSound(ZalviRix.MusicType.BOOK_AND_SETTING);
                        LearnClick();
                    });
                }
                else
                {
                    paint.sprite = ZalviRix.DataManager.Instance.basicConfigure.magicPaintSprites[0];
                    learnBtn.gameObject.SetActive(false);
                }
            });
        }


        public void LearnClick()
        {
            // Equal time is enough; only a shortfall posts the message and stops.
            if (GameManager.Instance.Oppos < course.costTime)
            {
                EventManager.Instance.PostNotification(EVENT_TYPE.INFO_JUST_INFO, this, new PassString("时间不够"));
                return;
            }

            GameManager.Instance.Oppos -= course.costTime;
            
            
            // Only the three Prop types raise a stat; any other gainType adds nothing here.
            switch (course.gainType)
            {
                case ResourceType.Prop_A:
                    GameManager.Instance.PropA += course.gainValue;
                    break;
                case ResourceType.Prop_B:
                    GameManager.Instance.PropB += course.gainValue;
                    break;
                case ResourceType.Prop_C:
                    GameManager.Instance.PropC += course.gainValue;
                    break;
            }
            
            
            // The tier is worked out after this click's stat gain, so the gain can lift the rate.
            // With orderNum 10 and PropA going from 9 to 10, the rate is ManyTalent rather than
            // SomeTalent.
            course.currentProcess += AddOrderProp();


           
            // UpdateCourse runs before the clamp below. With progress at 100 or more, it already
            // hides the slider and locks the toggle.
            UpdateCourse();

            if (course.currentProcess >= 100)
            {
                // Turning the toggle off fires its listener, which resets the paint and hides
                // LearnBtn.
                courseToggle.isOn = false;
                course.currentProcess = 100;
                FinishLearn();
                // gainValue is used twice: as the per-click stat gain above and as the knowledge
                // reward on completion.
                GameManager.Instance.Knowledge += course.gainValue;
            }
        }

        public string GetTalentText()
        {
            float gain = AddOrderProp();
            // AddOrderProp returns one of the three getter values, so exact float comparison finds
            // its tier. If two tiers share a value the earlier label wins, and any other value
            // gives an empty string.
            if (gain == SomeTalent)
            {
                return $"天赋平平({SomeTalent}%每次学习)";
            }
            else if (gain == ManyTalent)
            {
                return $"天赋不错({ManyTalent}%每次学习)";
            }
            else if (gain == FullTalent)
            {
                return $"天赋MAX!({FullTalent}%每次学习)";
            }

            return "";
        }

        public float AddOrderProp()
        {
            int orderProp = 0;
            switch (course.orderType)
            {
                case LevelOneType.Prop_A:
                    orderProp = GameManager.Instance.PropA;
                    break;
                case LevelOneType.Prop_B:
                    orderProp = GameManager.Instance.PropB;
                    break;
                case LevelOneType.Prop_C:
                    orderProp = GameManager.Instance.PropC;
                    break;
            }

            // Tiers follow the required stat. With orderNum 10, values up to 9 give SomeTalent, 10
            // to 14 give ManyTalent and 15 or more give FullTalent (base 15, 20 and 25 before
            // GetRealData). An orderType other than the three Props leaves orderProp at 0.
            if (orderProp < course.orderNum)
            {
                return SomeTalent;
            }
            else if (orderProp < course.orderNum * 1.5f)
            {
                return ManyTalent;
            }
            else
            {
                return FullTalent;
            }
        }


        private void FinishLearn()
        {
            print("finish learn");
            // Marks the magic as learned through DataManager, then posts RELOAD_POPUP with no
            // parameter and an info message that names the magic.
            DataManager.Instance.LearnedMagic(course.getMagicKey);
         
            EventManager.Instance.PostNotification(EVENT_TYPE.RELOAD_POPUP ,this, null);
            
            EventManager.Instance.PostNotification(EVENT_TYPE.INFO_JUST_INFO ,this, new PassString($"学会魔法： {DataManager.Instance.GetMagicName(course.getMagicKey)}"));
        }
    }
}
