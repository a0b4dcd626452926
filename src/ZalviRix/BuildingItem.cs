/*
 * Holds one building's data and the UI texts for its row. Each setter writes an already prepared
 * string into one Text without formatting, so callers format the level, output, cost and
 * percentage themselves.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZalviRix
{
    public class BuildingItem : MonoBehaviour
    {
        private BuildingSO _building;
        public Text nameText;
        public Text levelText;
        public Text cpsText;
        public Text costText;
        public Text percentageText;

        /// <summary>
        /// Plain property over _building with no side effects, so assigning it does not refresh any
        /// text.
        /// </summary>
        public BuildingSO Building
        {
            get
            {
                return _building;
            }

            set
            {
                _building = value;
            }
        }

        public void SetNameText(string name)
        {
            nameText.text = name;
        }

        public void SetLevelText(string level)
        {
            levelText.text = level;
        }

        public void SetCpsText(string cps)
        {
            cpsText.text = cps;
        }

        public void SetCostText(string cost)
        {
            costText.text = cost;
        }

        public void SetPercentageText(string percentage)
        {
            percentageText.text = percentage;
        }
    }
}
