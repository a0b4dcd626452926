/*
 * Dialogue System sequencer command that trades Oppos for Cash: parameter 0 is the Oppos cost and
 * parameter 1 is the cash gained.
 */
using PixelCrushers.DialogueSystem.SequencerCommands;
using UnityEngine;

namespace ZalviRix
{
    public class SequencerCommandConvertOppoToCash : SequencerCommand
    {
        int oppoCost;
        int cashGain;

        void Start()
        {
            oppoCost = GetParameterAsInt(0);
            cashGain = GetParameterAsInt(1);
            if (GameManager.Instance.Oppos >= oppoCost)
            {
                GameManager.Instance.Oppos -= oppoCost;
                GameManager.Instance.Cash += cashGain;
            }
            else
            {
                Debug.LogError("机会点不足");
            }
            // Stop runs in both branches, so the sequence continues even when the trade is
            // refused.
            Stop();
        }
    }
}
