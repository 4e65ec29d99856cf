/*
 * String-keyed event bus on a singleton. AddListener combines handlers into one multicast delegate
 * per name, and RemoveListener detaches a handler and drops the name once its last handler is
 * gone. Emit calls the chain synchronously with the name and payload, and does nothing for a name
 * that has no listeners.
 */
using System.Collections.Generic;

/// <summary>
/// 事件管理器
/// </summary>
public class EventMgr : Singleton<EventMgr>
{
    public delegate void event_handler(string event_name, object udata);
    /// <summary>
    /// Holds at most one multicast delegate per event name.
    /// </summary>
    private Dictionary<string, event_handler> dic = new Dictionary<string, event_handler>();

    public void init()
    {
       
    }

    /// <summary>
    /// 添加监听
    /// </summary>
    /// <param name="event_name">Event_name.</param>
    /// <param name="h">H.</param>
    public static void AddListener(string event_name, event_handler h)
    {
        
        if (instance.dic.ContainsKey(event_name))
        {
            // Adding the same handler twice makes it run twice per Emit and need two removals.
            instance.dic[event_name] += h;
        }
        else
        {
            instance.dic.Add(event_name, h);
        }
    }

    /// <summary>
    /// 去除监听
    /// </summary>
    /// <param name="event_name">Event_name.</param>
    /// <param name="h">H.</param>
    public static void RemoveListener(string event_name, event_handler h)
    {
        
        if (!instance.dic.ContainsKey(event_name))
        {
            return;
        }
        instance.dic[event_name] -= h;
        // Dropping the key when its chain becomes null means any key that Emit finds always has a
        // non-null delegate.
        if (instance.dic[event_name] == null)
        {
            instance.dic.Remove(event_name);
        }
        
    }

    /// <summary>
    /// 发送事件
    /// </summary>
    /// <param name="event_name">Event_name.</param>
    /// <param name="udata">Udata.</param>
    public static void Emit(string event_name, object udata = null)
    {
        if (instance.dic.ContainsKey(event_name))
        {
            // Handlers run in the order they were added; an exception in one stops the rest.
            instance.dic[event_name](event_name, udata);
        }
    }
}
