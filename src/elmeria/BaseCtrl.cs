using UnityEngine;
using UnityEngine.UI;
using ZalviRix;
using Sirenix.OdinInspector;


//=========== 介于 dataCtrl 与 levelCtrl 之间的管理 =============================

//这里相当主管，负责协调dataCtrl与levelCtrl中的元素
//(某种程度上相当于把数据控制器 与 回调中心 进行了粘合)


namespace elmeria
{
    public class BaseCtrl : SerializedMonoBehaviour
    {
        [HideInInspector]
        public DataController fatherCtrl;

        [HideInInspector]
        public ChapCtrl chapCtrl;




        private void Start()
        {

        }




        //初始化所有管理器
        public virtual void Awake()
        {
            fatherCtrl = GetComponentInParent<DataController>();
            chapCtrl = GetComponentInParent<ChapCtrl>();
        }





    }
}
