/*
 * Counts clicks on this GameObject's Button in cycles of clock clicks.
 */
using UnityEngine;
using ZalviRix;
using UnityEngine.UI;

namespace elmeria
{
    public class ThingTrigger : MonoBehaviour {
        public string thingKey;
        public bool isTriggerOnce;
        public int clock;
        bool hasTrigger;

        int counter;
        void Awake() {
            GetComponent<Button>().onClick.AddListener(OnHappened);
        }

        // Start is called before the first frame update
        void Start()
        {

        }

        void OnHappened() {
            if (hasTrigger) { return; }
            // With clock 3, the third click reaches the limit: a once-only trigger then ignores
            // every later click, while any other trigger restarts the count from zero. A clock of
            // 0 or less is reached on the first click.
            counter++;
            if (counter >= clock) {
                if (isTriggerOnce) { hasTrigger = true; return; }
                counter = 0;
            }
        }


    }
}
