using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using ZalviRix;

public class InfoPanelCtrl : MonoBehaviour,IListener
{
    //整个信息面板的总根
    public GameObject justInfoPanelGo;
    public GameObject justInfoFatherGo;
    public GameObject chapTargetPanelGo;//章节目标Go

    //当前所有信息
    public List<GameObject> currentInfoList;

    //下方弹窗（建筑、成就等）
    public GameObject buildingPopup;
    public GameObject offlineGainPopup;
    public GameObject settingPopup;
    public GameObject achievementPopup;

    public GameObject useMagicPanelGo;

    public GameObject endingPopupGo;
    public GameObject chapterReplayGo;
    public GameObject chapterEndGo;

    public GameObject testPopup;

    public GameObject magicPopup;//魔法弹窗

    public GameObject magicAnimGo;

    void Awake()
    {
        currentInfoList = new List<GameObject>();

        //隐藏各类弹窗
        buildingPopup.SetActive(false);
        settingPopup.SetActive(false);
        achievementPopup.SetActive(false);
        justInfoPanelGo.SetActive(false);
        useMagicPanelGo.SetActive(false);
        magicAnimGo.SetActive(false);
        endingPopupGo.SetActive(false);

        chapterReplayGo.SetActive(false);
        chapterEndGo.SetActive(false);

        testPopup.SetActive(false);


        //绑定所有事件监听
        EventManager.Instance.AddListener(EVENT_TYPE.SHOW_BUILDING_POPUP, this);
        EventManager.Instance.AddListener(EVENT_TYPE.SHOW_OFFLINE_GAIN_POPUP, this);
        EventManager.Instance.AddListener(EVENT_TYPE.SHOW_SETTING_POPUP, this);
        EventManager.Instance.AddListener(EVENT_TYPE.SHOW_ACHIEVEMENT_POPUP, this);
        EventManager.Instance.AddListener(EVENT_TYPE.SHOW_TEST_POPUP, this);
        EventManager.Instance.AddListener(EVENT_TYPE.SHOW_MAGIC_POPUP, this);

        EventManager.Instance.AddListener(EVENT_TYPE.INFO_JUST_INFO, this);
        EventManager.Instance.AddListener(EVENT_TYPE.INFO_WITH_NOTHING, this);
        EventManager.Instance.AddListener(EVENT_TYPE.INFO_WITH_RELOAD, this);
        EventManager.Instance.AddListener(EVENT_TYPE.INFO_WITH_END, this);

        EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_CHAP_TARGET, this);
      
        //使用法术 
        EventManager.Instance.AddListener(EVENT_TYPE.USE_MGAIC, this);
        EventManager.Instance.AddListener(EVENT_TYPE.USE_MAGIC_ANIM, this);


