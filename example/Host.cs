using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The host's part: runs the frames and turns typed commands into the touch screen's input.
/// </summary>
public class Host
{
    public const float FrameTime = 1f / 30f;
    EventTrigger joystick;
    PointerEventData finger;

    public Host(string dataPath, int? seed = null)
    {
        Engine.Reset(dataPath);
        if (seed.HasValue) UnityEngine.Random.InitState(seed.Value);
        Scenes.Register();
        SceneManager.LoadScene(0);
        Engine.Step(FrameTime);
    }

    public string SceneName => SceneManager.GetActiveScene().name;

    public void Close() => Debug.Flush();

    /// <summary>Runs one command; false on quit.</summary>
    public bool Execute(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        string arg = string.Join(" ", words.Skip(1));
        try
        {
            // Input comes within a frame, after the Start of what the last frame built.
            Engine.RunStarts();
            return Run(words, arg);
        }
        catch (Exception e) when (!Engine.ThrowOnError)
        {
            // As on a phone, a script's exception is logged and the game goes on.
            Debug.LogException(e);
            return true;
        }
    }

    bool Run(string[] words, string arg)
    {
        switch (words[0])
        {
            case "quit": return false;
            case "tap": Say(Tap(arg) ? null : "no active button " + arg); break;
            case "drag": Drag(Number(words, 1), Number(words, 2)); break;
            case "release": Release(); break;
            case "click": Click(Number(words, 1), Number(words, 2)); break;
            case "hold": Say(Pointer(arg, EventTriggerType.PointerDown) ? null : "nothing to hold named " + arg); break;
            case "up": Say(Pointer(arg, EventTriggerType.PointerUp) ? null : "nothing named " + arg); break;
            case "wait": Wait(Number(words, 1)); break;
            case "look": Say(Look()); break;
            default: Say("unknown command: " + words[0]); break;
        }
        return true;
    }

    static float Number(string[] words, int i) =>
        words.Length > i ? float.Parse(words[i], CultureInfo.InvariantCulture) : 0f;

    static void Say(string text)
    {
        if (text != null) Engine.Output.WriteLine(text);
    }

    /// <summary>One frame; a finger held on the joystick drags it again, as the event system would.</summary>
    public void Frame()
    {
        if (finger != null && joystick) joystick.Send(EventTriggerType.Drag, finger);
        Engine.Step(FrameTime);
    }

    public void Wait(float seconds)
    {
        for (int i = 0; i < Mathf.RoundToInt(seconds / FrameTime); i++) Frame();
    }

    /// <summary>Clicks an active, interactable button that nothing covers, then runs a frame.</summary>
    public bool Tap(string name)
    {
        Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name && b.interactable && b.enabled && !Covered(b.transform, b.transform.position));
        if (!button) return false;
        button.onClick.Invoke();
        Frame();
        return true;
    }

    /// <summary>Puts a finger on the joystick at that offset from its centre until Release.</summary>
    public void Drag(float x, float y)
    {
        GameObject bg = GameObject.Find("JoystickBG");
        if (!bg) { Say("no joystick on screen"); return; }
        Vector3 centre = bg.transform.position;
        if (Covered(bg.transform, new Vector2(centre.x + x, centre.y + y))) { Say("the joystick is covered"); return; }
        joystick = bg.GetComponent<EventTrigger>();
        var touch = new Touch { fingerId = 0, position = new Vector2(centre.x + x, centre.y + y), phase = TouchPhase.Moved };
        Input.touches = new[] { touch };
        bool began = finger == null;
        finger = new PointerEventData { pointerId = 0, position = touch.position };
        if (began) joystick.Send(EventTriggerType.BeginDrag, finger);
    }

    /// <summary>UI objects in the order they are drawn: a parent, then its children, later siblings over earlier ones.</summary>
    static IEnumerable<Transform> Drawn(Transform t)
    {
        yield return t;
        for (int i = 0; i < t.childCount; i++)
            foreach (Transform d in Drawn(t.GetChild(i))) yield return d;
    }

    /// <summary>Whether an image that catches pointers is drawn over target at that screen point,
    /// so the event system's raycast finds it first.</summary>
    static bool Covered(Transform target, Vector2 point) =>
        Drawn(target.root).SkipWhile(t => t != target).Skip(Drawn(target).Count())
            .Select(t => t.GetComponent<Image>())
            .Any(i => i && i.enabled && i.raycastTarget && i.gameObject.activeInHierarchy && Contains(i.rectTransform, point));

    static bool Contains(RectTransform rect, Vector2 point)
    {
        Vector3 half = Vector3.Scale(rect.sizeDelta, rect.lossyScale) / 2f;
        return Mathf.Abs(point.x - rect.position.x) <= half.x && Mathf.Abs(point.y - rect.position.y) <= half.y;
    }

    public void Release()
    {
        Input.touches = new Touch[0];
        if (finger != null && joystick) joystick.Send(EventTriggerType.EndDrag, finger);
        finger = null;
    }

    /// <summary>Holds the mouse at that screen point for a frame.</summary>
    public void Click(float x, float y)
    {
        Input.mousePosition = new Vector3(x, y, 0f);
        Input.SetMouseButton(0, true);
        Frame();
        Input.SetMouseButton(0, false);
    }

    public bool Pointer(string name, EventTriggerType type)
    {
        EventTrigger trigger = Object.FindObjectsOfType<EventTrigger>().FirstOrDefault(t => t.name == name);
        if (!trigger) return false;
        trigger.Send(type, new PointerEventData { pointerId = -1 });
        return true;
    }

    /// <summary>What the screen shows: texts, images, buttons, the portrait's look, the world's sprites and the timelines.</summary>
    public string Look()
    {
        var s = new StringBuilder("scene " + SceneName + "\n");
        foreach (Text t in Object.FindObjectsOfType<Text>().Where(t => t.enabled && t.text != ""))
            s.Append("text ").Append(t.name).Append(": ").Append(t.text.Replace("\n", " / ")).Append('\n');
        foreach (Image i in Object.FindObjectsOfType<Image>().Where(i => i.enabled && i.overrideSprite && !i.GetComponent<Button>()))
            s.Append("image ").Append(i.name).Append(": ").Append(i.overrideSprite.name).Append('\n');
        foreach (Button b in Object.FindObjectsOfType<Button>())
            s.Append("button ").Append(b.name).Append(b.interactable ? "" : " (disabled)").Append('\n');
        foreach (SpriteRenderer r in Object.FindObjectsOfType<SpriteRenderer>().Where(r => r.enabled && r.sprite))
            s.Append("sprite ").Append(r.name).Append(' ').Append(((Vector2)r.transform.position).ToString()).Append(": ").Append(r.sprite.name).Append('\n');
        foreach (Portrait p in Object.FindObjectsOfType<Portrait>())
            s.Append("animator ").Append(p.name).Append(": State ").Append(p.GetComponent<Animator>().GetInteger("State")).Append('\n');
        foreach (PlayableDirector d in Object.FindObjectsOfType<PlayableDirector>())
            s.Append("timeline ").Append(d.name).Append(": ").Append(d.state == PlayState.Playing ? "playing" : "paused").Append(" at ").Append(d.time.ToString("F1", CultureInfo.InvariantCulture)).Append('\n');
        return s.ToString().TrimEnd();
    }
}
