/*
 * Builds the match scene in code and then answers typed lines on its behalf. Build joins a room
 * when none is joined yet and fills in the car texture and language preferences. It then registers
 * the car and ball prefabs and creates the camera, canvases, arena, GameManager, clock, goals,
 * chat, ping, boost pads, team and mute UI and the arrow decoration. Component fields are assigned
 * directly when public and through Set's reflection when not. Command joins remote players onto
 * the spawn points BuildManager made, forwards their ready RPC and streamed states, and drives the
 * chat field and camera sliders. Command finds objects again by the names Make gave them, so a
 * rename in Build must be matched there.
 */
using System.Globalization;
using System.Reflection;
using ExitGames.Client.Photon;
using ObvaTro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The match scene (build index 1) as the lobby leaves it and its scene file holds it: this client
/// in a room of the cloud stand-in, the network prefabs registered, then the scene objects in the
/// order their Awakes need (camera and canvases, then GameManager, the clock, goals, chat, pads).
/// Orange (team red) plays on the +z half, purple (team blue) on the -z half.
/// </summary>
public static class MatchScene
{
    /// <summary>
    /// Numbers in typed lines are parsed with invariant rules, so "2.5" reads as two and a half
    /// whatever the machine's locale.
    /// </summary>
    static readonly CultureInfo inv = CultureInfo.InvariantCulture;

    /// <summary>The lobby's team choice for a match started on its own (the start's --team).</summary>
    public static PunTeams.Team Team = PunTeams.Team.red;

