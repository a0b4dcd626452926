/*
 * Plays a spell effect in three Spine stages, choosing the success or failure animation for each.
 * Init picks a random skeleton asset and starts the in animation. When that completes, OnProcess
 * detaches its handler and starts ProcessCor, which loops the process animation and shows the
 * spell name for about 2.1 seconds. ProcessCor then plays the out animation and deactivates the
 * object when it finishes.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Spine.Unity;

namespace ZalviRix
{
    public class TestMagic : MonoBehaviour
    {
        private SkeletonAnimation animSpine;
        public List<SkeletonDataAsset> assetList;
        public string magicName;
        private TMP_Text descText;
        private bool isSuccess;
        private string inAnimName;
        private string processAnimName;
        private string outAnimName;
        /// <summary>
        /// Kept in a field so OnProcess can remove the same delegate that was added.
        /// </summary>
        private Spine.AnimationState.TrackEntryDelegate inComplete;
        public delegate void qwe();

        private void Awake()
        {
            animSpine = GetComponent<SkeletonAnimation>();
            descText = gameObject.GetComponentInChildren<TMP_Text>();
        }

        // Start is called before the first frame update
        void Start()
        {
        }

        public void Init(string _magicName, bool _isSuccess)
        {
            isSuccess = _isSuccess;
            PlayMagic();
            // Setting the name after PlayMagic still works, because the name is first read in
            // ProcessCor, after the in animation completes.
            magicName = _magicName;
            descText.gameObject.SetActive(false);
        }

        private void PlayMagic()
        {
            // Random.Range with ints excludes the upper bound, so the index runs from 0 to
            // Count-1; assetList must not be empty.
            int seed = Random.Range(0, assetList.Count);
            animSpine.skeletonDataAsset = assetList[seed];
            print(string.Format("seed is {0}", seed));
            // Initialize(true) rebuilds the skeleton so the newly chosen data asset takes effect
            // before any animation is set.
            animSpine.Initialize(true);

            if (isSuccess)
            {
                inAnimName = "in_success";
            }
            else
            {
                inAnimName = "in_fail";
            }

            GameManager.Instance.PlayAnimation(animSpine, inAnimName, false);

            inComplete = delegate (Spine.TrackEntry a)
            {
                // Complete fires for any animation on the state, so the handler acts only while
                // the current animation is still the in animation.
                if (animSpine.AnimationName == inAnimName)
                {
                    OnProcess();
                }
            };
            animSpine.state.Complete += inComplete;
        }

        private void OnProcess()
        {
            print("On process");
            animSpine.state.Complete -= inComplete;
            StartCoroutine(ProcessCor());
        }

        IEnumerator ProcessCor()
        {
            if (isSuccess)
            {
                processAnimName = "process_success";
            }
            else
            {
                processAnimName = "process_fail";
            }
            GameManager.Instance.PlayAnimation(animSpine, processAnimName, true);

            descText.text = string.Format("<shake>{0}</shake>", magicName);

            yield return new WaitForSeconds(0.2f);

            descText.gameObject.SetActive(true);

            yield return new WaitForSeconds(2.1f);
            descText.gameObject.SetActive(false);

            yield return new WaitForSeconds(0.1f);

            print("finish");

            if (isSuccess)
            {
                outAnimName = "out_success";
            }
            else
            {
                outAnimName = "out_fail";
            }

            GameManager.Instance.PlayAnimation(animSpine, outAnimName, false);

            animSpine.state.Complete += delegate (Spine.TrackEntry a)
            {
                if (animSpine.AnimationName == outAnimName)
                {
                    gameObject.SetActive(false);
                }
            };
        }
    }
}
