/*
 * Describes a purchasable goods asset: icons, id, name, unlock level, price with its resource
 * type, and a description. UpdateGoods overwrites each of these fields from another goods asset.
 */
using UnityEngine;

namespace ZalviRix
{
    [CreateAssetMenu(fileName = "New Goods", menuName = "Magic/Goods")]
    public class GoodsSO : SOBase
    {
        [Space(5)] public Sprite sprite;
        public Sprite resourceIcon;
        public int goodsId;
        public string goodsName;
        public int unlockLevel;
        public MainResourceType consumeType;
        public int price;
        [Multiline(2)] public string description;

        /// <summary>
        /// Sprite fields are copied as references, so both assets then point to the same sprite
        /// objects.
        /// </summary>
        public void UpdateGoods(GoodsSO goods)
        {
            sprite = goods.sprite;
            resourceIcon = goods.resourceIcon;
            goodsId = goods.goodsId;
            goodsName = goods.goodsName;
            unlockLevel = goods.unlockLevel;
            consumeType = goods.consumeType;
            price = goods.price;
            description = goods.description;
        }
    }
}
