// Stand-in for DOTween Pro's DG.Tweening.DOTweenAnimation component (no DOTween here): the animation
// set up in the editor is a scale of this object's transform to endValueV3 over duration seconds
// (loops, loopType), which the host may set; it is kept after it finishes, so DORestart replays it
// from the start values.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public Vector3 endValueV3 = Vector3.one;
        public float duration = 1f;
        public int loops = 1;
        public LoopType loopType = LoopType.Restart;

        Tweener tween;

        public void DORestart()
        {
            if (tween == null)
            {
                tween = transform.DOScale(endValueV3, duration).SetLoops(loops, loopType);
                tween.autoKill = false;
            }
            tween.Restart(true);
        }
    }
}
