/*
 * Store product asset whose price and stat bonuses pass through AchievementManager.GetRealData, so
 * achievements can change them. The raw serialized values stay in costMoney and the _addProp
 * fields, and the setters write those raw fields. DataController resets products to NOT_BUY by
 * chapter through showChapType and lists HAS_BUY products as owned. Setting ProductState to
 * HAS_BUY fires the BuyProduct achievement.
 */
using UnityEngine;
using ZalviRix;

namespace elmeria
{
    [CreateAssetMenu(fileName = "New Product", menuName = "Magic/Product")]
    public class ProductSO : SOBase
    {
        public string productName;
        public string productKey;
        [Multiline(2)]
        public string desc;
        [Multiline(1)]
        public string shortDesc;
        public BuildingNameType targetBuilding;
        
        public string typeKey;
        public int costMoney;
        
        public bool isAddProp;
        public int _addPropA;
        public int _addPropB;
        public int _addPropC;

        
        public string missionKey;

        public ProductState _productState;

        public ChapType showChapType;

        public bool isBook;

        // 包含 传奇度 的计算
        public int CostMoney{
            get{
                // For books, both rates apply as separate differences from the raw price. With
                // costMoney 100, an all-product result of 90 and a book result of 80 give 90 + 80
                // - 100 = 70. Mathf.RoundToInt rounds halves to even.
                int baseMoney = Mathf.RoundToInt((float)ZalviRix.AchievementManager.Instance.GetRealData( costMoney , AchievementEffectType.AllProductPriceRate));
                if(isBook)
                {
                    int bookMoney = Mathf.RoundToInt((float)ZalviRix.AchievementManager.Instance.GetRealData(costMoney, AchievementEffectType.BuyBookPriceRate));
                    return baseMoney + bookMoney - costMoney;
                }
                else
                {
                    return baseMoney;
                }
            }

            set{ costMoney = value;}
         }
        public int AddPropA {get{
            if(isBook)
            {
                // The (int) cast truncates, so 2.9 becomes 2, unlike the rounding in CostMoney;
                // AddPropB and AddPropC work the same way.
                return  (int)ZalviRix.AchievementManager.Instance.GetRealData( _addPropA , AchievementEffectType.BuyBookAllProp);
            }
            else
            {
                return _addPropA;
            }
            
        } set { _addPropA = value; } }
        public int AddPropB { 
            get{
                if(isBook)
                {
                    return (int)ZalviRix.AchievementManager.Instance.GetRealData( _addPropB , AchievementEffectType.BuyBookAllProp);
                }
                else {return _addPropB; }
                
            } set { _addPropB = value; } }
        public int AddPropC { 
            get{
                if(isBook)
                {
                    return (int)ZalviRix.AchievementManager.Instance.GetRealData( _addPropC , AchievementEffectType.BuyBookAllProp);
                }
                else { return _addPropC; }
            } set { _addPropC = value; } }
        
        // ===需要获取 原始数据
        public ProductState ProductState { get { return _productState; } set { 
            _productState = value;
            // Only HAS_BUY fires an achievement, and it fires on each such assignment.
            if(value == ProductState.HAS_BUY)
            {
                ZalviRix.AchievementManager.Instance.ActiveAcievement(AchievementListenerType.BuyProduct);
            }
        } }


        public override void UpdateSelf(SOBase so)
        {
            base.UpdateSelf(so);
            Tools.ConvertObject<ProductSO>( (ProductSO)so , this, true);
        }
    }
}
