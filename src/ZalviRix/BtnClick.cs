/*
 * Gives any Button a short press pulse: each click scales the object up to 1.05 over 0.05 seconds,
 * then back to 1 over another 0.05 seconds.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace ZalviRix
{
    public class BtnClick : MonoBehaviour
    {
        private Button btn;

        void Awake()
        {
            btn = GetComponent<Button>();
            btn.onClick.AddListener(() =>
            {
                transform.DOScale(1.05f, 0.05f).OnComplete(() =>
                {
                    transform.DOScale(1, 0.05f);
                });
            });
        }
    }
}
