// Stand-in for Odin Inspector's serialized base classes (Sirenix.OdinInspector; no Odin here):
// Odin only adds editor drawing and serialization of what Unity cannot serialize, so here they are
// the plain Unity bases.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sirenix.OdinInspector
{
    public abstract class SerializedScriptableObject : ScriptableObject
    {
    }

    public abstract class SerializedMonoBehaviour : MonoBehaviour
    {
    }
}
