// Stand-in for the device SDK's message receiver: the object the box's messages are sent to by name,
// here the virtual box's messages (SecurityWrapper sends them with SendMessage("OnBoxMessage", text)).
using System;
using UnityEngine;

namespace DalviRel.Security.Win
{
    public class WrapperCallbackObject : MonoBehaviour
    {
        public Action<string> CallbackAction;

        void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        public void OnBoxMessage(string message)
        {
            if (CallbackAction != null) CallbackAction(message);
        }
    }
}
