/*
 * Runs the game without a device, for the console program and the tests. The constructor resets
 * the engine, points PlayerPrefs at a folder, sets the screen size and hooks scene loading to text
 * files in a scenes folder beside the executable. The input helpers write touches and mouse state
 * through Input, then step fixed 1/30 s frames, so the game's scripts see each phase on its own
 * frame. screen() walks the live object tree into an indented text dump. command() maps one text
 * line onto these helpers and writes misses to the given writer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Plays the engine's part for the game: builds scenes from host/scenes, runs frames, feeds input and
/// prints what is on screen. The console program and the tests drive the game through it.
/// </summary>
public class GameHost
{
    public const float FRAME_TIME = 1f / 30f;

    private readonly string _scenesFolder;

    public GameHost(int width, int height, string prefsFolder)
    {
        // Resolved from the executable's directory, not the working directory, so the host finds
        // its scenes from wherever it is started.
        _scenesFolder = Path.Combine(AppContext.BaseDirectory, "scenes");
        // The engine is reset first, so prefs, resolution and loader are set on fresh engine
        // state.
        Engine.Reset();
        Directory.CreateDirectory(prefsFolder);
        PlayerPrefs.folder = prefsFolder;
        Screen.SetResolution(width, height, true);
        // Engine.LoadScene calls back here with a scene name, which is read as scenes/NAME.txt; a
        // missing file throws from File.ReadAllText.
        Engine.sceneLoader = loadScene;
    }

    //--------------------------------------
    // SCENES AND FRAMES
    //--------------------------------------

    private void loadScene(string name)
    {
        ViewLoader.Build(File.ReadAllText(Path.Combine(_scenesFolder, name + ".txt")), true);
    }

    public void start(string scene = "Splash")
    {
        Engine.LoadScene(scene);
    }

    public void frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.RunFrame(FRAME_TIME);
        }
    }

    public void wait(float seconds)
    {
        // Rounds up to whole frames and runs at least one, so wait 0 still advances a frame.
        frames(Math.Max(1, (int)Math.Ceiling(seconds / FRAME_TIME)));
    }

    public string scene
    {
        get { return Application.loadedLevelName; }
    }

    //--------------------------------------
    // INPUT
    //--------------------------------------

    private static Touch touch(Vector2 position, Vector2 delta, TouchPhase phase)
    {
        Touch result = new Touch();
        result.fingerId = 0;
        result.position = position;
        result.deltaPosition = delta;
        result.phase = phase;
        result.tapCount = 1;
        return result;
    }

    /// <summary>
    /// A finger goes down at the point for one frame and lifts on the next.
    /// </summary>
    public void tap(Vector2 point)
    {
        // First frame: Began with the mouse down. Second: Ended with it up. Third: no touch at
        // all. Scripts that read either touches or the mouse see a full press and release.
        Input.SetTouches(new Touch[] { touch(point, Vector2.zero, TouchPhase.Began) });
        Input.SetMouse(point, true);
        frames(1);
        Input.SetTouches(new Touch[] { touch(point, Vector2.zero, TouchPhase.Ended) });
        Input.SetMouse(point, false);
        frames(1);
        // The empty frame clears the finger, so a following tap starts from a released state.
        Input.SetTouches(new Touch[0]);
        frames(1);
    }

    public void drag(Vector2 from, Vector2 to, int steps = 10)
    {
        Vector2 last = from;
        Input.SetTouches(new Touch[] { touch(from, Vector2.zero, TouchPhase.Began) });
        Input.SetMouse(from, true);
        frames(1);
        // With the default 10 steps the finger moves a tenth of the way per frame, and
        // deltaPosition is the distance from the previous point. The whole drag takes 13 frames.
        for (int i = 1; i <= steps; i++)
        {
            Vector2 point = Vector2.Lerp(from, to, (float)i / steps);
            Input.SetTouches(new Touch[] { touch(point, point - last, TouchPhase.Moved) });
            Input.SetMouse(point, true);
            last = point;
            frames(1);
        }
        Input.SetTouches(new Touch[] { touch(to, Vector2.zero, TouchPhase.Ended) });
        Input.SetMouse(to, false);
        frames(1);
        Input.SetTouches(new Touch[0]);
        frames(1);
    }

    public void key(KeyCode code)
    {
        Input.PressKey(code);
        frames(1);
    }

    public GameObject find(string name)
    {
        // Returns the first match in liveObjects order that is active in the hierarchy; an
        // inactive object with the same name is passed over.
        foreach (GameObject obj in Engine.liveObjects)
        {
            if (obj.name == name && obj.activeInHierarchy)
            {
                return obj;
            }
        }
        return null;
    }

    /// <summary>
    /// The screen point of a named object, through the camera that draws its layer (the main camera
    /// when none is found).
    /// </summary>
    public Vector2 screenPointOf(GameObject obj)
    {
        Camera camera = Camera.main;
        foreach (GameObject cameraObject in Engine.liveObjects)
        {
            Camera candidate = cameraObject.GetComponent<Camera>();
            // The loop stops as soon as the camera held so far draws the object's layer. Each
            // enabled, active camera met before that replaces it.
            if (null != camera && (camera.cullingMask & (1 << obj.layer)) != 0)
            {
                break;
            }
            if (null != candidate && candidate.enabled && cameraObject.activeInHierarchy)
            {
                camera = candidate;
            }
        }
        // The screen depth is dropped; only x and y are kept.
        Vector3 point = camera.WorldToScreenPoint(obj.transform.position);
        return new Vector2(point.x, point.y);
    }

    public bool click(string name)
    {
        GameObject obj = find(name);
        tk2dButton button = null == obj ? null : obj.GetComponent<tk2dButton>();
        if (null == button)
        {
            return false;
        }
        // Click is called on the button directly, without touches, then one frame runs so its
        // effects show.
        button.Click();
        frames(1);
        return true;
    }

    public bool answer(string buttonTitle)
    {
        // False when no alert is open or the title is not one of its buttons; the title must match
        // exactly.
        if (null == EtceteraAndroid.currentAlert || Array.IndexOf(EtceteraAndroid.currentAlert.buttons, buttonTitle) < 0)
        {
            return false;
        }
        EtceteraAndroid.answerAlert(buttonTitle);
        frames(1);
        return true;
    }

    //--------------------------------------
    // PRINT
    //--------------------------------------

    private static string number(float value)
    {
        // Up to three decimals with trailing zeros dropped and a dot as separator: 1.23456 prints
        // 1.235 and 2.0 prints 2.
        return value.ToString("0.###", CultureInfo.InvariantCulture);
    }

    private static string vector(Vector3 value)
    {
        return "(" + number(value.x) + ", " + number(value.y) + ", " + number(value.z) + ")";
    }

    /// <summary>
    /// One line per active object: its place, label text, sprite and playing sound.
    /// </summary>
    public string screen()
    {
        StringBuilder text = new StringBuilder();
        text.AppendLine("scene " + scene);
        foreach (GameObject obj in Engine.liveObjects)
        {
            // Only root objects start a walk; describe recurses into their children.
            if (null == obj.transform.parent)
            {
                describe(obj, 0, text);
            }
        }
        if (null != EtceteraAndroid.currentAlert)
        {
            EtceteraAndroid.Alert alert = EtceteraAndroid.currentAlert;
            text.AppendLine("alert " + alert.title + ": " + alert.message + " [" + string.Join(", ", alert.buttons) + "]");
        }
        return text.ToString();
    }

    private void describe(GameObject obj, int depth, StringBuilder text)
    {
        // An object inactive by itself is left out together with its whole subtree.
        if (!obj.activeSelf)
        {
            return;
        }
        // Each depth level indents two spaces, so the dump shows the parent-child tree.
        text.Append(new string(' ', depth * 2)).Append(obj.name).Append(" at ").Append(vector(obj.transform.localPosition));
        // Scale and rotation are printed only when they differ from the defaults, which keeps most
        // lines short.
        if (obj.transform.localScale != Vector3.one)
        {
            text.Append(" scale ").Append(vector(obj.transform.localScale));
        }
        if (obj.transform.localEulerAngles != Vector3.zero)
        {
            text.Append(" rotation ").Append(vector(obj.transform.localEulerAngles));
        }
        tk2dTextMesh label = obj.GetComponent<tk2dTextMesh>();
        if (null != label)
        {
            text.Append(" text \"").Append(label.text).Append('"');
        }
        tk2dBaseSprite sprite = obj.GetComponent<tk2dBaseSprite>();
        if (null != sprite)
        {
            text.Append(" sprite ").Append(sprite.spriteName);
            // Alpha is printed only for a sprite that is not fully opaque.
            if (sprite.color.a < 1)
            {
                text.Append(" alpha ").Append(number(sprite.color.a));
            }
        }
        foreach (AudioSource source in obj.GetComponents<AudioSource>())
        {
            if (source.isPlaying && null != source.clip)
            {
                text.Append(" playing ").Append(source.clip.name).Append(" volume ").Append(number(source.volume));
            }
        }
        text.AppendLine();
        foreach (Transform child in obj.transform)
        {
            describe(child.gameObject, depth + 1, text);
        }
    }

    //--------------------------------------
    // COMMANDS
    //--------------------------------------

    /// <summary>
    /// Runs one command line; returns false on "quit" or once the game has quit.
    /// </summary>
    public bool command(string line, TextWriter output)
    {
        // Splits on spaces and drops empty entries; blank lines and lines starting with # do
        // nothing and keep the loop running.
        string[] words = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return true;
        }
        Func<int, float> arg = i => float.Parse(words[i], CultureInfo.InvariantCulture);
        switch (words[0])
        {
            case "frames":
                // frames alone runs one frame. A fractional count is truncated, so frames 2.7 runs
                // 2.
                frames(words.Length > 1 ? (int)arg(1) : 1);
                break;
            case "wait":
                wait(arg(1));
                break;
            case "tap":
                // Three or more words are read as coordinates. Otherwise the second word is an
                // object name, and its screen point is tapped.
                if (words.Length > 2)
                {
                    tap(new Vector2(arg(1), arg(2)));
                }
                else
                {
                    GameObject target = find(words[1]);
                    if (null == target)
                    {
                        output.WriteLine("no object " + words[1]);
                        break;
                    }
                    tap(screenPointOf(target));
                }
                break;
            case "drag":
                drag(new Vector2(arg(1), arg(2)), new Vector2(arg(3), arg(4)));
                break;
            case "click":
                if (!click(words[1]))
                {
                    output.WriteLine("no button " + words[1]);
                }
                break;
            case "back":
            case "escape":
                key(KeyCode.Escape);
                break;
            case "answer":
                // The title is every word after answer, joined by single spaces, so titles with
                // spaces work but runs of spaces collapse to one.
                string buttonTitle = string.Join(" ", words, 1, words.Length - 1);
                if (null == EtceteraAndroid.currentAlert)
                {
                    output.WriteLine("no alert");
                }
                else if (!answer(buttonTitle))
                {
                    output.WriteLine("no button " + buttonTitle);
                }
                break;
            case "print":
                output.Write(screen());
                break;
            case "pref":
                string value = PlayerPrefs.GetString(words[1], "");
                // A missing key prints none and a non-empty string prints as is. Otherwise the
                // stored float is printed, falling back to the int value and then 0.
                output.WriteLine(words[1] + " = " + (!PlayerPrefs.HasKey(words[1]) ? "none" : value.Length > 0 ? value : number(PlayerPrefs.GetFloat(words[1], PlayerPrefs.GetInt(words[1], 0)))));
                break;
            case "quit":
                return false;
            default:
                output.WriteLine("commands: frames N | wait S | tap X Y | tap NAME | drag X1 Y1 X2 Y2 | click NAME | back | answer TITLE | print | pref KEY | quit");
                break;
        }
        // Even a handled command ends the loop when the game asked to quit during its frames.
        return !Application.isQuitRequested;
    }
}
