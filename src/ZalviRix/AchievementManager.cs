/*
 * Tracks which achievements are unlocked and turns the unlocked ones into numeric bonuses that
 * other game code applies through GetRealData. The per-event Active methods scan
 * DataManager.Instance.achievementList and test each still-locked achievement against counters
 * held by GameManager, LevelManager and DataManager. When one passes, it is marked active and its
 * effectValue is added to achievementEffectDic. Init must run before the unlock checks, because it
 * resets the run counters and seeds the dialogue table that CheckLookAllDialogue reads. The effect
 * totals only ever grow by addition, so ClearLevelGoodAchievement rebuilds them with
 * LoadAchievementEffect after re-locking achievements.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using TapTap.Achievement;
using PixelCrushers.DialogueSystem;
using elmeria;

namespace ZalviRix
{
    /// <summary>
    /// Implements IListener so that EventManager can hand ACTIVE_ACHIEVEMENT notifications to
    /// OnEvent.
    /// </summary>
    public class AchievementManager : MonoBehaviour,IListener
    {
        private static AchievementManager instance;
        public static AchievementManager Instance
        {
            get => instance;
            set
            {
            }
        }
        /// <summary>
        /// The first instance becomes the singleton. Any later copy destroys its whole GameObject,
        /// not just this component, so every other component on that object is lost as well.
        /// </summary>
        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            else
            {
                Destroy(gameObject);
            }
        }
        /// <summary>
        /// Starts a fresh run: it zeroes the cumulative counters that the count-based achievements
        /// compare against, empties the learned-magic list and marks every Dialogue System
        /// conversation as unseen.
        /// </summary>
        public void Init()
        {
            GameManager.Instance.CashTotalGet = 0;
            GameManager.Instance.CoinsTotalGet = 0;
            GameManager.Instance.WorkTimes  = 0;
            GameManager.Instance.TrainingTimes = 0;
            GameManager.Instance.MagicResolveTimes = 0;
            GameManager.Instance.magicActiveList = new List<string>();
            Dictionary<string, bool> lookDialogueDic = new Dictionary<string, bool>();
            foreach (var item in DialogueManager.masterDatabase.conversations)
            {
                // Conversation titles are the dictionary keys. Two conversations with the same
                // title make Dictionary.Add throw, which stops Init before the effects are loaded.
                lookDialogueDic.Add(item.Title, false);
            }
            GameManager.Instance.lookDialogueDic =lookDialogueDic;
            // The totals are rebuilt from the achievements' IsActive flags, which Init does not
            // reset, so unlocked bonuses carry over into the new run.
            LoadAchievementEffect();
        }
        /// <summary>
        /// Connects this manager to TapTap achievement callbacks and to EventManager's
        /// ACTIVE_ACHIEVEMENT event, which OnEvent turns into ActiveAvhievementByKey.
        /// </summary>
        public void AddListeners()
        {
            TapAchievement.RegisterCallback(new AchievementCallback());
            EventManager.Instance.RemoveEvent(EVENT_TYPE.ACTIVE_ACHIEVEMENT);
            EventManager.Instance.AddListener(EVENT_TYPE.ACTIVE_ACHIEVEMENT,this);
        }
        /// <summary>
        /// Holds the sum of effectValue over all active achievements, per effect type, so
        /// achievements of the same type stack. For example, two ClickGainRate achievements of 0.1
        /// and 0.05 give 0.15. A missing key means no bonus, and GetRealData stores it as 0 on its
        /// first lookup.
        /// </summary>
        public Dictionary<AchievementEffectType,float> achievementEffectDic = new Dictionary<AchievementEffectType,float>();
        /// <summary>
        /// Recomputes the totals from scratch by clearing them and re-summing every active
        /// achievement. It is the only way to remove a bonus, since UpdateAchievementEffect can
        /// only add.
        /// </summary>
        public void LoadAchievementEffect()
        {
            achievementEffectDic.Clear();
            foreach (var item in DataManager.Instance.achievementList)
            {
                if (item.IsActive)
                {
                    if (achievementEffectDic.ContainsKey(item.effectType))
                    {
                        achievementEffectDic[item.effectType] += item.effectValue;
                    }
                    else
                    {
                        achievementEffectDic.Add(item.effectType, item.effectValue);
                    }
                }
            }
        }
        /// <summary>
        /// Adds one newly unlocked achievement to the running total. Every caller checks !IsActive
        /// and sets IsActive in the same step, so each achievement is counted once. Calling this
        /// again for an achievement already counted would double its bonus.
        /// </summary>
        public void UpdateAchievementEffect(AchievementSO achievement)
        {
            if (!achievementEffectDic.ContainsKey(achievement.effectType))
            {
                achievementEffectDic.Add(achievement.effectType, achievement.effectValue);
            }
            else
            {
                achievementEffectDic[achievement.effectType] += achievement.effectValue;
            }
        }
        /// <summary>
        /// Applies the summed bonus for dataType to a base value with one of three rules: flat
        /// addition, a rate of data * (1 + total), or a discount of data * (1 - total). For
        /// example, a ClickGainRate total of 0.2 turns a click value of 50 into 60, and an
        /// AllProductPriceRate total of 0.1 turns a price of 200 into 180.
        /// </summary>
        public double GetRealData(double data,AchievementEffectType dataType)
        {
            double resultData = 0;
            if (!achievementEffectDic.ContainsKey(dataType))
            {
                // A missing type is stored as 0 so the indexer below cannot throw. As a result,
                // reading a bonus can add keys to achievementEffectDic.
                achievementEffectDic.Add(dataType, 0);
            }
            switch (dataType)
            {
                case AchievementEffectType.ClickGainValue:
                resultData = data + achievementEffectDic[dataType];
                break;
                case AchievementEffectType.ClickGainRate:
                resultData = data * (1 + achievementEffectDic[dataType]);
                break;
                case AchievementEffectType.AutoGainRate:
                resultData = data * (1 + achievementEffectDic[dataType]);
                break;
                case AchievementEffectType.OfflineGainTime:
                // The stored total is multiplied by 60 before it is added. For example, a total of
                // 5 adds 300 to data.
                resultData = data + achievementEffectDic[dataType]*60;
                break;
                case AchievementEffectType.TrainingPropA:
                resultData = data + achievementEffectDic[dataType];
                break;
                case AchievementEffectType.TrainingPropB:
                resultData = data + achievementEffectDic[dataType];
                break;
                case AchievementEffectType.TrainingPropC:
                resultData = data + achievementEffectDic[dataType];
                break;
                case AchievementEffectType.InitialPropA:
                resultData = data + achievementEffectDic[dataType];
                break;
                case AchievementEffectType.InitialPropB:
                resultData = data + achievementEffectDic[dataType];
                break;
                case AchievementEffectType.InitialPropC:
                resultData = data + achievementEffectDic[dataType];
                break;
                case AchievementEffectType.WorkGain:
                resultData = data + achievementEffectDic[dataType];
                break;
                case AchievementEffectType.InitialCash:
                resultData = data + achievementEffectDic[dataType];
                break;
                case AchievementEffectType.AllProductPriceRate:
                // With the discount rule, a total of 1 gives 0 and a total above 1 gives a
                // negative result. The same holds for the two price rates below.
                resultData = data * (1 - achievementEffectDic[dataType]);
                break;
                case AchievementEffectType.BuyBookAllProp:
                resultData = data + achievementEffectDic[dataType];
                break;
                case AchievementEffectType.BuyBookPriceRate:
                resultData = data * (1 - achievementEffectDic[dataType]);
                break;
                case AchievementEffectType.LearnMagicSpeedRate:
                resultData = data + achievementEffectDic[dataType];
                break;
                case AchievementEffectType.BuyDayCoinRate:
                resultData = data * (1 - achievementEffectDic[dataType]);
                break;
                case AchievementEffectType.ChapterStartGain:
                resultData = data + achievementEffectDic[dataType];
                break;
            }
            // A type with no case above leaves resultData at 0, so such a type returns 0 rather
            // than data.
            return resultData;
        }
        /// <summary>
        /// Unlocks achievements by key with progress 1. Every still-locked achievement with a
        /// matching key unlocks, so duplicate keys all unlock at once. An already active one is
        /// skipped, so its bonus is not added a second time.
        /// </summary>
        public void ActiveAvhievementByKey(String key)
        {
            foreach (var item in DataManager.Instance.achievementList)
            {
                if (!item.IsActive&&item.achievementKey==key)
                {
                    item.progressValue = 1;
                    item.IsActive = true;
                    UpdateAchievementEffect(item);
                }
            }
        }
        /// <summary>
        /// Sends a change notification to the scan for that kind of achievement; listener types
        /// without a case do nothing. Each scan looks only at locked achievements, so repeated
        /// calls never re-add a bonus.
        /// </summary>
        public void ActiveAcievement(AchievementListenerType listenerType)
        {
            switch (listenerType)
            {
                case AchievementListenerType.GoodChange:
                ActiveGoodAchievement();
                break;
                case AchievementListenerType.CoinChange:
                ActiveCoinAchievement();
                break;
                case AchievementListenerType.CashChange:
                ActiveCashAchievement();
                break;
                case AchievementListenerType.ChapterChange:
                ActiveChapterAchievement();
                break;
                case AchievementListenerType.Dialogue:
                ActiveDialogueAchievement();
                break;
                case AchievementListenerType.LearnMagic:
                ActiveLearnMagicAchievement();
                break;
                case AchievementListenerType.BuyProduct:
                ActiveBuyProductAchievement();
                break;
                case AchievementListenerType.PropChange:
                ActivePropAchievement();
                break;
                case AchievementListenerType.Work:
                ActiveWorkAchievement();
                break;
                case AchievementListenerType.Training:
                ActiveTrainingAchievement();
                break;
                case AchievementListenerType.ResolveProblem:
                ActiveResolveProblemAchievement();
                break;
            }
        }
        private void ActiveGoodAchievement()
        {
            foreach (var item in DataManager.Instance.achievementList)
            {
                if (!item.IsActive)
                {
                    switch (item.achievementType)
                    {
                        case AchievementType.SinglePeopleGoodToX:
                        // If GetPeopleByKey returns null, the achievement stays locked instead of
                        // throwing.
                        var people = DataManager.Instance.GetPeopleByKey(item.peopleKey);
                        if (people!=null && people.GoodNum>=item.unlockValue)
                        {
                            item.progressValue=1;
                            item.IsActive=true;
                            UpdateAchievementEffect(item);
                        }
                        break;
                        case AchievementType.XChapterAllGoodToX:
                        // Here unlockValue is a chapter number. The check runs only while the
                        // current level equals it, so this achievement cannot be earned in any
                        // other chapter.
                        if (LevelManager.Instance.CurrentLevel==item.unlockValue)
                        {
                            if (CheckXChapterAllGoodToX())
                            {
                                item.progressValue=1;
                                item.IsActive=true;
                                UpdateAchievementEffect(item);
                            }
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Uses the current level as the favour threshold, and every person must be active with
        /// GoodNum at least that high. For example, at level 3 a single inactive person, or one
        /// with GoodNum 2, fails the check. An empty peopleList passes.
        /// </summary>
        public bool CheckXChapterAllGoodToX()
        {
            var level = LevelManager.Instance.CurrentLevel;
            foreach (var item in DataManager.Instance.peopleList)
            {
                if (!item.isActive||item.GoodNum<level)
                {
                    return false;
                }
            }
            return true;
        }
        private void ActiveCoinAchievement()
        {
            foreach (var item in DataManager.Instance.achievementList)
            {
                if (!item.IsActive)
                {
                    switch (item.achievementType)
                    {
                        case AchievementType.TotalReachXCoin:
                        UpdateAchievementProgress(GameManager.Instance.CoinsTotalGet,item);
                        break;
                    }
                }
            }
        }
        private void ActiveCashAchievement()
        {
            foreach (var item in DataManager.Instance.achievementList)
            {
                if (!item.IsActive)
                {
                    switch (item.achievementType)
                    {
                        // HasXCash compares the current balance, which can fall, while TotalXCash
                        // uses the run's cumulative income. In both cases
                        // UpdateAchievementProgress keeps the highest progress seen.
                        case AchievementType.HasXCash:
                        UpdateAchievementProgress(GameManager.Instance.Cash,item);
                        break;
                        case AchievementType.TotalXCash:
                        UpdateAchievementProgress(GameManager.Instance.CashTotalGet,item);
                        break;
                    }
                }
            }
        }
        private void ActiveChapterAchievement()
        {
            foreach (var item in DataManager.Instance.achievementList)
            {
                if (!item.IsActive)
                {
                    switch (item.achievementType)
                    {
                        case AchievementType.ReachXChapter:
                        // This test uses equality, not >=, so the level must be exactly
                        // unlockValue when ChapterChange is handled. If the level moves past it
                        // first, the achievement stays locked.
                        if (LevelManager.Instance.CurrentLevel==item.unlockValue)
                        {
                            item.progressValue=1;
                            item.IsActive=true;
                            UpdateAchievementEffect(item);
                        }
                        break;
                    }
                }
            }
        }
        private void ActiveDialogueAchievement()
        {
            foreach (var item in DataManager.Instance.achievementList)
            {
                if (!item.IsActive)
                {
                    switch (item.achievementType)
                    {
                        case AchievementType.LookAllPeopleDialogue:
                        if (CheckLookAllDialogue())
                        {
                            item.progressValue=1;
                            item.IsActive=true;
                            UpdateAchievementEffect(item);
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Returns true only when the table exists, has at least one entry and every entry is true;
        /// a null or empty table counts as not done. Init fills it with every conversation title
        /// set to false.
        /// </summary>
        private bool CheckLookAllDialogue()
        {
            if (GameManager.Instance.lookDialogueDic!=null && GameManager.Instance.lookDialogueDic.Count>0)
            {
                foreach (var item in GameManager.Instance.lookDialogueDic.Keys)
                {
                    if (!GameManager.Instance.lookDialogueDic[item])
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }
        private void ActiveLearnMagicAchievement()
        {
            foreach (var item in DataManager.Instance.achievementList)
            {
                if (!item.IsActive)
                {
                    switch (item.achievementType)
                    {
                        case AchievementType.LearnAllMagic:
                        // Compares only the sizes of the two lists. OneGameLearnAllMagic instead
                        // checks each magic's own IsActive flag.
                        if (GameManager.Instance.magicActiveList.Count==DataManager.Instance.allMagicList.Count)
                        {
                            item.progressValue=1;
                            item.IsActive=true;
                            UpdateAchievementEffect(item);
                        }
                        break;
                        case AchievementType.OneGameLearnAllMagic:
                        if (CheckAllMagicActive())
                        {
                            item.progressValue=1;
                            item.IsActive=true;
                            UpdateAchievementEffect(item);
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// An empty allMagicList returns true.
        /// </summary>
        private bool CheckAllMagicActive()
        {
            foreach (var item in DataManager.Instance.allMagicList)
            {
                if (!item.IsActive)
                {
                    return false;
                }
            }
            return true;
        }
        private void ActiveBuyProductAchievement()
        {
            foreach (var item in DataManager.Instance.achievementList)
            {
                if (!item.IsActive)
                {
                    switch (item.achievementType)
                    {
                        case AchievementType.OneGameBuyAllProduct:
                        if (CheckAllProductActive())
                        {
                            item.progressValue=1;
                            item.IsActive=true;
                            UpdateAchievementEffect(item);
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Each product whose typeKey is empty must be in some state other than NOT_BUY. Products
        /// that share a typeKey form a group in which one HAS_BUY or HAS_CONSUME member is enough.
        /// For example, with three products under the same key and one of them bought, all three
        /// pass.
        /// </summary>
        private bool CheckAllProductActive()
        {
            foreach (var item in DataManager.Instance.productList)
            {
                if (item.typeKey=="")
                {
                    if (item.ProductState==ProductState.NOT_BUY)
                    {
                        return false;
                    }
                }
                else
                {
                    // Searches the whole list for any bought member of this group, so the current
                    // item does not need to be the one that was bought.
                    var typeData = DataManager.Instance.productList.Find(o => o.typeKey==item.typeKey&&(o.ProductState==ProductState.HAS_BUY||o.ProductState == ProductState.HAS_CONSUME));
                    if (typeData==null)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        private void ActivePropAchievement()
        {
            foreach (var item in DataManager.Instance.achievementList)
            {
                if (!item.IsActive)
                {
                    switch (item.achievementType)
                    {
                        case AchievementType.PropReachX:
                        // propType selects which stat is compared; any other PropType value is
                        // ignored.
                        switch (item.propType)
                        {
                            case PropType.Prop_A:
                            UpdateAchievementProgress(GameManager.Instance.PropA,item);
                            break;
                            case PropType.Prop_B:
                            UpdateAchievementProgress(GameManager.Instance.PropB,item);
                            break;
                            case PropType.Prop_C:
                            UpdateAchievementProgress(GameManager.Instance.PropC,item);
                            break;
                        }
                        break;
                    }
                }
            }
        }
        private void ActiveWorkAchievement()
        {
            foreach (var item in DataManager.Instance.achievementList)
            {
                if (!item.IsActive)
                {
                    switch (item.achievementType)
                    {
                        case AchievementType.WorkXTime:
                        UpdateAchievementProgress(GameManager.Instance.WorkTimes,item);
                        break;
                    }
                }
            }
        }
        private void ActiveTrainingAchievement()
        {
            foreach (var item in DataManager.Instance.achievementList)
            {
                if (!item.IsActive)
                {
                    switch (item.achievementType)
                    {
                        case AchievementType.TrainingXTime:
                        UpdateAchievementProgress(GameManager.Instance.TrainingTimes,item);
                        break;
                    }
                }
            }
        }
        private void ActiveResolveProblemAchievement()
        {
            foreach (var item in DataManager.Instance.achievementList)
            {
                if (!item.IsActive)
                {
                    switch (item.achievementType)
                    {
                        case AchievementType.ResolveXThingByMagic:
                        UpdateAchievementProgress(GameManager.Instance.MagicResolveTimes,item);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Handles counter-based unlocks. At or above unlockValue, progress is clamped to
        /// unlockValue and the bonus is added; below it, progress only ever moves up. For example,
        /// with unlockValue 100, a value of 40 over progress 30 sets 40, a later value of 20 leaves
        /// 40, and a value of 120 stores 100 and unlocks.
        /// </summary>
        private void UpdateAchievementProgress(double value,AchievementSO achievement)
        {
            if (value>=achievement.unlockValue)
            {
                achievement.progressValue=achievement.unlockValue;
                achievement.IsActive=true;
                UpdateAchievementEffect(achievement);
            }
            else
            {
                if (value>achievement.progressValue)
                {
                    achievement.progressValue=value;
                }
            }
        }
        /// <summary>
        /// Returns every favour achievement for this person, locked or not. When nothing matches it
        /// logs an error but still returns the empty list, never null.
        /// </summary>
        public List<AchievementSO> GetGoodAchievementByPeopleKey(string peopleKey)
        {
            List<AchievementSO> list = new List<AchievementSO>();
            foreach (var item in DataManager.Instance.achievementList)
            {
                if (item.achievementType==AchievementType.SinglePeopleGoodToX&&item.peopleKey==peopleKey)
                {
                    list.Add(item);
                }
            }
            if (list.Count==0)
            {
                Debug.LogError("未找到"+peopleKey+"相关的好感度成就");
            }
            return list;
        }
        /// <summary>
        /// Re-locks the favour achievements whose unlockValue equals the current level and keeps
        /// their progressValue. The totals are then rebuilt, because UpdateAchievementEffect cannot
        /// subtract, and the flags are saved.
        /// </summary>
        public void ClearLevelGoodAchievement()
        {
            foreach (var item in DataManager.Instance.achievementList)
            {
                if (item.achievementType==AchievementType.SinglePeopleGoodToX&&item.unlockValue==LevelManager.Instance.CurrentLevel)
                {
                    item.IsActive=false;
                }
            }
            LoadAchievementEffect();
            SaveManager.Instance.SaveAchGameByES3();
        }
        /// <summary>
        /// Re-locks every favour achievement at any level, rebuilds the totals and saves the flags.
        /// </summary>
        public void ClearGoodAchievement()
        {
            foreach (var item in DataManager.Instance.achievementList)
            {
                if (item.achievementType==AchievementType.SinglePeopleGoodToX)
                {
                    item.IsActive=false;
                }
            }
            LoadAchievementEffect();
            SaveManager.Instance.SaveAchGameByES3();
        }
        
        /// <summary>
        /// param must be a PassString carrying an achievement key. Any other object makes the cast
        /// throw, and a null param throws when .value is read.
        /// </summary>
        public void OnEvent(EVENT_TYPE eventType, Component sender, UnityEngine.Object param = null)
        {
            switch (eventType)
            {
                case EVENT_TYPE.ACTIVE_ACHIEVEMENT:
                ActiveAvhievementByKey(((PassString)param).value);
                break;
            }
        }
        
    }
}
