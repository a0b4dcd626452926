// Stand-in for FMOD's Unity integration (FMODUnity.StudioEventEmitter, RuntimeManager,
// EventRefAttribute; no FMOD here): the emitter keeps its event's parameter values and logs
// (Debug.Log) what would play, stop or change; RuntimeManager makes event instances by path.
using System;
using System.Collections.Generic;
using UnityEngine;
using FMOD.Studio;

namespace FMODUnity
{
    // Marks a string field as an FMOD event path (an editor picker in Unity).
    [AttributeUsage(AttributeTargets.Field)]
    public class EventRefAttribute : Attribute
    {
    }

    public static class RuntimeManager
    {
        public static EventInstance CreateInstance(string path)
        {
            return new EventInstance { path = path };
        }
    }

    public class StudioEventEmitter : MonoBehaviour
    {
        [EventRef] public string Event = "";

        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        bool playing;

        public void Play()
        {
            if (string.IsNullOrEmpty(Event)) return;
            playing = true;
            List<string> values = new List<string>();
            foreach (KeyValuePair<string, float> p in parameters) values.Add(p.Key + "=" + p.Value);
            Debug.Log("[FMOD] play " + Event + " (" + string.Join(", ", values) + ")");
        }

        public void Stop()
        {
            if (!playing) return;
            playing = false;
            Debug.Log("[FMOD] stop " + Event);
        }

        public bool IsPlaying()
        {
            return playing;
        }

        // Kept while stopped too, and sent again by the next Play.
        public void SetParameter(string name, float value)
        {
            parameters[name] = value;
            if (playing) Debug.Log("[FMOD] " + Event + " " + name + "=" + value);
        }
    }
}
