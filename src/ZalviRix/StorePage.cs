/*
 * Store page that lists unbought products as selectable toggles and buys the selected one.
 * ReloadPage rebuilds the list and ties each toggle to the product field, which the buy button
 * reads. A purchase spends Cash, may add props, marks the product and any same-type products,
 * reloads the list, and then posts book, item or mission events.
 */
using UnityEngine;
using UnityEngine.UI;
using elmeria;

namespace ZalviRix {
    public class StorePage : PageBase {
        public Transform goodsContainer; // store物体
        public GameObject productItem;
        public Button buyBtn; // store物体

        /// <summary>
        /// Holds the selected product. A toggle sets it when turned on and clears it when turned
        /// off.
        /// </summary>
        private ProductSO product;

        public override void Start() {
            base.Start();

            buyBtn.onClick.RemoveAllListeners();
            buyBtn.onClick.AddListener(OnBuyBtnClick);
        }

        public override void ReloadPage() {
            base.ReloadPage();

            var productList = PoolManager.Instance.buildingController.prodcutList;
            // The buy button stays hidden until some toggle is turned on.
            buyBtn.gameObject.SetActive(false);
            GameManager.Instance.HideAllChildren(goodsContainer);

            for(int i = 0; i < productList.Count; i++) {
                ProductSO product = productList[i];
                // Only NOT_BUY products get an item, and each item is taken at the product's own
                // index i.
                if(product.ProductState == ProductState.NOT_BUY) {
                    GameObject tempProduct = GameManager.Instance.GetChild(goodsContainer, i, productItem);
                    SingleProduct sp = tempProduct.GetComponent<SingleProduct>();
                    sp.product = product;
                    sp.UpdateProduct();
                    Toggle toggle = tempProduct.GetComponent<Toggle>();
                    toggle.group = goodsContainer.GetComponent<ToggleGroup>();
                    toggle.isOn = false;

                    // 改变不能购买物体的材质
                    if(sp.CheckCost()) {
                        toggle.GetComponent<Image>().material = null;
                    } else {
                        toggle.GetComponent<Image>().material = DataManager.Instance.basicConfigure.ungradeMat;
                    }

                    toggle.onValueChanged.RemoveAllListeners();
                    // The lambda captures the loop's local product, not the field with the same
                    // name, and copies it into this.product on selection.
                    toggle.onValueChanged.AddListener(value => {
                        if(value) {
                            this.product = product;
                            buyBtn.gameObject.SetActive(true);
                        } else {
                            this.product = null;
                            buyBtn.gameObject.SetActive(false);
                        }
                    });
                }
            }
        }

        public void OnBuyBtnClick() {
            if(product == null) {
                EventManager.Instance.PostNotification(EVENT_TYPE.INFO_JUST_INFO, this, new PassString("请选择商品"));
                return;
            }

            // For example, with Cash 50 and CostMoney 80 the purchase stops here and nothing
            // changes. With Cash 100 it goes on and leaves 20.
            if(GameManager.Instance.Cash < product.CostMoney) {
                print("钱不够");
                EventManager.Instance.PostNotification(EVENT_TYPE.INFO_JUST_INFO, this, new PassString("钱不够"));
                return;
            }
            GameManager.Instance.Cash -= product.CostMoney;
            if(product.isAddProp) {
                GameManager.Instance.PropA += product.AddPropA;
                GameManager.Instance.PropB += product.AddPropB;
                GameManager.Instance.PropC += product.AddPropC;
            }

            // beta调整 同种商品只能购买其中一个
            if(product.typeKey != "") {
                // Every product in DataManager's list that shares this typeKey is marked
                // HAS_BUY_OTHER, including the bought product itself.
                DataManager.Instance.productList.
                FindAll(o => o.typeKey == product.typeKey)
                .ForEach(o => o.ProductState = ProductState.HAS_BUY_OTHER);
            }


            // This runs after the type sweep so that the bought product ends as HAS_BUY. The
            // reload then leaves it out, since it is no longer NOT_BUY.
            product.ProductState = ProductState.HAS_BUY;
            ReloadPage();
            // A book activates the course named by productKey, while other goods post GET_ITEM
            // with that key.
            if(product.isBook) {
                // 购买的是书籍
                DataManager.Instance.ActiveCourse(product.productKey);
                EventManager.Instance.PostNotification(EVENT_TYPE.INFO_JUST_INFO, this, new PassString($"购买书籍 {product.productName}, 有空回家看吧~"));
            } else {
                EventManager.Instance.PostNotification(EVENT_TYPE.GET_ITEM, this, new PassString(product.productKey));
                EventManager.Instance.PostNotification(EVENT_TYPE.INFO_JUST_INFO, this, new PassString($"又乱花钱了, 购买物品 {product.productName}"));
            }

            // 购买触发任务
            if(product.missionKey != "") {
                // The mission event is sent only for products with a non-empty missionKey.
                EventManager.Instance.PostNotification(EVENT_TYPE.MAIN_MISSION_FINISHED, this, new PassString(product.missionKey));
            }
        }
    }
}
