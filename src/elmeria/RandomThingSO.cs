/*
 * Random event asset created from the Magic/RandomThing asset menu. It holds the description text,
 * the options the player can pick, and the building, chapter and person the event belongs to. It
 * also carries flags for links to endings and missions. DataController finds events by
 * randomThingKey and takes the first match, so keys should not repeat.
 */
using System.Collections.Generic;
using UnityEngine;

namespace elmeria
{
    [CreateAssetMenu(fileName = "New RandomThing", menuName = "Magic/RandomThing")]
    public class RandomThingSO : SOBase
    {
        // 描述
        [Multiline(2)]
        public string thingDesc;
        // key 
        public string randomThingKey;
        // 类型
        public RandomThingType randomThingType;
        
        // 结局类型
        public CurrentRTType currentRTType;
        public ChapType chapType;
        public BuildingNameType targetBuilding;

        public bool autoAddBuilding;

        public bool isTriggerEnding;
        //　触发的主线
        public string missionKey;

        // 物品 奖励type 增加的属性 -- 这个只是用来显示的大版块, 具体的数值在 option 里面
        
        public string shortDesc;

        // 正文 -- 描述 
        [Multiline(2)]
        public string desc;
        // 选项
        public List<Option> options;

        public PeopleKey peopleKey;

        //　有可能需要激活的 对话 : 
        public string dialogueKey;

        public override void UpdateSelf(SOBase so)
        {
            base.UpdateSelf(so);
            Tools.ConvertObject<RandomThingSO>( (RandomThingSO)so , this, true);
        }
    }
}