    public static void Build()
    {
        // When no room is joined yet, this joins one named Match. Its properties set match time 5,
        // ball weight 1, ball 0 and both scores 0. The player's properties carry the --team choice
        // as a byte.
        if (!PhotonNetwork.inRoom)
        {
            Hashtable room = new Hashtable { { "matchTime", 5 }, { "ballweight", 1 }, { "ball", 0 }, { "orange_score", 0 }, { "purple_score", 0 } };
            // With no save, the default line is encrypted only to be decrypted again, so both
            // cases yield the plain comma-separated profile; field 0 becomes the player's name.
            string profile = AesEncryptor.Decrypt(PlayerPrefs.GetString("GameData", AesEncryptor.Encrypt("Nobbie,0,0,0,0,0,0,0,0")));
            PhotonCloud.JoinRoom("Match", room, profile.Split(',')[0], new Hashtable { { "team", (byte)Team } });
        }
        // The garage hands over the car's texture; started here directly, the car's first one.
        if (string.IsNullOrEmpty(PhotonNetwork.player.SelectedTextureOfTheCar))
        {
            string profile = AesEncryptor.Decrypt(PlayerPrefs.GetString("GameData", AesEncryptor.Encrypt("Nobbie,0,0,0,0,0,0,0,0")));
            // The texture number is profile field 1 times five plus one, the first of that car's
            // five textures: field 1 = 2 gives "11", matching the menu's button numbering k * 5 +
            // b + 1.
            PhotonNetwork.player.SelectedTextureOfTheCar = (int.Parse(profile.Split(',')[1]) * 5 + 1).ToString();
        }
        // The menu saves a language (EN when none was picked) before any match.
        if (!PlayerPrefs.HasKey("SLanguageL"))
            PlayerPrefs.SetString("SLanguageL", "EN");
        // Car0 to Car8 and Ball0 to Ball4 are registered under these names; Command's remote join
        // instantiates a car by one of them.
        RegisterPrefabs();

        // The camera starts at z = 220, on orange's +z half, behind the orange spawns at z = 200.
        GameObject cam = Make("MainCamera", null, new Vector3(0, 5, 220));
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<RLCamera>();
        CarTextureSize sizes = Make("CarTextureSize", null, Vector3.zero).AddComponent<CarTextureSize>();
        // There are 46 slots so texture numbers 1 to 45 index directly; slot 0 stays 0 and the
        // others get 100.
        sizes.TextureSize = new long[46];
        for (int i = 1; i < 46; i++)
            sizes.TextureSize[i] = 100;
        Make("HUDCanvas", null, Vector3.zero).AddComponent<Canvas>();
        // The sixth child of the controls canvas is the boost bar.
        GameObject controls = Make("CarControlsCanvas", null, Vector3.zero);
        controls.AddComponent<Canvas>();
        // Creation order fixes the child indices: Joystick is child 0 and BoostBar child 5. A
        // fillAmount of 1 starts every image, the boost bar included, full.
        foreach (string n in new[] { "Joystick", "JumpButton", "BoostButton", "CamButton", "ChatButton", "BoostBar" })
            Make(n, controls.transform, Vector3.zero).AddComponent<Image>().fillAmount = 1;
        // The camera's defaults: height 2 of 0..10, distance 10 of 5..30.
        for (int i = 0; i < 2; i++)
        {
            Slider s = Make(i == 0 ? "HeightSlider" : "DistanceSlider", controls.transform, Vector3.zero).AddComponent<Slider>();
            s.minValue = i * 5;
            s.maxValue = i == 0 ? 10 : 30;
            s.value = i == 0 ? 2 : 10;
        }

        GameObject arena = Make("Arena", null, Vector3.zero);
        Make("Floor", arena.transform, Vector3.zero).AddComponent<MeshCollider>();
        // The LimitedArea collider sits 20 units under the floor.
        GameObject limit = Make("LimitedArea", arena.transform, new Vector3(0, -20, 0));
        limit.AddComponent<MeshCollider>();
        limit.AddComponent<LimitedArea>();

        BuildManager(controls.transform);
        BuildClock(controls.transform);
        foreach (float z in new[] { 260f, -260f })
        {
            // z = 260 puts the orange goal on the +z half and -260 the purple one on the -z half.
            GameObject goal = Make(z > 0 ? "GoalPostOrange" : "GoalPostPurple", null, new Vector3(0, 0, z));
            goal.AddComponent<BoxCollider>().isTrigger = true;
            goal.AddComponent<AudioSource>();
            goal.AddComponent<PhotonView>();
            Make("Cheer", goal.transform, goal.transform.position).AddComponent<AudioSource>();
            // GoalPost's wave field, public or not, gets a prefab holding one ParticleSystem.
            Set(goal.AddComponent<GoalPost>(), "wave", Host.Prefab("GoalWave", w => w.AddComponent<ParticleSystem>()));
        }
        BuildChat(controls.transform);
        GameObject ping = Make("Ping", null, Vector3.zero);
        ping.AddComponent<PhotonView>();
        ping.AddComponent<Ping>();
        for (int i = 0; i < 4; i++)
        {
            // The pads sit at x ±150, z ±100. i = 0 and 1 lie on the +z side at x -150 then 150,
            // and i = 2 and 3 on the -z side; their names run BoostPad1 to BoostPad4.
            GameObject pad = Make("BoostPad" + (i + 1), null, new Vector3(i % 2 == 0 ? -150 : 150, 0, i < 2 ? 100 : -100));
            pad.AddComponent<PhotonView>();
            pad.AddComponent<SphereCollider>().isTrigger = true;
            pad.AddComponent<AudioSource>();
            Make("Glow", pad.transform, pad.transform.position).AddComponent<ParticleSystem>().Play();
            Make("Sparks", pad.transform, pad.transform.position).AddComponent<ParticleSystem>().Play();
            // PowerupsSync is added after both particle children exist and have been started.
            pad.AddComponent<PowerupsSync>();
        }
        UiAccordingTeam team = Make("UiAccordingTeam", controls.transform, Vector3.zero).AddComponent<UiAccordingTeam>();
        team.gameObject.AddComponent<Image>();
        team.TeamOrange = new Sprite("TeamOrange");
        team.TeamPurple = new Sprite("TeamPurple");
        // Two mute rows, Mute0 and Mute1, each get a Name text child; MuteSetting reaches them
        // through Par, the list's parent.
        GameObject par = Make("MuteList", controls.transform, Vector3.zero);
        for (int i = 0; i < 2; i++)
            Make("Name", Make("Mute" + i, par.transform, Vector3.zero).transform, Vector3.zero).AddComponent<Text>();
        Make("MuteSetting", null, Vector3.zero).AddComponent<MuteSetting>().Par = par;
        BuildDecoration();
    }

