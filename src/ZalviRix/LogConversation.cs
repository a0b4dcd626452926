/*
 * Dialogue System handlers that log the actor's name when a conversation starts and when it ends;
 * the per-line handler receives each subtitle and ignores it.
 */
using PixelCrushers.DialogueSystem;
using UnityEngine;
using UnityEngine.UI;

namespace ZalviRix
{
    public class LogConversation : MonoBehaviour
    {
        public void OnConversationStart(Transform actor)
        {
            Debug.Log(string.Format("Starting conversation with {0}", actor.name));
        }

        public void OnConversationLine(Subtitle subtitle)
        {
        }

        public void OnConversationEnd(Transform actor)
        {
            Debug.Log(string.Format("Ending conversation with {0}", actor.name));
        }
    }
}
