// The game's scene, built in code as the host loads it (Unity scenes are not written); art is blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public static class DemoScene
{
    public static GameObject ground, ring;
    public static Button startButton, shopButton, randomButton, videoButton;

    public static void Build()
    {
        Host.Reset();
        Color[] colors = { new Color(1, 0, 0), new Color(0, 1, 0), new Color(0, 0, 1), new Color(1, 1, 0), new Color(0, 1, 1), new Color(1, 0, 1) };
        ring = Make("Ring", null, Const.RingTag);
        ring.AddComponent<Renderer>();
        Ring rings = ring.AddComponent<Ring>();
        rings.RingColors = colors[..3];
        rings.borderColors = colors[3..];
        rings.borderSprites = new[] { Add<SpriteRenderer>("Border1", ring.transform), Add<SpriteRenderer>("Border2", ring.transform) };
        GameObject wall = Add<Collider>("Wall", null).gameObject;
        ground = Make("Ground", null, Const.GroundTag);
        ground.AddComponent<Ground>();

        PlayerController human = Top("Human", Const.HumanTag, new Vector3(0, 0, -6)).AddComponent<PlayerController>();
        human.crown = Make("Crown", human.transform, active: false);
        human.jumpTrigger = Make("JumpTrigger");
        for (int i = 0; i < 3; i++)
        {
            PlayerAutoMove robot = Top("Robot" + i, Const.RobotTag, new Vector3(6 * i - 6, 0, 6)).AddComponent<PlayerAutoMove>();
            robot.playerType = PlayerType.Robot;
            robot.nav = robot.gameObject.AddComponent<NavMeshAgent>();
        }

        GameObject spinner = Host.Asset(Make("Spinner"));
        spinner.AddComponent<Animator>();
        Add<SpriteRenderer>("Sprite", spinner.transform);
        Add<Renderer>("Down", Make("Group01", spinner.transform).transform);
        GameObject label = Host.Asset(Make("Label"));
        Add<Text>("Name", label.transform);
        Add<Image>("Flag", label.transform);

        GameObject managers = Make("Managers");
        GameManager game = managers.AddComponent<GameManager>();
        DataManager data = managers.AddComponent<DataManager>();
        data.targetData = new[] { 0, 10, 30, 2, 4, 6, 1, 3, 5 };
        PlayerManager players = managers.AddComponent<PlayerManager>();
        players.playerList = new List<GameObject>();
        players.m_addScale = 0.1f;
        players.m_addMass = 0.5f;
        players.collisionEffect = Host.Asset(Make("CollisionEffect"));
        players.spinnerPrefab = spinner;
        players.flags = Art("Flag", 4);
        players.spinnerFaces = Art("Face", 9);
        players.spinnerDownColors = colors.ToList();
        players.randomPos = Enumerable.Range(0, 3).Select(i => Make("Point" + i, position: new Vector3(4 * i - 4, 0, 2)).transform).ToList();
        players.RingCenter = ring.transform;
        players.initForce = 8;
        players.enermyForce = 20;
        players.selfForce = 10;
        players.wall = wall;
        Make("Camera").AddComponent<CameraFollowTarget>().offset = new Vector3(0, 12, -10);

        Transform canvas = Make("Canvas").transform;
        UIEvent ui = canvas.gameObject.AddComponent<UIEvent>();
        ui.killNumTxt = Add<Text>("KillNum", canvas);
        ui.addScoreTxt = Add<Text>("AddScore", canvas);
        ui.addScoreTxt.gameObject.SetActive(false);
        UIFollowManager follow = Add<UIFollowManager>("Labels", canvas);
        follow.labelPrefab = label;
        follow.offset = new Vector3(0, 2, 0);
        startButton = Bind("Btn_Start", canvas, game.StartGame);
        videoButton = Bind("Btn_Video", canvas, null);
        videoButton.onClick.AddListener(videoButton.gameObject.AddComponent<MovieTest>().OnClick);

        GameObject shop = Make("PanelShop", canvas, active: false);
        PanelShop panel = shop.AddComponent<PanelShop>();
        shopButton = Bind("Btn_Shop", canvas, () => shop.SetActive(true));
        randomButton = Bind("Btn_Random", shop.transform, players.RandomSpinner);
        panel.unlockTxt = Add<Text>("UnlockTxt", shop.transform).gameObject;
        ui.btnParent = Make("Buttons", shop.transform).transform;
        ui.levelStartIndex = 3;
        ui.winStartIndex = 6;
        for (int i = 0; i < 9; i++)
        {
            Button button = Bind("Btn" + i, ui.btnParent, null);
            SpinnerBtn spinnerBtn = button.gameObject.AddComponent<SpinnerBtn>();
            spinnerBtn.isUnlock = i == 0;
            button.onClick.AddListener(spinnerBtn.OnClick);
            Add<Image>("Image", button.transform);
            Add<Image>("Mask", button.transform);
            if (i < ui.levelStartIndex) Add<Text>("Price", button.transform).text = data.targetData[i].ToString();
        }
        panel.messageBox = Make("MessageBox", shop.transform, active: false);
        Transform message = Make("Message", panel.messageBox.transform).transform;
        Add<Image>("Image", Make("MsgImg", message).transform);
        Add<Text>("TxtCplt", message);
        Add<Text>("TxtCrtAndCplt", message);
        Add<Text>("Text", Bind("Btn_Buy", Make("BuyAndTry", message).transform, panel.BuySpinner).transform);
        Add<Text>("Text", Bind("Btn_Buy", message, panel.BuySpinner).transform);
        Bind("Btn_Try", message, panel.TrySpinner);
        Bind("Btn_Close", message, panel.HideMessageBox);
        Host.Load();
    }

    /// <summary>The message box's part at path under Message.</summary>
    public static Transform Box(string path) => Singleton<PanelShop>.Instance.messageBox.transform.Find("Message/" + path);

    static GameObject Top(string name, string tag, Vector3 position)
    {
        GameObject top = Make(name, null, tag, position: position);
        top.AddComponent<Rigidbody>().isKinematic = true;
        top.AddComponent<Collider>();
        Add<ParticleSystem>("Particle", Make("Line", top.transform, active: false).transform);
        return top;
    }

    static GameObject Make(string name, Transform parent = null, string tag = "Untagged", bool active = true, Vector3 position = default)
    {
        GameObject go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent);
        go.transform.position = position;
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Transform parent) where T : Component, new() => Make(name, parent).AddComponent<T>();

    static List<Sprite> Art(string name, int count) => Enumerable.Range(0, count).Select(i => new Sprite { name = name + i }).ToList();

    static Button Bind(string name, Transform parent, Action click)
    {
        Button button = Add<Button>(name, parent);
        if (click != null) button.onClick.AddListener(click);
        return button;
    }
}
