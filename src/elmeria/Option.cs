using UnityEngine;

namespace elmeria
{
    // make a option class for inspector elements
    [System.Serializable]
    public class Option
    {
        [Multiline(2)]
        public string desc;
        public OptionType optionType;
        public bool hasCondition;
        public ConditionType conditionType;
        public ResourceType resourceType;
        public int conditionValue;

        public string peopleCKey;

        public string productKey;

        public string magicKey;

        public ResourceType consumeType;
        public int consumeValue;
        public int consumeMoneyValue;
        //  先考虑商品消耗情况
        public string consumeProductKey;

        
        // gain people / data / magci / product/ event
        public ResourceType gainType;

        // 数值
        public int moneyGain;

        public int propAGain;
        public int propBGain;
        public int propCGain;
        public int propDGain;
        public int propKnowGain;
        public int propExpGain;
        public int propAtackGain;

        // 好感
        public string peopleGKey;
        public int goodGain;

        // 武功 --- 无传属性 默认传 代码
        // 秘籍 --- 无 传属性 默认传 代码

        // 商品
        public string productGainKey;

        public string productActiveKey;

        // 随机事件 
        public string randomThingKey;
        public int delayNum;

        public string randomThingKey2;
        public int delayNum2;
        //　结局 ending描述
        public string endingDesc;

        // 改变开头
        // chap ： currentchap = 1 / nextchap() 
        public ChapTarget chapTarget;

        // dialogue
        public string dialogueKey;

        public void InitOption()
        {
            // 指定魔法解锁，限制类
            if(conditionType.HasFlag(ConditionType.Magic))
            {
                optionType = OptionType.Hide;
            }

        }
    }
}
