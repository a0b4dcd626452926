/*
 * Lays out one guide step. It aligns this panel as singleGuide.alignType says, zeroes its anchored
 * position, places four mask pieces at the corners of a highlighted rectangle and fills the info
 * text at its given position.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZalviRix
{
    public class SingleGuideCtrl : MonoBehaviour
    {
        public Transform maskLeft;
        public Transform maskRight;
        public Transform maskUp;
        public Transform maskDown;
        public Text infoText;
        public SingleGuide singleGuide;

        /// <summary>
        /// Does nothing without a SingleGuide. An align type outside the listed cases leaves the
        /// alignment unchanged.
        /// </summary>
        public void UpdateGuide()
        {
            if(singleGuide == null)
            {
                return;
            }

            switch(singleGuide.alignType)
            {
                case AlignType.Middle:
                Tools.AlignMiddle(transform);
                break;

                case AlignType.Up:
                Tools.AlignUp(transform);
                break;

                case AlignType.Down:
                Tools.AlignDown(transform);
                break;

                case AlignType.Left:
                Tools.AlignLeft(transform);
                break;

                case AlignType.Right:
                Tools.AlignRight(transform);
                break;

                case AlignType.Left_Up:
                Tools.AlignLeftUp(transform);
                break;

                case AlignType.Right_Up:
                Tools.AlignRightUp(transform);
                break;

                case AlignType.Left_Down:
                Tools.AlignLeftDown(transform);
                break;

                case AlignType.Right_Down:
                Tools.AlignRightDown(transform);
                break;
            }

            transform.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            // Each mask sits at one corner of a rectangle centred on showPos: left at top-left,
            // right at bottom-right, up at top-right and down at bottom-left. Example: showPos
            // (0,0), width 200 and height 100 give (-100,50), (100,-50), (100,50) and (-100,-50).
            maskLeft.localPosition = singleGuide.showPos + new Vector3(-singleGuide.showWidth/2, singleGuide.showHeight/2, 0);
            maskRight.localPosition = singleGuide.showPos + new Vector3(singleGuide.showWidth/2, -singleGuide.showHeight/2, 0);
            maskUp.localPosition = singleGuide.showPos + new Vector3(singleGuide.showWidth/2, singleGuide.showHeight/2, 0);
            maskDown.localPosition = singleGuide.showPos + new Vector3(-singleGuide.showWidth/2, -singleGuide.showHeight/2, 0);
            infoText.text = singleGuide.info;
            infoText.transform.GetComponent<RectTransform>().localPosition = singleGuide.infoPos;
        }
    }
}
