/*
 * Singleton that spawns floating "+amount" text for clicks. Each call credits coins through
 * GameManager and shows the amount just credited. It then moves the text up and to the right while
 * fading it out, and destroys it once it is invisible. Manual clicks use the per-click amount and
 * automatic ones the per-second amount.
 */
using UnityEngine;

namespace ZalviRix
{
    public class MenuManager : MonoBehaviour
    {
        private static MenuManager instance;      //单例

        /// <summary>
        /// 点击的文字预设体
        /// </summary>
        public GameObject clickText;
        /// <summary>
        /// 菜单管理器单例
        /// </summary>
        public static MenuManager Instance
        {
            get { return instance; }
            // The setter is empty, so assignments to Instance are ignored; only Awake sets the
            // instance.
            set { }
        }

        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            else
            {
                // A second MenuManager destroys its own GameObject, which keeps the first one as
                // Instance.
                Destroy(this.gameObject);
            }
        }

        /// <summary>
        /// 播放点击文字
        /// </summary>
        public void PlayClickText(Vector3 position, Transform parent, bool autoClick = false)
        {
            StartCoroutine(OnClickText(position, parent, autoClick));
        }

        System.Collections.IEnumerator OnClickText(Vector3 position, Transform parent, bool autoClick)
        {
            GameObject clickTextGo = Instantiate(clickText, parent);
            clickTextGo.transform.localPosition = position;
            var textMeshPro = clickTextGo.GetComponent<TMPro.TextMeshProUGUI>();
            if (autoClick)
            {
                GameManager.Instance.IncreaseCoinsByPerSecond();
                textMeshPro.text = "+" + string.Format(Tools.FormatNumberViaChinese(GameManager.Instance.CoinsPerSecond));
            }
            else
            {
                GameManager.Instance.IncreaseCoinsByPerClick();
                textMeshPro.text = "+" + string.Format(Tools.FormatNumberViaChinese(GameManager.Instance.CoinsPerClick));
            }
            // The animation starts 20 units to the right of the requested position, which replaces
            // the position set just after instantiation.
            clickTextGo.transform.localPosition = new Vector2(position.x + 20, position.y);

            while (clickTextGo != null && textMeshPro.color.a > 0)
            {
                clickTextGo.transform.localPosition = new Vector2(clickTextGo.transform.localPosition.x + 25 * Time.deltaTime, clickTextGo.transform.localPosition.y + 50 * Time.deltaTime);
                // Alpha falls by 1 per second of frame time. Text that starts fully opaque
                // vanishes after about one second, having risen about 50 units and drifted about
                // 25 units right.
                textMeshPro.color = new Color(textMeshPro.color.r, textMeshPro.color.g, textMeshPro.color.b, textMeshPro.color.a - Time.deltaTime);
                yield return null;
            }
            Destroy(clickTextGo);
        }
    }
}