    /// <summary>
    /// The countdown, result panel and notification start inactive on the controls canvas. The
    /// GameManager object then receives them, the two score texts, three spawn points per team, the
    /// ball spawn and two clips.
    /// </summary>
    static void BuildManager(Transform canvas)
    {
        GameObject counter = Make("CountDown", canvas, Vector3.zero);
        Make("CountText", counter.transform, Vector3.zero).AddComponent<Text>().text = "wait";
        // GetChild(0) is CountText, the only child just made; its Language key matches its "wait"
        // text.
        counter.transform.GetChild(0).gameObject.AddComponent<Language>().Key = "wait";
        counter.SetActive(false);
        GameObject result = Make("ResultPanel", canvas, Vector3.zero);
        Text resultText = Make("ResultText", result.transform, Vector3.zero).AddComponent<Text>();
        result.SetActive(false);
        Text note = Make("Notification", canvas, Vector3.zero).AddComponent<Text>();
        note.gameObject.SetActive(false);

        GameObject manager = Make("GameManager", null, Vector3.zero);
        manager.AddComponent<AudioSource>();
        manager.AddComponent<PhotonView>();
        manager.AddComponent<ReadyStatusChecker>();
        // countDown is public and set directly; the remaining fields go through Set.
        GameManager gm = manager.AddComponent<GameManager>();
        gm.countDown = counter;
        Set(gm, "txt_orangeScore", Make("OrangeScore", canvas, Vector3.zero).AddComponent<Text>());
        Set(gm, "txt_purpleScore", Make("PurpleScore", canvas, Vector3.zero).AddComponent<Text>());
        Set(gm, "txt_notification", note);
        Set(gm, "resultPanel", result);
        Set(gm, "txt_result", resultText);
        // Orange spawns at z = 200 turned 180 degrees to face -z, and purple at z = -200 facing
        // +z, so both rows face the centre.
        Set(gm, "orangeSpawn", Spawns("Orange", 200, 180));
        Set(gm, "purpleSpawn", Spawns("Purple", -200, 0));
        // A height of 4.61 is 0.01 above the 4.6 radius given to balls 0 to 3.
        Set(gm, "ballSpawn", Make("BallSpawn", null, new Vector3(0, 4.61f, 0)).transform);
        Set(gm, "clips", new[] { new AudioClip(), new AudioClip() });
    }

