/*
 * Displays one character card (name, head sprite and the heart-level rewards) and keeps it
 * current. Every card subscribes to ADD_PEOPLE_HEART, and the card whose people key matches the
 * event raises GoodNum and redraws itself. It then lets each of the character's good events react
 * to the new count.
 */
using System.Collections.Generic;
using UnityEngine;
using ZalviRix;
using UnityEngine.UI;

namespace elmeria
{
    public class SinglePeople : MonoBehaviour, IListener
    {
        public Image headImg;
        public Transform goodParent;
        public Text peopleNameText;
        public PeopleSO people;

        void Start()
        {
            EventManager.Instance.AddListener(EVENT_TYPE.ADD_PEOPLE_HEART, this);
        }


        public void UpdatePeople()
        {
            if (people == null) { Debug.LogError("角色不存在"); return; }
            peopleNameText.text = people.peopleName;
            // Enum.Parse throws if peopleKey is not a PeopleKey member name, and the sprite lookup
            // needs that key to be present in peopleHeadSprites.
            PeopleKey key = (PeopleKey)System.Enum.Parse(typeof(PeopleKey), people.peopleKey);
            headImg.sprite = DataManager.Instance.basicConfigure.peopleHeadSprites[key];

            List<AchievementSO> list = AchievementManager.Instance.GetGoodAchievementByPeopleKey(people.peopleKey);
            if (list != null && list.Count > 0)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    AchievementSO goodAchievement = list[i];
                    // unlockValue is the heart level, mapped to a 1-based slot: level 3 uses child
                    // index 2, so goodParent needs a child for every level up to the highest
                    // unlockValue.
                    GameObject effectGO = goodParent.GetChild((int)goodAchievement.unlockValue - 1).gameObject;
                    GameObject getHeart = effectGO.transform.Find("LockHeart/Heart").gameObject;
                    Text effectText = effectGO.transform.Find("Effect").GetComponent<Text>();
                    effectText.text = goodAchievement.description;
                    if (goodAchievement.IsActive)
                    {
                        getHeart.SetActive(true);
                        // Casting to float before dividing avoids integer division, which would
                        // turn 68/255 into 0; active rewards get this dark tone and inactive ones
                        // get grey.
                        effectText.color = new Color((float)68/255, (float)15/255, (float)49/255);
                    }
                    else
                    {
                        getHeart.SetActive(false);
                        effectText.color = new Color((float)143/255, (float)143/255, (float)143/255);
                    }
                }
            }
        }

        public void OnEvent(EVENT_TYPE eventType, Component sender, UnityEngine.Object param = null)
        {
            if (eventType == EVENT_TYPE.ADD_PEOPLE_HEART)
            {
                // param must be a PassString; any other object makes the as-cast null, and reading
                // value then throws.
                string currentPeopleKey = (param as PassString).value;
                // Every card receives the event, but only the card with the matching key reacts.
                if (people.peopleKey == currentPeopleKey)
                {
                    this.people.GoodNum += 1;
                    UpdatePeople();
                    //addPeopleHeart嗲来好感度事件
                    if (people.goodEvents != null && people.goodEvents.Count > 0)
                    {
                        // Runs after the increment, so each good event sees the new count, e.g.
                        // GoodNum 2 becomes 3 and 3 is passed.
                        people.goodEvents.ForEach(x =>
                        {
                            x.CheckIfHappenSomething(people.GoodNum);
                        });
                    }
                }
            }
        }

    }
}
