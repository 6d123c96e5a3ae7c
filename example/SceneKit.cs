using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// The host's editor work in code: small helpers that make objects as the Unity scenes and prefabs hold them.
public static class SceneKit
{
    public static GameObject Node(string name, Transform parent = null, bool active = true)
    {
        var gameObject = new GameObject(name);
        if (parent != null)
            gameObject.transform.SetParent(parent, false);
        gameObject.SetActive(active);
        return gameObject;
    }

    public static GameObject Ui(string name, Transform parent, float x, float y, float width, float height, bool active = true)
    {
        var gameObject = new GameObject(name, typeof(RectTransform));
        var rect = (RectTransform)gameObject.transform;
        if (parent != null)
            rect.SetParent(parent, false);
        rect.anchoredPosition = new Vector2(x, y);
        rect.sizeDelta = new Vector2(width, height);
        gameObject.SetActive(active);
        return gameObject;
    }

    public static Image Panel(string name, Transform parent, float x, float y, float width, float height, string sprite = null, bool active = true)
    {
        var image = Ui(name, parent, x, y, width, height, active).AddComponent<Image>();
        image.sprite = sprite == null ? null : Sprite(sprite);
        return image;
    }

    public static TMP_Text Text(string name, Transform parent, float x, float y, string text = "")
    {
        var label = Ui(name, parent, x, y, 300, 40).AddComponent<TextMeshProUGUI>();
        label.text = text;
        label.raycastTarget = false;
        return label;
    }

    public static Button Button(string name, Transform parent, float x, float y, params UnityAction[] onClick)
    {
        var button = Panel(name, parent, x, y, 160, 60, "button").gameObject.AddComponent<Button>();
        foreach (var action in onClick)
            button.onClick.AddListener(action);
        return button;
    }

    public static Sprite Sprite(string name)
    {
        return new Sprite { name = name };
    }

    public static T Set<T>(this T target, string field, object value)
    {
        for (var type = target.GetType(); type != null; type = type.BaseType)
        {
            var info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (info != null)
            {
                info.SetValue(target, value);
                return target;
            }
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }
}