        EventManager.Instance.AddListener(EVENT_TYPE.HIDE_ALL_POPUP, this);
    }



    /// <summary>
    /// 检查是否有弹窗展示
    /// </summary>
    /// <returns></returns>
    public bool HasPopupShow()
    {
        for (int i=0;i< transform.childCount; i++)
        {
            GameObject tmpGo = transform.GetChild(i).gameObject;

            //跳过章节目标
            if (tmpGo.CompareTag("Target")) continue;

            if (tmpGo.activeInHierarchy)
            {
                return true;
            }
        }

        //否则
        return false;
    }

    /// <summary>
    /// 隐藏所有弹窗
    /// </summary>
    public void HideAllPopup()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject tmpGo = transform.GetChild(i).gameObject;

            //避免隐藏章节目标
            if (tmpGo.CompareTag("Target")) continue;

            if (tmpGo.activeInHierarchy)
            {
                tmpGo.SetActive(false);
            }
        }
    }



    //监听传入事件
    public void OnEvent(EVENT_TYPE eventType, Component sender, Object param = null)
    {
        switch (eventType)
        {
            case EVENT_TYPE.INFO_JUST_INFO:
                BuildInfo(((PassString)param).value);
                break;

            case EVENT_TYPE.INFO_WITH_NOTHING:
                chapterEndGo.SetActive(true);

                chapterEndGo.GetComponent<ChapterEndPopup>().ReloadPopup();
                break;



            case EVENT_TYPE.INFO_WITH_RELOAD:
                chapterReplayGo.SetActive(true);
                break;


            case EVENT_TYPE.INFO_WITH_END:
                endingPopupGo.SetActive(true);
                EndingPopup tmpPopup = endingPopupGo.GetComponent<EndingPopup>();
                tmpPopup.achievement = DataManager.Instance.GetAchievementByKey(((PassString)param).value);
                tmpPopup.ReloadPopup();
                break;


            case EVENT_TYPE.USE_MGAIC:
                UseMagic((RandomthingPage)sender);
                break;

            case EVENT_TYPE.UPDATE_CHAP_TARGET:
                UpdateChapTarget();

                break;

            case EVENT_TYPE.USE_MAGIC_ANIM:

                UseMagicAnim(((PassMagic)param).value, ((PassMagic)param).isSuccess);
                break;
            case EVENT_TYPE.SHOW_BUILDING_POPUP:
                buildingPopup.GetComponent<BuildingPopup>().isFirstShow = true;
                buildingPopup.SetActive(true);
                buildingPopup.GetComponent<BuildingPopup>().ReloadPopup();
                break;

            case EVENT_TYPE.SHOW_OFFLINE_GAIN_POPUP:
                offlineGainPopup.SetActive(true);
                offlineGainPopup.GetComponent<OfflineGainPopup>().ReloadPopup();
                break;

            case EVENT_TYPE.SHOW_SETTING_POPUP:
                settingPopup.SetActive(true);
                settingPopup.GetComponent<SettingPopup>().ReloadPopup();
                break;

            case EVENT_TYPE.SHOW_ACHIEVEMENT_POPUP:
                HideAllPopup();

                achievementPopup.SetActive(true);
                achievementPopup.GetComponent<AchievementPopup>().ReloadPopup();
                break;

            case EVENT_TYPE.SHOW_TEST_POPUP:
                testPopup.SetActive(true);
                break;
            case EVENT_TYPE.SHOW_MAGIC_POPUP:

                magicPopup.gameObject.SetActive(true);
                magicPopup.GetComponent<MagicPopup>().ReloadPopup();
                break;

            case EVENT_TYPE.HIDE_ALL_POPUP:
                HideAllPopup();
                break;
        }
    }

    public void FinishHint(string hintStr)
    {

    }


    public void UseMagicAnim(string magicName,bool isSuccess)
    {
        magicAnimGo.gameObject.SetActive(true);

        magicAnimGo.GetComponent<TestMagic>().Init(magicName, isSuccess);
    }

    public void UpdateChapTarget()
    {
        //如果目标为空或者为Freedom,则关闭章节目标显示
        if(GameManager.Instance.chapTarget==ChapTarget.None|| GameManager.Instance.chapTarget == ChapTarget.Freedom)
        {
            chapTargetPanelGo.SetActive(false);

            return;
        }

        //否则开启章节目标的显示
        chapTargetPanelGo.SetActive(true);

        //更新章节目标的文字
        chapTargetPanelGo.GetComponentInChildren<TMP_Text>().text = GameManager.Instance.GetTargetText();

        //更新完成情况
        GameObject completeBg = chapTargetPanelGo.transform.Find("CompleteBg").gameObject;
        if (GameManager.Instance.hasGot)
        {
            chapTargetPanelGo.GetComponentInChildren<Toggle>().isOn = true;
            completeBg.SetActive(true);
        }
        else
        {
            chapTargetPanelGo.GetComponentInChildren<Toggle>().isOn = false;
            completeBg.SetActive(false);
        }
    }

    public void UseMagic(RandomthingPage rtPage)
    {
        useMagicPanelGo.gameObject.SetActive(true);

        useMagicPanelGo.GetComponent<UseMagicPopup>().Init(rtPage);
    }

    public void BuildInfo(string inStr)
    {
        //追加一个信息对象
        GameObject tmpGo = Instantiate(justInfoPanelGo, justInfoFatherGo.transform);
        tmpGo.GetComponentInChildren<Text>().text = inStr;
        tmpGo.GetComponent<DestroySelf>().father = this;
        tmpGo.SetActive(true);

        tmpGo.transform.DOScale(1.2f, 0.1f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.InQuad).OnComplete(() =>
        {
            tmpGo.transform.DOScale(1.1f, 0.08f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.InQuad);
        });


        //如果已有三条信息，则删除最早一个
        if (currentInfoList.Count >= 3)
        {
            DeleteInfo(currentInfoList[0]);
        }
        //添加至信息列表
        currentInfoList.Add(tmpGo);

        //绑定点击事件，如果点击则摧毁自身
        tmpGo.GetComponentInChildren<Button>().onClick.AddListener(() =>
        {
            DeleteInfo(tmpGo);
        });
        
    }

    /// <summary>
    /// 删除一个信息
    /// </summary>
    /// <param name="inGo"></param>
    public void DeleteInfo(GameObject inGo)
    {
        //从列表中移除
        currentInfoList.Remove(inGo);

        //摧毁自身
        Destroy(inGo);
    }




    IEnumerator WaitAndDestory(GameObject inGo)
    {
        //上升
        inGo.transform.DOLocalMoveY(50,1f);

        yield return new WaitForSeconds(1.7f);

        Destroy(inGo);
    }

}