    /// <summary>
    /// Returns three points in a row: index 0, 1 and 2 sit at x -20, 0 and 20, at height 0.81 and
    /// the given z, turned by yaw about y. Command picks one by name, team + "Spawn" + slot % 3.
    /// </summary>
    static Transform[] Spawns(string team, float z, float yaw)
    {
        Transform[] t = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            t[i] = Make(team + "Spawn" + i, null, new Vector3((i - 1) * 20, 0.81f, z)).transform;
            t[i].rotation = Quaternion.Euler(0, yaw, 0);
        }
        return t;
    }

    static void BuildClock(Transform canvas)
    {
        // The clock's minute and second texts sit on the controls canvas, and its two clips are
        // fresh.
        GameObject timer = Make("NetworkTimer", null, Vector3.zero);
        timer.AddComponent<AudioSource>();
        timer.AddComponent<PhotonView>();
        NetworkTimer nt = timer.AddComponent<NetworkTimer>();
        Set(nt, "minuteText", Make("Minutes", canvas, Vector3.zero).AddComponent<Text>());
        Set(nt, "secondText", Make("Seconds", canvas, Vector3.zero).AddComponent<Text>());
        Set(nt, "ui", new[] { new AudioClip(), new AudioClip() });
    }

    static void BuildChat(Transform canvas)
    {
        // LobbyChat lives on its own object. Its scroll view, with scrollbar and history text, and
        // its input field sit on the canvas. Command's chat line finds ChatInput by that name.
        GameObject chat = Make("LobbyChat", null, Vector3.zero);
        chat.AddComponent<PhotonView>();
        GameObject view = Make("ChatView", canvas, Vector3.zero);
        ScrollRect sv = view.AddComponent<ScrollRect>();
        sv.verticalScrollbar = Make("Scrollbar", view.transform, Vector3.zero).AddComponent<Scrollbar>();
        LobbyChat lc = chat.AddComponent<LobbyChat>();
        Set(lc, "sv_chat", sv);
        Set(lc, "if_chat", Make("ChatInput", canvas, Vector3.zero).AddComponent<InputField>());
        Set(lc, "txt_chatHistory", Make("ChatHistory", view.transform, Vector3.zero).AddComponent<Text>());
    }

    // Six arrow groups of five, three behind each goal.
    static void BuildDecoration()
    {
        Decoration d = Make("Decoration", null, Vector3.zero).AddComponent<Decoration>();
        d.normal_hight = 0.5f;
        d.glow_hight = 1.5f;
        d.Current_Glow_ID = 5;
        d.Group = new GameObject[6];
        for (int g = 0; g < 6; g++)
        {
            // Groups 0 to 2 sit at z = 280, 20 past the orange goal at 260, and groups 3 to 5 at
            // -280. g % 3 spreads each trio across x -40, 0 and 40.
            d.Group[g] = Make("Arrows" + g, null, new Vector3((g % 3 - 1) * 40, 0, g < 3 ? 280 : -280));
            for (int i = 0; i < 5; i++)
                Make("Arrow" + i, d.Group[g].transform, d.Group[g].transform.position + new Vector3(0, 0.5f, i * 4));
        }
        d.Orange_arrow_group_1 = new GameObject[5]; d.Orange_arrow_group_2 = new GameObject[5]; d.Orange_arrow_group_3 = new GameObject[5];
        d.Purple_arrow_group_1 = new GameObject[5]; d.Purple_arrow_group_2 = new GameObject[5]; d.Purple_arrow_group_3 = new GameObject[5];
    }

    static void RegisterPrefabs()
    {
        // The HUDBar prefab is built once and handed to all nine cars; BallProjection below is
        // likewise shared by all five balls.
        GameObject hud = Host.Prefab("HUDBar", h =>
        {
            h.AddComponent<Image>();
            Make("PlayerName", h.transform, Vector3.zero).AddComponent<Text>();
        });
        for (int c = 0; c < 9; c++)
            PhotonCloud.RegisterPrefab("Car" + c, Host.Prefab("Car" + c, car => BuildCar(car, hud)));
        GameObject projection = Host.Prefab("BallProjection", p => p.AddComponent<Projection>());
        // Ball 4 is the one with a mesh collider (GoalPost looks for it by the room's "ball").
        for (int b = 0; b < 5; b++)
        {
            // A for loop shares one variable across iterations, so a lambda run after the loop
            // would otherwise see b = 5 for every ball.
            int kind = b;
            PhotonCloud.RegisterPrefab("Ball" + b, Host.Prefab("Ball" + b, ball =>
            {
                ball.tag = "Ball";
                ball.AddComponent<PhotonView>();
                Rigidbody r = ball.AddComponent<Rigidbody>();
                // Balls start kinematic with their ConstantForce off.
                r.isKinematic = true;
                ball.AddComponent<ConstantForce>().enabled = false;
                if (kind == 4)
                    ball.AddComponent<MeshCollider>().convex = true;
                else
                    ball.AddComponent<SphereCollider>().radius = 4.6f;
                ball.AddComponent<AudioSource>();
                ball.AddComponent<LineRenderer>();
                Make("Flare1", ball.transform, Vector3.zero).AddComponent<LensFlare>();
                Make("Flare2", ball.transform, Vector3.zero).AddComponent<LensFlare>();
                NetworkSphere ns = ball.AddComponent<NetworkSphere>();
                // Every ball's NetworkSphere gets the same projection prefab and two fresh
                // materials.
                Set(ns, "projection", projection);
                Set(ns, "tex", new Material());
                Set(ns, "lght", new Material());
                ball.AddComponent<BallSync>();
            }));
        }
    }

    /// <summary>
    /// Fills one car prefab: physics, three audio sources, a body with two materials, four wheels
    /// and the boost and skid particles. It then adds the controller, sound, sync, material and HUD
    /// components wired to those parts.
    /// </summary>
    static void BuildCar(GameObject car, GameObject hud)
    {
        car.AddComponent<PhotonView>();
        car.AddComponent<Rigidbody>().mass = 100;
        // Convex lets the mesh collider sit on the non-kinematic Rigidbody of mass 100.
        car.AddComponent<MeshCollider>().convex = true;
        car.AddComponent<ConstantForce>().enabled = false;
        // ad[0] engine, ad[1] boost, ad[2] jump.
        for (int i = 0; i < 3; i++)
            car.AddComponent<AudioSource>();
        GameObject body = Make("Body", car.transform, Vector3.zero);
        MeshRenderer bodyRender = body.AddComponent<MeshRenderer>();
        bodyRender.materials = new[] { new Material(), new Material() };
        GameObject[] wheels = new GameObject[4];
        MeshRenderer[] wheelRenders = new MeshRenderer[4];
        string[] names = { "WheelLF", "WheelRF", "WheelLB", "WheelRB" };
        for (int i = 0; i < 4; i++)
        {
            // Wheel order matters. Index 0 (LF) sits at x -1, z 1.4, 1 (RF) at x 1, and 2 (LB) and
            // 3 (RB) at z -1.4, all 0.4 below the origin. FunCarController takes them in that
            // order below.
            wheels[i] = Make(names[i], car.transform, new Vector3(i % 2 == 0 ? -1 : 1, -0.4f, i < 2 ? 1.4f : -1.4f));
            Mesh mesh = new Mesh();
            mesh.bounds = new Bounds(Vector3.zero, new Vector3(0.3f, 0.8f, 0.8f));
            wheels[i].AddComponent<MeshFilter>().mesh = mesh;
            wheelRenders[i] = wheels[i].AddComponent<MeshRenderer>();
            wheelRenders[i].material = new Material();
            wheels[i].AddComponent<WheelRotate>();
        }
        // The same two particle systems go to FunCarController, CarSync and MaterialsOfCar, so all
        // three act on the same boost effects.
        ParticleSystem big = Make("BigBoost", car.transform, Vector3.zero).AddComponent<ParticleSystem>();
        ParticleSystem small = Make("SmallBoost", car.transform, Vector3.zero).AddComponent<ParticleSystem>();
        FunCarController fcc = car.AddComponent<FunCarController>();
        fcc.enabled = false;
        fcc.wheelLeftFront = wheels[0];
        fcc.wheelRightFront = wheels[1];
        fcc.wheelLeftBack = wheels[2];
        fcc.wheelRightBack = wheels[3];
        fcc.tirePhysicsMat = new PhysicMaterial();
        fcc.boostParticals = new[] { big };
        fcc.SmallBoostParticals = new[] { small };
        fcc.SkidSmoke = new[] { Make("SkidSmoke", car.transform, Vector3.zero).AddComponent<ParticleSystem>() };
        car.AddComponent<CarSound>().enabled = false;
        car.AddComponent<NetworkPlayer>();
        CarSync sync = car.AddComponent<CarSync>();
        sync.boostParticals = new[] { big };
        sync.SmallBoostParticals = new[] { small };
        MaterialsOfCar moc = car.AddComponent<MaterialsOfCar>();
        // Five booster colours: red, orange (1, 0.5, 0), yellow, green and blue.
        moc.BoosterColor = new Color[] { Color.red, new Color(1, 0.5f, 0), Color.yellow, Color.green, Color.blue };
        moc.Partical = new[] { big, small };
        moc.CarBodyRender = bodyRender;
        moc.Wheels = wheelRenders;
        Set(car.AddComponent<HUDBar>(), "HUDPrefab", hud);
    }

    /// <summary>
    /// Lines for the other side of the network: "remote join NAME orange|purple [CAR]",
    /// "remote ready NAME", "remote stream OBJECT X Y Z [VZ]" (the owner's car or ball state),
    /// "chat TEXT" (typed into the chat field and sent), "slider height|distance VALUE",
    /// "ping MS".
    /// </summary>
    public static bool Command(string[] w)
    {
        // A missing word throws IndexOutOfRangeException, which Program reports as "missing
        // argument". An unknown first word returns false, which Program turns into an unknown-line
        // error.
        if (w[0] == "chat")
        {
            // The words after "chat" are joined by single spaces; a bare "chat" sends an empty
            // string.
            Host.Find("ChatInput").GetComponent<InputField>().text = string.Join(" ", w, 1, w.Length - 1);
            Object.FindObjectOfType<LobbyChat>().Send();
        }
        else if (w[0] == "slider")
        {
            // Any second word other than height drives the distance slider.
            Slider s = Host.Find(w[1] == "height" ? "HeightSlider" : "DistanceSlider").GetComponent<Slider>();
            s.value = float.Parse(w[2], inv);
            // The slider's value is set first, then the camera's change handler is called with
            // that slider, as a UI event would do.
            RLCamera cam = Camera.main.GetComponent<RLCamera>();
            if (w[1] == "height")
                cam.CarHeightChange(s);
            else
                cam.CarDistanceChange(s);
        }
        else if (w[0] == "ping")
        {
            PhotonCloud.Ping = int.Parse(w[1]);
        }
        else if (w[0] == "remote" && w[1] == "join")
        {
            // Both purple and blue select team blue; any other word puts the player on red.
            bool purple = w[3] == "purple" || w[3] == "blue";
            PhotonPlayer p = PhotonCloud.AddRemotePlayer(w[2], new Hashtable { { "team", (byte)(purple ? PunTeams.Team.blue : PunTeams.Team.red) } });
            // The slot is their place among their team's players, as GameManager takes it.
            int slot = 0;
            // With two purple players already listed, a third gets slot 2 and PurpleSpawn2; a
            // fourth wraps to PurpleSpawn0 through slot % 3.
            foreach (PhotonPlayer other in PhotonNetwork.playerList)
                if (other != p && (other.GetTeam() == PunTeams.Team.blue) == purple)
                    slot++;
            Transform spawn = Host.Find((purple ? "PurpleSpawn" : "OrangeSpawn") + (slot % 3)).transform;
            // An optional fifth word picks the prefab, Car0 to Car8; without it the car is Car0.
            GameObject car = PhotonCloud.InstantiateRemote("Car" + (w.Length > 4 ? w[4] : "0"), p, spawn.position, spawn.rotation);
            // Their client streams its car from the spawn point on.
            PhotonCloud.ReceiveStream(car.GetComponent<PhotonView>(), p, spawn.position, spawn.rotation, Vector3.zero, Vector3.zero);
        }
        else if (w[0] == "remote" && w[1] == "ready")
        {
            // GameManager's CheckPlayerSpanws RPC arrives as if sent by the named player; Remote
            // throws when there is no such player.
            PhotonCloud.ReceiveRpc(Host.Find("GameManager").GetComponent<PhotonView>(), Remote(w[2]), "CheckPlayerSpanws");
        }
        else if (w[0] == "remote" && w[1] == "stream")
        {
            // The named object must carry a PhotonView, and its owner is given as the sender.
            PhotonView view = Host.Find(w[2]).GetComponent<PhotonView>();
            Vector3 pos = new Vector3(float.Parse(w[3], inv), float.Parse(w[4], inv), float.Parse(w[5], inv));
            // Only z velocity can be typed, and rotation is identity: "remote stream OBJ 1 2 3 -4"
            // gives position (1, 2, 3) and velocity (0, 0, -4).
            Vector3 vel = new Vector3(0, 0, w.Length > 6 ? float.Parse(w[6], inv) : 0);
            PhotonCloud.ReceiveStream(view, view.owner, pos, Quaternion.identity, vel, Vector3.zero);
        }
        else
        {
            return false;
        }
        return true;
    }

    static PhotonPlayer Remote(string name)
    {
        // A linear search of the other players; when names repeat, the first match wins.
        foreach (PhotonPlayer p in PhotonNetwork.otherPlayers)
            if (p.name == name)
                return p;
        throw new System.Exception("no remote player " + name);
    }

    static GameObject Make(string name, Transform parent, Vector3 localPos)
    {
        GameObject g = new GameObject(name);
        // SetParent keeps the world position, but localPosition is set right after, so localPos
        // ends up relative to the parent, or to the world when parent is null.
        if (parent != null)
            g.transform.SetParent(parent);
        g.transform.localPosition = localPos;
        return g;
    }

    // Private [SerializeField] inspector values, set as the scene file would.
    static void Set(object target, string field, object value)
    {
        // The field is looked up on the runtime type, public or not. Private fields declared on a
        // base class are not found with these flags. A name with no field makes GetField return
        // null, so SetValue throws NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }
}
