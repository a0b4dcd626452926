/*
 * Serializable record of one work step: index, unlock level, cost, gain, completion.
 */
using System;

namespace ZalviRix
{
    [Serializable]
    public class Work
    {
        public int index;
        public int unlockLevel;
        public int oppoCost;
        public int cashGain;
        public bool isComplete;
        private string WorkName => "第" + index + "次工作";
    }
}
