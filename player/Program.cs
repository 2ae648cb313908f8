// The start: plays the engine's part. Builds what the game scene holds, runs frames (30 a game second) and
// reads player commands (tap, hold, drag, back, home, type, wait, screen, quit), one a line, from standard input or a file.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Player
{
    public const float Frame = 1f / 30f;

    public static int Main(string[] args)
    {
        RuntimeInitialize(RuntimeInitializeLoadType.BeforeSceneLoad);
        if (args.Length > 0 && !File.Exists(args[0]))
            StartTestScene(args[0]);
        else
            BuildGameScene();
        RuntimeInitialize(RuntimeInitializeLoadType.AfterSceneLoad);
        TextReader input = args.Length > 0 && File.Exists(args[0]) ? new StreamReader(args[0]) : Console.In;
        Run(1);
        string line;
        while ((line = input.ReadLine()) != null && !EngineLoop.QuitRequested)
        {
            if (!Command(line.Trim(), Console.Out)) break;
        }
        return 0;
    }

    /// <summary>Calls the game's [RuntimeInitializeOnLoadMethod] methods of the given load time, as Unity does at
    /// start: BeforeSceneLoad ones before the first scene, AfterSceneLoad ones once its objects are awake, before
    /// they start.</summary>
    public static void RuntimeInitialize(RuntimeInitializeLoadType loadType)
    {
        foreach (var method in typeof(GameFacade).Assembly.GetTypes().SelectMany(t => t.GetMethods(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly)))
            if (method.GetCustomAttributes(typeof(RuntimeInitializeOnLoadMethodAttribute), false).FirstOrDefault() is RuntimeInitializeOnLoadMethodAttribute a && a.loadType == loadType)
                method.Invoke(null, null);
    }

    /// <summary>The game scene: GameFacade with its cameras and hospital scene, and the scene-level behaviours.</summary>
    public static GameFacade BuildGameScene()
    {
        // The game reloads by loading its scene anew ("01-16", ReloadGameCmd).
        SceneManager.sceneLoaded -= OnSceneLoaded;
        SceneManager.sceneLoaded += OnSceneLoaded;
        GameObject ui = new GameObject("UI Root");
        Camera uiCamera = new GameObject("Camera").AddComponent<Camera>();
        uiCamera.transform.SetParent(ui.transform);
        uiCamera.gameObject.AddComponent<UICamera>();
        Camera hospitalCamera = new GameObject("HospitalCamera").AddComponent<Camera>();
        Camera eastCamera = new GameObject("EastWorldCamera").AddComponent<Camera>();
        hospitalCamera.gameObject.AddComponent<UICamera>();
        eastCamera.gameObject.AddComponent<UICamera>();
        GameObject hospital = new GameObject("HospitalScene");
        HospitalScene hospitalScene = hospital.AddComponent<HospitalScene>();
        hospitalScene.m_camera = hospitalCamera;
        hospitalScene.m_map = new GameObject("TileMap").AddComponent<TileMap>();
        hospitalScene.m_map.transform.SetParent(hospital.transform);
        // The billboard on the map (ClickBillboardCmd finds it by name).
        new GameObject("Billboard").AddComponent<RandomBillboard>().transform.SetParent(hospital.transform);

        GameObject gestures = new GameObject("GestureMgr");
        GestureMgr gestureMgr = gestures.AddComponent<GestureMgr>();
        gestureMgr.m_tapReco = gestures.AddComponent<TapRecognizer>();
        gestureMgr.m_tapReco.EventMessageName = "OnDoubleTap";
        gestureMgr.m_dragReco = gestures.AddComponent<DragRecognizer>();
        gestureMgr.m_pinchReco = gestures.AddComponent<PinchRecognizer>();
        gestureMgr.m_swipeReco = gestures.AddComponent<SwipeRecognizer>();
        gestures.AddComponent<FingerDownDetector>();
        gestures.AddComponent<FingerUpDetector>();

        // The language manager of the scene: a font per language.
        GameObject localize = new GameObject("LocalizeMgr");
        localize.SetActive(false);
        LocalizeMgr localizeMgr = localize.AddComponent<LocalizeMgr>();
        localizeMgr.m_langNameList = new System.Collections.Generic.List<string> { "English", "PRC", "ROC", "JP", "KR" };
        localizeMgr.m_nguiFontList = localizeMgr.m_langNameList.Select(l => "Fonts/Font_" + l).ToList();
        localize.SetActive(true);

        new GameObject("AdMgr").AddComponent<AdMgr>();
        // The dropped research point's prefab holds its kind (DropItem.m_type 1; a coin is 0).
        Resources.Load<GameObject>("Prefabs/DropItem/DropedRP").GetComponent<DropItem>().m_type = 1;
        // A dropped patient gift is an item (3): it flies its own icon.
        Resources.Load<GameObject>("Prefabs/DropItem/DropedPatientGift").GetComponent<DropItem>().m_type = 3;
        // The drug shop's prefab: its script (a tap opens the pill box).
        Resources.Load<GameObject>("Prefabs/StaticItem/DragShop").AddComponent<DragShop>();
        // The fish tree's prefab: its script and its six state sprites, of a normal tree and of a fake one.
        FishTree fishTree = Resources.Load<GameObject>("Prefabs/StaticItem/FishTree").AddComponent<FishTree>();
        foreach (string field in new[] { "treeNormal", "treeFake" })
            SetField(fishTree, field,
                Enumerable.Range(0, 6).Select(i => { GameObject state = new GameObject(field + i); state.transform.SetParent(fishTree.transform); state.AddComponent<SpriteRenderer>(); return state; }).ToArray());

        GameObject root = new GameObject("GameFacade");
        GameFacade facade = root.AddComponent<GameFacade>();
        facade.m_uiCamera = uiCamera;
        facade.m_hospitalCamera = hospitalCamera;
        facade.m_eastworldCamera = eastCamera;
        facade.m_hospitalScene = hospital;
        // The phone's text input canvas, hidden until an input opens it.
        GameObject inputMgr = new GameObject("InputMgr");
        inputMgr.transform.SetParent(uiCamera.transform);
        inputMgr.SetActive(false);
        // The HUD's achievement banner (its text inside) is hidden until an achievement is reached.
        GameObject hud = ScreenRoot("HudUI", uiCamera.transform);
        hud.transform.Find("GetNewAchievement/txtGetNewReward").parent.gameObject.SetActive(false);
        // The skill book screen's chosen item (its name, text, icon and use button) is on a node, hidden with it.
        GameObject studyBook = ScreenRoot("StudyBookUI", uiCamera.transform);
        foreach (string widget in new[] { "FruitName", "FruitDescribe", "FruitIcon", "btnUse" })
            studyBook.transform.Find("FruitNode/" + widget);
        // The SMS dialog's country-code popup shows the code chosen on the zone label.
        GameObject smsVerify = ScreenRoot("mediator_sms_verify", uiCamera.transform);
        smsVerify.transform.Find("CountryCodeList").GetComponent<UIScrollablePopupList>().textLabel = smsVerify.transform.Find("txtZoneCode").GetComponent<UILabel>();
        // The rest button holds its time, free speed-up flag and bar, hidden with it: on the doctor screen, and on the pill
        // box's select tab beside its research button (both screens hidden until shown).
        GameObject pillBox = ScreenRoot("PillBoxUI", uiCamera.transform, false);
        GameObject doctorDetail = ScreenRoot("DoctorDetailUI", uiCamera.transform, false);
        pillBox.transform.Find("PillSelect/btnOk");
        foreach (string widget in new[] { "txtTrainCooldownTime", "txtFreeSpeedUpFlag", "barTrainCoolfown" })
        {
            pillBox.transform.Find("PillSelect/btnInRest/" + widget);
            doctorDetail.transform.Find("btnInRest/" + widget);
        }
        facade.m_uiObjects = new[] { BuildEastWorldMap(uiCamera.transform), BuildSickroomList(uiCamera.transform), inputMgr, BuildShioGame(uiCamera.transform), hud, studyBook, BuildTimeline(uiCamera.transform), BuildPuzzleBoard(uiCamera.transform), smsVerify, pillBox, doctorDetail };
        // The loading screen's message and real-name boxes, hidden until shown: their buttons send the box their click.
        Loading loading = new GameObject("Loading").AddComponent<Loading>();
        foreach (string[] b in new[] { new[] { "RawMessageBox", "oneButton", "onOk" }, new[] { "RawMessageBox", "twoButtonGroup/btnOk", "onOk" }, new[] { "RawMessageBox", "twoButtonGroup/btnCancel", "onCancel" }, new[] { "RawAuthBox", "btnOk", "onAuth" } })
        {
            SendsClick(loading.transform.Find(b[0] + "/" + b[1]).gameObject.AddComponent<UIButtonMessage>(), loading.transform.Find(b[0]).gameObject, b[2]);
            loading.transform.Find(b[0]).gameObject.SetActive(false);
        }
        return facade;
    }

    /// <summary>A button's click calls target's method, as the prefab's UIButtonMessage is set.</summary>
    static void SendsClick(UIButtonMessage message, GameObject target, string method)
    {
        message.target = target;
        message.functionName = method;
    }

    /// <summary>Sets a private serialized field, as a prefab's saved value would.</summary>
    static void SetField(object target, string field, object value)
    {
        target.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(target, value);
    }

    /// <summary>A screen's root under the UI camera, as GameFacade.GetUI finds one: a TabPanel with its panel. An
    /// inactive one wakes when first shown.</summary>
    static GameObject ScreenRoot(string name, Transform uiCamera, bool active = true)
    {
        GameObject ui = new GameObject(name);
        ui.SetActive(active);
        ui.transform.SetParent(uiCamera);
        ui.AddComponent<TabPanel>().SetShadow();
        ui.AddComponent<UIPanel>();
        return ui;
    }

    /// <summary>The East-world map screen: its cities (named by city icon), the car paths, the paths of the
    /// passing cars and the Clusu and Shio spots (the rows of CityInfos.xml and AiPaths.xml).</summary>
    static GameObject BuildEastWorldMap(Transform uiCamera)
    {
        GameObject ui = ScreenRoot("EastWorldMainUI", uiCamera);
        EastWorldObjMgr map = new GameObject("EastWorldObjMgr").AddComponent<EastWorldObjMgr>();
        map.transform.SetParent(ui.transform);
        Transform Add(System.Collections.Generic.List<Transform> list, string name)
        {
            Transform t = new GameObject(name).transform;
            t.SetParent(map.transform);
            list.Add(t);
            return t;
        }
        Transform Path(System.Collections.Generic.List<Transform> list, string name)
        {
            var line = Add(list, name).gameObject.AddComponent<TheKnightsOfUnity.LineRendererPro.LineRendererPro>();
            foreach (float x in new[] { 0f, 400f, 800f })
                line.linePoints.Add(new TheKnightsOfUnity.LineRendererPro.LineRendererPro.LinePoint { position = new Vector3(x, x / 2, 0) });
            return line.transform;
        }
        foreach (string city in new[] { "IconCity1", "IconCity2" })
        {
            Transform build = Add(map.m_Builds, city);
            build.gameObject.AddComponent<UIEventTrigger>();
            build.gameObject.AddComponent<SpriteRenderer>();
        }
        foreach (string path in new[] { "Path1", "Path2" })
        {
            Path(map.m_Paths, path);
            Path(map.m_AIPaths, path);
        }
        Add(map.m_Clusus, "ClusuSpot");
        Add(map.m_Shio, "ShioSpot");
        // The Clusu's prefab: a tap on it hits it.
        GameObject clusu = Resources.Load<GameObject>("Prefabs/EastWorld/Clusu");
        SendsClick(clusu.GetComponent<UIButtonMessage>(), clusu, "onClusuHit");
        // Shown only in the East world.
        ui.SetActive(false);
        return ui;
    }

    /// <summary>The zodiac lantern game's screen (hidden until shown): ShioController and its parts, lanterns that
    /// cross from both sides at two heights, the top floor, and the jump button (a tap anywhere).</summary>
    static GameObject BuildShioGame(Transform uiCamera)
    {
        GameObject ui = ScreenRoot("ShioUI", uiCamera, false);
        GameObject game = new GameObject("ShioGame");
        game.transform.SetParent(ui.transform);
        GameObject Part(string name, Transform parent, float y = 0)
        {
            GameObject part = new GameObject(name);
            part.transform.SetParent(parent);
            part.transform.localPosition = new Vector3(0, y);
            return part;
        }
        ShioController controller = game.AddComponent<ShioController>();
        controller.mUIback = Part("back", game.transform);
        controller.mShio = Part("shio", controller.mUIback.transform, -300);
        controller.mAnim = controller.mShio.AddComponent<Animator>();
        controller.mTopFloor = Part("top", controller.mUIback.transform, 150);
        controller.mLanterns = Enumerable.Range(0, 4).Select(i => Part("lantern" + i, controller.mUIback.transform)).ToArray();
        foreach (GameObject lantern in controller.mLanterns)
            Part("light", lantern.transform).AddComponent<UITexture>();
        controller.mTimeCounter = Part("txtTime", game.transform).AddComponent<UILabel>();
        controller.mSoon = Part("soon", game.transform);
        SetField(controller, "timeLantern", new[] { 3f, 3f });
        SetField(controller, "timeLanternDelay", new[] { 0f, 1.5f });
        SetField(controller, "burnPos", new[] { new Vector3(-390, -80), new Vector3(390, 150) });
        SetField(controller, "speedLantern", new[] { new Vector3(120, 0), new Vector3(-120, 0) });
        SendsClick(Part("btnJump", ui.transform).AddComponent<UIButtonMessage>(), game, "OnClicked");
        return ui;
    }

    /// <summary>The city puzzle's screen (hidden until shown): the slots of its four boards (p 3x3, f 2x2, w 3x4,
    /// s 4x4), each with its selection back and what the prefab's slot sends the screen: a tap turns the piece, a
    /// piece dragged onto another slot swaps them.</summary>
    static GameObject BuildPuzzleBoard(Transform uiCamera)
    {
        GameObject ui = ScreenRoot("PuzzleUI", uiCamera, false);
        foreach (var board in new[] { ("p", 9), ("f", 4), ("w", 12), ("s", 16) })
        {
            GameObject parent = new GameObject("PuzzleBoard_" + board.Item2);
            parent.transform.SetParent(ui.transform);
            parent.AddComponent<UIWidget>();
            for (int i = 1; i <= board.Item2; i++)
            {
                GameObject slot = new GameObject(board.Item1 + i);
                slot.transform.SetParent(parent.transform);
                slot.AddComponent<UISprite>();
                slot.AddComponent<PuzzleSlot>().index = i;
                GameObject back = new GameObject("back");
                back.transform.SetParent(slot.transform);
                back.AddComponent<UISprite>();
            }
        }
        return ui;
    }

    class PuzzleSlot : MonoBehaviour
    {
        public int index;
        static PuzzleMediator Board { get { return GameFacade.Instance.RetrieveMediator("PuzzleUI") as PuzzleMediator; } }
        void OnClick() { Board.onPuzzleClicked(index); }
        void OnDragStart() { Board.onPuzzleDragStart(index); }
        void OnDrop(GameObject from) { Board.onPuzzleDragEnd(index); }
    }

    /// <summary>The sickroom list screen: its card template's icon and upgrade button send the card their clicks, as
    /// the prefab wires them.</summary>
    static GameObject BuildSickroomList(Transform uiCamera)
    {
        GameObject ui = ScreenRoot("SickroomListUI", uiCamera);
        SickroomCardItem card = ui.transform.Find("Container").gameObject.AddComponent<Loader>().m_itemPrefab.GetComponent<SickroomCardItem>();
        SendsClick(card.m_icon.gameObject.AddComponent<UIButtonMessage>(), card.gameObject, "onClickSickroomIcon");
        SendsClick(card.m_upgradeNode.AddComponent<UIButtonMessage>(), card.gameObject, "onClickUpgrade");
        return ui;
    }

    /// <summary>The timeline screen: its row template holds the reward's parts inside RewardInfo, which a fetched row
    /// hides, as the prefab holds them.</summary>
    static GameObject BuildTimeline(Transform uiCamera)
    {
        GameObject ui = ScreenRoot("TimelineUI", uiCamera);
        Transform row = ui.transform.Find("Container").gameObject.AddComponent<Loader>().m_itemPrefab.transform;
        foreach (string part in new[] { "txtBonusGems", "txtAlreadyGot", "txtget", "btnGetReward" })
            row.Find("RewardInfo/" + part);
        return ui;
    }

    /// <summary>One of the SDK's test scenes, or the login scene ("Login"): its MonoBehaviour on an empty scene, and
    /// for the uGUI ones (IAPTest, SupplementaryMSDKScene) their canvas. A scene loaded from it is started the same
    /// way; the login scene's startLoad loads the game scene ("Game"): built then as BuildGameScene builds it.</summary>
    public static void StartTestScene(string name)
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
        SceneManager.sceneLoaded += OnSceneLoaded;
        Type type = SceneType(name);
        if (type == null) throw new ArgumentException("no scene " + name);
        GameObject scene = new GameObject(name);
        scene.SetActive(false);
        MonoBehaviour behaviour = (MonoBehaviour)scene.AddComponent(type);
        if (type == typeof(IAPTest))
            BuildCanvas(behaviour, "btnRefreshProduct", "btnSelSDK", "buybutton1:ChangeSKU", "buybutton2:BuyAnotherButtonClicked", "InitTestUser",
                "GetAllPurchase", "GetUnProcessed", "GetSubscription", "RestorePurchase", "UpdateClientID", "ExitSDK");
        if (type == typeof(SupplementaryMSDKScene))
            BuildCanvas(behaviour, "OnBtnOpenUrl", "OnBtnGetEncodeURL", "OnBtnDecodeURL");
        scene.SetActive(true);
    }

    static Type SceneType(string name)
    {
        return typeof(GameFacade).Assembly.GetTypes().FirstOrDefault(t => t.Name == name && typeof(MonoBehaviour).IsAssignableFrom(t));
    }

    /// <summary>A uGUI test scene's canvas in its plainest form: a Text or InputField for each such field of the
    /// scene, and its buttons, each labelled with its name ("NAME:METHOD": the button field NAME, its click calling
    /// the scene's METHOD; a plain name calls the scene's method of that name, if any, else the scene wires it).</summary>
    static void BuildCanvas(MonoBehaviour scene, params string[] buttons)
    {
        Transform canvas = new GameObject("Canvas").transform;
        Component Add(string name, Type type, Transform parent)
        {
            Component c = new GameObject(name).AddComponent(type);
            c.transform.SetParent(parent);
            return c;
        }
        foreach (var field in scene.GetType().GetFields().Where(f => f.FieldType == typeof(UnityEngine.UI.Text) || f.FieldType == typeof(UnityEngine.UI.InputField)))
            field.SetValue(scene, Add(field.Name, field.FieldType, canvas));
        foreach (string[] names in buttons.Select(b => b.Split(':')))
        {
            var button = (UnityEngine.UI.Button)Add(names[0], typeof(UnityEngine.UI.Button), canvas);
            ((UnityEngine.UI.Text)Add("Text", typeof(UnityEngine.UI.Text), button.transform)).text = names[0];
            scene.GetType().GetField(names[0])?.SetValue(scene, button);
            var method = scene.GetType().GetMethod(names[names.Length - 1]);
            if (method != null) button.onClick.AddListener((UnityEngine.Events.UnityAction)Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction), scene, method));
        }
    }

    /// <summary>A scene load: a single one replaces the scene (its objects go, those kept across loads aside). The
    /// game scene is built as BuildGameScene builds it, a test scene as StartTestScene starts it; a scene that src
    /// does not hold says so.</summary>
    static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == "Game" && GameFacade.Instance != null) return;
        if (scene.name != "Game" && SceneType(scene.name) == null) { Console.WriteLine("no scene " + scene.name); return; }
        if (mode == LoadSceneMode.Single)
            foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects().Where(r => r.scene.name != "DontDestroyOnLoad")) UnityEngine.Object.Destroy(root);
        if (scene.name == "Game") BuildGameScene(); else StartTestScene(scene.name);
    }

    public static void Run(float seconds)
    {
        for (int i = 0, n = Math.Max(1, (int)Math.Round(seconds / Frame)); i < n && !EngineLoop.QuitRequested; i++)
            EngineLoop.Step(Frame);
    }

    /// <summary>Runs one player command; false on quit.</summary>
    public static bool Command(string line, TextWriter output)
    {
        if (line.Length == 0 || line.StartsWith("#")) return true;
        string[] parts = line.Split(new[] { ' ' }, 3);
        switch (parts[0])
        {
            case "quit":
                // Leaving the app: the device pauses it first (the game saves then).
                GameFacade.Instance?.SendMessage("OnApplicationPause", true, SendMessageOptions.DontRequireReceiver);
                return false;
            case "home":
                // The phone's home key: the game goes to the background for the given (real) seconds, then the
                // phone brings it back, as a phone pauses and resumes an app.
                GameFacade.Instance?.SendMessage("OnApplicationPause", true, SendMessageOptions.DontRequireReceiver);
                System.Threading.Thread.Sleep((int)(float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture) * 1000));
                GameFacade.Instance?.SendMessage("OnApplicationPause", false, SendMessageOptions.DontRequireReceiver);
                Run(Frame);
                break;
            case "back":
                // The phone's back key (Unity reads it as Escape).
                Input.PressKey(KeyCode.Escape);
                Run(Frame);
                break;
            case "wait":
                Run(float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "tap":
                // "\n" in the path: a line break of a button's text.
                Tap(line.Substring(4).Trim().Replace("\\n", "\n"), output);
                Run(Frame);
                break;
            case "type":
            {
                // The path may hold spaces ("UI Root/..."): it is the longest start of the line that names an object.
                string rest = line.Substring(4).Trim(), path = parts.Length > 1 ? parts[1] : "", text = parts.Length > 2 ? parts[2] : "";
                for (int i = rest.IndexOf(' '); i >= 0; i = rest.IndexOf(' ', i + 1))
                    if (Find(rest.Substring(0, i)) != null) { path = rest.Substring(0, i); text = rest.Substring(i + 1); }
                Type(path, text, output);
                Run(Frame);
                break;
            }
            case "hold":
                Hold(line.Substring(4).Trim(), output);
                break;
            case "drag":
                Drag(line.Substring(4).Trim(), output);
                Run(Frame);
                break;
            case "screen":
                Screen(parts.Length > 1 ? line.Substring(7).Trim() : null, output);
                break;
            default:
                output.WriteLine("unknown command: " + line);
                break;
        }
        return true;
    }

    public static GameObject Find(string path)
    {
        string[] names = path.Split('/');
        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            if (root.name != names[0]) continue;
            Transform t = root.transform;
            for (int i = 1; i < names.Length && t != null; i++)
            {
                // "NAME#N": the N-th shown (active) child of that name, where several share it (patients on the map).
                int hash = names[i].LastIndexOf('#'), n;
                if (hash > 0 && int.TryParse(names[i].Substring(hash + 1), out n))
                    t = t.Cast<Transform>().Where(c => c.name == names[i].Substring(0, hash) && c.gameObject.activeSelf).Skip(n - 1).FirstOrDefault();
                else
                    t = t.Cast<Transform>().FirstOrDefault(c => c.name == names[i]);
            }
            if (t != null) return t.gameObject;
        }
        return null;
    }

    static void Tap(string path, TextWriter output)
    {
        // An IMGUI button or toggle by its text, the spaces at its ends aside.
        string label = GUI.Drawn.Where(d => d.StartsWith("[button] ") || d.StartsWith("[toggle] ")).Select(d => d.Substring(d.StartsWith("[button]") ? 9 : 13)).FirstOrDefault(t => t.Trim() == path);
        if (label != null)
        {
            GUI.Tap(label);
            return;
        }
        GameObject go = Find(path);
        if (go == null) { output.WriteLine("no object " + path); return; }
        // Only what is shown can be touched.
        if (!go.activeInHierarchy) { output.WriteLine("not shown: " + path); return; }
        if (go.GetComponentInParent<UICamera>() != null || GestureMgr.Instance == null || go.GetComponent<Collider2D>() == null)
            go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        else
        {
            // A touch on the map reaches NGUI first (the hospital camera's UICamera: a medical trouble's hit), then
            // the map's tap gesture.
            go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            GestureMgr.Instance.m_tapReco.RaiseTap(go.transform.position, go);
        }
    }

    /// <summary>A finger held on a map object for 2 s, then lifted.</summary>
    static void Hold(string path, TextWriter output)
    {
        GameObject go = Find(path);
        if (go == null || GestureMgr.Instance == null) { output.WriteLine("no object " + path); return; }
        Vector2 position = GameFacade.Instance.m_hospitalCamera.WorldToScreenPoint(go.transform.position);
        GestureMgr.Instance.GetComponent<FingerDownDetector>().Raise(position, go);
        Run(2);
        GestureMgr.Instance.GetComponent<FingerUpDetector>().Raise(position, go);
        Run(Frame);
    }

    /// <summary>"drag FROM TO": a piece dragged from one object and dropped on another; else a finger drawn across an
    /// object (NGUI's OnDragOver on it), lifted as a swipe, down unless the line ends in up, left or right.</summary>
    static void Drag(string path, TextWriter output)
    {
        // A finger pressed on FROM, moved onto TO and lifted there (paths may hold spaces).
        for (int i = path.IndexOf(' '); i >= 0; i = path.IndexOf(' ', i + 1))
        {
            GameObject from = Find(path.Substring(0, i)), to = Find(path.Substring(i + 1));
            if (from == null || to == null) continue;
            from.SendMessage("OnDragStart", SendMessageOptions.DontRequireReceiver);
            Run(Frame);
            to.SendMessage("OnDrop", from, SendMessageOptions.DontRequireReceiver);
            from.SendMessage("OnDragEnd", SendMessageOptions.DontRequireReceiver);
            return;
        }
        FingerGestures.SwipeDirection direction = FingerGestures.SwipeDirection.Down;
        string last = path.Substring(path.LastIndexOf(' ') + 1);
        if (Enum.TryParse(last, true, out FingerGestures.SwipeDirection named) && Find(path) == null)
        {
            direction = named;
            path = path.Substring(0, path.LastIndexOf(' '));
        }
        GameObject go = Find(path);
        if (go == null || GestureMgr.Instance == null) { output.WriteLine("no object " + path); return; }
        go.SendMessage("OnDragOver", null, SendMessageOptions.DontRequireReceiver);
        GestureMgr.Instance.m_swipeReco.RaiseSwipe(direction);
    }

    static void Type(string path, string text, TextWriter output)
    {
        GameObject go = Find(path);
        // A uGUI input field (the phone's text input): its text, then editing ends.
        UnityEngine.UI.InputField field = go == null ? null : go.GetComponents<UnityEngine.UI.InputField>().FirstOrDefault();
        if (field != null) { field.text = text; field.ActivateInputField(); field.DeactivateInputField(); return; }
        UIInput input = go == null ? null : go.GetComponent<UIInput>();
        if (input == null) { output.WriteLine("no input " + path); return; }
        input.value = text;
        input.Submit();
    }

    /// <summary>Prints the active objects under the UI camera (or PATH) with their label texts and sprites.</summary>
    static void Screen(string path, TextWriter output)
    {
        // A uGUI test scene shows its canvas.
        GameObject top = path == null ? GameFacade.Instance?.m_uiCamera?.gameObject ?? Find("Canvas") : Find(path);
        if (top != null) Print(top.transform, "", output);
        // A line break in a text shows as "\n", as tap names it.
        foreach (string drawn in GUI.Drawn) output.WriteLine(drawn.Replace("\n", "\\n"));
    }

    static void Print(Transform t, string indent, TextWriter output)
    {
        if (!t.gameObject.activeSelf) return;
        string text = t.name;
        UILabel label = t.GetComponent<UILabel>();
        if (label != null && label.text.Length > 0) text += " \"" + label.text + "\"";
        UnityEngine.UI.Text uiText = t.GetComponent<UnityEngine.UI.Text>();
        if (uiText != null && !string.IsNullOrEmpty(uiText.text)) text += " \"" + uiText.text + "\"";
        UISprite sprite = t.GetComponent<UISprite>();
        if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName)) text += " [" + sprite.spriteName + "]";
        if (t.localEulerAngles.z != 0) text += " turned " + Mathf.RoundToInt(t.localEulerAngles.z);
        output.WriteLine(indent + text);
        foreach (Transform child in t) Print(child, indent + "  ", output);
    }
}
