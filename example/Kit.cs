// Small helpers the scene and prefab builders share, as the editor would make objects.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Kit
{
    /// <summary>
    /// Parents with worldPositionStays false and then sets localPosition. This makes x,y offsets
    /// from the parent, or world coordinates when there is no parent.
    /// </summary>
    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// An extension wrapper, so builders can chain go.Add&lt;T&gt;() and keep the returned
    /// component.
    /// </summary>
    public static T Add<T>(this GameObject go) where T : Component { return go.AddComponent<T>(); }

    /// <summary>A UI object at a screen point (its pivot), under a canvas object.</summary>
    public static GameObject UI(string name, Transform parent, float x, float y, float width = 160, float height = 60)
    {
        // Parenting happens before rect.position is set, so x,y stay screen coordinates wherever
        // the parent sits. For example, a child made at 1180,680 lands there even inside a button.
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        RectTransform rect = (RectTransform)go.transform;
        rect.position = new Vector3(x, y, 0);
        rect.sizeDelta = new Vector2(width, height);
        return go;
    }

    public static GameObject Canvas(string name = "Canvas")
    {
        GameObject canvas = new GameObject(name, typeof(RectTransform));
        // The canvas is placed at 640,360, the same point Panel uses by default, and sized to the
        // screen constants.
        canvas.transform.position = new Vector3(640, 360, 0);
        ((RectTransform)canvas.transform).sizeDelta = new Vector2(Camera.ScreenWidth, Camera.ScreenHeight);
        canvas.AddComponent<Canvas>();
        return canvas;
    }

    public static Button Button(string name, Transform parent, float x, float y, UnityAction onClick)
    {
        GameObject go = UI(name, parent, x, y);
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        // A null onClick leaves the event empty; the generic overload relies on this to add its
        // own listener afterwards.
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>A button carrying a button script, its onClick wired to the script's method.</summary>
    public static T Button<T>(string name, Transform parent, float x, float y, System.Func<T, UnityAction> method) where T : Component
    {
        // The script must exist before the listener, because method(script) turns b => b.Build
        // into that instance's Build. A null method leaves onClick empty for the caller to wire.
        Button button = Button(name, parent, x, y, null);
        T script = button.gameObject.AddComponent<T>();
        if (method != null) button.onClick.AddListener(method(script));
        return script;
    }

    public static Text Text(string name, Transform parent, float x, float y, string text = "")
    {
        Text t = UI(name, parent, x, y).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image Image(string name, Transform parent, float x, float y, float width = 160, float height = 60)
    {
        return UI(name, parent, x, y, width, height).AddComponent<Image>();
    }

    public static Slider Slider(string name, Transform parent, float x, float y, float min, float max, float value)
    {
        // The range is set before the value because a Slider clamps its value to min..max. With
        // the default 0..1 range, setting 2 first would leave 1.
        Slider slider = UI(name, parent, x, y).AddComponent<Slider>();
        slider.minValue = min;
        slider.maxValue = max;
        slider.value = value;
        return slider;
    }

    /// <summary>
    /// Creates a full-screen UI object and returns its Animator, through which callers hold the
    /// panel.
    /// </summary>
    public static Animator Panel(string name, Transform parent, float x = 640, float y = 360)
    {
        return UI(name, parent, x, y, Camera.ScreenWidth, Camera.ScreenHeight).AddComponent<Animator>();
    }

    public static CircleCollider2D Circle(GameObject go, float radius, bool trigger = false)
    {
        CircleCollider2D c = go.AddComponent<CircleCollider2D>();
        c.radius = radius;
        c.isTrigger = trigger;
        return c;
    }

    public static BoxCollider2D Box(GameObject go, float width, float height, bool trigger = false)
    {
        BoxCollider2D c = go.AddComponent<BoxCollider2D>();
        c.size = new Vector2(width, height);
        c.isTrigger = trigger;
        return c;
    }

    public static AudioSource Audio(GameObject go, string clip = null)
    {
        AudioSource a = go.AddComponent<AudioSource>();
        // Resources.Load takes a path inside a Resources folder, such as "Sounds/TurretShot".
        // Without a clip name, the source is left with no clip.
        if (clip != null) a.clip = Resources.Load<AudioClip>(clip);
        return a;
    }
}
