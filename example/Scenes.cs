// The start's part of Unity: builds the Loading scene and GameScene from code, as their scene files would
// hold them (objects by name and path, [SerializeField]s set), registers the SheepObj prefab, runs frames.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// This is game_config.json beside the program's binaries. The Loading builder reads it, and
    /// Program also hands it to the server.
    /// </summary>
    public static string ConfigPath { get { return Path.Combine(AppContext.BaseDirectory, "game_config.json"); } }

    /// <summary>Registers both scenes and the prefabs; ConfigData reads its own json when useLocalConfig.</summary>
    public static void Register(bool _useLocalConfig = false)
    {
        // The Loading scene holds a progress bar starting at fill 0, given to Loading as
        // mProgressBar. It also holds ConfigData with its flag and the config text, and the
        // AndroidUnityMessege object that SDKManager sends through and listens on.
        UnityPlayer.AddScene("Loading", () =>
        {
            var _loading = Make("Loading");
            var _bar = Make("ProgressBar", _loading.transform).AddComponent<Image>();
            _bar.fillAmount = 0;
            Add<Loading>(_loading, "mProgressBar", _bar);
            // The file is read inside the builder, so it is read each time the scene is built; a
            // missing file throws then, not in Register.
            Add<ConfigData>(Make("ConfigData"), "useLocalConfig", _useLocalConfig, "json", new TextAsset(File.ReadAllText(ConfigPath)));
            Make("AndroidUnityMessege").AddComponent<AndroidUnityMessege>();
        });
        UnityPlayer.AddScene("GameScene", BuildGameScene);

        // SheepText is a bare Text label, registered as a resource and also set as the SheepObj
        // prefab's mSheepTextTrans.
        var _label = Make("SheepText");
        _label.AddComponent<Text>();
        UnityPlayer.AddResource("SheepText", _label);
        // SheepObj sits at y 0.18, the same height as Man, with drag 4 and a 0.6 sphere. Its child
        // Sheep has the Animator, and the grandchild Yang has a renderer with two materials.
        var _sheep = Make("SheepObj", null, new Vector3(0, 0.18f, 0));
        Add<Sheep>(_sheep, "mSheepTextTrans", _label.transform);
        _sheep.AddComponent<Rigidbody>().drag = 4;
        _sheep.AddComponent<SphereCollider>().radius = 0.6f;
        var _body = Make("Sheep", _sheep.transform);
        _body.AddComponent<Animator>();
        Make("Yang", _body.transform).AddComponent<Renderer>().materials = new[] { new Material(), new Material() };
        UnityPlayer.AddResource("SheepObj", _sheep);
    }

    /// <summary>The start keeps to 60 frames a second; tests run them at once.</summary>
    public static bool RealTime;

    /// <summary>
    /// One frame of the player loop; with RealTime the 16 ms sleep gives close to 60 frames a
    /// second.
    /// </summary>
    static void Frame()
    {
        UnityPlayer.Frame();
        if (RealTime) System.Threading.Thread.Sleep(16);
    }

    public static void Run(float _seconds)
    {
        // The frame count is seconds times 60, rounded: 0.05 gives 3 and 1 gives 60. Math.Round
        // sends halves to even, so 2.5 frames gives 2.
        for (int i = 0; i < Math.Round(_seconds * 60); i++) Frame();
    }

    /// <summary>Runs frames until _done, for at most _seconds of game time and of real time (for the
    /// server's answer).</summary>
    public static bool RunUntil(Func<bool> _done, float _seconds)
    {
        var _clock = System.Diagnostics.Stopwatch.StartNew();
        // The loop stops once _done holds, or once both limits are spent: at least _seconds*60
        // frames and _seconds of clock. Without RealTime, frames run fast, so the clock usually
        // decides; 10 s means 600 frames or more and 10 s of waiting.
        for (int i = 0; !_done() && (i < _seconds * 60 || _clock.Elapsed.TotalSeconds < _seconds); i++) Frame();
        // _done is checked once more, so a wait that timed out returns false.
        return _done();
    }

    /// <summary>A touch at a screen point: the pad's EventTrigger and the touch input, as the device gives them.</summary>
    public static void Press(float _x, float _y)
    {
        // The touch input is set first, so anything reading Input during OnPointerDown sees the
        // same point.
        Input.Touch(new Vector3(_x, _y, 0));
        Pad().OnPointerDown(new PointerEventData { position = new Vector2(_x, _y) });
    }

    public static void Drag(float _x, float _y)
    {
        Input.Touch(new Vector3(_x, _y, 0));
        Pad().OnDrag(new PointerEventData { position = new Vector2(_x, _y) });
    }

    public static void Release(float _x, float _y)
    {
        // Release only zeroes the touch count; the last touch position is left as set.
        Input.touchCount = 0;
        Pad().OnPointerUp(new PointerEventData { position = new Vector2(_x, _y) });
    }

    /// <summary>
    /// The pad is looked up by name on each call, so it must be GameScene's "GameControllPad"
    /// object.
    /// </summary>
    static GameControllPad Pad() { return GameObject.Find("GameControllPad").GetComponent<GameControllPad>(); }

    /// <summary>
    /// The parent is set before localPosition, so _pos is relative to the parent, or in world space
    /// when there is none.
    /// </summary>
    static GameObject Make(string _name, Transform _parent = null, Vector3 _pos = default, bool _active = true)
    {
        var _go = new GameObject(_name);
        if (_parent != null) _go.transform.SetParent(_parent);
        _go.transform.localPosition = _pos;
        _go.SetActive(_active);
        return _go;
    }

    /// <summary>Adds a component with its serialized fields, given as name, value pairs.</summary>
    static T Add<T>(GameObject _go, params object[] _fields) where T : Component, new()
    {
        T _c = _go.AddComponent<T>();
        for (int i = 0; i < _fields.Length; i += 2)
        {
            FieldInfo _f = null;
            // Walks up from T through its base types, since GetField on a type does not return a
            // base class's private fields. A name found on no type ends with _t null and a
            // NullReferenceException.
            for (Type _t = typeof(T); _f == null; _t = _t.BaseType)
                _f = _t.GetField((string)_fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // Values go in with no conversion, so each pair must hold a name and a value of the
            // field's exact type. An odd count of arguments runs past the array's end.
            _f.SetValue(_c, _fields[i + 1]);
        }
        return _c;
    }

    static T Ui<T>(string _name, Transform _parent, bool _active = true) where T : Component, new()
    {
        // Ui is Make at the parent's origin, plus one component, which it returns.
        return Make(_name, _parent, default, _active).AddComponent<T>();
    }

    /// <summary>A panel: its object under the UI root, with child 0 as the root it shows and hides.</summary>
    static Transform Panel(string _name, Transform _ui, out GameObject _panel)
    {
        // Root is made first, so it is child 0 of the panel, which is the child ThrowRedPacketUI's
        // wait in Program reads.
        _panel = Make(_name, _ui);
        return Make("Root", _panel.transform).transform;
    }

    static void BuildGameScene()
    {
        // The throw camera stands at (0, 6, 7), turned 180° to look toward -z and pitched 50° down
        // at the door. The main camera copies its position and rotation.
        var _throwCam = Make("ThrowSceneCamPos", null, new Vector3(0, 6, 7)).transform;
        _throwCam.rotation = Quaternion.Euler(50, 180, 0);
        Make("ShavedCamPos", null, new Vector3(0, 1, 5));
        var _cam = Make("Main Camera", null, _throwCam.position);
        // The MainCamera tag is what Camera.main looks for.
        _cam.tag = "MainCamera";
        _cam.transform.rotation = _throwCam.rotation;
        _cam.AddComponent<Camera>();

        var _ui = Make("UI").transform;
        // The UI camera is placed at x 100, well away from the field around x 0.
        Ui<Camera>("UICamera", _ui).transform.position = new Vector3(100, 0, -10);
        // SheepNum is the empty parent of the sheep labels; Program's Field reads its children.
        Make("SheepNum", _ui);
        _ui.gameObject.AddComponent<UIManager>();

        Add<GameManager>(Make("GameManager"));
        Make("Target_3DText", null, new Vector3(0, 1, -4)).AddComponent<TextMesh>();
        // The door is at z -3.6 with posts L and R at x -1 and 1. CompleteCol and a 10 by 0.4
        // river trigger lie just inside it, at z -3.2.
        var _door = Make("Door", null, new Vector3(0, 0, -3.6f)).transform;
        Make("L", _door, new Vector3(-1, 0, 0));
        Make("R", _door, new Vector3(1, 0, 0));
        Make("CompleteCol", null, new Vector3(0, 0, -3.2f));
        Make("SheepPool");
        Make("SheepInScene");
        Make("RiverTrigger", null, new Vector3(0, 0, -3.2f)).AddComponent<BoxCollider>().size = new Vector3(10, 2, 0.4f);

        // Man stands at z 3.4, and its ReadySheep is 0.4 nearer the door.
        var _man = Make("Man", null, new Vector3(0, 0.18f, 3.4f));
        var _ready = Make("ReadySheep", _man.transform, new Vector3(0, 0, -0.4f));
        _ready.AddComponent<Renderer>();
        Add<Man>(_man, "mReadySheep", _ready, "mNum", Ui<TextMesh>("Num", _man.transform), "mLine", Make("Line", _man.transform),
            "mTor", Ui<Animator>("Tor", _man.transform));
        Make("GameControllPad").AddComponent<GameControllPad>();

        var _effects = Make("SheepShowUpEffects");
        // Three show-up effects, each with EffectAutoHide.
        for (int i = 0; i < 3; i++) Ui<ParticleSystem>("Effect", _effects.transform).gameObject.AddComponent<EffectAutoHide>();
        _effects.AddComponent<SheepShowUpEffects>();

        BuildShaving(_ui);
        BuildPanels(_ui);

        var _guide = Make("ThrowSceneGuide", _ui);
        // Both teach pages start hidden and are handed to the guide by field name.
        Add<ThrowSceneGuide>(_guide, "teach1", Ui<ClickHide>("Teach1", _guide.transform, false), "teach2", Ui<ClickHide>("Teach2", _guide.transform, false));
        _guide = Make("ShaveingSceneGuide", _ui);
        Add<ShaveingSceneGuide>(_guide, "teach", Ui<ClickHide>("Teach", _guide.transform, false));
        var _toast = Make("ToastManager", _ui);
        Add<ToastManager>(_toast, "mText", Ui<Text>("Text", _toast.transform, false));
        var _sound = Make("SoundManager");
        _sound.AddComponent<AudioSource>();
        // The clip names are the names SoundManager's constants use; PlaySound finds clips by
        // name.
        var _clips = Array.ConvertAll(new[] { "Money", "Shave", "Run", "Bump", "Shot", "Syn", "Hit", "Win" }, _n => new AudioClip { name = _n });
        Add<SoundManager>(_sound, "mClips", _clips);
    }

    /// <summary>The wool: a 9 x 9 grid of vertices on the front of its box, with a 16 x 16 mask.</summary>
    static void BuildShaving(Transform _ui)
    {
        var _scene = Make("ShavingScene");
        // The shaving Root starts hidden, and ShavingScene receives it as root.
        var _root = Make("Root", _scene.transform, default, false);
        var _wool = Make("Wool", _root.transform, new Vector3(0, 1, 10));
        var _mesh = _wool.AddComponent<MeshFilter>().mesh;
        _mesh.vertices = new Vector3[81];
        _mesh.uv = new Vector2[81];
        for (int i = 0; i < 81; i++)
        {
            // Vertex i is column i % 9 and row i / 9, spaced 0.25 from -1 to 1, at z -0.05 on the
            // front of the 0.1-deep box. For example, i = 10 gives (-0.75, -0.75).
            _mesh.vertices[i] = new Vector3(i % 9 * 0.25f - 1, i / 9 * 0.25f - 1, -0.05f);
            // The uv values run from 0 to 8/9 in steps of 1/9; i / 9 divides as integers before
            // the /9f. For example, i = 80 gives (8/9, 8/9).
            _mesh.uv[i] = new Vector2(i % 9 / 9f, i / 9 / 9f);
        }
        _wool.AddComponent<Renderer>();
        // The collider is 2.2 by 2.2, a little larger than the 2 by 2 span of the vertices.
        _wool.AddComponent<BoxCollider>().size = new Vector3(2.2f, 2.2f, 0.1f);
        // Five hidden coin effects under the UI become Wool's mEffect.
        var _coins = new ParticleSystem[5];
        for (int i = 0; i < 5; i++)
        {
            _coins[i] = Ui<ParticleSystem>("Coin", _ui, false);
            _coins[i].gameObject.AddComponent<EffectAutoHide>();
        }
        var _hud = Panel("ShavingGameUI", _ui, out var _panel);
        var _money = Ui<Text>("Text_Money", _hud);
        var _getMoney = Make("GetMoney", _hud, default, false).transform;
        // GetMoney starts hidden and holds Text_GetMoney. The Tool sits at (1, -3, 0) in the HUD.
        Add<ShavingGameUI>(_panel, "mToolTrans", Make("Tool", _hud, new Vector3(1, -3, 0)).transform, "mTimeBar", Ui<Image>("TimeBar", _hud),
            "mTimeText", Ui<Text>("Text_Time", _hud), "mMoneyText", _money, "mGetMoneyTrans", _getMoney,
            "mGetMoneyText", Ui<Text>("Text_GetMoney", _getMoney), "mSkipBtn", Ui<Button>("Btn_Skip", _hud).transform);
        // Wool's money target is the HUD's own Text_Money transform.
        Add<Wool>(_wool, "mTex", new Texture2D(16, 16), "mEffect", _coins, "mMoneyText", _money.transform);
        Add<ShavingScene>(_scene, "wool", _wool.GetComponent<Wool>(), "root", _root, "mEffect", Make("Effect", _root.transform));
    }

    static void BuildPanels(Transform _ui)
    {
        var _root = Panel("MainUI", _ui, out var _panel);
        var _progress = Make("LevelProgress", _root);
        Ui<Text>("Text_level", Ui<Image>("Fill", _progress.transform).transform);
        // MainUI's level label is the child of LevelProgress's Fill image.
        Add<MainUI>(_panel, "hideInAwake", false, "mMoneyText", Ui<Text>("Text_Money", _root), "mLevelProgress", _progress.transform);
        // Btn_ClockIn carries a BtnSendActionLog with id 2003.
        Add<BtnSendActionLog>(Ui<Button>("Btn_ClockIn", _root).gameObject, "id", 2003);
        Ui<Button>("Btn_Option", _root);
        Ui<Button>("Btn_Draw", _root).gameObject.AddComponent<HideInWhitePackage>();

        _root = Panel("ThrowRedPacketUI", _ui, out _panel);
        var _getMoney = Make("GetMoney", _root, default, false).transform;
        // GetMoney is hidden and holds the money text and both claim buttons; the tips text lies
        // directly under Root.
        Add<ThrowRedPacketUI>(_panel, "mGetMoneyText", Ui<Text>("Text_Money", _getMoney), "mCheckInTips", Ui<Text>("Text_Tips", _root),
            "mDoubleGetBtn", Ui<Button>("Btn_Double", _getMoney), "mSingleGetBtn", Ui<Button>("Btn_Single", _getMoney), "mGetMoneyUI", _getMoney);
        Ui<Button>("Btn_Exit", _root).gameObject.AddComponent<BtnShowHideBanner>();

        Panel("LoseUI", _ui, out _panel);
        _panel.AddComponent<LoseUI>();

        _root = Panel("ClockInUI", _ui, out _panel);
        var _days = Make("Btns", _root).transform;
        // There are 30 buttons, Day1 to Day30. Each has a hidden Image_ClockOK and an
        // Image_RedPack.
        for (int i = 1; i <= 30; i++)
        {
            var _day = Ui<Button>("Day" + i, _days).transform;
            Make("Image_ClockOK", _day, default, false);
            var _redPack = Make("Image_RedPack", _day).transform;
            // Only days 5, 10, 20 and 30 get a label, with 1, 5, 15 and 30 followed by 元; other
            // days get no Text.
            int _yuan = i == 5 ? 1 : i == 10 ? 5 : i == 20 ? 15 : i == 30 ? 30 : 0;
            if (_yuan > 0) Ui<Text>("Text", _redPack).text = _yuan + "元";
        }
        Add<ClockInUI>(_panel, "mTotalDaysText1", Ui<Text>("Text_Days1", _root), "mTotalDaysText2", Ui<Text>("Text_Days2", _root),
            "mTodayWatchADText", Ui<Text>("Text_TodayAD", _root), "mBtns", _days);

        _root = Panel("DrawalUI", _ui, out _panel);
        var _condition = Make("TiaoJian", _root).transform;
        Ui<Text>("Text_ClockDay", _condition);
        Ui<Text>("Text_ClockOver", _condition);
        Ui<Text>("Text", Ui<Image>("Fill", _condition).transform);
        var _moneyBtns = Make("MoneyBtns", _root).transform;
        Make("Title", _moneyBtns);
        // Five tier buttons, Btn0 to Btn4, follow the Title child.
        for (int i = 0; i < 5; i++) Ui<Button>("Btn" + i, _moneyBtns);
        var _records = Make("Records", _root, default, false).transform;
        // The Record template is hidden inside the hidden Records. DrawalUI gets it as
        // mRecordPrefab and Records' Content as mRecordContent.
        var _record = Make("Record", _records, default, false).transform;
        Ui<Text>("Time", _record);
        Ui<Text>("Money", _record);
        Add<DrawalUI>(_panel, "mAgreeToggle", Ui<Toggle>("Toggle_Agree", _root), "mTixianTiaoJian", _condition, "mMoneyBtnsTrans", _moneyBtns,
            "mRecordPrefab", _record, "mRecordContent", Make("Content", _records).transform, "mRecordTrans", _records,
            "mBindText", Ui<Text>("Text_Bind", _root), "mMoneyText", Ui<Text>("Text_Money", _root));

        _root = Panel("LucyDrawUI", _ui, out _panel);
        var _drawBtns = Make("Btns", _root).transform;
        // Four draw buttons, each with a prize count text and a time text.
        for (int i = 0; i < 4; i++)
        {
            var _btn = Ui<Button>("Btn" + i, _drawBtns).transform;
            Ui<Text>("Text_PriNum", _btn);
            Ui<Text>("Text_Time", _btn);
        }
        Add<LucyDrawUI>(_panel, "mTeachTrans", Make("Teach", _root, default, false).transform, "mDrawTips", Make("Tips", _root, default, false).transform,
            "mBtns", _drawBtns, "mRandomNameText1", Ui<Text>("Text_Name1", _root), "mRandomNameText2", Ui<Text>("Text_Name2", _root),
            "mRandomMoneyText1", Ui<Text>("Text_Money1", _root), "mRandomMoneyText2", Ui<Text>("Text_Money2", _root));

        _root = Panel("OptionUI", _ui, out _panel);
        Add<OptionUI>(_panel, "mMoneyText", Ui<Text>("Text_Money", _root), "mVesionText", Ui<Text>("Text_Version", _root),
            "mCanSoundToggle", Ui<Toggle>("Toggle_Mute", _root), "yaoqingma", Ui<Text>("Text_Code", _root),
            "friendYaoqingma", Ui<Text>("Text_MyCode", _root), "idText", Ui<Text>("Text_ID", _root));

        // FlyingRedPacket's only content is a button under its Root.
        _root = Panel("FlyingRedPacket", _ui, out _panel);
        Ui<Button>("Btn", _root);
        _panel.AddComponent<FlyingRedPacket>();
    }
}
