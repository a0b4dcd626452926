// Stand-in for DOTween Pro's DG.Tweening.DOTweenAnimation component (no DOTween here): the animation
// set up in the editor is a scale of this object's transform to its normal size over one second; it
// is kept after it finishes, so DORestart replays it from the start values.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        Tweener tween;

        public void DORestart()
        {
            if (tween == null)
            {
                tween = transform.DOScale(Vector3.one, 1f);
                tween.autoKill = false;
            }
            tween.Restart(true);
        }
    }
}
