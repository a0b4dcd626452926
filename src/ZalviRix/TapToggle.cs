/*
 * Turns its Toggle off every time the object is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZalviRix {
    public class TapToggle : MonoBehaviour {
        public BuildingTapType tapType;

        private void OnDisable() {
            GetComponent<Toggle>().isOn = false;
        }
    }
}
