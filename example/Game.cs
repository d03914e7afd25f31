// The start: does the host's part of the engine for the game's scripts. The engine's scene and prefab
// files are not part of these sources, so the objects they hold are built here, by the names that the
// scripts' Awake fallbacks find, with the serialized fields that the scenes would set. Art is a blank
// Image; a clip is a named placeholder.
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using MergeAndRun;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    /// <summary>The game server's stand-in; null when started offline.</summary>
    public static GameServer Server { get; private set; }

    /// <summary>
    /// Commands, one a line: wait S, drag X1 Y1 X2 Y2, send OBJECT METHOD, load SCENE, show.
    /// Arguments: the first scene (Tutorial by default), and offline to start no game server.
    /// </summary>
    static void Main(string[] args)
    {
        System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        string url = Boot(!args.Contains("offline"));
        Make_Manager(url);
        SceneManager.LoadScene(args.FirstOrDefault(a => a != "offline") ?? "Tutorial");
        Host.Run(0);

        string line;
        while ((line = System.Console.ReadLine()) != null)
        {
            string[] w = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0)
            {
                continue;
            }
            System.Console.WriteLine("> " + line);
            float[] n = w.Skip(1).Select(a => float.TryParse(a, out float v) ? v : float.NaN).ToArray();
            switch (w[0])
            {
                case "wait" when n.Length == 1 && !float.IsNaN(n[0]):
                    Host.Run(n[0]);
                    break;
                case "drag" when n.Length == 4 && !n.Any(float.IsNaN):
                    Host.Drag(n[0], n[1], n[2], n[3]);
                    break;
                case "send" when w.Length == 3:
                    GameObject target = GameObject.Find(w[1]);
                    if (target == null)
                    {
                        System.Console.WriteLine("no active object " + w[1]);
                    }
                    else
                    {
                        target.SendMessage(w[2]);
                    }
                    break;
                case "load" when w.Length == 2:
                    SceneManager.LoadScene(w[1]);
                    Host.Run(0);
                    break;
                case "show":
                    Host.Show();
                    break;
                default:
                    System.Console.WriteLine("unknown command: " + line);
                    break;
            }
        }
    }

    /// <summary>
    /// Registers the prefabs and the scenes, and starts the game server on a free loopback port
    /// when online. Returns the server's URL, which answers nothing when offline.
    /// </summary>
    public static string Boot(bool online)
    {
        for (int lv = 1; lv <= 5; lv++)
        {
            int level = lv;
            Host.AddPrefab("Battle_Devil_lv" + level, () => Battle_Devil(level));
        }
        for (int lv = 1; lv <= 3; lv++)
        {
            Host.AddPrefab("Angel_lv" + lv, () =>
            {
                GameObject angel = Make("Angel", null, 0, 0, 100, 100);
                Set(angel.AddComponent<Angel>(), "angel_Anim", angel.AddComponent<Animator>());
                return angel;
            });
        }
        for (int lv = 1; lv <= 2; lv++)
        {
            int level = lv;
            Host.AddPrefab("Tutorial_Merge_Devil_lv" + level, () =>
            {
                GameObject devil = Make("Tutorial_Merge_Devil", null, 0, 0, 100, 100);
                Tutorial_Merge_Devil script = devil.AddComponent<Tutorial_Merge_Devil>();
                Set(script, "devil_level", level);
                Set(script, "devil_Anim", devil.AddComponent<Animator>());
                Make("Devil_Area", devil.transform, 0, -70, 100, 40);
                return devil;
            });
        }
        foreach (string effect in new[] { "levelup", "Hit", "angel_ghost", "Booster_freeze_in", "Booster_freeze_out", "devil_spawn_anim" })
        {
            Host.AddPrefab(effect, () => Make(effect, null, 0, 0, 80, 80));
        }
        Host.AddScene("Tutorial", Tutorial);
        Host.AddScene("GamePlay", GamePlay);

        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
        probe.Stop();
        if (online)
        {
            Server = new GameServer(url);
        }
        return url;
    }

    /// <summary>
    /// The hub kept across scenes, with its parts as named children; the verifier and Protocol_Set
    /// point at the game server's URL. Its Awake runs before the next scene loads.
    /// </summary>
    public static GameObject Make_Manager(string url)
    {
        GameObject manager = new GameObject("MergeAndRun_Manager");
        manager.AddComponent<MergeAndRun_Manager>();

        GameObject audio = Make("Audio_Manager", manager.transform, 0, 0);
        Audio_Manager audio_Manager = audio.AddComponent<Audio_Manager>();
        Set(audio_Manager, "bgm_Source", audio.AddComponent<AudioSource>());
        Set(audio_Manager, "sfx_Source", audio.AddComponent<AudioSource>());
        foreach (string clip in new[] { "bgm", "levelUp", "levelDown", "collision", "angelDie", "merge", "mergeFail" })
        {
            Set(audio_Manager, clip + "_Clip", new AudioClip { name = clip });
        }
        Set(audio_Manager, "devil_Spawn_Clip", Enumerable.Range(1, 5).Select(lv => new AudioClip { name = "devil_spawn_lv" + lv }).ToArray());

        Make("AdsManager", manager.transform, 0, 0).AddComponent<AdsManager>();
        Set(Make("InternetReachabilityVerifier", manager.transform, 0, 0).AddComponent<InternetReachabilityVerifier>(), "verifyURL", url + "verify");
        Set(Make("Protocol_Set", manager.transform, 0, 0).AddComponent<Protocol_Set>(), "server_URL", url);
        Make("Scene_Manager", manager.transform, 0, 0).AddComponent<Scene_Manager>();
        return manager;
    }

    /// <summary>
    /// The battle (top, y 700 to 1200, attackers from the right) and the merge board (below, y 100 to
    /// 650, x 50 to 750) that both scenes share; screen pixels are world units.
    /// </summary>
    static void Board()
    {
        Make("Main Camera", null, 400, 600).AddComponent<Camera>();
        Make("Battle_Area_Top", null, 400, 1200);
        Make("Battle_Area_Bottom", null, 400, 700);
        Make("Battle_Area_Left", null, 0, 950);
        Make("Battle_Area_Right", null, 800, 950);
        Make("Merge_Area_Top", null, 400, 650);
        Make("Merge_Area_Bottom", null, 400, 100);
        Make("Merge_Area_Left", null, 50, 375);
        Make("Merge_Area_Right", null, 750, 375);
        Make("Devil_Set", null, 0, 0);
        Make("Effect_Set", null, 0, 0);
    }

    /// <summary>A level 1 creature under Devil_Position, as the scenes hold it.</summary>
    static RectTransform First_Creature()
    {
        Transform devil_Pos = Make("Devil_Position", null, 200, 850).transform;
        Transform creature = Object.Instantiate(Resources.Load<GameObject>("Battle_Devil_lv1")).transform;
        creature.SetParent(devil_Pos);
        creature.localPosition = Vector3.zero;
        return (RectTransform)creature;
    }

    static void Tutorial()
    {
        Board();
        Make("Merge_Effect_Set", null, 0, 0);
        Make("Tutorial_Pos1", null, 400, 400);
        Make("Tutorial_Pos2", null, 250, 300);
        Make("Tutorial_Pos3", null, 550, 300);
        Make("Devil_Gauge", null, 400, 60, 600, 20).transform.localScale = new Vector3(0, 1, 1);

        Tutorial_Battle_Manager battle = Make("Tutorial_Battle_Manager", null, 0, 0).AddComponent<Tutorial_Battle_Manager>();
        Set(battle, "Main_Devil", First_Creature());
        Set(battle, "devil_Level", 1);
        Make("Tutorial_Merge_Manager", null, 0, 0).AddComponent<Tutorial_Merge_Manager>();
        Tutorial_Step_Manager steps = Make("Tutorial_Step_Manager", null, 0, 0).AddComponent<Tutorial_Step_Manager>();
        Make("Tutorial_Manager", null, 0, 0).AddComponent<Tutorial_Manager>();

        Set(steps, "tutorial_BlackBG", Make("Tutorial_BlackBG", null, 400, 600, 800, 1200));
        foreach (string panel in new[] { "Step1", "Step3", "Step6", "Step7" })
        {
            Set(steps, "tutorial_" + panel, Make("Tutorial_" + panel, null, 400, 600, 600, 400));
        }
        Set(steps, "tutorial_Arrow", Make("Tutorial_Arrow", null, 400, 120, 60, 60));
        Set(steps, "tutorial_Finger2", Make("Tutorial_Finger2", null, 400, 650, 60, 60));
        Set(steps, "tutorial_Finger4", Make("Tutorial_Finger4", null, 400, 300, 60, 60));
        Set(steps, "tutorial_Finger5", Make("Tutorial_Finger5", null, 550, 650, 60, 60));
    }

    static void GamePlay()
    {
        Board();
        Make("Angel_Position", null, 760, 850);
        Make("Hit_Position", null, 260, 850);
        Make("Distance_Text", null, 400, 1150).AddComponent<Text>();
        foreach (float x in new float[] { 250, 550 })
        {
            Transform devil = Object.Instantiate(Resources.Load<GameObject>("Tutorial_Merge_Devil_lv1")).transform;
            devil.SetParent(GameObject.Find("Devil_Set").transform);
            devil.position = new Vector3(x, 300, 0);
            devil.GetComponent<Tutorial_Merge_Devil>().Init(1);
        }

        Set(Make("Battle_Manager", null, 0, 0).AddComponent<Battle_Manager>(), "Main_Devil", First_Creature());
        Make("Merge_Manager", null, 0, 0).AddComponent<Merge_Manager>();
        BG_Manager bg = Make("BG_Manager", null, 0, 0).AddComponent<BG_Manager>();
        GameObject gameOver_Panel = Make("GameOver_Panel", null, 400, 600, 600, 400);
        gameOver_Panel.SetActive(false);
        Set(Make("GameOver_Manager", null, 0, 0).AddComponent<GameOver_Manager>(), "gameOver_Panel", gameOver_Panel);
        Make("GamePlay_UIManager", null, 0, 0).AddComponent<GamePlay_UIManager>();
        Make("GamePlay_Manager", null, 0, 0).AddComponent<GamePlay_Manager>();

        Transform background = Make("Background", null, 400, 950).transform;
        string[] panels = { "Front_view_1", "Front_view_2", "Distant_view_1", "Distant_view_2", "Ground_1", "Ground_2" };
        string[] fields = { "BG_1st_1", "BG_1st_2", "BG_2nd_1", "BG_2nd_2", "BG_3rd_1", "BG_3rd_2" };
        for (int i = 0; i < panels.Length; i++)
        {
            Set(bg, fields[i], (RectTransform)Make(panels[i], background, 0, 0, 800, 500).transform);
        }
    }

    static GameObject Battle_Devil(int level)
    {
        GameObject devil = Make("Battle_Devil", null, 0, 0, 150, 150);
        Battle_Devil script = devil.AddComponent<Battle_Devil>();
        Set(script, "devil_Anim", devil.AddComponent<Animator>());
        Set(script, "devil_HP_Gauge", Make("HP_Gauge", devil.transform, 0, 100, 120, 16).GetComponent<Image>());
        Text text = Make("Level_Text", devil.transform, 0, -100).AddComponent<Text>();
        text.text = level.ToString();
        Set(script, "devil_Level_Text", text);
        return devil;
    }

    /// <summary>An object at a world position under the parent; with a size, a blank Image.</summary>
    static GameObject Make(string name, Transform parent, float x, float y, float w = 0, float h = 0)
    {
        GameObject made = new GameObject(name);
        if (parent != null)
        {
            made.transform.SetParent(parent);
        }
        made.transform.position = new Vector3(x, y, 0);
        if (w > 0)
        {
            ((RectTransform)made.transform).sizeDelta = new Vector3(w, h, 0);
            made.AddComponent<Image>();
        }
        return made;
    }

    /// <summary>Sets a serialized field, as the scene or prefab file would.</summary>
    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }
}
