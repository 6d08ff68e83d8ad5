// Stand-in for the Unity player (not available here): the program's start, the frame loop and typed input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    // Every scene and prefab of the project, registered in one place (again at each start: a registration replaces).
    public static class Scenes
    {
        public static void RegisterAll()
        {
            MenuScenes.Register();
            PlayScene.Register();
        }
    }

    // The running game as a user drives it: typed commands in, the printed text out (the Program and the tests share it).
    public static class Game
    {
        public const float CommandTime = 0.2f;
        public const string Help = "commands: show | click PATH | type PATH TEXT | toggle PATH on|off | tap X Z | drag X1 Z1 X2 Z2 | key escape | wait SECONDS | quit";

        public static bool isOver => Engine.quitRequested || ms_quit;
        static bool ms_quit;

        // Registers the scenes and prefabs and loads the first scene.
        public static void Start(string scene = "Intro")
        {
            Scenes.RegisterAll();
            ms_quit = false;
            SceneManager.LoadScene(scene);
            Engine.Run(CommandTime);
        }

        public static string Command(string line)
        {
            string[] w = (line ?? "").Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return "";
            string err;
            switch (w[0].ToLowerInvariant())
            {
                case "show": return Show();
                case "drag": return PlayScene.Drag(line.Trim().Substring(4));
                case "quit": ms_quit = true; return "bye";
                case "wait":
                    if (w.Length < 2 || !float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float sec) || sec < 0f) return "usage: wait SECONDS";
                    Engine.Run(sec);
                    return string.Format(CultureInfo.InvariantCulture, "waited {0} s", sec);
                case "key":
                    if (w.Length < 2 || !Enum.TryParse(w[1], true, out KeyCode key)) return "usage: key escape";
                    Engine.PressKey(key);
                    return After("pressed " + key);
                case "tap":
                    if (w.Length < 3 || !float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                        || !float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float z)) return "usage: tap X Z";
                    Camera cam = Camera.main;
                    if (null == cam) return "no main camera in this scene";
                    Engine.Tap(cam.WorldToScreenPoint(new Vector3(x, 0f, z)));
                    return After(string.Format(CultureInfo.InvariantCulture, "tapped {0} {1}", x, z));
                case "click":
                    {
                        if (w.Length < 2) return "usage: click PATH";
                        Button b = Find<Button>(string.Join(" ", w.Skip(1)), out err);
                        if (null == b) return err;
                        string path = PathOf(b.transform);
                        if (!b.interactable) return "not interactable: " + path;
                        b.Press();
                        return After("clicked " + path);
                    }
                case "type":
                    {
                        if (w.Length < 2) return "usage: type PATH TEXT";
                        InputField f = Find<InputField>(w[1], out err);
                        if (null == f) return err;
                        f.text = w.Length > 2 ? w[2] : "";
                        return After("typed into " + PathOf(f.transform));
                    }
                case "toggle":
                    {
                        if (w.Length < 3 || (w[2] != "on" && w[2] != "off")) return "usage: toggle PATH on|off";
                        Toggle t = Find<Toggle>(w[1], out err);
                        if (null == t) return err;
                        if (!t.interactable) return "not interactable: " + PathOf(t.transform);
                        t.isOn = w[2] == "on";
                        return After("toggled " + PathOf(t.transform) + " " + w[2]);
                    }
            }
            return "unknown command '" + w[0] + "'\n" + Help;
        }

        static string After(string done)
        {
            Engine.Run(CommandTime);
            return done;
        }

        // ---------------------------------------------------------------- paths
        // Names from a scene root; a later sibling of the same name (e.g. list slots made from one prefab) is "name#2", "name#3"...
        public static string PathOf(Transform t)
        {
            IEnumerable<Transform> siblings = null == t.parent ? Engine.Roots.Select(g => g.transform) : Children(t.parent);
            int same = siblings.TakeWhile(x => x != t).Count(x => x.name == t.name);
            string name = same == 0 ? t.name : t.name + "#" + (same + 1);
            return null == t.parent ? name : PathOf(t.parent) + "/" + name;
        }

        static IEnumerable<Transform> Children(Transform t)
        {
            for (int i = 0; i < t.childCount; ++i) yield return t.GetChild(i);
        }

        static IEnumerable<Transform> All(Transform t)
        {
            yield return t;
            foreach (Transform c in Children(t)) foreach (Transform d in All(c)) yield return d;
        }

        // The active object whose path is PATH or ends with "/PATH", carrying T (or holding one active T below it).
        public static T Find<T>(string path, out string error) where T : Component
        {
            error = null;
            path = path.Trim('/');
            var hits = Engine.Roots.SelectMany(r => All(r.transform))
                .Where(t => { string p = PathOf(t); return p == path || p.EndsWith("/" + path, StringComparison.Ordinal); }).ToList();
            var active = hits.Where(t => t.gameObject.activeInHierarchy).ToList();
            if (active.Count == 0)
            {
                error = (hits.Count == 0 ? "no object at '" : "not shown now: '") + path + "'";
                return null;
            }
            if (active.Count > 1)
            {
                error = "'" + path + "' is ambiguous: " + string.Join(", ", active.Take(6).Select(PathOf));
                return null;
            }
            T c = active[0].GetComponent<T>();
            if (null != c) return c;
            T[] below = active[0].GetComponentsInChildren<T>();
            if (below.Length == 1) return below[0];
            error = PathOf(active[0]) + (below.Length == 0 ? " has no " : " holds several ") + typeof(T).Name;
            return null;
        }

        // ---------------------------------------------------------------- show
        // Every active object's texts, buttons, toggles and input fields, and the units with team, kind and HP.
        public static string Show()
        {
            var sb = new StringBuilder();
            sb.Append("== scene ").Append(SceneManager.GetActiveScene().name).Append(" ==\n");
            if (null != PlayScene.Status()) sb.Append(PlayScene.Status()).Append('\n');
            foreach (GameObject root in Engine.Roots) Show(root.transform, sb);
            return sb.ToString().TrimEnd('\n');
        }

        static void Show(Transform t, StringBuilder sb)
        {
            GameObject go = t.gameObject;
            if (!go.activeInHierarchy) return;
            string line = Describe(go);
            if (null != line) sb.Append(PathOf(t)).Append(' ').Append(line).Append('\n');
            // a button's or toggle's own captions are on its line
            if (null != go.GetComponent<Selectable>()) return;
            foreach (Transform c in Children(t)) Show(c, sb);
        }

        static string Describe(GameObject go)
        {
            Entity e = go.GetComponent<Entity>();
            if (null != e) return Unit(e);
            Button b = go.GetComponent<Button>();
            if (null != b) return (b.interactable ? "[button]" : "[button, not interactable]") + Captions(go);
            Toggle tg = go.GetComponent<Toggle>();
            if (null != tg) return "[toggle " + (tg.isOn ? "on" : "off") + (tg.interactable ? "" : ", not interactable") + "]" + Captions(go);
            InputField f = go.GetComponent<InputField>();
            if (null != f) return "[input] \"" + f.text + "\"";
            Text tx = go.GetComponent<Text>();
            if (null != tx && tx.text.Length > 0) return "\"" + tx.text + "\"";
            return null;
        }

        static string Captions(GameObject go)
        {
            var texts = go.GetComponentsInChildren<Text>().Where(x => x.text.Length > 0 && !Below(x.transform, go)).Select(x => "\"" + x.text + "\"");
            string s = string.Join(" ", texts);
            return s.Length > 0 ? " " + s : "";
        }

        // whether t sits below another selectable inside go (then it is that one's caption)
        static bool Below(Transform t, GameObject go)
        {
            for (Transform p = t.parent; null != p && p.gameObject != go; p = p.parent)
                if (null != p.GetComponent<Selectable>()) return true;
            return false;
        }

        static string Unit(Entity e)
        {
            if (!e.isOpen) return null;
            string team = e.getTeam == eTEAM.USER ? "USER" : e.getTeam == eTEAM.MONSTER ? "MONSTER" : e.getTeam.ToString();
            string kind = null != e.getRecord ? e.getRecord.entityKind.ToString() : e.GetType().Name;
            string hp = "";
            if (null != e.getData && null != e.getRecord)
            {
                int max = e.getData.GetMaxHp();
                if (max > 0) hp = " hp " + e.getData.getHp + "/" + max;
            }
            Vector3 at = e.transform.position;
            return "[unit " + team + " " + e.getEntityType + " " + kind + hp + (e.isDeath ? " dead" : "") + "]"
                + string.Format(CultureInfo.InvariantCulture, " at {0:0.#},{1:0.#}", at.x, at.z);
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            // A Unity player opens the first scene of its build list, but here the first scene is
            // Intro unless --scene names another.
            string scene = "Intro";
            GameServer.Server server = null;
            for (int i = 0; i < args.Length; ++i)
            {
                if (args[i] == "--scene" && i + 1 < args.Length) scene = args[++i];
                else if (args[i] == "--server")
                {
                    server = new GameServer.Server();
                    string listen = Environment.GetEnvironmentVariable("GAME_SERVER_LISTEN");
                    if (string.IsNullOrEmpty(listen)) listen = "http://127.0.0.1:8080/";
                    server.Start(listen);
                    // the game talks to the server started here unless a setting points it elsewhere
                    if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER_URL")))
                        Environment.SetEnvironmentVariable("GAME_SERVER_URL", listen.TrimEnd('/'));
                }
            }

            Game.Start(scene);
            Console.WriteLine(Game.Help);
            string line;
            // A Unity player runs its frames on its own, but this loop waits on console input
            // between commands. Each acting command is followed by Engine.Run for CommandTime (0.2
            // s) through After, and wait runs it for the given seconds.
            while (!Game.isOver && null != (line = Console.ReadLine()))
            {
                string output = Game.Command(line);
                if (output.Length > 0) Console.WriteLine(output);
            }
            server?.Stop();
            return 0;
        }
    }
}
