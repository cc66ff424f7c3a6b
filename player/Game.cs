/*
 * The host's part of the Unity player for these scripts: starts the game (scene 0, which loads
 * scene 1), runs frames and hands the player's taps, drags and keys to the scripts, one command
 * a line; each command prints what it did.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Game
{
    readonly string dataPath;

    public Game(string dataPath, string web)
    {
        this.dataPath = dataPath;
        PointWebAt(web);
    }

    /// <summary>Points every web address of the game at the given scheme and host, path kept.</summary>
    static void PointWebAt(string web)
    {
        var to = new Uri(web);
        Func<string, string> move = url => new UriBuilder(new Uri(url)) { Scheme = to.Scheme, Host = to.Host, Port = to.Port }.Uri.ToString();
        GlobalVariables.arrDownloadInstall = GlobalVariables.arrDownloadInstall.Select(move).ToArray();
        GlobalVariables.serverTimePath = move(GlobalVariables.serverTimePath);
        GlobalVariables.visitPageUrl = move(GlobalVariables.visitPageUrl);
        GlobalVariables.rateUrlANDROID = move(GlobalVariables.rateUrlANDROID);
        GlobalVariables.rateUrlIOS = move(GlobalVariables.rateUrlIOS);
    }

    public void Start()
    {
        Host.SceneBuilder = Scenes.Build;
        Host.SceneUnloading = scene =>
        {
            if (scene == 0) Console.WriteLine(Show(Find("LoadingScreen")));
        };
        Host.Start(dataPath);
    }

    /// <summary>Runs one command; false after "quit".</summary>
    public bool Execute(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        try
        {
            switch (words[0])
            {
                case "frames":
                    int n = int.Parse(words[1]);
                    for (int i = 0; i < n; i++) Host.Frame();
                    Console.WriteLine("ran " + n + " frames (frame " + Host.frameCount + ", " + Time.time.ToString("0.00") + " s)");
                    break;
                case "send":
                    Send(Find(words[1]), words[2]);
                    break;
                case "click":
                    Click(Find(words[1]));
                    Console.WriteLine("clicked " + words[1]);
                    break;
                case "mouse":
                    string[] xy = words[2].Split(' ');
                    Input.SetMouse(words[1], float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
                    Console.WriteLine("mouse " + words[1] + " at " + words[2] + " for the next frame");
                    break;
                case "key":
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                    Console.WriteLine("key " + words[1] + " for the next frame");
                    break;
                case "type":
                    Find(words[1]).GetComponent<InputField>().text = words.Length > 2 ? words[2] : "";
                    Console.WriteLine("typed into " + words[1]);
                    break;
                case "pause":
                case "resume":
                    Host.Pause(words[0] == "pause");
                    Console.WriteLine(words[0] == "pause" ? "paused" : "resumed");
                    break;
                case "quit":
                    Host.Quit();
                    Console.WriteLine("quit");
                    return false;
                case "show":
                    Console.WriteLine(Show(Find(words[1])));
                    break;
                case "prefs":
                    foreach (KeyValuePair<string, string> kv in PlayerPrefs.All()) Console.WriteLine(kv.Key + "=" + kv.Value);
                    break;
                default:
                    Console.WriteLine("unknown command: " + words[0] + " (frames, send, click, mouse, key, type, pause, resume, quit, show, prefs)");
                    break;
            }
        }
        catch (TargetInvocationException ex)
        {
            Host.Report(ex.InnerException);
        }
        catch (Exception ex) when (ex is ArgumentException || ex is FormatException || ex is IndexOutOfRangeException || ex is InvalidOperationException || ex is OverflowException)
        {
            Console.WriteLine("error: " + ex.Message);
        }
        return true;
    }

    /// <summary>The object at a path from a root, active or not.</summary>
    public static GameObject Find(string path)
    {
        string[] parts = path.Split(new[] { '/' }, 2);
        foreach (GameObject root in Host.Roots.Where(g => g.name == parts[0]).ToList())
        {
            Transform t = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
            if (t != null) return t.gameObject;
        }
        throw new ArgumentException("no object at " + path);
    }

    static void Click(GameObject go)
    {
        var data = new PointerEventData();
        foreach (IPointerDownHandler h in go.GetComponentsInChildren<IPointerDownHandler>().Where(h => ((Component)h).gameObject == go)) h.OnPointerDown(data);
        foreach (IPointerUpHandler h in go.GetComponentsInChildren<IPointerUpHandler>().Where(h => ((Component)h).gameObject == go)) h.OnPointerUp(data);
        Button button = go.GetComponent<Button>();
        if (button != null && button.enabled && button.interactable && go.activeInHierarchy) button.onClick.Invoke();
    }

    /// <summary>"Comp.Method [A]" calls a handler; "Comp.member=A" sets a field or property.</summary>
    static void Send(GameObject go, string call)
    {
        int eq = call.IndexOf('='), space = call.IndexOf(' ');
        bool set = eq > 0 && (space < 0 || eq < space);
        string target = set ? call.Substring(0, eq) : (space < 0 ? call : call.Substring(0, space));
        string arg = set ? call.Substring(eq + 1) : (space < 0 ? null : call.Substring(space + 1));
        string[] cm = target.Split('.');
        Component comp = go.GetComponentsInChildren<Component>().FirstOrDefault(x => x.gameObject == go && x.GetType().Name == cm[0]);
        if (comp == null) throw new ArgumentException(go.name + " has no " + cm[0]);
        const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        if (set)
        {
            FieldInfo f = comp.GetType().GetField(cm[1], all);
            PropertyInfo p = comp.GetType().GetProperty(cm[1], all);
            if (f == null && p == null) throw new ArgumentException(cm[0] + " has no member " + cm[1]);
            if (f != null) f.SetValue(comp, Convert(arg, f.FieldType));
            else p.SetValue(comp, Convert(arg, p.PropertyType));
            Console.WriteLine("set " + target + " = " + arg);
            return;
        }
        int count = arg == null ? 0 : 1;
        MethodInfo m = comp.GetType().GetMethods(all).FirstOrDefault(x => x.Name == cm[1] && x.GetParameters().Length == count && (count == 0 || Convertible(arg, x.GetParameters()[0].ParameterType)));
        if (m == null) throw new ArgumentException(cm[0] + " has no handler " + cm[1] + (count == 0 ? "()" : "(" + arg + ")"));
        object result = m.Invoke(comp, count == 0 ? null : new[] { Convert(arg, m.GetParameters()[0].ParameterType) });
        Console.WriteLine("sent " + target + (arg == null ? "" : " " + arg) + (m.ReturnType == typeof(void) ? "" : " -> " + result));
    }

    static bool Convertible(string arg, Type type)
    {
        try { Convert(arg, type); return true; }
        catch (ArgumentException) { return false; }
        catch (FormatException) { return false; }
        catch (OverflowException) { return false; }
    }

    static object Convert(string arg, Type type)
    {
        if (type == typeof(string)) return arg;
        if (type == typeof(int)) return int.Parse(arg, CultureInfo.InvariantCulture);
        if (type == typeof(float)) return float.Parse(arg, CultureInfo.InvariantCulture);
        if (type == typeof(bool)) return bool.Parse(arg);
        if (type.IsEnum) return Enum.Parse(type, arg);
        GameObject go = Find(arg);
        if (type == typeof(GameObject)) return go;
        Component c = go.GetComponentsInChildren<Component>().FirstOrDefault(x => x.gameObject == go && type.IsInstanceOfType(x));
        if (c == null) throw new ArgumentException(arg + " has no " + type.Name);
        return c;
    }

    /// <summary>The subtree as the screen holds it.</summary>
    public static string Show(GameObject go)
    {
        var lines = new List<string>();
        Describe(go.transform, 0, lines);
        return string.Join("\n", lines);
    }

    static void Describe(Transform t, int depth, List<string> lines)
    {
        GameObject go = t.gameObject;
        var parts = new List<string> { new string(' ', depth * 2) + go.name + (go.activeSelf ? "" : " [inactive]") };
        if (!(t is RectTransform) && (t.localPosition != Vector3.zero || t.localEulerAngles != Vector3.zero))
            parts.Add("pos " + t.localPosition + " angles " + t.localEulerAngles + (t.localScale != Vector3.one ? " scale " + t.localScale : ""));
        foreach (Component c in go.GetComponentsInChildren<Component>().Where(x => x.gameObject == go))
        {
            switch (c)
            {
                case Text x: parts.Add("Text \"" + x.text + "\" " + x.color); break;
                case Image x: parts.Add("Image" + (x.enabled ? "" : " (disabled)") + " " + x.color + (x.sprite != null ? " sprite " + x.sprite.name : "") + (x.type == Image.Type.Filled ? " fill " + x.fillAmount.ToString("0.00") : "")); break;
                case Button x: parts.Add("Button" + (x.enabled && x.interactable ? "" : " (disabled)")); break;
                case Slider x: parts.Add("Slider " + x.value.ToString("0.###")); break;
                case Animator x: parts.Add("Animator {" + string.Join(", ", x.Parameters.Select(p => p.Key + "=" + p.Value)) + "}"); break;
                case Renderer x:
                    parts.Add((x.enabled ? "Renderer" : "Renderer (disabled)") + " [" + string.Join("; ", x.sharedMaterials.Select(m => m == null ? "none" : m.name + " " + string.Join(" ", m.Describe()))) + "]");
                    break;
                case Collider x: parts.Add(x.enabled ? "Collider" : "Collider (disabled)"); break;
                case ParticleSystem x: parts.Add(x.isPlaying ? "Particles playing" : "Particles stopped"); break;
                case TextMesh x: parts.Add("TextMesh \"" + x.text + "\""); break;
                case Camera x: parts.Add("Camera fov " + x.fieldOfView.ToString("0.0")); break;
                case Menu x: parts.Add(x.IsOpen ? "Menu open" : "Menu closed"); break;
                case Transform _: break;
                default: parts.Add(c.GetType().Name); break;
            }
        }
        lines.Add(string.Join(" | ", parts));
        foreach (Transform child in t) Describe(child, depth + 1, lines);
    }
}
