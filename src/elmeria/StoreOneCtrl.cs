/*
 * Shows the parent's unbought products as SingleProduct entries, and rebuilds them whenever the
 * panel is enabled or a RELOAD_PRODUCT notification arrives.
 */
using System.Collections.Generic;
using UnityEngine;
using ZalviRix;

namespace elmeria
{
    public class StoreOneCtrl : BaseCtrl , IListener
    {
        public GameObject productItem;
        private void OnEnable() {
            ReloadPage();
        }

        // Start is called before the first frame update
        void Start()
        {
            EventManager.Instance.AddListener(EVENT_TYPE.RELOAD_PRODUCT, this);
        }

        void ReloadPage()
        {
            // Children are hidden first, then only NOT_BUY products get a child, taken at the
            // product's own index i. A bought product therefore leaves its slot hidden, and
            // positions stay tied to list order. With a null or empty list, the existing children
            // are left as they are.
            List<ProductSO> pList = fatherCtrl.productList;
            if (fatherCtrl.productList != null && pList.Count > 0)
            {
                GameManager.Instance.HideAllChildren(this.transform);
                for (int i = 0; i < pList.Count; i++)
                {
                    ProductSO p = pList[i];
                    if (p.ProductState == ProductState.NOT_BUY)
                    {
                        SingleProduct clone = GameManager.Instance.GetChild(transform, i, productItem).GetComponent<SingleProduct>();
                        clone.product = p;
                        clone.UpdateProduct();
                    }
                }
            }
        }

        public void OnEvent(EVENT_TYPE eventType, Component sender, Object param = null) {
            if (eventType == EVENT_TYPE.RELOAD_PRODUCT) { ReloadPage(); }
        }
    }
}
