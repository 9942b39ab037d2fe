// The host's part: what Unity and the scenes' inspectors would do. It registers the scenes and
// prefabs with the objects and wiring that the scripts look up, starts "Main", then runs the commands
// typed on standard input, one a line (see README.md), and stops at the end of input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the role of the Unity host for a console run. It registers scene builders and prefab
/// factories, then drives frames through PlayerLoop in response to typed commands.
/// </summary>
public static class Host
{
    /// <summary>The editor tools: every case of MapEditor.ToggleEditObject's switch has its button.</summary>
    public static readonly string[] Tools =
    {
        "TogglePlayer", "ToggleBlock", "ToggleBluePortal", "ToggleStar", "ToggleEraser", "spike_up",
        "spike_right", "spike_down", "spike_left", "AngleBlock_Right", "AngleBlock_Left",
        "AngleBlock_DownRight", "AngleBlock_DownLeft", "ToggleSpring", "ToggleWarp_Enter", "ToggleWarp_Out",
        "spike_45", "spike_135", "spike_225", "spike_315", "air_spike", "LinkObjects", "ToggleGravity",
        "Grass_1", "Grass_2", "Grass_3", "Bush_1", "Bush_2", "Flower_1", "Flower_2", "Mushroom", "Rock_1",
        "Rock_2", "Vine_1", "Vine_2", "Vine_3", "Branch_1_Left", "Branch_1_Right", "Branch_2_Left",
        "Branch_2_Right", "CliffRock", "BlueStar", "Grass_1_45", "Grass_1_-45", "Grass_2_45", "Grass_2_-45",
        "Grass_3_45", "Grass_3_-45", "Flower_1_45", "Flower_1_-45", "CliffRock_1", "CliffGrass_Left",
        "CliffGrass_Right", "Birds1", "Birds2", "Magnet", "Shield", "RestoreGravity",
        "WaterJet_Horizontal_Right", "WaterJet_Horizontal_Left", "WaterJet_Vertical_Up",
        "WaterJet_Vertical_Down", "WaterOrb", "WaterJet_Horizontal_Right_Off", "WaterJet_Horizontal_Left_Off",
        "WaterJet_Vertical_Up_Off", "WaterJet_Vertical_Down_Off", "WaterOrb2", "RedStar", "BlackStar",
        "WhiteBar_Vertical", "WhiteBar_Horizontal", "WhiteBar_DiagLeft", "WhiteBar_DiagRight",
        "YellowBar_Vertical", "YellowBar_Horizontal", "YellowBar_DiagLeft", "YellowBar_DiagRight", "BarOrb",
        "BrickCracked", "BrickCracked2", "ReviveStar", "CeilingGrass_1", "CeilingGrass_2", "CeilingSeaWeed",
        "CliffRock_2", "Coral_1", "Coral_2", "Coral_3", "Coral_4", "Coral_5", "Coral_6", "Coral_7",
        "LightFlower_1", "LightFlower_2", "LightFlower_3", "Rock_3", "Rock_4", "Rock_5", "Root_1", "Root_2",
        "Root_Grass_1", "Sea_Rock_1", "Sea_Rock_2", "Sea_Rock_3", "Sea_Rock_4", "SeaWeed_1", "SeaWeed_2",
        "SeaWeed_3", "SeaWeed_4", "SeaWeed_5", "SeaWeed_6", "Shattered_Rock_1", "Shattered_Rock_2",
        "Shattered_Rock_3", "Shattered_Rock_4", "ShellFish_1", "ShellFish_2", "Star_Rock",
        "Diagonal_Round_DownLeft", "Diagonal_Round_DownRight", "Diagonal_Round_UpLeft",
        "Diagonal_Round_UpRight", "Diagonal_InRound_DownLeft", "Diagonal_InRound_DownRight",
        "Diagonal_InRound_UpLeft", "Diagonal_InRound_UpRight", "WaterJet_LD", "WaterJet_LU", "WaterJet_RU",
        "WaterJet_RD", "WaterJet_LD_Off", "WaterJet_LU_Off", "WaterJet_RU_Off", "WaterJet_RD_Off"
    };
    /// <summary>
    /// The six ink colours, in the same order as the editor's first six ink buttons and their
    /// inputs. For example, index 2 gives the button Ink_Red and the input ToggleRedInput.
    /// </summary>
    static readonly string[] Inks = { "White", "Blue", "Red", "Yellow", "Green", "Orange" };
    /// <summary>
    /// Each simulated frame lasts 0.02 seconds, which is 50 frames per second. Every command
    /// advances time in steps of this size.
    /// </summary>
    const float FrameTime = 1f / 50f;
    /// <summary>
    /// This flag makes Start safe to call more than once: scenes and prefabs are registered only
    /// once, and every call reloads Main.
    /// </summary>
    static bool registered;

