/*
 * Two snapshot assets copy game state to and from the runtime managers. AchBasicSO handles
 * lifetime counters. SaveBasicSO handles currencies, level progress, the guide, audio settings and
 * dialogue variables. Each Update method captures state and the matching Load method restores it.
 * LoadData also works out the buff and ad state from the saved buffStartTime and rebuilds the
 * level's cost list. Lists and dictionaries are assigned by reference, so after a capture the
 * snapshot and the manager share the same collection object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZalviRix
{
    [CreateAssetMenu(fileName = "New AchBasic", menuName = "Magic/AchBasic")]
    public class AchBasicSO : SOBase
    {
        public double coinsTotalGet;
        public int cashTotalGet;
        public List<string> magicActiveList;
        public int workTimes;
        public int trainingTimes;
        public int magicResolveTimes;
        public Dictionary<string, bool> lookDialogueDic;
        
        /// <summary>
        /// magicActiveList and lookDialogueDic are stored by reference, so later changes in
        /// GameManager also show up here.
        /// </summary>
        public void UpdateAchBasic()
        {
            coinsTotalGet = GameManager.Instance.CoinsTotalGet;
            cashTotalGet = GameManager.Instance.CashTotalGet;
            magicActiveList = GameManager.Instance.magicActiveList;
            workTimes = GameManager.Instance.WorkTimes;
            trainingTimes = GameManager.Instance.TrainingTimes;
            magicResolveTimes = GameManager.Instance.MagicResolveTimes;
            lookDialogueDic = GameManager.Instance.lookDialogueDic;
        }
        
        /// <summary>
        /// Reverse of UpdateAchBasic; the collections are handed back by reference.
        /// </summary>
        public void LoadAchievementData()
        {
            GameManager.Instance.CoinsTotalGet = coinsTotalGet;
            GameManager.Instance.CashTotalGet = cashTotalGet;
            GameManager.Instance.magicActiveList = magicActiveList;
            GameManager.Instance.WorkTimes = workTimes;
            GameManager.Instance.TrainingTimes = trainingTimes;
            GameManager.Instance.MagicResolveTimes = magicResolveTimes;
            GameManager.Instance.lookDialogueDic = lookDialogueDic;
        }
    }
    
    [CreateAssetMenu(fileName = "New SaveBasic", menuName = "Magic/SaveBasic")]
    public class SaveBasicSO : SOBase
    {
        /// <summary>
        /// DateTime.MaxValue marks that no buff was started: DateTime.Now minus it is negative, so
        /// LoadData takes its last branches, with no buff and the ad offered.
        /// </summary>
        public DateTime buffStartTime = DateTime.MaxValue;
        public double coins;
        public int cash;
        public bool isCashAppear;
        public int oppos;
        public bool isInDay8;
        public int currentLevel;
        public int propA;
        public int propB;
        public int propC;
        public int knowledge;
        public int exp;
        public bool isPropOneAppear;
        public bool isPropTwoAppear;
        public Dictionary<string, int> delayThingsDic = new Dictionary<string, int>();
        public int currentConsumeIndex;
        public int currentMagicUseNum;
        public ChapTarget chapTarget;
        public bool hasGot;
        public Dictionary<string, bool> dialogueVarDic = new Dictionary<string, bool>();
        public KeyValuePair<bool, string> endingAchPair;
        public List<string> rtKeyList;
        public bool isGuideEnd;
        public int guideId;
        public int currentMusicIdx;
        public bool isSoundEffectMute;
        public bool isSoundMusicMute;

        /// <summary>
        /// 自己定义值更新
        /// </summary>
        public void UpdateSaveBasic()
        {
            coins = GameManager.Instance.Coins;
            buffStartTime = GameManager.Instance.buffStartTime;
            cash = GameManager.Instance.Cash;
            isCashAppear = GameManager.Instance.isCashAppear;
            oppos = GameManager.Instance.Oppos;
            isInDay8 = GameManager.Instance.isInDay8;
            propA = GameManager.Instance.PropA;
            propB = GameManager.Instance.PropB;
            propC = GameManager.Instance.PropC;
            knowledge = GameManager.Instance.Knowledge;
            exp = GameManager.Instance.Exp;
            isPropOneAppear = GameManager.Instance.isPropOneAppear;
            isPropTwoAppear = GameManager.Instance.isPropTwoAppear;
            currentLevel = LevelManager.Instance.CurrentLevel;
            currentConsumeIndex = GameManager.Instance.currentConsumeIndex;
            currentMagicUseNum = GameManager.Instance.currentMagicUseNum;
            chapTarget = GameManager.Instance.chapTarget;
            hasGot = GameManager.Instance.hasGot;
            delayThingsDic = DataManager.Instance.delayThingsDic;
            endingAchPair = GameManager.Instance.endingAchPair;
            rtKeyList = DataManager.Instance.rtKeyList;
            isGuideEnd = GameManager.Instance.isGuideEnd;
            guideId = GameManager.Instance.guideId;
            currentMusicIdx = AudioManager.Instance.currentMuxicIdx;
            isSoundEffectMute = AudioManager.Instance.isSoundEffectMute;
            isSoundMusicMute = AudioManager.Instance.isSoundMusicMute;
            // Clearing first drops variables no longer listed; Add throws ArgumentException if
            // dialogueVariables holds a key twice.
            dialogueVarDic.Clear();
            foreach (var key in PoolManager.Instance.dialogueVariables)
            {
                // Each value is read from the Dialogue System's Lua environment as a bool.
                dialogueVarDic.Add(key, PixelCrushers.DialogueSystem.DialogueLua.GetVariable(key).AsBool);
            }
        }

        public void LoadData()
        {
            GameManager.Instance.Coins = coins;
            // Elapsed buff time has three cases: more than gainBuffTime (default 60) seconds means
            // the buff is over; between 0 and that limit restores buffRate; zero or negative,
            // including the MaxValue marker, means no buff. Saved 30 s ago gives gainRate 2 and
            // isInBuff true.
            if ((DateTime.Now - buffStartTime).TotalSeconds > DataManager.Instance.basicConfigure.gainBuffTime)
            {
                GameManager.Instance.gainRate = 1;
                GameManager.Instance.isInBuff = false;
            }
            else if ((DateTime.Now - buffStartTime).TotalSeconds > 0)
            {
                GameManager.Instance.gainRate = DataManager.Instance.basicConfigure.buffRate;
                GameManager.Instance.isInBuff = true;
            }
            else
            {
                GameManager.Instance.gainRate = 1;
                GameManager.Instance.isInBuff = false;
            }

            // Separate check against buffAdsInterval (default 1800): past it, the ad is offered
            // again and the start time is reset to the MaxValue marker; inside it, the ad stays
            // hidden and the start time is kept. Saved 2000 s ago gives an ad offer and a reset.
            if ((DateTime.Now - buffStartTime).TotalSeconds > DataManager.Instance.basicConfigure.buffAdsInterval)
            {
                GameManager.Instance.isOfferBuffAds = true;
                GameManager.Instance.buffStartTime = DateTime.MaxValue;
            }
            else if ((DateTime.Now - buffStartTime).TotalSeconds > 0)
            {
                GameManager.Instance.isOfferBuffAds = false;
                GameManager.Instance.buffStartTime = buffStartTime;
            }
            else
            {
                GameManager.Instance.isOfferBuffAds = true;
                GameManager.Instance.buffStartTime = DateTime.MaxValue;
            }
            GameManager.Instance.Cash = cash;
            GameManager.Instance.isCashAppear = isCashAppear;
            GameManager.Instance.Oppos = oppos;
            GameManager.Instance.isInDay8 = isInDay8;
            GameManager.Instance.PropA = propA;
            GameManager.Instance.PropB = propB;
            GameManager.Instance.PropC = propC;
            GameManager.Instance.Knowledge = knowledge;
            GameManager.Instance.Exp = exp;
            GameManager.Instance.isPropOneAppear = isPropOneAppear;
            GameManager.Instance.isPropTwoAppear = isPropTwoAppear;
            LevelManager.Instance.CurrentLevel = currentLevel;
            // Uses the saved currentLevel as an index into levels, so a value outside the list
            // throws ArgumentOutOfRangeException; the cost list is rebuilt here with the current
            // achievement effects, not loaded from the save.
            GameManager.Instance.consumeLightList = DataManager.Instance.basicConfigure.levels[currentLevel].GetRealConsumeLightList();
            GameManager.Instance.currentConsumeIndex = currentConsumeIndex;
            GameManager.Instance.currentMagicUseNum = currentMagicUseNum;
            GameManager.Instance.chapTarget = chapTarget;
            GameManager.Instance.hasGot = hasGot;
            DataManager.Instance.delayThingsDic = delayThingsDic;
            GameManager.Instance.endingAchPair = endingAchPair;
            DataManager.Instance.rtKeyList = rtKeyList;
            GameManager.Instance.isGuideEnd = isGuideEnd;
            GameManager.Instance.guideId = guideId;
            AudioManager.Instance.currentMuxicIdx = currentMusicIdx;
            AudioManager.Instance.isSoundEffectMute = isSoundEffectMute;
            AudioManager.Instance.isSoundMusicMute = isSoundMusicMute;
            // Pushes each saved variable back into Lua; variables not in the dictionary keep their
            // current values.
            foreach (var key in dialogueVarDic.Keys)
            {
                PixelCrushers.DialogueSystem.DialogueLua.SetVariable(key, dialogueVarDic[key]);
            }
        }
    }
}
