// Reads the player's commands and plays them as Unity's input system and player loop would.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Player
{
    private readonly TextWriter output;
    /// <summary>
    /// The object held by the last press, kept for Move and Release; it is null when nothing is
    /// held.
    /// </summary>
    private GameObject pressed;
    /// <summary>
    /// The last pointer position, which Move subtracts to get the drag delta.
    /// </summary>
    private Vector2 finger;

    private Player(TextWriter output) { this.output = output; }

    /// <summary>Registers every scene and prefab and loads the first scene.</summary>
    public static Player Start(string scene, TextWriter output)
    {
        // The engine is reset, then scenes and prefabs are registered, and only then is the first
        // scene loaded.
        Engine.Reset();
        Scenes.Register();
        Prefabs.Register();
        Engine.LoadFirstScene(scene);
        return new Player(output);
    }

    public void Execute(string line)
    {
        // Splits on spaces, collapsing runs of them, and an empty line does nothing. "move 10"
        // throws on words[2] and is reported as missing arguments, while "wait x" is reported as
        // not a number.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        try
        {
            switch (words[0])
            {
                case "click": Click(words); break;
                case "press": Press(words); break;
                case "move": Move(Number(words[1]), Number(words[2])); break;
                case "release": Release(); break;
                case "slide": Slide(words[1], Number(words[2])); break;
                case "wait": Engine.Run(Number(words[1])); break;
                // With no name, show prints every active root; with a name, it prints just that
                // object.
                case "show": output.Write(Show(words.Length > 1 ? words[1] : null)); break;
                default: output.WriteLine("unknown command: " + words[0]); break;
            }
        }
        catch (IndexOutOfRangeException) { output.WriteLine("missing arguments: " + line); }
        catch (FormatException) { output.WriteLine("not a number: " + line); }
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse the same under every machine locale.
    /// </summary>
    private static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

    private GameObject Active(string name)
    {
        // GameObject.Find returns only active objects, so an inactive panel is reported as
        // missing.
        GameObject go = GameObject.Find(name);
        if (go == null) output.WriteLine("no active object " + name);
        return go;
    }

    /// <summary>
    /// Returns the visual centre. A RectTransform's position is its pivot, so it is shifted by (0.5
    /// - pivot) × size × scale. With pivot 0,0, size 160 by 60 and scale 1 at 100,100, the centre
    /// is 180,130; with the default pivot 0.5,0.5 it is the position itself.
    /// </summary>
    private static Vector2 Centre(GameObject go)
    {
        if (go.transform is RectTransform rect)
        {
            Vector3 s = rect.lossyScale;
            return (Vector2)rect.position + new Vector2((0.5f - rect.pivot.x) * rect.sizeDelta.x * s.x, (0.5f - rect.pivot.y) * rect.sizeDelta.y * s.y);
        }
        return go.transform.position;
    }

    /// <summary>
    /// A fresh event each time, carrying the current finger position and pointer id 0.
    /// </summary>
    private PointerEventData Pointer() { return new PointerEventData { position = finger, pointerId = 0 }; }

    private void Click(string[] words)
    {
        GameObject go = Active(words[1]);
        if (go == null) return;
        // Coordinates are used only when both are given; with just one extra word, the object's
        // centre is used.
        finger = words.Length > 3 ? new Vector2(Number(words[2]), Number(words[3])) : Centre(go);
        Engine.SetTouch(finger, Vector2.zero);
        PointerEventData data = Pointer();
        // Handlers run in down, up, click order, each wrapped in Call. The Button's onClick then
        // fires only if the button is interactable and enabled.
        foreach (IPointerDownHandler h in go.GetComponents<IPointerDownHandler>()) Call(() => h.OnPointerDown(data));
        foreach (IPointerUpHandler h in go.GetComponents<IPointerUpHandler>()) Call(() => h.OnPointerUp(data));
        foreach (IPointerClickHandler h in go.GetComponents<IPointerClickHandler>()) Call(() => h.OnPointerClick(data));
        Button button = go.GetComponent<Button>();
        if (button != null && button.interactable && button.enabled) button.onClick.Invoke();
        // One frame runs with the touch set, then touches are cleared, so a tap lasts exactly one
        // frame.
        Engine.Frame();
        Engine.ClearTouches();
    }

    private void Press(string[] words)
    {
        GameObject go = Active(words[1]);
        if (go == null) return;
        pressed = go;
        // Press needs both coordinates. Unlike Click, it leaves the touch set after the frame, so
        // the finger stays down until Release.
        finger = new Vector2(Number(words[2]), Number(words[3]));
        Engine.SetTouch(finger, Vector2.zero);
        PointerEventData data = Pointer();
        foreach (IPointerDownHandler h in go.GetComponents<IPointerDownHandler>()) Call(() => h.OnPointerDown(data));
        Engine.Frame();
    }

    private void Move(float x, float y)
    {
        Vector2 to = new Vector2(x, y);
        // The touch carries the movement since the last position, so 100,100 to 130,100 gives a
        // delta of 30,0. The delta is zeroed after the frame, so the next frame sees a still
        // finger.
        Engine.SetTouch(to, to - finger);
        finger = to;
        PointerEventData data = Pointer();
        // Drag handlers run only while an object is held, and Unity's object test also treats a
        // destroyed object as none.
        if (pressed) foreach (IDragHandler h in pressed.GetComponents<IDragHandler>()) Call(() => h.OnDrag(data));
        Engine.Frame();
        Engine.SetTouch(to, Vector2.zero);
    }

    private void Release()
    {
        PointerEventData data = Pointer();
        if (pressed) foreach (IPointerUpHandler h in pressed.GetComponents<IPointerUpHandler>()) Call(() => h.OnPointerUp(data));
        pressed = null;
        // Touches are cleared before the frame runs, so that frame already sees the finger lifted.
        Engine.ClearTouches();
        Engine.Frame();
    }

    private void Slide(string name, float value)
    {
        GameObject go = Active(name);
        if (go == null) return;
        Slider slider = go.GetComponent<Slider>();
        if (slider == null) { output.WriteLine(name + " has no slider"); return; }
        // Setting a Slider's value clamps it to the slider's range and raises onValueChanged when
        // it changes, which runs the listeners the scene builders added.
        slider.value = value;
        Engine.Frame();
    }

    private static void Call(Action handler)
    {
        // Exceptions are logged and swallowed, so one failing handler does not stop the rest.
        try { handler(); } catch (Exception e) { Debug.LogException(e); }
    }

    /// <summary>The screen as text: every active object, indented by depth, with what a player sees.</summary>
    public static string Show(string name = null)
    {
        StringBuilder sb = new StringBuilder();
        // The header adds " (paused)" when the time scale is 0.
        sb.AppendLine("scene " + SceneManager.GetActiveScene().name + (Time.timeScale == 0 ? " (paused)" : ""));
        if (name != null)
        {
            GameObject go = GameObject.Find(name);
            if (go == null) sb.AppendLine("no active object " + name);
            else Describe(go, 0, sb);
        }
        else foreach (GameObject root in Engine.RootObjects()) if (root.activeSelf) Describe(root, 0, sb);
        return sb.ToString();
    }

    private static void Describe(GameObject go, int depth, StringBuilder sb)
    {
        Vector3 p = go.transform.position;
        // Indents two spaces per depth level, then prints the name and world position to two
        // decimals, so 640 prints as 640 and 1.234 as 1.23.
        sb.Append(' ', depth * 2).Append(go.name).Append(" (").Append(p.x.ToString("0.##", CultureInfo.InvariantCulture))
            .Append(", ").Append(p.y.ToString("0.##", CultureInfo.InvariantCulture)).Append(')');
        foreach (Component c in go.GetComponents<Component>())
        {
            // Each component adds at most one entry, from the first case that fits. An Image shows
            // only when partly filled, and a Button only when disabled.
            switch (c)
            {
                // Line breaks are written as \n, so each object stays on one output line.
                case Text t: sb.Append(" text=\"").Append(t.text.Replace("\r", "").Replace("\n", "\\n")).Append('"'); break;
                case Image i when i.fillAmount != 1f: sb.Append(" fill=").Append(i.fillAmount.ToString("0.##", CultureInfo.InvariantCulture)); break;
                case Slider s: sb.Append(" value=").Append(s.value.ToString("0.##", CultureInfo.InvariantCulture)); break;
                case Button b when !b.interactable: sb.Append(" disabled"); break;
                case Animator a when a.Describe().Length > 0: sb.Append(" [").Append(a.Describe()).Append(']'); break;
                case AudioSource a when a.isPlaying && a.clip != null: sb.Append(" playing ").Append(a.clip != null ? a.clip.name : "").Append(" volume=").Append(a.volume.ToString("0.##", CultureInfo.InvariantCulture)); break;
                case TextMesh m: sb.Append(" text=\"").Append(m.text).Append('"'); break;
                case Health h: sb.Append(" health=").Append(h.currentHealth); break;
                case PlayerObjectHealth h: sb.Append(" health=").Append(h.currentHealth); break;
            }
        }
        sb.AppendLine();
        // Only children active in themselves are walked, so an inactive child hides its whole
        // subtree.
        foreach (Transform child in go.transform) if (child.gameObject.activeSelf) Describe(child.gameObject, depth + 1, sb);
    }
}
