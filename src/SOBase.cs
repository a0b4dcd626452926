using UnityEngine;
using Sirenix.OdinInspector;

public class SOBase : SerializedScriptableObject
{
    public virtual void UpdateSelf(SOBase so) { }
}
