// Stand-in for the Pixel Crushers Dialogue System's DialogueSystemTrigger (no Dialogue System here): starts
// its `conversation`, held with its own transform, each time it is enabled.
using System;
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    public class DialogueSystemTrigger : MonoBehaviour
    {
        public string conversation;

        void OnEnable()
        {
            if (!string.IsNullOrEmpty(conversation)) DialogueManager.StartConversation(conversation, transform);
        }
    }
}
