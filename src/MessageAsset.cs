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

    public void Initialize()
    {
    }
}
