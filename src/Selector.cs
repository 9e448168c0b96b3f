/*
 * Selector: collects the components of one type (targetTypeName, e.g. "Renderer", "MeshFilter",
 * "Text") found on root (this object when unset) and below it into results; then each
 * SelectorCondition on the same object culls that list (CullResult).
 * SelectorCondition: base of the Selector*Condition components; Reset links it to the Selector on
 * its object (adding one when there is none).
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class Selector : MonoBehaviour
{
    public GameObject root;
    public string targetTypeName = "Transform";
    public bool includeInactive = true;
    public List<Component> results = new List<Component>();

    void Reset()
    {
        root = gameObject;
    }

    [ContextMenu("Select")]
    public void Select()
    {
        results.Clear();
        Type type = GetComponentType(targetTypeName);
        if (type == null)
        {
            Debug.LogError(GetType().Name + " no component type named " + targetTypeName, gameObject);
            return;
        }
        GameObject target = root != null ? root : gameObject;
        results.AddRange(target.GetComponentsInChildren(type, includeInactive));

        SelectorCondition[] conditions = GetComponents<SelectorCondition>();
        for (int i = 0; i < conditions.Length; i++)
        {
            if (conditions[i].targetSelector == this)
            {
                conditions[i].CullResult();
            }
        }
    }

    public static Type GetComponentType(string typeName)
    {
        if (string.IsNullOrEmpty(typeName))
        {
            return null;
        }
        Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
        for (int i = 0; i < assemblies.Length; i++)
        {
            Type[] types;
            try
            {
                types = assemblies[i].GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types;
            }
            for (int j = 0; j < types.Length; j++)
            {
                if (types[j] != null && types[j].Name == typeName && typeof(Component).IsAssignableFrom(types[j]))
                {
                    return types[j];
                }
            }
        }
        return null;
    }
}

public class SelectorCondition : MonoBehaviour
{
    public Selector targetSelector;

    public SelectorCondition()
    {
    }

    public virtual void Reset()
    {
        targetSelector = GetComponent<Selector>();
        if (targetSelector == null)
        {
            targetSelector = gameObject.AddComponent<Selector>();
        }
    }

    [ContextMenu("Cull Result")]
    public virtual void CullResult()
    {
    }
}
