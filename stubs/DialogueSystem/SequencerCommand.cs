// Stand-in for the Pixel Crushers Dialogue System's SequencerCommand (no Dialogue System here): a command
// "Name(a,b)" runs the class SequencerCommandName found by name in this assembly, with its parameters set,
// by calling its Start(); it runs to its end at once.
using System;
using System.Linq;
using UnityEngine;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public abstract class SequencerCommand
    {
        string[] parameters = new string[0];

        internal static void Run(string command)
        {
            int open = command.IndexOf('(');
            string name = (open < 0 ? command : command.Substring(0, open)).Trim();
            Type type = typeof(SequencerCommand).Assembly.GetTypes()
                .FirstOrDefault(t => t.Name == "SequencerCommand" + name && t.IsSubclassOf(typeof(SequencerCommand)));
            if (type == null)
            {
                Debug.LogWarning("Dialogue System: no sequencer command " + name);
                return;
            }
            SequencerCommand instance = (SequencerCommand)Activator.CreateInstance(type, true);
            if (open >= 0)
            {
                instance.parameters = command.Substring(open + 1).TrimEnd().TrimEnd(')').Split(',').Select(p => p.Trim()).ToArray();
            }
            Engine.FindMessage(type, "Start", 0)?.Invoke(instance, null);
        }

        // 0 when the parameter is missing or not a number.
        public int GetParameterAsInt(int i)
        {
            int value;
            return i < parameters.Length && int.TryParse(parameters[i], out value) ? value : 0;
        }

        // Marks the command done; commands here already run to their end inside Start.
        public void Stop()
        {
        }
    }
}
