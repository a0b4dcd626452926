/*
 * Lists each magic in allMagicList as a toggle in one ToggleGroup. Active magic shows its
 * description when selected, and locked magic cannot be picked. Each reload resets the item for
 * index i, rewires it, and selects the first active entry so that a description shows on opening.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Sirenix.OdinInspector;
using elmeria;

namespace ZalviRix {
    public class MagicPopup : PopupBase {
        public Transform magicParent;
        public GameObject magicGo;

        public Text descText;
        public Button closeBtn;

        public override void Start() {
            base.Start();
            closeBtn.onClick.AddListener(() => {
                AudioManager.Instance.PlayUiSound(MusicType.CLICK_CLOSE);
                Close();
            });
        }

        public override void OnEnable() {
            transform.Find("panel").localScale = Vector3.zero;
            transform.Find("panel").DOScale(Vector3.one, .3f).SetEase(Ease.OutBack);
        }

        public override void OnDisable() {
            transform.Find("panel").DOScale(Vector3.zero, .3f).SetEase(Ease.OutBack);
        }

        public override void ReloadPopup() {
            base.ReloadPopup();

            var magicList = DataManager.Instance.allMagicList;
            bool isFirst = true;
            for(int i = 0; i < magicList.Count; i++) {
                MagicSO tmpMaigc = magicList[i];
                // Items are taken by list index, so item i always stands for magicList[i].
                var tmpGo = GameManager.Instance.GetChild(magicParent, i, magicGo);
                var shineMask = tmpGo.transform.Find("MagicIcon/Mask").gameObject;
                shineMask.SetActive(false);
                Toggle toggle = tmpGo.GetComponent<Toggle>();
                // Every item starts off and unhighlighted, and selection is then set only for the
                // first active magic.
                toggle.isOn = false;
                toggle.group = magicParent.GetComponent<ToggleGroup>();

                Image magicIcon = tmpGo.transform.Find("MagicIcon").GetComponent<Image>();
                if(tmpMaigc.IsActive) {
                    toggle.interactable = true;
                    toggle.onValueChanged.RemoveAllListeners();
                    // The listener captures this iteration's magic and mask, so each toggle only
                    // changes its own highlight and writes its own description.
                    toggle.onValueChanged.AddListener(value => {
                        if(value) {
                            descText.text = tmpMaigc.desc;
                            shineMask.SetActive(true);
                        } else {
                            shineMask.SetActive(false);
                        }
                    });
                    magicIcon.sprite = DataManager.Instance.basicConfigure.magicIconSprites[tmpMaigc.magicKey];

                    // 第一次激活状态下设置hover为true
                    if(isFirst) {
                        isFirst = false;
                        toggle.isOn = true;
                        toggle.onValueChanged.Invoke(true);
                    }
                } else {
                    // Locked magic cannot be toggled and gets the shared icon instead of its own
                    // magicKey icon.
                    toggle.interactable = false;
                    magicIcon.sprite = DataManager.Instance.basicConfigure.magicIconSprites[""];
                }
            }
        }
    }
}
