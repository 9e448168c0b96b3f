/*
 * Helpers of the asset builders: they lay out objects and wire events the way the editor would, and
 * register prefabs by their Resources path and parts of the game scene by name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.StandIn;
using UnityEngine.UI;

public static class Build
{
    static readonly Dictionary<string, Action<Transform>> sceneParts = new Dictionary<string, Action<Transform>>();

    // A plain object under parent (local position zero).
    public static GameObject Go(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent, false);
        return go;
    }

    // A component on a new object under parent.
    public static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Go(name, parent).AddComponent<T>();
    }

    // A UI object (with a RectTransform) of the given size under parent.
    public static RectTransform Ui(string name, Transform parent, float width = 100, float height = 100)
    {
        var go = new GameObject(name, typeof(RectTransform));
        var rect = (RectTransform)go.transform;
        if (parent != null)
            rect.SetParent(parent, false);
        rect.sizeDelta = new Vector2(width, height);
        return rect;
    }

    public static T Ui<T>(string name, Transform parent, float width = 100, float height = 100) where T : Component
    {
        return Ui(name, parent, width, height).gameObject.AddComponent<T>();
    }

    public static Text Text(string name, Transform parent, string text = "")
    {
        var label = Ui<Text>(name, parent, 200, 40);
        label.text = text;
        return label;
    }

    // A button whose click calls target's method, wired as in the inspector.
    public static Button Button(string name, Transform parent, UnityEngine.Object target = null, string method = null)
    {
        var button = Ui<Button>(name, parent, 120, 60);
        button.targetGraphic = button.gameObject.AddComponent<Image>();
        if (target != null)
            button.onClick.AddPersistentListener(target, method);
        return button;
    }

    // A full-screen canvas.
    public static Canvas Canvas(string name, Transform parent = null)
    {
        var canvas = Ui<Canvas>(name, parent, Screen.width, Screen.height);
        canvas.transform.localPosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        return canvas;
    }

    public static void Prefab(string path, Func<GameObject> make)
    {
        Engine.RegisterResource(path, make);
    }

    // A part of the game scene, built under its canvas when the scene loads.
    public static void ScenePart(string name, Action<Transform> build)
    {
        sceneParts[name] = build;
    }

    public static void BuildSceneParts(Transform canvas)
    {
        foreach (var part in sceneParts.Values)
            part(canvas);
    }
}
