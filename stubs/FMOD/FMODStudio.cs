// Stand-in for the FMOD Studio API (FMOD.Studio.EventInstance, STOP_MODE; no FMOD here): an event
// instance knows its event path and logs (Debug.Log) what would start, stop or be released.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FMOD.Studio
{
    public enum STOP_MODE { IMMEDIATE }

    public struct EventInstance
    {
        internal string path;

        public void start()
        {
            Debug.Log("[FMOD] start " + path);
        }

        public void stop(STOP_MODE mode)
        {
            Debug.Log("[FMOD] stop " + path + " (" + mode + ")");
        }

        public void release()
        {
            Debug.Log("[FMOD] release " + path);
        }
    }
}
