/*
 * The arguments passed with EventManager.PostNotification. They are UnityEngine.Objects because
 * IListener.OnEvent takes its param as one.
 */
using elmeria;
using UnityEngine;

public class PassString : Object
{
    public string value;
    public PassString(string value) { this.value = value; }
}

public class PassInt : Object
{
    public int value;
    public PassInt(int value) { this.value = value; }
}

public class PassMagic : Object
{
    public string value;
    public bool isSuccess;
    public PassMagic(string value, bool isSuccess) { this.value = value; this.isSuccess = isSuccess; }
}

public class PassResourceType : Object
{
    public ResourceType value;
    public PassResourceType(ResourceType value) { this.value = value; }
}

public class PassPair : Object
{
    public string key;
    public int value;
}