    public static void Main()
    {
        // Input is read only after Main has loaded and settled, so the first command acts on a
        // ready scene.
        Start();
        string line;
        // The loop stops at the end of input or when Run returns false for quit.
        while ((line = Console.ReadLine()) != null && Run(line)) { }
    }

    public static void Start()
    {
        // Without this guard, a second call would register every scene and prefab path again.
        if (!registered)
        {
            registered = true;
            RegisterPrefabs();
            SceneManager.AddScene("Main", BuildMain);
            SceneManager.AddScene("GameScene", BuildGameScene);
            SceneManager.AddScene("MapEditor", BuildMapEditor);
            SceneManager.AddScene("MapEditorLevel", BuildMapEditorLevel);
            SceneManager.AddScene("Credits", BuildCredits);
        }
        SceneManager.LoadScene("Main");
        Settle();
    }

    /// <summary>Runs one command; false on quit.</summary>
    public static bool Run(string line)
    {
        // Runs of spaces are collapsed, so "tap  1 2" splits into the same three words as "tap 1
        // 2".
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # are skipped without echoing them.
        if (w.Length == 0 || w[0].StartsWith("#")) return true;
        Console.WriteLine("> " + line.Trim());
        try
        {
            switch (w[0])
            {
                // Only quit returns false; every other command, including a malformed one, keeps
                // the loop running.
                case "quit": return false;
                case "scene": Scene(w[1]); break;
                case "open": Open(w[1]); break;
                case "click": Click(string.Join(" ", w.Skip(1))); break;
                case "set": Set(w[1], string.Join(" ", w.Skip(2))); break;
                // A tap is a drag with zero steps: it presses and releases at the same point, and
                // the interpolation loop never runs.
                case "tap": Drag(F(w[1]), F(w[2]), F(w[1]), F(w[2]), 0); break;
                case "drag": Drag(F(w[1]), F(w[2]), F(w[3]), F(w[4]), 10); break;
                case "key":
                    // The key is held for exactly one frame and then released, so a script that
                    // polls the key sees it down in that frame only.
                    Input.SetKey(Enum.Parse<KeyCode>(w[1]), true);
                    PlayerLoop.Frame(FrameTime);
                    Input.SetKey(Enum.Parse<KeyCode>(w[1]), false);
                    Settle();
                    break;
                // The 1e-4 margin absorbs float error as FrameTime is added up. For example, "wait
                // 0.1" runs five frames (t = 0, 0.02, 0.04, 0.06, 0.08) rather than a sixth frame
                // caused by rounding.
                case "wait": for (float t = 0; t < F(w[1]) - 1e-4f; t += FrameTime) PlayerLoop.Frame(FrameTime); break;
                // Only Time.timeScale changes here; each frame's step stays FrameTime.
                case "timescale": Time.timeScale = F(w[1]); break;
                case "show": Show(string.Join(" ", w.Skip(1))); break;
                default: Console.WriteLine("unknown command: " + w[0]); break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            Console.WriteLine("bad command: " + e.Message);
        }
        return true;
    }

    /// <summary>
    /// Parsing uses the invariant culture, so a decimal point is always read as "." whatever the
    /// machine's locale.
    /// </summary>
    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>
    /// Every command that changes the scene ends with these two extra frames, so the next command
    /// sees the scene after the change has been processed.
    /// </summary>
    static void Settle()
    {
        PlayerLoop.Frame(FrameTime);
        PlayerLoop.Frame(FrameTime);
    }

    /// <summary>Opens a scene as the buttons that open it (absent from these files) would: the editor
    /// starts a new map when there is none and edits the open one otherwise; the credits return
    /// to the scene they were opened from.</summary>
    static void Scene(string name)
    {
        // The build index is recorded before the load, while the scene being left is still the
        // active one.
        if (name == "Credits") Global.nPreviousScene = SceneManager.GetActiveScene().buildIndex;
        // The mode is chosen before the load because the editor reads nMode while the scene is
        // built.
        if (name == "MapEditor") Global.nMode = Global.activeLevel == null ? Global.Mode.MapEditor_New : Global.Mode.MapEditor_Edit;
        SceneManager.LoadScene(name);
        Settle();
    }

    static void Open(string prefab)
    {
        GameObject manager = GameObject.Find("PopupManager");
        // Scenes without a popup manager are reported rather than failing. The prefab check also
        // keeps an unregistered name from reaching PopupManager.Open.
        if (manager == null) { Console.WriteLine("no PopupManager in this scene"); return; }
        if (Resources.Load("Prefabs/Popups/" + prefab) == null) { Console.WriteLine("no such prefab: " + prefab); return; }
        manager.GetComponent<PopupManager>().Open(prefab);
        Settle();
    }

    /// <summary>The newest active object of that name: the top popup's button before an older one's.</summary>
    static GameObject Active(string name)
    {
        // Only active objects in the hierarchy match, so hidden popups and inactive children are
        // never picked.
        GameObject go = PlayerLoop.All.LastOrDefault(g => g.name == name && g.activeInHierarchy);
        if (go == null) Console.WriteLine("no active object named " + name);
        return go;
    }

    static void Click(string name)
    {
        GameObject go = Active(name);
        if (go == null) return;
        // The click goes through SendMessage("OnClick") to the object's components, in the same
        // way as a real press on that button.
        go.SendMessage("OnClick");
        Settle();
    }

    static void Set(string name, string value)
    {
        GameObject go = Active(name);
        if (go == null) return;
        // A slider takes the value as a float and then runs its onChange delegates, so the handler
        // reads the new value.
        if (go.GetComponent<UISlider>() is UISlider slider)
        {
            slider.value = F(value);
            EventDelegate.Execute(slider.onChange);
        }
        else if (go.GetComponent<UIInput>() is UIInput input)
        {
            // Both the input's value and its label text are set before onSubmit runs, so handlers
            // that read either one see the typed text.
            input.value = value;
            input.label.text = value;
            EventDelegate.Execute(input.onSubmit);
        }
        else Console.WriteLine(name + " is neither a slider nor an input");
        // The scene is settled even when the object was neither a slider nor an input.
        Settle();
    }

    /// <summary>Presses at one world point, moves over some frames to the other and releases.</summary>
    static void Drag(float x1, float y1, float x2, float y2, int steps)
    {
        // Coordinates are given in world units and turned into screen positions through the camera
        // tagged MainCamera, which MakeCamera sets up.
        Camera cam = Camera.main;
        Vector3 a = cam.WorldToScreenPoint(new Vector3(x1, y1)), b = cam.WorldToScreenPoint(new Vector3(x2, y2));
        Input.mousePosition = a;
        // The button goes down in the first frame at the start point, before any movement, so a
        // press and a drag can be told apart.
        Input.SetMouseButton(true);
        PlayerLoop.Frame(FrameTime);
        for (int i = 1; i <= steps; i++)
        {
            // The pointer moves in a straight line. With 10 steps, step i = 5 puts it halfway
            // between a and b, and i = 10 ends exactly on b. Division happens only when steps is 1
            // or more.
            Input.mousePosition = new Vector3(a.x + (b.x - a.x) * i / steps, a.y + (b.y - a.y) * i / steps, 0);
            PlayerLoop.Frame(FrameTime);
        }
        // The release happens at the last pointer position, which is b after a drag and a after a
        // tap.
        Input.SetMouseButton(false);
        Settle();
    }

    /// <summary>"show *" prints every active object at the top of the scene.</summary>
    static void Show(string name)
    {
        if (name == "*")
        {
            // Only top-level objects that are active themselves are printed from here; Print then
            // walks down into their active children.
            foreach (GameObject root in PlayerLoop.All.Where(g => g.transform.parent == null && g.activeSelf)) Print(root.transform, "");
            return;
        }
        GameObject go = Active(name);
        if (go != null) Print(go.transform, "");
    }

    /// <summary>
    /// Prints one object on a line followed by its active children, indented by two more spaces for
    /// each level of depth.
    /// </summary>
    static void Print(Transform t, string indent)
    {
        GameObject g = t.gameObject;
        string s = indent + g.name;
        if (g.GetComponent<UILabel>() is UILabel l) s += " \"" + l.text + "\"";
        // The fill amount is printed only when it is below 1, so full sprites stay brief.
        if (g.GetComponent<UISprite>() is UISprite sp) s += " sprite=" + sp.spriteName + (sp.fillAmount < 1 ? " fill=" + sp.fillAmount.ToString("0.###") : "");
        if (g.GetComponent<UIButton>() is UIButton b) s += b.enabled ? " [button]" : " [button, locked]";
        if (g.GetComponent<UIScrollView>() is UIScrollView sv) s += sv.enabled ? " [scroll]" : " [scroll, locked]";
        if (g.GetComponent<UIPanel>() is UIPanel p) s += " order=" + p.sortingOrder;
        if (g.GetComponent<UISlider>() is UISlider sl) s += " value=" + sl.value.ToString("0.###");
        if (g.GetComponent<UIInput>() is UIInput i) s += " input=\"" + i.value + "\"";
        if (g.GetComponent<UI2DSprite>() is UI2DSprite s2) s += " sprite2D=" + s2.sprite2D;
        if (g.GetComponent<TweenAlpha>() is TweenAlpha ta) s += " alpha=" + ta.value.ToString("0.##");
        if (g.GetComponent<AudioSource>() is AudioSource au) s += " volume=" + au.volume.ToString("0.##");
        if (g.GetComponent<Camera>() is Camera c) s += " size=" + c.orthographicSize.ToString("0.##");
        if (g.GetComponent<ParticleSystem>() is ParticleSystem ps) s += " emission=" + (ps.enableEmission ? "on" : "off") + " color=" + ps.startColor + " t=" + ps.time.ToString("0.##");
        // The colour is printed only when its blue channel is below 1, so sprites with their
        // default colour add nothing to the line.
        if (g.GetComponent<SpriteRenderer>() is SpriteRenderer sr && sr.color.b < 1) s += " color=" + sr.color;
        if (g.GetComponent<LineRenderer>() is LineRenderer lr) s += " line " + string.Join(" -> ", lr.positions);
        // The position is printed only for sprites, cameras, roots and objects that have a
        // vertical offset from their parent. The scale is printed only when its x is not 1.
        if (g.GetComponent<SpriteRenderer>() != null || g.GetComponent<Camera>() != null || t.parent == null || t.localPosition.y != 0) s += " at " + t.position + (t.localScale.x != 1 ? " scale " + t.localScale : "");
        Console.WriteLine(s);
        // Iterating a Transform visits its direct children; skipping inactive ones hides closed
        // panels together with everything under them.
        foreach (Transform child in t)
            if (child.gameObject.activeSelf) Print(child, indent + "  ");
    }

    // ---- building blocks, as an inspector would set them ----

    static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        // The object is parented first and then placed at the parent's origin. It is activated or
        // deactivated last, after it is fully placed.
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(0, 0, 0);
        go.SetActive(active);
        return go;
    }

