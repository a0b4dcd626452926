/*
 * Lists every bought product as a toggle showing its icon. Selecting one fills the name and
 * description text, and deselecting clears them. Slots are hidden, then reused by index. The
 * shared ToggleGroup keeps at most one item selected.
 */
using elmeria;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace ZalviRix
{
    public class ItemPage : PageBase
    {
        public Transform itemContainer;
        public GameObject itemGo;

        public Text nameText;
        public Text descText;

        public ProductSO product;

        public override void ReloadPage()
        {
            base.ReloadPage();
            List<ProductSO> products = DataManager.Instance.productList.FindAll(x => x.ProductState == ProductState.HAS_BUY).ToList();
            nameText.text = "";
            descText.text = "";
            GameManager.Instance.HideAllChildren(itemContainer);
            for (int i = 0; i < products.Count; i++)
            {
                // This is a per-iteration copy, so each toggle's listener captures its own product
                // rather than the last one in the list.
                ProductSO tmpItem = products[i];
                GameObject child = GameManager.Instance.GetChild(itemContainer, i, itemGo);
                Image icon = child.transform.Find("ItemBg/Icon").GetComponent<Image>();
                icon.sprite = DataManager.Instance.basicConfigure.productIconSprites[tmpItem.productKey];
                Toggle toggle = child.GetComponent<Toggle>();
                toggle.group = itemContainer.GetComponent<ToggleGroup>();
                // Every toggle starts off, matching the emptied name and description fields.
                toggle.isOn = false;


                // Cleared first because slots are reused across reloads and would otherwise stack
                // listeners.
                toggle.onValueChanged.RemoveAllListeners();
                toggle.onValueChanged.AddListener((value) =>
               {
                   if (value)
                   {
                       nameText.text = tmpItem.productName;
                       descText.text = tmpItem.desc;
                   }
                   else
                   {
                       nameText.text = "";
                       descText.text = "";
                   }
               });
            }
        }
    }
}
