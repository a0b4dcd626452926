/*
 * Relays parameterless public calls on this GameObject, such as animation events, to
 * PoolManager.Instance.buildingController: Build sets the unlocked state, and the other three
 * report that the smoke, OnSplotLightAnimEnd and sparkle animations have ended.
 */
using UnityEngine;


namespace ZalviRix
{
    public class AnimEvents : MonoBehaviour
    {
        public void Build()
        {
            PoolManager.Instance.buildingController.SetUnlockedState();
        }
        public void OnBuildSmokeEnd()
        {
            PoolManager.Instance.buildingController.OnSmokeAnimEnd();
        }
        public void OnSplotLightAnimEnd()
        {
            PoolManager.Instance.buildingController.OnSplotLightAnimEnd();
        }
        public void OnSparkleAnimEnd()
        {
            PoolManager.Instance.buildingController.OnSparkleAnimEnd();
        }

    }
}
