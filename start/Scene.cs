using UnityEngine;

/// <summary>
/// Builds a level's objects in code, as a scene holds them: each object that carries one of the
/// game's scripts is named after the script. Art is left blank.
/// </summary>
public static class Scene
{
    public static GameObject Object(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.parent = parent;
        }
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(Transform parent = null, bool active = true) where T : Component
    {
        return Add<T>(typeof(T).Name, parent, active);
    }

    public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
    {
        return Object(name, parent, active).AddComponent<T>();
    }

    public static SpriteText Text(string name, Transform parent, string text = "")
    {
        SpriteText spriteText = Add<SpriteText>(name, parent);
        spriteText.Text = text;
        return spriteText;
    }

    /// <summary>
    /// A button whose press calls the method on the script.
    /// </summary>
    public static T Button<T>(string name, Transform parent, MonoBehaviour target, string method, string text = "") where T : UIButton
    {
        T button = Add<T>(name, parent);
        button.spriteText = button.gameObject.AddComponent<SpriteText>();
        button.Text = text;
        button.scriptWithMethodToInvoke = target;
        button.methodToInvoke = method ?? string.Empty;
        return button;
    }

    public static UIButton Button(string name, Transform parent, MonoBehaviour target, string method, string text = "")
    {
        return Button<UIButton>(name, parent, target, method, text);
    }
}