    static UILabel Label(string name, Transform parent, string text = "")
    {
        // Labels get a plain object of their own under the parent, so Show prints each one on its
        // own line.
        UILabel label = Obj(name, parent).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    static UIButton Button(string name, Transform parent, MonoBehaviour target = null, string method = null, params object[] args)
    {
        GameObject go = Obj(name, parent);
        // The sprite takes the button's own name, so Show reports what was pressed as sprite=NAME.
        go.AddComponent<UISprite>().spriteName = name;
        UIButton button = go.AddComponent<UIButton>();
        // A delegate is added only when a target is given; buttons made without one are wired
        // later by their caller or by the script that owns them.
        if (target != null) button.onClick.Add(new EventDelegate(target, method, args));
        return button;
    }

    /// <summary>A main-screen button with its click sound.</summary>
    static UIButton SoundButton(string name, Transform parent)
    {
        UIButton button = Button(name, parent);
        // The clip is loaded from Sounds/Button at build time and stored on the button's ButtonSFX
        // component.
        button.gameObject.AddComponent<ButtonSFX>().buttonSFX = Resources.Load<AudioClip>("Sounds/Button");
        return button;
    }

    /// <summary>A popup's close button: PopupManager.ExitButton with the button pressed.</summary>
    static void CloseButton(Transform popup)
    {
        // Both the popup manager and the pressed button are looked up at click time. The manager
        // is found by name, and UIButton.current is the button that fired, so one handler serves
        // every popup.
        EventDelegate.Add(Button("btn_Close", popup).onClick, () => GameObject.Find("PopupManager").GetComponent<PopupManager>().ExitButton(UIButton.current.transform));
    }

    static void MakeCamera(string name, Vector3 position, float size)
    {
        GameObject go = Obj(name);
        // The MainCamera tag lets Camera.main find this camera, which Drag depends on.
        go.tag = "MainCamera";
        go.transform.position = position;
        go.AddComponent<Camera>().orthographicSize = size;
    }

    static Transform UICamera()
    {
        // The UI root is an empty object. Scenes parent their NGUI widgets under the transform it
        // returns.
        return Obj("UI_Camera").transform;
    }

    // ---- prefabs ----

    static void Prefab(string path, Func<GameObject> build) { Resources.RegisterPrefab(path, build); }

    static void RegisterPrefabs()
    {
        // The player prefab is drawn at 0.8 scale, so Show prints its scale next to its position.
        Prefab("Prefabs/Player", () => { GameObject go = Obj("Player"); go.AddComponent<SpriteRenderer>(); go.transform.localScale = new Vector3(0.8f, 0.8f, 1); return go; });
        Prefab("Prefabs/FoxFire", () => { GameObject go = Obj("FoxFire"); go.AddComponent<ParticleSystem>(); go.AddComponent<FoxfireParticle>(); return go; });
        Prefab("Prefabs/EraseEffect", () => { GameObject go = Obj("EraseEffect"); go.AddComponent<ParticleSystem>(); Obj("Ring_Effect_2", go.transform).AddComponent<SpriteRenderer>(); return go; });
        Prefab("Prefabs/LinkArrow", () => { GameObject go = Obj("LinkArrow"); go.AddComponent<LineRenderer>(); return go; });

        Prefab("Prefabs/Popups/DailyReward", () =>
        {
            GameObject go = Obj("DailyReward");
            DailyReward d = go.AddComponent<DailyReward>();
            d.Title = Label("Title", go.transform);
            d.Description = Label("Description", go.transform);
            // The gem and solution groups start hidden. The popup's script decides which reward to
            // show.
            d.Gem = Obj("Gem", go.transform, false);
            d.GemEA = Label("GemEA", d.Gem.transform);
            d.Solution = Obj("Solution", go.transform, false);
            d.SolutionEA = Label("SolutionEA", d.Solution.transform);
            // The confirm and ad buttons call DailyReward's GetDailyReward and ShowAD by name
            // through their delegates.
            d.btn_Confirm = Button("btn_Confirm", go.transform, d, "GetDailyReward").gameObject;
            d.btn_ADView = Button("btn_ADView", go.transform, d, "ShowAD").gameObject;
            d.AD_Description = Label("AD_Description", d.btn_ADView.transform);
            return go;
        });
        Prefab("Prefabs/Popups/ChallengeTutorial", () =>
        {
            GameObject go = Obj("ChallengeTutorial");
            ChallengeTutorial c = go.AddComponent<ChallengeTutorial>();
            c.Tuto_1 = Obj("Tuto_1", go.transform, false);
            c.txt_Tuto_1 = Label("txt_Tuto_1", c.Tuto_1.transform);
            // Each tutorial page has its own btn_Next, but Active finds only the one whose page is
            // currently active.
            Button("btn_Next", c.Tuto_1.transform, c, "Next");
            c.Tuto_2 = Obj("Tuto_2", go.transform, false);
            c.txt_Tuto_2 = Label("txt_Tuto_2", c.Tuto_2.transform);
            Button("btn_Next", c.Tuto_2.transform, c, "Next");
            Button("btn_Close", go.transform, c, "Close");
            return go;
        });
        Prefab("Prefabs/Popups/ChapterRewardPopup", () =>
        {
            GameObject go = Obj("ChapterRewardPopup");
            ChapterRewardPopup c = go.AddComponent<ChapterRewardPopup>();
            c.Title = Label("Title", go.transform);
            c.Descript = Label("Descript", go.transform);
            c.Star = Label("Star", go.transform);
            c.Progress = Obj("Progress", go.transform).AddComponent<UISprite>();
            c.Progress.spriteName = "Progress";
            c.ChapterReward_Gem = Obj("ChapterReward_Gem", go.transform, false);
            Label("txt_EA", c.ChapterReward_Gem.transform);
            c.ChapterReward_Solution = Obj("ChapterReward_Solution", go.transform, false);
            Label("txt_EA", c.ChapterReward_Solution.transform);
            // Confirm and ADButton get no delegate here; whatever they do on click has to be wired
            // by ChapterRewardPopup.
            c.Confirm = Button("Confirm", go.transform);
            c.ADButton = Button("ADButton", go.transform);
            c.AD_ButtonText = Label("AD_ButtonText", c.ADButton.transform);
            return go;
        });
        Prefab("Prefabs/Popups/ChapterReward", () =>
        {
            GameObject go = Obj("ChapterReward");
            // A fade that waits 0.5 seconds before it starts.
            go.AddComponent<TweenAlpha>().delay = 0.5f;
            Obj("Pos", go.transform).AddComponent<TweenPosition>();
            ChapterReward c = go.AddComponent<ChapterReward>();
            c.TotalStar = Label("TotalStar", go.transform);
            c.Progress = Obj("Progress", go.transform).AddComponent<UISprite>();
            c.Progress.spriteName = "Progress";
            UILabel[] goals = new UILabel[3];
            UIButton[] rewards = new UIButton[3];
            for (int i = 0; i < 3; i++)
            {
                rewards[i] = Button("Reward_" + (i + 1), go.transform);
                rewards[i].gameObject.GetComponent<UISprite>().spriteName = "Btn_ChapReward";
                // The scale tween is built disabled, so a reward button does not pulse until a
                // script enables it.
                rewards[i].gameObject.AddComponent<TweenScale>().enabled = false;
                // The goal labels read 18, 36 and 54 for i = 0, 1 and 2, which is (i + 1) * 18.
                goals[i] = Label("Goal_" + (i + 1), go.transform, (18 * (i + 1)).ToString());
            }
            c.Goal_1 = goals[0]; c.Goal_2 = goals[1]; c.Goal_3 = goals[2];
            c.Reward_1 = rewards[0]; c.Reward_2 = rewards[1]; c.Reward_3 = rewards[2];
            CloseButton(go.transform);
            return go;
        });
        Prefab("Prefabs/Popups/UpdateSoonPopup", () =>
        {
            GameObject go = Obj("UpdateSoonPopup");
            UpdateNotice n = go.AddComponent<UpdateNotice>();
            n.img = Obj("img", go.transform).AddComponent<UI2DSprite>();
            n.spr_Kr = Resources.Load<Sprite>("Sprites/UpdateNotice_Kr");
            n.spr_En = Resources.Load<Sprite>("Sprites/UpdateNotice_En");
            CloseButton(go.transform);
            return go;
        });
        Prefab("Prefabs/Popups/NetworkCheckPopup", () => { GameObject go = Obj("NetworkCheckPopup"); go.AddComponent<CheckNetwork>(); CloseButton(go.transform); return go; });
        // The tutorial prefab starts at the EraseInk phase of the in-game tutorial.
        Prefab("Prefabs/Popups/Tutorial_1-2", () => { GameObject go = Obj("Tutorial_1-2"); go.AddComponent<TutorialPanel>().startPhase = (int)EInGameTutorial.EraseInk; return go; });
        // Each popup here is empty apart from its close button. Every lambda captures its own copy
        // of plain, so each factory builds the popup with its own name.
        foreach (string plain in new[] { "DailyEventCheckPopup", "LackStarsPopup", "DisconnectNetworkPopup" })
            Prefab("Prefabs/Popups/" + plain, () => { GameObject go = Obj(plain); CloseButton(go.transform); return go; });
    }

    // ---- scenes ----

    static void BuildMain()
    {
        MakeCamera("Main Camera", new Vector3(0, 0, -10), 5);
        UICamera();
        // The request object is created first, together with the popup manager and banner, because
        // the main screen's script can reach them while it starts.
        Obj("GameObject").AddComponent<RequestNetwork>();
        Obj("PopupManager").AddComponent<PopupManager>();
        Obj("Banner").AddComponent<BannerAD>();

        GameObject go = Obj("MainScene");
        MainScene main = go.AddComponent<MainScene>();
        main.btn_Adventure = SoundButton("btn_Adventure", go.transform);
        main.txt_Adventure = Label("txt_Adventure", main.btn_Adventure.transform, "Adventure");
        GameObject panel = Obj("ChallengePanel", go.transform);
        panel.AddComponent<UIPanel>();
        main.btn_Challenge = SoundButton("btn_Challenge", panel.transform);
        main.txt_Challenge = Label("txt_Challenge", main.btn_Challenge.transform, "Challenge");
        main.btn_Mapeditor = SoundButton("btn_Mapeditor", go.transform);
        main.txt_Mapeditor = Label("txt_Mapeditor", main.btn_Mapeditor.transform, "Map Editor");
        // All three mode buttons are collected into one array so the script can work on them
        // together.
        main.Allbuttons = new[] { main.btn_Adventure, main.btn_Challenge, main.btn_Mapeditor };

        main.chapterScroll = Obj("ChapterScroll", go.transform);
        main.chapterScroll.AddComponent<UIScrollView>();
        for (int i = 1; i <= 5; i++)
        {
            UIButton item = SoundButton("Chapter_" + i, main.chapterScroll.transform);
            item.gameObject.AddComponent<ChapterInformation>().ChapterNum = i;
            // Only the fifth chapter is locked, and it shows a Lock sprite child so Show reveals
            // the lock.
            if (i == 5)
            {
                item.gameObject.GetComponent<ChapterInformation>().isLock = true;
                Obj("Lock", item.transform).AddComponent<UISprite>().spriteName = "Lock";
            }
        }
        main.challengerScroll = Obj("ChallengeScroll", go.transform);
        main.challengerScroll.AddComponent<UIScrollView>();
        for (int i = 1; i <= 5; i++)
        {
            // The challenge list reuses ChapterInformation but sets isChallenge, so the same
            // component can tell the two lists apart.
            ChapterInformation item = SoundButton("Challenge_" + i, main.challengerScroll.transform).gameObject.AddComponent<ChapterInformation>();
            item.ChapterNum = i;
            item.isChallenge = true;
        }
    }

    static void BuildGameScene()
    {
        // The game camera sits further back (z = -15) with a larger orthographic size than the
        // menu cameras.
        MakeCamera("Main Camera", new Vector3(0, 0, -15), 13.25f);
        GameObject.Find("Main Camera").AddComponent<CameraTest>();
        GameObject engine = Obj("GameEngine");
        engine.AddComponent<AudioSource>();
        GameEngine game = engine.AddComponent<GameEngine>();
        Obj("GameObject").AddComponent<AudioSource>();
        Transform ui = UICamera();
        Obj("PopupManager").AddComponent<PopupManager>();
        // The stroke-erase toggle calls GameEngine.ToggleStrokeErase through its delegate.
        Button("btn_StrokeErase", ui, game, "ToggleStrokeErase");

        // Strokes that a player drew; they are named as drawn strokes are.
        string[] inks = { "BlackInk", "RedInk", "BlueInk", "YellowInk", "GreenInk", "OrangeInk", "BlackInk" };
        for (int i = 0; i < inks.Length; i++)
        {
            // Stroke names follow the pattern COLOURInk(Clone)_INDEX, for example RedInk(Clone)_1.
            GameObject stroke = Obj(inks[i] + "(Clone)_" + i);
            // The first six strokes stand in a row at y = -5, 2.5 units apart from x = -6 to x =
            // 6.5. The seventh stroke is placed alone at (0, -22).
            stroke.transform.position = i < 6 ? new Vector3(-6 + 2.5f * i, -5, 0) : new Vector3(0, -22, 0);
            stroke.AddComponent<SpriteRenderer>();
            // Each stroke has a 2 by 1 collider and a Destroy component with its effect and sound,
            // so it can be hit and erased.
            stroke.AddComponent<BoxCollider2D>().size = new Vector2(2, 1);
            Destroy erase = stroke.AddComponent<Destroy>();
            erase.eraseEffect = Resources.Load<GameObject>("Prefabs/EraseEffect");
            erase.eraseSound = Resources.Load<AudioClip>("Sounds/Erase");
        }
        // A chapter level's layout (its loading is not in these files) when no editor level is played.
        if (Global.activeLevel == null)
            GameEngine.PlaceObject((int)Global.MapObjectType.PLAYER, 0, -3);
    }

    /// <summary>
    /// The level camera starts at (18, -9) with size 12. MapEditor receives it through LevelCam.
    /// </summary>
    static void BuildMapEditor()
    {
        MakeCamera("LevelCam", new Vector3(18, -9, -10), 12);
        Obj("GameObject").AddComponent<AudioSource>();
        Transform ui = UICamera();
        GameObject go = Obj("EditorEngine");
        go.AddComponent<AudioSource>();
        MapEditor e = go.AddComponent<MapEditor>();
        e.LevelCam = GameObject.Find("LevelCam").GetComponent<Camera>();
        // There are 135 cursor textures, numbered Cursor_0 to Cursor_134, in index order.
        e.cursorTexture = Enumerable.Range(0, 135).Select(i => Resources.Load<Texture2D>("Cursors/Cursor_" + i)).ToArray();
        e.linkArrow = Resources.Load<GameObject>("Prefabs/LinkArrow").transform;
        Transform bgs = Obj("Backgrounds").transform;
        // The background objects are numbered Background0 to Background9, while the buttons that
        // choose them are Background_1 to Background_10.
        e.backGrounds = Enumerable.Range(0, 10).Select(i => Obj("Background" + i, bgs)).ToArray();
        e.GridButton = Obj("Grid");

        Transform tools = Obj("Tools", ui).transform;
        foreach (string tool in Tools)
        {
            UIButton b = Button(tool, tools);
            // Each tool button passes its own GameObject to ToggleEditObject_temp, so one handler
            // can tell from the argument which tool was pressed.
            b.onClick.Add(new EventDelegate(e, "ToggleEditObject_temp", b.gameObject));
        }
        e.linkWarp = Button("SetWarpLink", ui, e, "SetWarpLink");
        // The warp-link button starts hidden.
        e.linkWarp.gameObject.SetActive(false);
        // Each of these buttons is named after the MapEditor method it calls.
        foreach (string method in new[] { "NewMap", "TogglePlay", "Exit", "Save", "LoadLevels", "ToggleTerrains", "GridOnOff", "ToggleCamera", "ToggleSettings", "ToggleSelectMode" })
            Button(method, ui, e, method);
        Label("txt_GridStat", ui, "ON");
        e.terrainButton = Obj("TerrainButton", ui).AddComponent<UISprite>();
        e.terrainList = Obj("TerrainList", ui);
        Button("PopupClose", e.terrainList.transform, e, "PopupClose");

        // The ink, clone and width buttons, each with its typed-value input.
        e.buttons = new UIButton[8];
        for (int i = 0; i < 8; i++)
        {
            // Indexes 0 to 5 are the ink buttons, 6 is Clones and 7 is Width. Only the last two
            // get a Text label.
            string input = i < 6 ? "Toggle" + Inks[i] + "Input" : i == 6 ? "CloneInput" : "WidthInput";
            e.buttons[i] = Button(i < 6 ? "Ink_" + Inks[i] : i == 6 ? "Clones" : "Width", ui);
            if (i >= 6) Label("Text", e.buttons[i].transform);
            GameObject field = Obj(input, e.buttons[i].transform);
            UIInput uiInput = field.AddComponent<UIInput>();
            uiInput.label = Label("Label", field.transform);
            // On submit, each input passes its own field object to setValue_temp. Host.Set fills
            // the field's value and label first.
            uiInput.onSubmit.Add(new EventDelegate(e, "setValue_temp", field));
        }

        // The settings panel starts inactive, so its sliders and buttons cannot be found by name
        // until ToggleSettings shows it.
        e.settings = Obj("Settings", ui, false);
        Transform s = e.settings.transform;
        e.slider_mapsize = Slider("Slider_MapSize", s, e, "ChangeMapSize");
        e.slider_gravity = Slider("Slider_Gravity", s, e, "ChangeGravity");
        e.slider_resistance = Slider("Slider_Resistance", s, e, "ChangeResistance");
        e.slider_clones = Slider("Slider_Clones", s, e, "ChangeClones");
        e.label_mapsize = Label("label_mapsize", s);
        e.label_gravity = Label("label_gravity", s);
        e.label_resistance = Label("label_resistance", s);
        e.label_clones = Label("label_clones", s);
        e.txt_Gravity = Label("txt_Gravity", s);
        e.txt_Drag = Label("txt_Drag", s);
        e.txt_Map = Label("txt_Map", s);
        foreach (string pair in new[] { "Gravity", "Drag", "Map" })
            foreach (string sign in new[] { "Minus", "Plus" })
            {
                GameObject b = Obj(sign + pair, s);
                // The six buttons are MinusGravity through PlusMap. Each one calls ModifyGravity,
                // ModifyDrag or ModifyMap with itself, so the handler can read the sign from the
                // button.
                b.AddComponent<UIButton>().onClick.Add(new EventDelegate(e, "Modify" + pair, b));
            }
        for (int i = 1; i <= 10; i++)
        {
            GameObject b = Obj("Background_" + i, s);
            b.AddComponent<UIButton>().onClick.Add(new EventDelegate(e, "ChangeBackground", b));
        }
        e.inklabels = new UILabel[6];
        for (int i = 0; i < 6; i++)
        {
            e.inklabels[i] = Label("txt_Ink_" + i, s);
            foreach (string sign in new[] { "Minus", "Plus" })
            {
                GameObject b = Obj("Ink_" + sign + "_" + i, s);
                // Ink buttons are named Ink_Minus_i and Ink_Plus_i. The handler is chosen by sign,
                // and the index i is left for it to find on the button.
                b.AddComponent<UIButton>().onClick.Add(new EventDelegate(e, "ChangeInkCount_" + sign, b));
            }
        }
    }

    static UISlider Slider(string name, Transform parent, MapEditor e, string method)
    {
        UISlider slider = Obj(name, parent).AddComponent<UISlider>();
        // The delegate is added with no arguments, so the handler reads the slider's value for
        // itself.
        slider.onChange.Add(new EventDelegate(e, method));
        return slider;
    }

    static void BuildMapEditorLevel()
    {
        MakeCamera("Main Camera", new Vector3(0, 0, -10), 5);
        UICamera();
    }

    static void BuildCredits()
    {
        MakeCamera("Main Camera", new Vector3(0, 0, -10), 5);
        Transform ui = UICamera();
        GameObject fade = Obj("FadeBlack", ui);
        fade.AddComponent<UISprite>().spriteName = "Black";
        TweenAlpha alpha = fade.AddComponent<TweenAlpha>();
        // The black fade starts fully transparent with its tween turned off, so the credits open
        // without a fade until the tween is enabled.
        alpha.value = 0;
        alpha.enabled = false;
        GameObject go = Obj("CreditManager");
        CreditManager c = go.AddComponent<CreditManager>();
        c.Cloud = Obj("Cloud").transform;
        // The cloud, the scroll and the end marker start below the view at y = -6.95, -24 and -30.
        c.Cloud.localPosition = new Vector3(0, -6.95f, -2);
        c.scroll = Obj("Scroll", ui);
        c.scroll.transform.localPosition = new Vector3(0, -24, 0);
        // Six credit labels hang under the scroll, so they all move with it.
        c.Credits = Enumerable.Range(0, 6).Select(i => Label("Credit_" + i, c.scroll.transform)).ToArray();
        c.end = Obj("End", ui).transform;
        c.end.localPosition = new Vector3(0, -30, 0);
        c.closeButton = Button("btn_Close", ui).gameObject;
        // The close button passes itself to CreditManager.Exit.
        c.closeButton.GetComponent<UIButton>().onClick.Add(new EventDelegate(c, "Exit", c.closeButton));
    }
}
