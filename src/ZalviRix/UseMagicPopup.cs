/*
 * Lists every learned spell as a button. Choosing one plays a sound, passes the spell to the
 * RandomthingPage given to Init and closes the popup. Init must be called with that page each time
 * the list is filled. Enabling and disabling the popup scale its panel with DOTween.
 */
using elmeria;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace ZalviRix
{
    public class UseMagicPopup : PopupBase
    {
        public GameObject singleMagicGo;
        public GameObject spiderWeb;
        public GameObject rotateLight;
        public Transform magicPanelTr;
        public Button closeBtn;

        public List<GameObject> allTmpGoList;

        public override void Start()
        {
            base.Start();

            closeBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayUiSound(MusicType.CLICK_CLOSE);
                Close();
            });
        }

        public override void OnEnable()
        {
            // The panel starts at zero scale and grows to full size over 0.3 s with an OutBack
            // overshoot.
            transform.Find("panel").localScale = Vector3.zero;
            transform.Find("panel").DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
        }

        public override void OnDisable()
        {
            transform.Find("panel").DOScale(Vector3.zero, 0.3f).SetEase(Ease.OutBack);
        }

        public void Init(RandomthingPage rtPage)
        {
            List<MagicSO> magicList = DataManager.Instance.GetAllLearnedMagic();

            // With no learned spells, the spider-web decoration is shown in place of the rotating
            // light.
            if (magicList.Count > 0)
            {
                spiderWeb.SetActive(false);
                rotateLight.SetActive(true);
            }
            else
            {
                spiderWeb.SetActive(true);
                rotateLight.SetActive(false);
            }
            // All rows are hidden first, so only the rows reactivated in the loop stay visible.
            // GetChild supplies the row for index i.
            GameManager.Instance.HideAllChildren(magicPanelTr);
            for (int i = 0; i < magicList.Count; i++)
            {
                // Copying into a local gives each click handler its own spell; the loop variable i
                // is a single variable shared by every closure.
                MagicSO tmpMagic = magicList[i];
                GameObject tmpGo = GameManager.Instance.GetChild(magicPanelTr, i, singleMagicGo);
                allTmpGoList.Add(tmpGo);
                tmpGo.transform.Find("magicNameText").GetComponent<Text>().text = tmpMagic.magicName;
                // The spell's magicKey is used directly as the index into magicIconSprites.
                tmpGo.transform.Find("Icon").GetComponent<Image>().sprite = DataManager.Instance.basicConfigure.magicIconSprites[tmpMagic.magicKey];
                tmpGo.GetComponent<Button>().onClick.RemoveAllListeners();
                tmpGo.GetComponent<Button>().onClick.AddListener(() =>
                {
                    AudioManager.Instance.PlayUiSound(MusicType.USE_MAGIC);
                    rtPage.UseMagic(tmpMagic);
                    Close();
                });
                tmpGo.SetActive(true);

            }
        }
    }
}
