/*
 * Builders that create named GameObjects, parent them, set their tag and active state and attach
 * UI components. GameScene and MenuScene call them through using static Kit.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>Small builders for scene objects, as the editor would lay them out.</summary>
static class Kit
{
    /// <summary>
    /// Layer given to every Ui object; 5 is Unity's built-in UI layer.
    /// </summary>
    public const int UiLayer = 5;

    public static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = null)
    {
        var g = new GameObject(name);
        Place(g, parent, active, tag);
        return g;
    }

    public static GameObject Ui(string name, GameObject parent, bool active = true)
    {
        var g = new GameObject(name, typeof(RectTransform)) { layer = UiLayer };
        Place(g, parent, active, null);
        return g;
    }

    static void Place(GameObject g, GameObject parent, bool active, string tag)
    {
        // Passing false to SetParent keeps localPosition unchanged rather than the world position.
        if (parent != null) g.transform.SetParent(parent.transform, false);
        if (tag != null) g.tag = tag;
        // Objects start active, so only active = false changes their state here.
        g.SetActive(active);
    }

    public static void At(this GameObject g, float x, float y, float z) => g.transform.localPosition = new Vector3(x, y, z);

    public static Text Label(string name, GameObject parent, string text = "", bool active = true)
    {
        var label = Ui(name, parent, active).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>A button; wired is what the Inspector's OnClick list would call.</summary>
    public static Button Btn(string name, GameObject parent, UnityAction wired = null, bool active = true)
    {
        var button = Ui(name, parent, active).AddComponent<Button>();
        // Added as a persistent listener, like an Inspector entry. Without wired, the button is
        // left with no listener.
        if (wired != null) button.onClick.AddPersistentListener(wired);
        return button;
    }

    public static Image Img(string name, GameObject parent, bool active = true) => Ui(name, parent, active).AddComponent<Image>();

    public static Slider Bar(string name, GameObject parent, float max)
    {
        var slider = Ui(name, parent).AddComponent<Slider>();
        slider.maxValue = max;
        // The bar starts full: value equals max.
        slider.value = max;
        return slider;
    }

    public static T[] Assets<T>(string name, int count) where T : Object, new()
    {
        var assets = new T[count];
        // Names count from 1: Assets<Sprite>("Avatar", 9) gives Avatar1 to Avatar9.
        for (int i = 0; i < count; i++) assets[i] = new T { name = name + (i + 1) };
        return assets;
    }
}
