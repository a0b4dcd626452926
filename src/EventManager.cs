/*
 * The game's event center: listeners register per EVENT_TYPE and PostNotification calls OnEvent
 * on each of them in the order they were added. Lives under MainManager, so it survives scene
 * loads; listeners destroyed with a scene are skipped.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventManager : MonoBehaviour
{
    private static EventManager instance;
    public static EventManager Instance
    {
        get { return instance; }
        set { }
    }

    private Dictionary<EVENT_TYPE, List<IListener>> listeners = new Dictionary<EVENT_TYPE, List<IListener>>();

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void AddListener(EVENT_TYPE eventType, IListener listener)
    {
        if (!listeners.TryGetValue(eventType, out var list))
        {
            list = new List<IListener>();
            listeners.Add(eventType, list);
        }
        list.Add(listener);
    }

    public void RemoveEvent(EVENT_TYPE eventType)
    {
        listeners.Remove(eventType);
    }

    public void RemoveListener(EVENT_TYPE eventType, IListener listener)
    {
        if (listeners.TryGetValue(eventType, out var list))
            list.Remove(listener);
    }

    public void PostNotification(EVENT_TYPE eventType, Component sender = null, Object param = null)
    {
        if (!listeners.TryGetValue(eventType, out var list))
            return;

        // 复制一份再遍历：收到事件的监听者可能会增删监听
        foreach (var listener in list.ToArray())
        {
            if (listener is Object obj && obj == null)
                continue;
            listener.OnEvent(eventType, sender, param);
        }
    }
}
