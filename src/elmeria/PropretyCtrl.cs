/*
 * Holds seven integer stats and shows each one on its own Text label. Every property setter stores
 * the value and rewrites its label. The Knowledge and Expirence setters then call CheckSignal,
 * which posts MAIN_MISSION_FINISHED once per threshold. Awake finds the labels and registers the
 * component as chapCtrl.myProp. Start zeroes all stats through the setters and subscribes to
 * ADD_PROP, whose key/value pairs AddProp routes to the matching stat.
 */
using TMPro;
using ZalviRix;

namespace elmeria
{
    using UnityEngine;
    using UnityEngine.UI;

    public class PropretyCtrl : BaseCtrl, IListener
    {
        /// <summary>
        /// These are backing fields. Writing them directly skips the label refresh and CheckSignal,
        /// so changes go through the properties.
        /// </summary>
        int prop_A=0;
        int prop_B=0;
        int prop_C=0;
        int prop_D=0;
        int knowledge=0;
        int expirence=0;
        int attack=0;

        /// <summary>
        /// These are assigned in Awake and dereferenced by every setter, so no property may be set
        /// before Awake has run.
        /// </summary>
        private Text propAText;
        private Text propBText;
        private Text propCText;
        private Text propDText;
        private Text knowledgeText;
        private Text expirenceText;
        private Text attackText;
        
        public int PropA
        {
            get { return prop_A; }
            set
            {
                prop_A = value;
                propAText.text = "感性: " + prop_A.ToString();                
            }
        }
        public int PropB
        {
            get { return prop_B; }
            set
            {
                prop_B = value;
                propBText.text = "理性: " + prop_B.ToString();     
            }
        }
        public int PropC
        {
            get { return prop_C; }
            set
            {
                prop_C = value;
                propCText.text = "力量: " + prop_C.ToString();   
            }
        }
        public int PropD
        {
            get { return prop_D; }
            set
            {
                prop_D = value;
                propDText.text = "耐力: " + prop_D.ToString();   
            }
        }
        public int Knowledge
        {
            get { return knowledge; }
            set
            {
                knowledge = value;
                knowledgeText.text = "魔法知识: " + knowledge.ToString();   
                // Runs after the field and label are updated, so the thresholds see the new total.
                CheckSignal();
            }
        }
        public int Expirence
        {
            get { return expirence; }
            set
            {
                expirence = value;
                expirenceText.text = "魔法实践: " + expirence.ToString();
                CheckSignal();
            }
        }
        public int Attack
        {
            get { return attack; }
            set
            {
                attack = value;
                attackText.text = "魔法攻击: " + attack.ToString();   
            }
        }
        

        public override void Awake()
        {
            base.Awake();
            // Other controllers, such as RandomThingPanel, read and change these stats through
            // chapCtrl.myProp.
            chapCtrl.myProp = this;
            propAText = transform.Find("info/prop_A").GetComponent<Text>();
            propBText = transform.Find("info/prop_B").GetComponent<Text>();
            propCText = transform.Find("info/prop_C").GetComponent<Text>();
            propDText = transform.Find("info/prop_D").GetComponent<Text>();
            // secondPropTr is dereferenced here, so it must already be assigned when Awake runs.
            // The knowledge, attack and experience labels are found under it rather than under
            // this object.
            knowledgeText = secondPropTr.Find("info/knowledge").GetComponent<Text>();
            attackText = secondPropTr.Find("info/attack").GetComponent<Text>();
            expirenceText = secondPropTr.Find("info/exp").GetComponent<Text>();
            
            
        }

        public Transform secondPropTr;

        private void Start()
        {
            // Going through the setters draws every label. Zero crosses no threshold, so no signal
            // is sent here.
            PropA = 0;
            PropB = 0;
            PropC = 0;
            PropD = 0;
            Attack = 0;
            Expirence = 0;
            Knowledge = 0;
            
            EventManager.Instance.AddListener(EVENT_TYPE.ADD_PROP, this); 
        }
        
        
        
        public void OnEvent(EVENT_TYPE eventType, Component sender, UnityEngine.Object param = null)
        {
            if (eventType == EVENT_TYPE.ADD_PROP)
            {
                AddProp((PassPair)param);
            }
        }


        public void AddProp(PassPair inPair)
        {
            // Keys that match no case are ignored. Values are added, so a negative value lowers
            // the stat: key "exp" with value -5 takes Expirence from 25 to 20.
            switch (inPair.key)
            {
                case "propA":
                    PropA += inPair.value;
                    break;
                case "propB":
                    PropB += inPair.value;
                    break;
                case "propC":
                    PropC += inPair.value;
                    break;
                case "propD":
                    PropD += inPair.value;
                    break;
                case "know":
                    Knowledge += inPair.value;
                    break;
                case "exp":
                    Expirence += inPair.value;
                    break;
                case "attack":
                    Attack += inPair.value;
                    break;
            }
        }

        /// <summary>
        /// Once set, these flags are never cleared, so each mission signal goes out at most once
        /// for the life of this component.
        /// </summary>
        private bool hasSendKnowledge;
        private bool hasSendExp20;
        private bool hasSendExp40;
        
        /// <summary>
        /// The three checks are independent and run in order. Raising Expirence from 10 to 45 in
        /// one step passes both 20 and 40, so it posts chap4_mission1 and then chap4_mission2. The
        /// knowledge signal needs Knowledge of at least 100.
        /// </summary>
        public void CheckSignal()
        {
            if (Knowledge >= 100 && !hasSendKnowledge)
            {
                print("Knowledge > 50 了");
                hasSendKnowledge = true;
                EventManager.Instance.PostNotification(EVENT_TYPE.MAIN_MISSION_FINISHED ,this, new PassString("chap3_mission1"));
            }
            
            if (Expirence >= 20 && !hasSendExp20)
            {
                print("Exp > 20 了");
                hasSendExp20 = true;
                EventManager.Instance.PostNotification(EVENT_TYPE.MAIN_MISSION_FINISHED ,this, new PassString("chap4_mission1"));
            }
            
            if (Expirence >= 40 && !hasSendExp40)
            {
                print("Exp > 40 了");
                hasSendExp40 = true;
                EventManager.Instance.PostNotification(EVENT_TYPE.MAIN_MISSION_FINISHED ,this, new PassString("chap4_mission2"));
            }
        }
    }
}
