// The host: plays the Unity player's part and no more. It builds the scenes (Scenes.cs), runs the frame loop and
// reads typed commands from standard input, echoing each (see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : "save");
        string line;
        while ((line = Console.ReadLine()) != null)
            if (!Execute(line)) return;
        Execute("quit");
    }

    /// <summary>Points the app at the game data and the save folder, registers the build list and loads scene 0.</summary>
    public static void Start(string saveFolder)
    {
        string root = AppContext.BaseDirectory;
        while (root != null && !File.Exists(Path.Combine(root, "Game.csproj"))) root = Path.GetDirectoryName(root.TrimEnd('/'));
        FrameRunner.Reset(Path.Combine(root ?? ".", "Assets"), saveFolder);
        Scenes.Register();
        SceneManager.LoadScene(0);
        FrameRunner.Frame();
    }

    /// <summary>Runs one command; false once the app has quit.</summary>
    public static bool Execute(string line)
    {
        Console.WriteLine("> " + line);
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (w.Length == 0 ? "" : w[0])
            {
                case "": break;
                case "wait": FrameRunner.Run(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
                case "tap": FrameRunner.Frame(); Tap(w[1], w.Skip(2).ToArray()); break;
                case "scene": SceneManager.LoadScene(w[1]); FrameRunner.Frame(); break;
                case "drag": Drag(int.Parse(w[1]), int.Parse(w[2]), int.Parse(w[3])); break;
                case "swipe": Swipe(int.Parse(w[1])); break;
                case "key": FrameRunner.PressKey(Enum.Parse<KeyCode>(w[1])); FrameRunner.Frame(); break;
                case "pause": FrameRunner.Pause(true); break;
                case "resume": FrameRunner.Pause(false); break;
                case "show": Show(); break;
                case "quit": FrameRunner.Quit(); return false;
                default: Console.WriteLine("unknown command: " + w[0]); break;
            }
        }
        catch (Exception ex) when (ex is FormatException || ex is IndexOutOfRangeException || ex is ArgumentException)
        {
            Console.WriteLine("usage: wait S | tap Type[N].Method [args] | scene NAME | drag X Y CELLS | swipe PAGES | key NAME | pause | resume | show | quit");
        }
        if (!FrameRunner.QuitRequested) return true;
        FrameRunner.Quit();
        return false;
    }

    /// <summary>Calls a public method on the newest active instance of the type, or with Type[N] on its Nth active instance
    /// in show's order (from 1), as the button wired to it would (in a frame of its own, as a touch comes in, so what was
    /// just shown has started).</summary>
    static void Tap(string target, string[] args)
    {
        int dot = target.LastIndexOf('.');
        string[] name = target.Substring(0, dot).Split('[', ']');
        Type type = typeof(BarRegion).Assembly.GetType(name[0]);
        Object instance = type == null ? null : name.Length == 1 ? Object.FindObjectsOfType(type).LastOrDefault()
            : Listed().Select(l => l.t.GetComponent(type)).Where(c => c).ElementAtOrDefault(int.Parse(name[1]) - 1);
        MethodInfo method = type?.GetMethods().FirstOrDefault(m => m.Name == target.Substring(dot + 1) && m.GetParameters().Length == args.Length);
        if (instance == null || method == null)
        {
            Console.WriteLine("nothing active answers " + target);
            return;
        }
        object[] values = method.GetParameters().Select((p, i) => p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, args[i])
            : Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        Call(() => method.Invoke(instance, values));
    }

    /// <summary>Drags the bar covering cell (x, y) (x from the left, y from the bottom) by cells along its axis.</summary>
    static void Drag(int x, int y, int cells)
    {
        Bar bar = BarRegion.instance == null ? null : BarRegion.instance.listBars.Values.FirstOrDefault(b => b && b.gameObject.activeInHierarchy
            && x >= b.pos.x && x < b.pos.x + b.sizeH && y >= b.pos.y && y < b.pos.y + b.sizeV);
        if (bar == null)
        {
            Console.WriteLine("no bar at " + x + " " + y);
            return;
        }
        Vector3 start = bar.transform.position;
        Vector3 move = (bar.isHorizontal ? new Vector3(cells, 0) : new Vector3(0, cells)) * bar.barSize * bar.transform.parent.lossyScale.x;
        Pointer(start, move, bar, bar, bar, bar, bar);
    }

    /// <summary>Drags the level pages by that many pages of 640 units (negative goes back).</summary>
    static void Swipe(int pages)
    {
        SnapScrollRect snap = Object.FindObjectsOfType<SnapScrollRect>().LastOrDefault();
        if (snap == null) Console.WriteLine("no pages to swipe");
        else Pointer(new Vector3(320, 0), new Vector3(-640 * pages, 0), null, snap, snap, snap, null);
    }

    static void Pointer(Vector3 start, Vector3 move, IPointerDownHandler down, IBeginDragHandler begin, IDragHandler drag, IEndDragHandler end, IPointerUpHandler up)
    {
        var e = new PointerEventData { position = start, pressPosition = start };
        Input.mousePosition = start;
        Call(() => down?.OnPointerDown(e));
        Call(() => begin.OnBeginDrag(e));
        Input.mousePosition = start + move;
        e.position = start + move;
        e.delta = move;
        Call(() => drag.OnDrag(e));
        Call(() => end.OnEndDrag(e));
        Call(() => up?.OnPointerUp(e));
    }

    static void Call(Action action)
    {
        try { action(); }
        catch (Exception ex) { Debug.LogException(ex is TargetInvocationException t ? t.InnerException : ex); }
    }

    /// <summary>Prints the active scene's name and each active object's path, with its text, or its cell for a bar, the
    /// sprite that its Image shows and the clip that its AudioSource plays.</summary>
    static void Show()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
        foreach ((Transform t, string path) in Listed())
        {
            Text text = t.GetComponent<Text>();
            Bar bar = t.GetComponent<Bar>();
            Image image = t.GetComponent<Image>();
            Sprite sprite = image ? image.overrideSprite ?? image.sprite : null;
            AudioSource audio = t.GetComponent<AudioSource>();
            Console.WriteLine(path + (text ? ": " + text.text.Replace("\n", "\\n") : bar ? " cell " + bar.pos.x + " " + bar.pos.y : "")
                + (sprite ? " sprite " + sprite.name : "")
                + (audio && audio.isPlaying ? " clip " + audio.clip.name : ""));
        }
    }

    /// <summary>Each active object with its path, roots first and depth first: the order that show prints.</summary>
    static IEnumerable<(Transform t, string path)> Listed() => FrameRunner.Roots.SelectMany(root => Listed(root.transform, ""));

    static IEnumerable<(Transform t, string path)> Listed(Transform t, string parent)
    {
        if (!t.gameObject.activeSelf) yield break;
        string path = parent + "/" + t.name;
        yield return (t, path);
        foreach (Transform child in t)
            foreach (var listed in Listed(child, path)) yield return listed;
    }
}
