/*
 * Controls a full-screen CanvasGroup overlay used around scene changes. LOADING_FADE_IN covers the
 * screen at once and blocks input, and loads the scene named in its PassString when that name is
 * non-empty. LOADING_FADE_OUT fades the overlay out with DOTween and lets input through.
 * targetScene and needToLoadScene carry the request from the event into Show.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

namespace ZalviRix
{
    //加载管理器
    public class LoadingManager : MonoBehaviour,IListener
    {
        private static LoadingManager instance;
        public static LoadingManager Instance { get => instance; set { } }
        public float alpha;
        public float alphaSpeed = 0.5f;
        CanvasGroup cg;

        public string targetScene;
        public bool needToLoadScene;

        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            else
            {
                Destroy(gameObject);
            }
        }

        void Start()
        {
            // cg is fetched before the listeners are added, so no event can reach Show or Hide
            // before it is set.
            cg = transform.GetComponent<CanvasGroup>();
            EventManager.Instance.AddListener(EVENT_TYPE.LOADING_FADE_IN, this);
            EventManager.Instance.AddListener(EVENT_TYPE.LOADING_FADE_OUT, this);
        }


        void Update()
        {

        }

        public IEnumerator Show()
        {
            // Shown instantly rather than tweened, so the screen is covered before the scene load
            // in the same call.
            alpha = 1f;
            cg.blocksRaycasts = true;
            cg.interactable = true;
            cg.alpha = alpha;

            if (needToLoadScene)
            {
                // Cleared before loading, so a later fade-in without a scene name does not reload
                // it.
                needToLoadScene = false;
                SceneManager.LoadScene(targetScene);
            }
            yield return null;
        }

        public IEnumerator Hide()
        {
            alpha = 0f;
            // Input is released immediately, while the fade to 0 still runs for alphaSpeed
            // seconds.
            cg.blocksRaycasts = false;
            cg.interactable = false;
            // alphaSpeed is passed as the tween's duration in seconds, not as a rate.
            DG.Tweening.DOTweenModuleUI.DOFade(cg, alpha, alphaSpeed);
            yield return null;
        }

        public void OnEvent(EVENT_TYPE eventType, Component sender, Object param = null)
        {
            switch (eventType)
            {
                case EVENT_TYPE.LOADING_FADE_IN:
                    string sceneName = ((PassString)param).value;
                    // An empty name means cover only, with no scene load.
                    if (sceneName != "")
                    {
                        targetScene = sceneName;
                        needToLoadScene = true;
                    }
                    else
                    {
                        needToLoadScene = false;
                    }
                    StartCoroutine(Show());
                    break;
                case EVENT_TYPE.LOADING_FADE_OUT:
                    StartCoroutine(Hide());
                    break;
                default:
                    break;
            }
        }
    }
}
