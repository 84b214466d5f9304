// The host's part, as Unity's scenes would do it: builds the scenes "Croqui" and "Silhueta" from the fewest
// objects that the scripts in src/ look up, loads "Croqui", then runs frames for one command a line of input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

public static class Example {
    /// <summary>
    /// Each name becomes the sprite of a "Botao_" button built at the end of Croqui, so "clique
    /// QualItem pista1" reaches the handler with that button's GameObject; tile names are also what
    /// Show prints for painted cells.
    /// </summary>
    static readonly string[] Tiles = { "pista1", "pista2", "pista3", "cruzamento", "entroncamento", "curva90" };
    static readonly string[] Items = { "carrosup", "carrolat", "bike", "buslateral", "bussup", "motolat", "axis" };

    public static void Main() {
        Start();
        // Commands are read until input ends or a handler sets Host.quit.
        string line;
        while (!Host.quit && (line = Console.ReadLine()) != null) Console.Write(Run(line));
    }

    public static void Start() {
        // The interpolated numbers that Show prints use the current culture, so fixing it keeps
        // "1.23" rather than "1,23" whatever the machine's settings.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Host.quit = false;
        Host.Register("Croqui", Croqui);
        Host.Register("Silhueta", Silhueta);
        SceneManager.LoadScene("Croqui");
        // This first frame runs Start on every enabled script of the new scene before any command
        // arrives.
        Host.Frame();
    }

