// Stand-in for the Pixel Crushers Dialogue System's DialogueSystemEvents (no Dialogue System here): the
// conversation start/end events the DialogueManager raises with the conversation's actor transform.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace PixelCrushers.DialogueSystem
{
    public class DialogueSystemEvents : MonoBehaviour
    {
        [Serializable]
        public class TransformEvent : UnityEvent<Transform> { }

        [Serializable]
        public class ConversationEvents
        {
            public TransformEvent onConversationStart = new TransformEvent();
            public TransformEvent onConversationEnd = new TransformEvent();
        }

        public ConversationEvents conversationEvents = new ConversationEvents();
    }
}
