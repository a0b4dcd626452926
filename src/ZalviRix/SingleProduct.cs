/*
 * One product cell of the store: shows the product's name, price and icon, and tells whether the
 * player's cash covers the price.
 */
using elmeria;
using UnityEngine;
using UnityEngine.UI;

namespace ZalviRix
{
    public class SingleProduct : MonoBehaviour
    {
        public Text nameText;
        public Text costText;
        public Image icon;
        public ProductSO product;

        public void UpdateProduct()
        {
            nameText.text = product.productName;
            costText.text = product.CostMoney.ToString();
            icon.sprite = DataManager.Instance.basicConfigure.productIconSprites[product.productKey];
        }

        public bool CheckCost()
        {
            return GameManager.Instance.Cash >= product.CostMoney;
        }
    }
}
