/*
 * Runs the game from the console: Main loads build index 0, then treats each line of standard
 * input as one command until input ends. Load hands the scene builders from scenes to Engine,
 * centres the mouse and loads the scene. Do turns a command into input or a button press, then
 * advances one 1/60 s frame through Frame. Frame calls Engine.Step, and when Step reports a scene
 * swap, Loaded announces it and runs that scene's first frame at once, so a chain of loads is
 * followed to its end. Rejected commands and look print a line and advance no time.
 */
using System;
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part for a console player: loads the scenes that scenes builds, runs the frames at
/// 60 a second and turns typed commands into input.
/// </summary>
public static class host
{
    /// <summary>
    /// Length of each stepped frame, so 60 frames make one second of game time at time scale 1.
    /// </summary>
    public const float frame = 1f / 60;
    /// <summary>
    /// Indexed by SceneManager.current, so the order must match the builder order given to Engine
    /// in Load.
    /// </summary>
    static readonly string[] sceneNames = { "lobby", "room in between", "classroom" };

    public static void Main()
    {
        Load(0);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Do(line);
        }
    }

    /// <summary>
    /// Loads a scene as the game's start does.
    /// </summary>
    public static void Load(int scene)
    {
        Engine.scenes = new Action[] { scenes.Lobby, scenes.RoomInBetween, scenes.Classroom };
        // Starts the pointer at the screen centre, (960, 540) for the 1920 x 1080 Screen, before
        // the scene's first frame can read it.
        Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        Engine.Load(scene);
        Loaded();
    }

    public static void Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        // Splitting drops repeated spaces, so arg joins the remaining words with single spaces:
        // "click   start" names the button "start".
        string arg = string.Join(" ", words, 1, words.Length - 1);
        switch (words[0])
        {
            case "click":
                // List.Find gives the default tuple when nothing matches, and its press is null.
                // Only buttons whose object is active in the hierarchy count, so buttons on hidden
                // pages are refused.
                var button = scenes.buttons.Find(b => b.name == arg && b.obj.activeInHierarchy);
                if (button.press == null)
                {
                    Console.WriteLine("no button '" + arg + "' to press here");
                    return;
                }
                button.press();
                break;
            case "key":
                // Enum.TryParse also accepts numbers such as "48" (Alpha0) and comma lists.
                // IsDefined rejects combined values and the digit check rejects numeric input, so
                // only names such as "A" or "Tab" pass. Parsing is case-sensitive, so "a" fails.
                if (!Enum.TryParse(arg, out KeyCode key) || !Enum.IsDefined(key) || char.IsDigit(arg[0]))
                {
                    Console.WriteLine("no key '" + arg + "'");
                    return;
                }
                // The key counts as down only in the frame run at the end of Do, because
                // Input.EndFrame clears it afterwards.
                Input.PressKey(key);
                break;
            case "mouse":
                if (words.Length != 3 || !Number(words[1], out float x) || !Number(words[2], out float y))
                {
                    Console.WriteLine("mouse takes X Y");
                    return;
                }
                Input.mousePosition = new Vector3(x, y, 0);
                break;
            case "down":
            case "up":
                Input.SetMouseButton(words[0] == "down");
                break;
            case "hover":
            case "leave":
                // target is null when no active object has that name, and ?. then leaves hold null
                // as well.
                GameObject target = Engine.objects.Find(o => o.name == arg && o.activeInHierarchy);
                holdableButton hold = target?.GetComponent<holdableButton>();
                if (hold == null)
                {
                    Console.WriteLine("nothing to hover called '" + arg + "'");
                    return;
                }
                if (words[0] == "hover")
                {
                    hold.OnPointerEnter(new PointerEventData());
                }
                else
                {
                    hold.OnPointerExit(new PointerEventData());
                }
                break;
            case "wait":
                if (!Number(arg, out float seconds))
                {
                    Console.WriteLine("wait takes seconds");
                    return;
                }
                // The loop runs n - 1 frames and the last one runs at the end of Do. "wait 1"
                // rounds to 60 and gives 59 + 1 = 60 frames; "wait 0" or a negative value still
                // gives one frame.
                for (int i = (int)MathF.Round(seconds * 60); i > 1; i--)
                {
                    Frame();
                }
                break;
            case "look":
                Look();
                // Returns before the frame at the end of Do, so inspecting never moves time.
                return;
            default:
                Console.WriteLine("unknown command '" + words[0] + "'");
                return;
        }
        // Each accepted command is followed by one frame, so that frame's Update sees the new
        // input before it is cleared.
        Frame();
    }

    static bool Number(string text, out float value)
    {
        return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    static void Frame()
    {
        if (Engine.Step(frame))
        {
            // Loaded runs the new scene's first frame through Frame, which may load yet another
            // scene and recurse.
            Loaded();
        }
    }

    /// <summary>
    /// Says which scene loaded and runs its first frame, as Unity does before showing it.
    /// </summary>
    static void Loaded()
    {
        Console.WriteLine("scene " + SceneManager.current + " loaded: " + sceneNames[SceneManager.current]);
        Frame();
    }

    static void Look()
    {
        Console.WriteLine("scene " + SceneManager.current + ": " + sceneNames[SceneManager.current]);
        foreach (GameObject o in Engine.objects)
        {
            if (!o.activeInHierarchy)
            {
                continue;
            }
            string line = "  " + o.name;
            TextMeshProUGUI text = o.GetComponent<TextMeshProUGUI>();
            Image image = o.GetComponent<Image>();
            SpriteRenderer sprite = o.GetComponent<SpriteRenderer>();
            if (text != null)
            {
                // Line breaks are flattened so each object stays on one output line.
                line += " text \"" + text.text.Replace("\n", " ") + "\"";
            }
            if (image != null)
            {
                line += $" fill {image.fillAmount:0.00} {image.color}" + (image.sprite != null ? " sprite " + image.sprite.name : "");
            }
            // Disabled renderers, such as the hidden mad teacher, are left out.
            if (sprite != null && sprite.enabled)
            {
                line += " sprite " + sprite.sprite?.name + (sprite.flipX ? " flipped" : "");
            }
            Console.WriteLine(line);
        }
        generalController g = scenes.general;
        // Only the classroom sets scenes.general, so the other scenes stop after the object list.
        if (g == null)
        {
            return;
        }
        Transform cam = g.cam.cameraObj.transform;
        // Reads the Vignette that scenes.Classroom adds to the post-processing profile.
        g.postprocessingController.postProcessing.profile.TryGet(out Vignette vignette);
        Console.WriteLine($"view {g.currentState}; camera at {cam.position} rotation {cam.rotation.eulerAngles}");
        Console.WriteLine($"teacher at {g.teacher.transform.position}; music pitch {g.music.pitch:0.00}" + (g.music.isPlaying ? "" : " paused"));
        Console.WriteLine($"vignette {vignette.intensity.value:0.00} {vignette.color.value}; mask {g.currentMask}, animator {g.maskAnimator.state ?? "idle"}; day {g.day}; strikes {g.strikes}");
    }
}
