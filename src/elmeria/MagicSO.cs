/*
 * Magic asset created from the Magic/Magic asset menu. Setting IsActive to true records magicKey
 * in GameManager.magicActiveList at most once and fires the LearnMagic achievement on every such
 * assignment. Setting it to false only stores the flag.
 */
using UnityEngine;

namespace elmeria
{
    [CreateAssetMenu(fileName = "New Magic", menuName = "Magic/Magic")]
    public class MagicSO : SOBase
    {
        public string magicName;
        public string magicKey;

        /// <summary>
        /// Writing this field directly skips the side effects of IsActive.
        /// </summary>
        public bool _isAcitve;
        public bool IsActive
        {
            get { return _isAcitve; }
            set { _isAcitve = value;
                
                if(value == true)
                {
                    if(!ZalviRix.GameManager.Instance.magicActiveList.Contains(magicKey))
                    {
                        ZalviRix.GameManager.Instance.magicActiveList.Add(magicKey);
                    }

                    ZalviRix.AchievementManager.Instance.ActiveAcievement(AchievementListenerType.LearnMagic);
                    
                }
             }
        }

        [Multiline(2)]
        public string desc;

        public override void UpdateSelf(SOBase so)
        {
            base.UpdateSelf(so);
            Tools.ConvertObject<MagicSO>( (MagicSO)so , this, true);
        }

    }



}
