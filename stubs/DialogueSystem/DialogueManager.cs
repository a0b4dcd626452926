// Stand-in for the Pixel Crushers Dialogue System's DialogueManager, DialogueSystemController and
// DisplaySettings (no Dialogue System here). The controller lives on the root object "Dialogue Manager"
// (made when missing; kept across scene loads). A conversation's lines go to standard output one at a
// time; the Button "Dialogue Manager/Continue", active only while a conversation runs, advances them. At
// the end the conversation's Lua sets and sequencer commands run, then OnConversationEnd and
// onConversationEnd. StopConversation ends at once, without the sets and commands.
using System;
using System.Collections.Generic;
using System.Reflection;
using PixelCrushers.DialogueSystem.SequencerCommands;
using UnityEngine;
using UnityEngine.UI;

namespace PixelCrushers.DialogueSystem
{
    public static class DialogueManager
    {
        static DialogueSystemController controller;
        static DialogueDatabase database;
        static Conversation current;
        static int lineIndex;
        static Transform actor;
        static List<GameObject> participants = new List<GameObject>();

        static DialogueManager()
        {
            Engine.OnReset += () =>
            {
                controller = null;
                database = null;
                current = null;
                actor = null;
                participants.Clear();
            };
        }

        public static DialogueSystemController instance
        {
            get
            {
                if (controller == null) controller = UnityEngine.Object.FindObjectOfType<DialogueSystemController>();
                // None in the scene: one is made, as a root object.
                if (controller == null) controller = GameObject.Find("Dialogue Manager").GetComponent<DialogueSystemController>();
                return controller;
            }
        }

        public static DialogueDatabase masterDatabase
        {
            get { return database ?? (database = DialogueDatabase.Load()); }
        }

        public static DisplaySettings DisplaySettings { get { return instance.displaySettings; } }

        public static bool ConversationHasValidEntry(string title)
        {
            return Find(title) != null;
        }

        public static void StartConversation(string title)
        {
            StartConversation(title, null);
        }

        // actor: the transform the conversation is held with (a trigger's); the manager's own when null.
        public static void StartConversation(string title, Transform actor)
        {
            if (current != null)
            {
                Debug.LogWarning("Dialogue System: conversation '" + current.title + "' is active; not starting '" + title + "'");
                return;
            }
            Conversation conversation = Find(title);
            if (conversation == null)
            {
                Debug.LogWarning("Dialogue System: no conversation '" + title + "' in the database");
                return;
            }
            DialogueSystemController manager = instance;
            current = conversation;
            lineIndex = 0;
            DialogueManager.actor = actor != null ? actor : manager.transform;
            participants.Clear();
            participants.Add(manager.gameObject);
            if (DialogueManager.actor.gameObject != manager.gameObject) participants.Add(DialogueManager.actor.gameObject);

            Send("OnConversationStart", DialogueManager.actor);
            Transform started = DialogueManager.actor;
            Engine.RunCallback(() => manager.GetComponent<DialogueSystemEvents>().conversationEvents.onConversationStart.Invoke(started));
            manager.ContinueButton.gameObject.SetActive(true);
            ShowLine();
        }

        public static void StopConversation()
        {
            if (current != null) End(false);
        }

        // The Continue button's listener.
        internal static void Continue()
        {
            if (current == null) return;
            lineIndex++;
            ShowLine();
        }

        static Conversation Find(string title)
        {
            return masterDatabase.conversations.Find(c => c.title == title);
        }

        static void ShowLine()
        {
            if (lineIndex >= current.lines.Count)
            {
                End(true);
                return;
            }
            Subtitle line = current.lines[lineIndex];
            Debug.Log("[对话] " + line.actor + ": " + line.text);
            Send("OnConversationLine", line);
        }

        static void End(bool reachedEnd)
        {
            Conversation conversation = current;
            Transform ended = actor;
            current = null;
            DialogueSystemController manager = instance;
            manager.ContinueButton.gameObject.SetActive(false);
            if (reachedEnd)
            {
                foreach (KeyValuePair<string, object> pair in conversation.set)
                {
                    DialogueLua.SetVariable(pair.Key, pair.Value);
                }
                foreach (string command in conversation.sequence)
                {
                    Engine.RunCallback(() => SequencerCommand.Run(command));
                }
            }
            Send("OnConversationEnd", ended);
            Engine.RunCallback(() => manager.GetComponent<DialogueSystemEvents>().conversationEvents.onConversationEnd.Invoke(ended));
        }

        // Calls the message by name on every behaviour of the participants, as the Dialogue System does.
        static void Send(string message, object argument)
        {
            foreach (GameObject participant in participants.ToArray())
            {
                if (participant == null) continue;
                foreach (MonoBehaviour behaviour in participant.GetComponents<MonoBehaviour>())
                {
                    MethodInfo method = Engine.FindMessage(behaviour.GetType(), message, 1);
                    if (method != null) Engine.RunCallback(() => method.Invoke(behaviour, new[] { argument }));
                }
            }
        }
    }

    public class DialogueSystemController : MonoBehaviour
    {
        public DisplaySettings displaySettings = new DisplaySettings();
        Button continueButton;

        internal Button ContinueButton
        {
            get
            {
                if (continueButton == null)
                {
                    continueButton = transform.Find("Continue").GetComponent<Button>();
                    continueButton.onClick.AddListener(DialogueManager.Continue);
                }
                return continueButton;
            }
        }

        void Awake()
        {
            DontDestroyOnLoad(gameObject);
            if (displaySettings.defaultCanvas == null)
            {
                displaySettings.defaultCanvas = transform.Find("Canvas").GetComponent<Canvas>();
            }
            ContinueButton.gameObject.SetActive(false);
        }
    }

    [Serializable]
    public class DisplaySettings
    {
        public Canvas defaultCanvas;
    }
}