    static GameObject Make(string name, Transform parent = null, string tag = "Untagged", float x = 0, float z = 0) {
        GameObject g = new GameObject(name) { tag = tag };
        g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, 0, z);
        return g;
    }

    static void Croqui() {
        // At z −10 looking along +z with the default field of view 60, the plane z 0 spans about
        // ±10.26 by ±5.77 world units across the 1280 x 720 screen, so screen x 650 lands near
        // world x 0.16.
        GameObject cam = Make("Main Camera", tag: "MainCamera", z: -10);
        cam.AddComponent<Camera>();
        cam.AddComponent<moveitem>();
        CroquiManager m = Make("CroquiManager").AddComponent<CroquiManager>();
        m.alltiles = Tiles.Select(n => new Tile { name = n }).ToArray();
        m.allitens = Items.Select(n => new Sprite { name = n }).ToArray();
        m.tmapH = Make("tmapH", tag: "TileMaps").AddComponent<Tilemap>();
        m.tmapV = Make("tmapV", tag: "TileMaps").AddComponent<Tilemap>();
        m.tmapCruz = Make("tmapCruz", tag: "TileMaps").AddComponent<Tilemap>();
        m.tilebranco = new Tile { name = "branco" };
        m.sliderFaixa = Make("sliderFaixa").AddComponent<Slider>();
        m.ItemSpawn = Item("ItemSpawn", cam, false);
        m.ItemSpawnText = Item("ItemSpawnText", cam, true);
        // The tag decides Describe's output: FlipMenus print the animator's flip bool, every other
        // Animator its slide bool.
        foreach (string n in new[] { "Pistas", "Placas", "Cruz", "Veiculos" }) Make("Menu" + n, tag: "FlipMenus").AddComponent<Animator>();
        foreach (string n in new[] { "Config", "Edit" }) Make("Slide" + n, tag: "SlideMenus").AddComponent<Animator>();
        Make("BotoesLaterais").AddComponent<AcoesdeBotaoLateral>();
        GameObject label = Make("LabelFaixa");
        label.AddComponent<Text>();
        label.AddComponent<LabelLarguraFaixa>().sliderfaixa = m.sliderFaixa;
        foreach (string n in Tiles.Concat(Items)) Make("Botao_" + n).AddComponent<Image>().sprite = new Sprite { name = n };
    }

    // The item prefab: its edit panel open, rotation 0, scale 1.
    static GameObject Item(string name, GameObject cam, bool text) {
        GameObject root = Make(name);
        // Marking the root hides it and all its children from Host.Scene, so neither Start nor
        // Update runs on the prefab and Show skips it; Instantiate's copy carries no prefab flag
        // and is live.
        Host.Prefab(root);
        root.AddComponent<AcoesdoPainel>().cameramain = cam;
        GameObject draw = Make("ItemDraw", root.transform);
        draw.AddComponent<SpriteRenderer>();
        if (text) draw.AddComponent<TextMesh>().text = "Texto";
        // Click looks for "Display" directly under a component's object, so the panel must sit at
        // this depth for the open-panel check to work.
        Transform panel = Make("PanelButtonsEdit", Make("Display", root.transform).transform).transform;
        Make("SliderRotation", panel).AddComponent<Slider>();
        Make("SliderScale", panel).AddComponent<Slider>().value = 1;
        return root;
    }

    static void Silhueta() {
        Camera cam = Make("Main Camera", tag: "MainCamera", z: -10).AddComponent<Camera>();
        // Orthographic: every screen point gives a ray parallel to +z, offset by up to 5 units
        // vertically and 8.89 horizontally.
        cam.orthographic = true;
        GameObject manager = Make("MainManagerSilhueta");
        MainManagerSilhueta m = manager.AddComponent<MainManagerSilhueta>();
        manager.AddComponent<RotDirPainelSil>();
        m.Silhuetas = Make("Silhuetas");
        string[] names = { "MF", "FF", "FLD", "FLE", "MP", "MLD", "MLE" };
        float[] xs = { 0, 7, 14, 21, -7, -14, -21 };
        for (int i = 0; i < names.Length; i++)
            Make("Silhueta" + names[i], m.Silhuetas.transform, x: xs[i]).AddComponent<BoxCollider>().size = new Vector3(3, 8, 1);
        m.DiagPCdir = Diagram("DiagPCdir", "PC-");
        m.DiagPCesq = Diagram("DiagPCesq", "PC-");
        m.DiagPIdir = Diagram("DiagPIdir", "PI-");
        m.DiagPIesq = Diagram("DiagPIesq", "PI-");
        m.DiagCCdir = Diagram("DiagCCdir", "CC-");
        (m.BtnArmaDeFogo = Make("BtnArmaDeFogo")).AddComponent<Image>();
        (m.BtnArmaBranca = Make("BtnArmaBranca")).AddComponent<Image>();
        (m.BtnMadeira = Make("BtnMadeira")).AddComponent<Image>();
        m.EntSai = Make("EntSai").AddComponent<Dropdown>();
        // Option index 0 is Entrada and 1 Saída; Describe prints the option at the dropdown's
        // value.
        m.EntSai.options.Add(new Dropdown.OptionData("Entrada"));
        m.EntSai.options.Add(new Dropdown.OptionData("Saída"));
    }

    static GameObject Diagram(string name, string label) {
        GameObject root = Make(name);
        Host.Prefab(root);
        Make("formato", root.transform);
        GameObject d = Make("diagrama", root.transform);
        d.AddComponent<TextMesh>().text = label;
        d.AddComponent<LineRenderer>();
        return root;
    }

    // Runs one command and returns what it prints.
    public static string Run(string line) {
        // Runs of spaces are dropped, so a blank line gives no words and prints nothing.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try {
            // A missing argument throws IndexOutOfRangeException and a bad number FormatException;
            // both end in the catch below as an error line.
            switch (w.Length == 0 ? "" : w[0]) {
                case "": return "";
                case "clique": return Click(w[1], w.Length > 2 ? w[2] : null);
                case "valor":
                    Slider s = Host.Scene.Reverse().Where(g => g.name == w[1]).Select(g => g.GetComponent<Slider>()).FirstOrDefault(c => c != null);
                    if (s == null) return "no slider " + w[1] + "\n";
                    s.value = N(w[2]);
                    Host.Frame();
                    return "";
                case "toque":
                // A tap is a one-point path: a Began frame, an Ended frame at the same spot, then
                // a frame with no touches; toque2 reports tapCount 2 on each.
                case "toque2": Play(new[] { P(w[1], w[2]) }, w[0] == "toque2" ? 2 : 1); return "";
                case "arrasta":
                    Vector2 a = P(w[1], w[2]), b = P(w[3], w[4]);
                    // Points are step pixels apart, 7 by default, with the last on b: 650,380 to
                    // 800,380 is 150 long, so ceil(150/7) + 1 = 23 points, the last clamped to t
                    // 1; a zero-length drag gives one point at b.
                    float step = w.Length > 5 ? N(w[5]) : 7, length = Vector2.Distance(a, b);
                    Play(Enumerable.Range(0, (int)MathF.Ceiling(length / step) + 1)
                        .Select(i => Lerp(a, b, length == 0 ? 1 : Math.Min(1, i * step / length))).ToArray(), 1);
                    return "";
                case "pinca":
                    float d1 = N(w[1]), d2 = N(w[2]);
                    // Two fingers at 640 ± d/2 on row 360 change their distance by 20 pixels a
                    // frame: 400 to 200 gives 10 + 1 steps, distances 400, 380, ..., 200.
                    int frames = (int)MathF.Ceiling(Math.Abs(d2 - d1) / 20);
                    Play(Enumerable.Range(0, frames + 1).Select(i => d1 + Math.Sign(d2 - d1) * Math.Min(20 * i, Math.Abs(d2 - d1)))
                        .Select(d => new[] { new Vector2(640 - d / 2, 360), new Vector2(640 + d / 2, 360) }).ToList());
                    return "";
                case "quadros":
                    for (int i = 0; i < int.Parse(w[1]); i++) Host.Frame();
                    return "";
                case "mostra": return Show();
            }
            return "unknown command: " + line + "\n";
        } catch (Exception e) {
            // Handlers run through MethodInfo.Invoke, which wraps their exceptions in
            // TargetInvocationException, so the inner message is the useful one.
            return "error in \"" + line + "\": " + (e.InnerException ?? e).Message + "\n";
        }
    }

    static float N(string s) => float.Parse(s, CultureInfo.InvariantCulture);
    static Vector2 P(string x, string y) => new Vector2(N(x), N(y));
    static Vector2 Lerp(Vector2 a, Vector2 b, float t) => new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);

    static void Play(Vector2[] path, int taps) => Play(path.Select(p => new[] { p }).ToList(), taps);

    // One frame a step of the fingers: Began on the first, Moved between, Ended where the last one stays.
    static void Play(List<Vector2[]> path, int taps = 1) {
        // The last step is repeated so that the final position gets an Ended touch with zero delta
        // after its Moved frame; the frame at the end, with no touches, lets scripts see the
        // release.
        path.Add(path[path.Count - 1]);
        for (int k = 0; k < path.Count; k++)
            Host.Frame(path[k].Select((p, i) => new Touch {
                position = p,
                deltaPosition = k == 0 ? default : new Vector2(p.x - path[k - 1][i].x, p.y - path[k - 1][i].y),
                phase = k == 0 ? TouchPhase.Began : k == path.Count - 1 ? TouchPhase.Ended : TouchPhase.Moved,
                tapCount = taps
            }).ToArray());
        Host.Frame();
    }

    // Calls the handler on the newest component that has it, as the scene's button would; a component with
    // an edit panel ("Display") only while that panel is open.
    static string Click(string method, string arg) {
        // Newest objects come first, so a handler on a clone wins over the same one on an older
        // object; DeclaredOnly ignores methods a component only inherits.
        foreach (MonoBehaviour b in Host.Scene.Reverse().SelectMany(g => g.GetComponents<MonoBehaviour>())) {
            MethodInfo handler = b.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            Transform panel = b.transform.Find("Display");
            // An item whose edit panel is closed is skipped, letting the search go on to older
            // objects.
            if (handler == null || panel != null && !panel.gameObject.activeSelf) continue;
            object[] args = null;
            if (handler.GetParameters().Length == 1) {
                // A string parameter takes the word as given; any other type gets the first object
                // in creation order whose Image shows a sprite of that name.
                object value = handler.GetParameters()[0].ParameterType == typeof(string) ? arg
                    : Host.Scene.FirstOrDefault(g => g.GetComponent<Image>()?.sprite?.name == arg);
                // A missing word, or a name with no such button, ends here without calling the
                // handler.
                if (value == null) return method + ": no button or name " + arg + "\n";
                args = new[] { value };
            }
            handler.Invoke(b, args);
            if (!Host.quit) Host.Frame();
            return "";
        }
        return "unknown method: " + method + "\n";
    }

    // Each active object's path and position, and what its components show.
    static string Show() {
        StringBuilder text = new StringBuilder();
        foreach (GameObject g in Host.Scene) {
            string path = g.name;
            for (Transform p = g.transform.parent; p != null; p = p.parent) path = p.name + "/" + path;
            Transform t = g.transform;
            text.Append(path + " " + t.position);
            // Only the z angle is printed, and only when some angle or the scale differs from the
            // default.
            if (t.eulerAngles != default || t.localScale != new Vector3(1, 1, 1)) text.Append($" rotation={t.eulerAngles.z:0.##} scale={t.localScale}");
            foreach (Component c in g.GetComponents<Component>()) text.Append(Describe(c));
            text.AppendLine();
        }
        return text.ToString();
    }

    // A cell's anchor where it is not the cell's centre.
    static string Anchor(Tilemap map, Vector3Int cell) {
        Vector3 a = Host.Anchor(map, cell);
        // The default anchor 0.5,0.5 prints nothing; a cell moved by 0,0.5 prints "@0.5,1".
        return a == new Vector3(0.5f, 0.5f, 0) ? "" : $"@{a.x:0.##},{a.y:0.##}";
    }

    /// <summary>
    /// Cases are tried in order, so the tagged Animator case must come before the plain one; a
    /// component with no case, Transform included, adds nothing.
    /// </summary>
    static string Describe(Component c) => c switch {
        Tilemap m => " cells:" + string.Concat(Host.Cells(m).OrderBy(e => e.Key.x).ThenBy(e => e.Key.y).Select(e => $" {e.Key.x},{e.Key.y}={e.Value.name}" + Anchor(m, e.Key))),
        Animator a when c.gameObject.tag == "FlipMenus" => " flip=" + a.GetBool("flip"),
        Animator a => " slide=" + a.GetBool("slide"),
        Camera cam => cam.orthographic ? $" size={cam.orthographicSize:0.##}" : $" fov={cam.fieldOfView:0.##}",
        SpriteRenderer r => $" sprite={r.sprite?.name} flipX={r.flipX}",
        TextMesh m => $" text=\"{m.text}\"",
        Text m => $" text=\"{m.text}\"",
        LineRenderer l => $" line {l.GetPosition(0)} {l.GetPosition(1)}",
        Image i => $" sprite={i.sprite?.name} alpha={i.color.a:0.##}",
        Slider s => $" value={s.value}",
        Dropdown d => $" option={d.options[d.value].text}",
        BoxCollider b => $" box{b.center} {b.size}",
        CapsuleCollider k => $" capsule r={k.radius} direction={k.direction}",
        _ => ""
    };
}
