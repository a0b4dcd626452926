/*
 * CheckWork passes only when building.buildingLevel reaches work.unlockLevel and Oppos covers
 * oppoCost. DoWork checks nothing itself: it spends oppoCost, adds cashGain, marks the work
 * complete and reloads the page.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace ZalviRix {
    public class WorkPage : PageBase {
        private void Awake() {

        }

        public override void ReloadPage() {
            base.ReloadPage();
        }

        bool CheckWork(Work work) {
            if(building.buildingLevel < work.unlockLevel || work.oppoCost > GameManager.Instance.Oppos) {
                Debug.Log("建筑等级不够或机会点不足");
                return false;
            }
            return true;
        }

        void DoWork(Work work) {
            print("print Do work");
            GameManager.Instance.Oppos -= work.oppoCost;
            GameManager.Instance.Cash += work.cashGain;
            work.isComplete = true;
            ReloadPage();
        }
    }

}
