/*
 * Holds the magic the player has learned as MagicSO entries, each shown as a labelled entry under
 * the child named info. A GET_MAGIC event carries a key that GetMagic resolves through
 * ZalviRix.DataManager, and a resolved magic is added and displayed. When the list first reaches
 * three entries, the controller posts MAIN_MISSION_FINISHED with chap3_mission2. The
 * hassendMagicSignal flag limits that post to once per instance.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;


namespace elmeria
{
    // 神功
    public class MagicCtrl : BaseCtrl, IListener
    {
        public List<MagicSO> magicList;

        public GameObject singleMagicGo;

        List<GameObject> magicGoList;

        Transform magicFather;

        bool hassendMagicSignal;

        public void Start()
        {
            EventManager.Instance.AddListener(EVENT_TYPE.GET_MAGIC, this);
            magicGoList = new List<GameObject>();
        }

        public override void Awake()
        {
            base.Awake();
            chapCtrl.myMagic = this;
            magicFather = transform.Find("info");
        }
        public bool HasMagic(string magicKey)
        {
            if(magicList.Find(o=>o.magicKey == magicKey) != null)
            {
                return true;
            }
            return false;
        }

        public void GetMagic(string magicKey)
        {
            MagicSO getMagicSO = ZalviRix.DataManager.Instance.GetMagicByKey(magicKey);

            if(getMagicSO != null)
            {
                // There is no duplicate check, so learning the same key twice adds it twice and
                // both count toward the three.
                magicList.Add(getMagicSO);
                GetMagicEffect(getMagicSO);
            }
            // This check runs even when the lookup failed. The third successful add makes Count 3
            // and posts; a fourth add does not post again.
            if(magicList.Count >= 3 && hassendMagicSignal == false)
            {
                print("send mission signal: [chap3_mission2] from " + name);
                hassendMagicSignal = true;
                EventManager.Instance.PostNotification( EVENT_TYPE.MAIN_MISSION_FINISHED , this, new PassString("chap3_mission2") ); 
            }

        }

        public void GetMagicEffect(MagicSO magic)
        {
            GameObject newMagic = Instantiate(singleMagicGo, magicFather);
            newMagic.GetComponentInChildren<Text>().text = magic.magicName;

            // The entry is named by the magic's key, not by its display name.
            newMagic.name = magic.magicKey;
            newMagic.SetActive(true);
            magicGoList.Add(newMagic);
        }

        #region IListener - magic
        public void OnEvent(EVENT_TYPE eventType, Component sender, Object param = null)
        {
            switch (eventType)
            {
                case EVENT_TYPE.GET_MAGIC:
                    GetMagic( ((PassString)param).value);
                break;
            }
        }
        #endregion
    }
}
