// Stand-in for the Pixel Crushers Dialogue System's database (no Dialogue System here): DialogueDatabase,
// Conversation and Subtitle, read from src/Resources/Dialogue/Database.json (copied beside the program). The file
// holds one object: "variables" (Lua variable name to initial value) and "conversations", a list of
// { "title", "lines": [{ "actor", "text" }], "set": { variable: value }, "sequence": ["Command(a,b)"] }, where
// "set" and "sequence" may be left out and apply when the conversation reaches its end.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace PixelCrushers.DialogueSystem
{
    public class DialogueDatabase
    {
        // Initial Lua variable values.
        public Dictionary<string, object> variables = new Dictionary<string, object>();
        public List<Conversation> conversations = new List<Conversation>();

        internal static DialogueDatabase Load()
        {
            string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Dialogue", "Database.json");
            if (!File.Exists(path)) return new DialogueDatabase();
            return JsonConvert.DeserializeObject<DialogueDatabase>(File.ReadAllText(path));
        }
    }

    public class Conversation
    {
        public string title;
        public List<Subtitle> lines = new List<Subtitle>();
        // Lua variables set and sequencer commands run when the conversation reaches its end.
        public Dictionary<string, object> set = new Dictionary<string, object>();
        public List<string> sequence = new List<string>();

        public string Title { get { return title; } }
    }

    // One line of a conversation: who speaks and what.
    public class Subtitle
    {
        public string actor;
        public string text;
    }
}
