/*
 * Tracks the items the player holds as a list of names, each mirrored by a labelled UI entry under
 * the child named info. Items arrive through the GET_ITEM event or direct GetItem calls, which add
 * the name and instantiate singleItemGo. CostItem removes one name and destroys one entry with
 * that name. In Awake the controller registers itself as chapCtrl.myItem so other code can call
 * HasItem and CostItem.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

namespace elmeria
{
    // 物品道具泛指奖励
    public class ItemCtrl : BaseCtrl, IListener
    {
        
        // 物品
        public List<string> itemList;

        public GameObject singleItemGo;

        List<GameObject> itemGoList;

        Transform itemFather;

        public void Start()
        {
            EventManager.Instance.AddListener(EVENT_TYPE.GET_ITEM, this);
            itemGoList = new List<GameObject>();
        }

        public override void Awake()
        {
            base.Awake();
            chapCtrl.myItem = this;
            itemFather = transform.Find("info");
        }

        public bool HasItem(string itemName)
        {
            // The prints only log; the result is plain membership in itemList.
            print(itemList.Count);
            itemList.ForEach(x => print(x));
            print(itemName);
            if (itemList.Contains(itemName))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public void GetItem(string itemName)
        {
            // Duplicates are allowed: each call adds one more name and one more UI entry.
            itemList.Add(itemName);
            GetItemEffect(itemName);
        }

        public void GetItemEffect(string itemName)
        {
            GameObject newItem = Instantiate(singleItemGo, itemFather);
            newItem.GetComponentInChildren<Text>().text = itemName;

            newItem.name = itemName;
            newItem.SetActive(true);
            itemGoList.Add(newItem);
        }

        public void CostItem(string itemName)
        {
            if(!HasItem(itemName))
            {
                print("没有该item ， 有问题");
                return;
            }

            // With duplicates, only the first matching name and the first entry named itemName are
            // removed, so two copies become one.
            itemList.Remove(itemName);
            GameObject itemGo = itemGoList.Find(x=>x.name == itemName);
            itemGoList.Remove(itemGo);
            Destroy(itemGo);
        }

        #region IListener - item
        public void OnEvent(EVENT_TYPE eventType, Component sender, Object param = null)
        {
            switch (eventType)
            {
                case EVENT_TYPE.GET_ITEM:
                    GetItem( ((PassString)param).value );
                    
                break;
            }
        }
        #endregion
    }
}
