// Stand-in for the FMOD Studio API (FMOD.RESULT, FMOD.Studio.EventInstance, STOP_MODE; no FMOD
// here): an event instance knows its event path and logs (Debug.Log) what would start or stop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FMOD
{
    public enum RESULT { OK }
}

namespace FMOD.Studio
{
    public enum STOP_MODE { ALLOWFADEOUT, IMMEDIATE }

    public struct EventInstance
    {
        internal string path;

        public RESULT start()
        {
            Debug.Log("[FMOD] start " + path);
            return RESULT.OK;
        }

        public RESULT stop(STOP_MODE mode)
        {
            Debug.Log("[FMOD] stop " + path + " (" + mode + ")");
            return RESULT.OK;
        }
    }
}
