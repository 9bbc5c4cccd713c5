// The host's part that a player's hands and Unity's player loop would do: typed commands become clicks,
// picks, slides, drags and keys, and frames of game time run between them.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
    public static void Open()
    {
        // Invariant culture makes float.Parse read "0.5" with a dot and makes the positions that
        // show prints use dots, whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        Engine.quit = false;
        Engine.Load("StartScreen");
        // Load has already built StartScreen, so this frame runs its scripts' Start and Update
        // once.
        Run(1);
    }

    // Runs n frames, and one more after a scene load, so that a new scene has started before the next command.
    public static void Run(int n)
    {
        bool loaded = false;
        // Loads chain: if the extra frame loads again, loaded stays true and yet another frame
        // runs.
        for (int i = 0; (i < n || loaded) && !Engine.quit; i++) {
            loaded = Engine.Frame();
        }
    }

    /// <summary>
    /// With active false, inactive objects match too; only objects in the scene are searched, so
    /// prefabs never match. The first match in scene order wins, and no match throws, which Do
    /// prints.
    /// </summary>
    static GameObject Named(string name, bool active) =>
        Engine.Objects.FirstOrDefault(g => g.name == name && (g.activeSelf || !active)) ?? throw new ArgumentException($"no {(active ? "active " : "")}{name}");

    public static void Do(string line)
    {
        // Extra spaces give no empty words; a blank line gives no words at all, so case null
        // returns without a frame.
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float Number(int i) => float.Parse(w[i]);
        try {
            switch (w.FirstOrDefault()) {
                case "click":
                    var button = Named(w[1], true).GetComponent<Button>();
                    // A missing, disabled or non-interactable button is ignored silently, but the
                    // frame at the end still runs.
                    if (button != null && button.enabled && button.interactable) {
                        button.onClick.Invoke();
                    }
                    break;
                case "choose":
                    // Dropdown calls its listeners only when the value changes, so choosing the
                    // index already chosen does nothing.
                    Named(w[1], true).GetComponent<Dropdown>().value = int.Parse(w[2]);
                    break;
                case "slide":
                    Named(w[1], true).GetComponent<Slider>().value = Number(2);
                    break;
                case "key":
                    // The key counts as down only during the frame run at the end; Frame clears it
                    // afterwards.
                    Engine.key = Enum.Parse<KeyCode>(w[1]);
                    break;
                case "drag":
                    Drag(new Vector3(Number(1), Number(2)), new Vector3(Number(3), Number(4)));
                    break;
                case "wait":
                    // Seconds become frames at 60 a second: wait 0.5 gives 0.5 / (1/60) = 30
                    // frames, and no extra frame follows.
                    Run((int)Math.Round(Number(1) / Engine.frameTime));
                    return;
                case "show":
                    Show(Named(w[1], false));
                    return;
                case null:
                    return;
                default:
                    Engine.Out.WriteLine("commands: click, choose, slide, drag, key, wait, show");
                    return;
            }
        } catch (Exception e) {
            // A thrown error is printed and the frame below still runs, even for wait and show.
            Engine.Print(e);
        }
        Run(1);
    }

    // Presses over from, moves to to over five frames, holds a frame and lets go in the next.
    static void Drag(Vector3 from, Vector3 to)
    {
        var cam = Camera.main;
        Engine.mouse = true;
        for (int i = 0; i <= 6; i++) {
            // t runs 0, 0.2, 0.4, 0.6, 0.8, 1, 1 over the seven frames; the release is seen in the
            // frame that Do runs afterwards.
            float t = Math.Min(i, 5) / 5f;
            // Positions go through the main camera into screen pixels because Engine.Mouse maps
            // them back with that same camera.
            Input.mousePosition = cam.WorldToScreenPoint(new Vector3(from.x + (to.x - from.x) * t, from.y + (to.y - from.y) * t));
            Run(1);
        }
        Engine.mouse = false;
    }

    static void Show(GameObject g)
    {
        var line = $"{g.name} {(g.activeSelf ? "active" : "inactive")} at {g.transform.position}";
        // SpriteRenderer is tested first because it is also a Renderer; the else keeps only one of
        // the two.
        if (g.GetComponent<SpriteRenderer>() is { } s) {
            line += $" sprite {s.sprite?.name ?? "none"}";
        } else if (g.GetComponent<Renderer>() is { } r) {
            line += $" material {r.material?.name}";
        }
        if (g.GetComponent<TextMeshProUGUI>() is { } t) {
            line += $" text \"{t.text}\"";
        }
        if (g.GetComponent<Button>() is { } b) {
            line += $" interactable {b.interactable}";
        }
        if (g.GetComponent<AudioSource>() is { } a) {
            line += $" clip {a.clip?.name} volume {a.volume} {(a.isPlaying ? "playing" : "stopped")}";
        }
        Engine.Out.WriteLine(line);
    }
}
