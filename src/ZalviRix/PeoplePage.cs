/*
 * Lists the building controller's active family members. Each uses a child slot of this page's own
 * transform and is given its PeopleSO, then told to redraw.
 */
using elmeria;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ZalviRix
{
    public class PeoplePage : PageBase
    {
        // 家庭成员
        public GameObject peopleItem;

        public override void ReloadPage()
        {
            base.ReloadPage();
            GameManager.Instance.HideAllChildren(transform);
            List<PeopleSO> tmpList = PoolManager.Instance.buildingController.peopleList;
            for (int i = 0; i < tmpList.Count; i++)
            {
                PeopleSO tmpPeople = tmpList[i];
                if (tmpPeople.isActive)
                {
                    // Slots use the list index, not a running count. An inactive member leaves its
                    // slot hidden, and later members keep their positions.
                    GameObject child = GameManager.Instance.GetChild(transform, i, peopleItem);
                    SinglePeople people = child.GetComponent<SinglePeople>();
                    people.people = tmpPeople;
                    people.UpdatePeople();
                }
            }
        }
    }
}
