/*
 * Course asset, created from the Magic/Course asset menu. It holds a gainType and gainValue, a
 * time cost, a requirement as orderType and orderNum, an optional prerequisite magic and a
 * getMagicKey. DataController.ActiveCourses lists only courses whose isActive is true.
 */
using UnityEngine;

namespace elmeria
{
    /* 
    课程
    功力： 
        提升数值 栏位
        + 1 、 +2、 +3 、 +4
    时间： 
        0.5、1、2、3、4
    要求： 
        C0、C1、C2、C3、C4
    条件： 
        科举 - 儒家经典 
        有无 前置条件 神功 
     */
    [CreateAssetMenu(fileName = "New Course", menuName = "Magic/Course")]
    public class CourseSO : SOBase
    {
        public bool hasBeforeMagic; 
        public string beforeMagicName;
        
        public bool isActive;
        public string courseName;
        public string courseKey;
        public ResourceType gainType;
        public int gainValue;
        public int costTime;
        public LevelOneType orderType;
        public int orderNum;
        public float currentProcess;
        public string getMagicKey;
        
        public override void UpdateSelf(SOBase so)
        {
            base.UpdateSelf(so);
            // The cast throws InvalidCastException when so is a different SOBase type.
            Tools.ConvertObject<CourseSO>( (CourseSO)so , this, true);
        }
    }
}
