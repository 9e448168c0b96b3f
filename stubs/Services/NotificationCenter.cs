// Stand-in for the NotificationCenter script (global namespace): observers by name; a post calls each observer's method of that name.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;

public class NotificationCenter
{
    /// <summary>
    /// What an observer's method receives when it takes one parameter.
    /// </summary>
    public class Notification
    {
        public Component sender;
        public string name;

        public Notification(Component aSender, string aName)
        {
            sender = aSender;
            name = aName;
        }
    }

    static NotificationCenter defaultCenter;

    static NotificationCenter()
    {
        Engine.OnReset += () => { defaultCenter = null; };
    }

    public static NotificationCenter DefaultCenter
    {
        get
        {
            if (defaultCenter == null)
            {
                defaultCenter = new NotificationCenter();
            }
            return defaultCenter;
        }
    }

    readonly Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

    /// <summary>
    /// Registers the observer for a name (once); an empty name is ignored.
    /// </summary>
    public void AddObserver(Component observer, string name)
    {
        if (string.IsNullOrEmpty(name) || observer == null)
        {
            return;
        }
        List<Component> list;
        if (!observers.TryGetValue(name, out list))
        {
            list = new List<Component>();
            observers[name] = list;
        }
        if (!list.Contains(observer))
        {
            list.Add(observer);
        }
    }

    public void PostNotification(Component aSender, string aName)
    {
        PostNotification(new Notification(aSender, aName));
    }

    /// <summary>
    /// Calls, on each observer of the name, its method of that name (private too): the overload
    /// taking a Notification when there is one, else the parameterless one. Observers without
    /// such a method are skipped; destroyed observers are dropped.
    /// </summary>
    public void PostNotification(Notification aNotification)
    {
        if (aNotification == null || string.IsNullOrEmpty(aNotification.name))
        {
            return;
        }
        List<Component> list;
        if (!observers.TryGetValue(aNotification.name, out list))
        {
            return;
        }
        list.RemoveAll(o => o == null);
        Component[] targets = list.ToArray();
        for (int i = 0; i < targets.Length; i++)
        {
            Component observer = targets[i];
            if (observer == null)
            {
                continue;
            }
            MethodInfo method;
            bool takesNotification;
            if (!FindMethod(observer.GetType(), aNotification.name, out method, out takesNotification))
            {
                continue;
            }
            try
            {
                method.Invoke(observer, takesNotification ? new object[] { aNotification } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }
    }

    static bool FindMethod(Type type, string name, out MethodInfo method, out bool takesNotification)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        MethodInfo parameterless = null;
        for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(flags))
            {
                if (m.Name != name || m.IsGenericMethodDefinition)
                {
                    continue;
                }
                ParameterInfo[] parameters = m.GetParameters();
                if (parameters.Length == 1 && parameters[0].ParameterType.IsAssignableFrom(typeof(Notification)))
                {
                    method = m;
                    takesNotification = true;
                    return true;
                }
                if (parameters.Length == 0 && parameterless == null)
                {
                    parameterless = m;
                }
            }
        }
        method = parameterless;
        takesNotification = false;
        return method != null;
    }
}
