/*
 * Rescales the main orthographic camera once, in Awake, so the visible width matches the 1080x2400
 * reference layout.
 */
using UnityEngine;

namespace ZalviRix
{
    public class ScreenInit : MonoBehaviour
    {
        public int initWidth = 1080;
        public int initHeight = 2400;

        private void Awake()
        {
            // Orthographic size is half the visible height, so multiplying it by
            // (1080/2400)·(height/width) keeps the width fixed; e.g. a 1080x1920 screen gives
            // 0.45·1920/1080 = 0.8. Later resolution changes are not followed.
            Camera.main.orthographicSize = Camera.main.orthographicSize * initWidth / initHeight
            * Screen.height / Screen.width;
        }
    }
}
