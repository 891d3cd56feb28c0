/*
 * Holds a list of id/message pairs and answers lookups by id.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class Message 
{
    public string id;
    public string msg;
}

public class MessageAsset : ScriptableObject {
    
    public List<Message> Messages;

    private Dictionary<string, string> lookup;

    /// <summary>
    /// Must run before TryGetMessage. Entries with a null id are skipped, and for a duplicated id
    /// the later entry wins.
    /// </summary>
    public void Initialize()
    {
        lookup = new Dictionary<string, string>();
        if (Messages == null)
            return;
        foreach (Message message in Messages)
        {
            if (message != null && message.id != null)
                lookup[message.id] = message.msg;
        }
    }

    public bool TryGetMessage(string id, out string msg)
    {
        msg = null;
        // Returns false before Initialize has run or when the id is null.
        return lookup != null && id != null && lookup.TryGetValue(id, out msg);
    }
}
