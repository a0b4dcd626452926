// Stand-in for the Pixel Crushers Dialogue System's DialogueLua and Lua.Result (no Lua here): variables kept
// in memory, starting from the database's "variables"; cleared on Engine.Reset.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    public static class DialogueLua
    {
        static Dictionary<string, object> variables;

        static DialogueLua()
        {
            Engine.OnReset += () => variables = null;
        }

        static Dictionary<string, object> Variables
        {
            get { return variables ?? (variables = new Dictionary<string, object>(DialogueManager.masterDatabase.variables)); }
        }

        public static Lua.Result GetVariable(string variable)
        {
            object value;
            Variables.TryGetValue(variable, out value);
            return new Lua.Result(value);
        }

        public static void SetVariable(string variable, object value)
        {
            Variables[variable] = value;
        }
    }

    public static class Lua
    {
        public struct Result
        {
            readonly object value;

            public Result(object value)
            {
                this.value = value;
            }

            // A missing variable (nil) and any non-bool value read as false.
            public bool AsBool { get { return value is bool && (bool)value; } }
        }
    }
}
