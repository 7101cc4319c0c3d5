/*
 * Keeps one shared registry that maps a notification name to a list of observers, each pairing a
 * MonoBehaviour with a callback. Callers register with AddObserver. PostNotification fires every
 * callback under a name, RemoveObserver unregisters a script from a name, and ClearAll wipes
 * everything. The single instance is created lazily on first access to the instance property, so
 * all callers share one dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DHNotificationCenter
{    
    public delegate void NTCFunction(object obj);

    private static DHNotificationCenter _instance;
    /// <summary>
    /// The key is the notification name, and a name gets its list on the first AddObserver for it.
    /// Adding the same script twice stores two observers, and both fire.
    /// </summary>
    private Dictionary<string, List<Observer>> notifications = new Dictionary<string, List<Observer>>();

    private DHNotificationCenter()
    {
    }

    public static DHNotificationCenter instance
    {
        get {
            if (_instance == null)
            {
                _instance = new DHNotificationCenter();
            }
            return _instance;
        }
    }

    public void AddObserver(MonoBehaviour observerScript, NTCFunction function, string name)
    {
        Observer ob = new Observer(observerScript, function, name);
        if (notifications.ContainsKey(name))    //如果已存在名叫「name」之Notification
        {
            List<Observer> obs = notifications[name];
            obs.Add(ob);
        }
        else
        {               
            List<Observer> obs = new List<Observer>();
            obs.Add(ob);
            notifications.Add(name, obs);
        }
    }

    public void RemoveObserver(MonoBehaviour observerScript, string name)
    {
        if (notifications.ContainsKey(name))
        {
            List<Observer> obs = notifications[name];
            for (int i = 0; i < obs.Count; i++ )
            {
                if (obs[i].m_Observer == observerScript)
                {
                    // Matching is by script reference, so any observer this script registered
                    // under the name is a candidate, whatever its callback.
                    obs.Remove(obs[i]);
                }
            }
        }
    }

    public void PostNotification(string notification, object obj)
    {        
        if (notifications.ContainsKey(notification))
        {            
            List<Observer> obs = notifications[notification];            
            foreach (Observer ob in obs)
            {
                if (ob != null)
                {
                    ob.Execute(obj);
                }
            }
        }
        else
        {            
        }
    }

    //清除所有Notification
    public void ClearAll()
    {
        foreach (string notification in notifications.Keys)
        {
            List<Observer> obs = notifications[notification];
            if (obs != null)
            {
                obs.Clear();
            }
        }
        notifications.Clear();
    }

    protected class Observer
    {
        internal MonoBehaviour m_Observer;
        private NTCFunction m_Function;
        public Observer(MonoBehaviour observer, NTCFunction function, string name)
        {
            m_Observer = observer;
            m_Function = function;
        }

        public void Execute(object obj)
        {
            // m_Observer is compared through UnityEngine.Object's null check, so a callback whose
            // script has been destroyed is skipped silently while its entry stays in the list.
            if (m_Observer != null)
            {
                m_Function(obj);
            }
            else
            {
            }
        }
    }
}
