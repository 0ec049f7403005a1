// The start program: registers the scenes, runs the frames and answers typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// ExecutionOrder ranks script types by name: GameManager 0, ExcelParser and NumberChanger 1,
    /// every other type 2.
    /// </summary>
    static readonly string[] first = { "GameManager" };
    static readonly string[] second = { "ExcelParser", "NumberChanger" };

    /// <summary>Starts the player at a scene and runs its first frame.</summary>
    public static void Start(string scene)
    {
        Engine.RegisterScene("opening", OpeningScene.Build);
        Engine.RegisterScene("LoadingScene", LoadingScene.Build);
        Engine.RegisterScene("main", MainScene.Build);
        Engine.ExecutionOrder = t => first.Contains(t.Name) ? 0 : second.Contains(t.Name) ? 1 : 2;
        Engine.Start(scene);
        Engine.Frame();
    }

    public static void Frames(float seconds)
    {
        // The frame count is seconds / FrameTime rounded with Math.Round, which rounds halves to
        // even. With a frame time of 0.02, "wait 1" runs 50 frames. A quit stops the loop early.
        for (int i = 0; i < Math.Round(seconds / Engine.FrameTime) && !Engine.quitRequested; i++) Engine.Frame();
    }

    public static T Find<T>() where T : Component
    {
        return Engine.Objects.Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    /// <summary>Runs one typed command and gives its answer.</summary>
    public static string Run(string line)
    {
        // Splitting drops empty entries, so repeated spaces do not create empty words. A blank
        // line answers "" without running a frame.
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return "";
        // The extra frame in finally runs only if this command itself changed loadCount and the
        // load happened on the current frame.
        int loads = Engine.loadCount;
        try { return Answer(w); }
        finally
        {
            // A scene switched at the end of the last frame has its first frame (its Start) before the answer
            if (Engine.loadCount != loads && Engine.loadFrame == Engine.frameCount && !Engine.quitRequested) Engine.Frame();
        }
    }

    static string Answer(string[] w)
    {
        try
        {
            // A missing argument, such as "hold" with no seconds, throws inside this try and comes
            // back as an "error:" answer.
            switch (w[0])
            {
                case "tap":
                    Press(0);
                    return "ok";
                case "hold":
                    Press(float.Parse(w[1], CultureInfo.InvariantCulture));
                    return "ok";
                case "wait":
                    Frames(float.Parse(w[1], CultureInfo.InvariantCulture));
                    return "ok";
                case "call":
                    // Every word after the member name is joined into one argument. For example,
                    // "call X Y big sword" passes "big sword". One frame runs after the call.
                    object result = Call(w[1], w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null);
                    Engine.Frame();
                    return result == null ? "ok" : result.ToString();
                case "show":
                    return Show();
                case "quit":
                    Engine.Quit();
                    return "bye";
                default:
                    return "unknown command: " + w[0] + " (tap, hold S, call OBJECT METHOD [ARG], wait S, show, quit)";
            }
        }
        catch (Exception e)
        {
            // As the engine logs a script's exception and plays on
            return "error: " + (e is TargetInvocationException ? e.InnerException : e).Message;
        }
    }

    /// <summary>A press on the attack area, held for some seconds, then the release.</summary>
    static void Press(float seconds)
    {
        // Find takes the first Attack in Engine.Objects; without one, the command answers with an
        // error.
        Attack area = Find<Attack>() ?? throw new ArgumentException("no attack area in this scene");
        // "tap" is hold 0: Frames(0) runs no frames, so press and release come one after the
        // other, followed by a single frame.
        area.OnPointerDown(new PointerEventData());
        Frames(seconds);
        area.OnPointerUp(new PointerEventData());
        Engine.Frame();
    }

    /// <summary>What a button does: a public method or property of a script on the named object, else of the object itself.</summary>
    public static object Call(string obj, string member, string arg)
    {
        // Among objects with the name, active ones come first. OrderBy is stable, so ties keep the
        // Engine.Objects order.
        GameObject go = Engine.Objects.Where(g => g.name == obj).OrderBy(g => g.activeInHierarchy ? 0 : 1).FirstOrDefault()
            ?? throw new ArgumentException("no object named " + obj);
        // The object's components are searched before the GameObject itself. The first target with
        // a match is called.
        foreach (object target in go.GetComponents<Component>().Cast<object>().Append(go))
        {
            // Only the parameter count is matched: none without an argument, one with it. The
            // first overload of that name and count wins.
            MethodInfo m = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(x => x.Name == member && x.GetParameters().Length == (arg == null ? 0 : 1));
            PropertyInfo p = target.GetType().GetProperty(member, BindingFlags.Public | BindingFlags.Instance);
            // A property setter is used only when no method matches and an argument is given.
            if (m == null && p?.SetMethod != null && arg != null) m = p.SetMethod;
            if (m == null) continue;
            Type type = arg == null ? null : m.GetParameters()[0].ParameterType;
            // A parameter type with a string constructor is built from the text. Otherwise the
            // text goes through Convert.ChangeType with the invariant culture, e.g. "2.5" for a
            // float gives 2.5.
            object[] args = arg == null ? null : new[] { type.GetConstructor(new[] { typeof(string) }) != null ? Activator.CreateInstance(type, arg) : Convert.ChangeType(arg, type, CultureInfo.InvariantCulture) };
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }
        throw new MissingMemberException(obj + " has no " + member);
    }

    /// <summary>The screen as text: every shown text, picture and open window.</summary>
    public static string Show()
    {
        var sb = new StringBuilder("== " + Engine.sceneName + " ==\n");
        List<GameObject> shown = Engine.Objects.Where(g => g.activeInHierarchy).ToList();
        foreach (GameObject g in shown)
        {
            Text t = g.GetComponent<Text>();
            Image i = g.GetComponent<Image>();
            // An object with non-empty text lists its text. Otherwise an object with an Image that
            // has a sprite lists the sprite name.
            if (t != null && t.text != "") sb.Append(g.name).Append(": ").Append(t.text).Append('\n');
            else if (i != null && i.sprite != null) sb.Append(g.name).Append(": [").Append(i.sprite.name).Append("]\n");
        }
        // An active object counts as open when it has only Transform, Menu, ObjectTimer or Button
        // components, such as windows and tabs made by Go.
        IEnumerable<string> open = shown.Where(g => g.GetComponents<Component>().All(c => c is Transform || c is Menu || c is ObjectTimer || c is Button)).Select(g => g.name);
        sb.Append("[open] ").Append(string.Join(", ", open));
        return sb.ToString();
    }
}

static class Program
{
    static int Main(string[] args)
    {
        // Without an argument, the player starts at "opening".
        Game.Start(args.Length > 0 ? args[0] : "opening");
        Console.WriteLine("scene " + Engine.sceneName + " (tap, hold S, call OBJECT METHOD [ARG], wait S, show, quit)");
        string line;
        while (!Engine.quitRequested && (line = Console.ReadLine()) != null) Console.WriteLine(Game.Run(line));
        // When input ends without a quit command, the engine is quit here.
        if (!Engine.quitRequested) Engine.Quit();
        return 0;
    }
}
