// Stand-in for spine-unity's Spine.Unity.SkeletonAnimation component and SkeletonDataAsset (no
// Spine here): the component owns a Skeleton and an AnimationState (made on first use, made anew by
// Initialize(true), which drops the event handlers as Spine does) and advances the state by
// Time.deltaTime in its Update, so an inactive or destroyed one stops playing.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
    }

    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;

        Spine.AnimationState animationState;
        Skeleton skeleton;

        public Spine.AnimationState state
        {
            get
            {
                Initialize(false);
                return animationState;
            }
        }

        public Skeleton Skeleton
        {
            get
            {
                Initialize(false);
                return skeleton;
            }
        }

        // The animation playing on track 0, null when none.
        public string AnimationName
        {
            get
            {
                TrackEntry entry = state.GetCurrent(0);
                return entry == null ? null : entry.animationName;
            }
        }

        public void Initialize(bool overwrite)
        {
            if (animationState != null && !overwrite) return;
            animationState = new Spine.AnimationState();
            skeleton = new Skeleton();
        }

        void Update()
        {
            state.Update(Time.deltaTime);
        }
    }
}
