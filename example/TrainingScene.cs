/*
 * Build creates every object of the training scene from code. Make places each GameObject at a
 * world position under an optional parent, and components are added directly. Public fields are
 * filled by plain assignment, while private serialized ones go through Set by reflection.
 * BuildBall and BuildCar return their root objects so later objects can reference them. Label
 * builds each keyed text with its Language component, and those components are collected for the
 * language manager. TrainingManager is filled only after the menus, HUD, car and ball it points at
 * exist.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The training scene (build index 2) as its scene file would hold it. Objects are made in the order
/// their Awakes need: the camera and the controls canvas before the car and the ball, the car and
/// the ball before TrainingManager.
/// </summary>
public static class TrainingScene
{
    public static void Build()
    {
        GameObject cam = Make("MainCamera", null, new Vector3(0, 3, 190));
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<RLCameraTrain>();

        GameObject ground = Make("Ground", null, Vector3.zero);
        ground.AddComponent<MeshCollider>();

        // The sixth child of the controls canvas is the boost bar.
        GameObject controls = Make("CarControlsCanvas", null, Vector3.zero);
        controls.AddComponent<Canvas>();
        // The five button images are made first, so BoostBar lands at child index 5. It starts
        // with a full fill of 1.
        foreach (string n in new[] { "Joystick", "JumpButton", "BoostButton", "FlipButton", "PauseButton" })
            Make(n, controls.transform, Vector3.zero).AddComponent<Image>();
        Make("BoostBar", controls.transform, Vector3.zero).AddComponent<Image>().fillAmount = 1;

        // The ball is built first because BuildCar hands it to the car controller's Ball field.
        GameObject ball = BuildBall();
        GameObject car = BuildCar(ball);

        // A single GoalWave object is shared by both goals' GoalPostTrain components.
        GameObject wave = Host.Prefab("GoalWave", w => w.AddComponent<ParticleSystem>());
        foreach (float z in new[] { 260f, -260f })
        {
            // z 260 gives OrangeGoal at the +z end and -260 gives PurpleGoal at the -z end; the
            // Cheer child sits at the goal's position.
            GameObject goal = Make(z > 0 ? "OrangeGoal" : "PurpleGoal", null, new Vector3(0, 0, z));
            goal.AddComponent<MeshCollider>().isTrigger = true;
            goal.AddComponent<AudioSource>();
            Make("Cheer", goal.transform, goal.transform.position).AddComponent<AudioSource>();
            Set(goal.AddComponent<GoalPostTrain>(), "wave", wave);
        }

        // The panel shows menus[0] (mode choice) at start; [1] pause, [2] training complete, [3] help.
        GameObject ui = Make("TrainCanvas", null, Vector3.zero);
        ui.AddComponent<Canvas>();
        GameObject panel = Make("TrainPanel", ui.transform, Vector3.zero);
        string[] menuNames = { "ModeMenu", "PauseMenu", "CompleteMenu", "HelpMenu" };
        string[][] keys = { new[] { "ATTACK", "DEFENCE", "FREEPLAY" }, new[] { "RESUME", "QUIT" }, new[] { "COMPLETE" }, new[] { "HELP" } };
        GameObject[] menus = new GameObject[4];
        // Seven slots match the keys, 3 + 2 + 1 + 1; l keeps counting across menus so each label
        // gets its own slot.
        Language[] labels = new Language[7];
        int l = 0;
        for (int i = 0; i < 4; i++)
        {
            menus[i] = Make(menuNames[i], panel.transform, Vector3.zero);
            menus[i].SetActive(i == 0);
            foreach (string k in keys[i])
                labels[l++] = Label(k, menus[i].transform, k);
        }
        GameObject hud = Make("HUDCanvas", null, Vector3.zero);
        hud.AddComponent<Canvas>();
        Text seconds = Make("Seconds", hud.transform, Vector3.zero).AddComponent<Text>();
        Text trainId = Make("TrainId", hud.transform, Vector3.zero).AddComponent<Text>();
        GameObject counter = Make("Counter", hud.transform, Vector3.zero);
        // The counter's GO label is left out of labels, and the counter starts hidden.
        Label("CounterText", counter.transform, "GO");
        counter.SetActive(false);

        GameObject manager = Make("TrainingManager", null, Vector3.zero);
        manager.AddComponent<AudioSource>();
        manager.AddComponent<AudioSource>();
        TrainingManager tm = manager.AddComponent<TrainingManager>();
        tm.Car = car;
        tm.Ball = ball;
        tm.menus = menus;
        // Panel, counter, texts and clip arrays go into private fields through Set, while Car,
        // Ball and menus above are public and assigned directly.
        Set(tm, "trainPanel", panel);
        Set(tm, "counter", counter);
        Set(tm, "txt_second", seconds);
        Set(tm, "txt_train", trainId);
        Set(tm, "clips", new[] { new AudioClip("Beep"), new AudioClip("Go") });
        Set(tm, "ui", new[] { new AudioClip("Click") });

        TranningLanguageManager lm = Make("TranningLanguageManager", null, Vector3.zero).AddComponent<TranningLanguageManager>();
        // Both fields get the same array reference.
        lm.G = labels;
        lm.StartingObj = labels;
    }

    static GameObject BuildBall()
    {
        // The height of 4.61 is the 4.6 radius plus 0.01, so the ball starts just clear of the
        // ground at y 0.
        GameObject ball = Make("Ball", null, new Vector3(0, 4.61f, 0));
        ball.tag = "Ball";
        ball.AddComponent<Rigidbody>().mass = 1;
        ball.AddComponent<SphereCollider>().radius = 4.6f;
        ball.AddComponent<AudioSource>();
        Make("Flare1", ball.transform, ball.transform.position).AddComponent<LensFlare>();
        Make("Flare2", ball.transform, ball.transform.position).AddComponent<LensFlare>();
        BallTrain bt = ball.AddComponent<BallTrain>();
        Set(bt, "tex", new Material("BallRim"));
        Set(bt, "lght", new Material("BallLight"));
        Set(bt, "projection", Host.Prefab("BallProjection", p => p.AddComponent<Projection>()));
        return ball;
    }

    static GameObject BuildCar(GameObject ball)
    {
        GameObject car = Make("Player", null, new Vector3(0, 0.81f, 200));
        // At z 200 and turned 180 degrees about Y, the car's forward points along -z toward the
        // ball at the origin.
        car.transform.rotation = Quaternion.Euler(0, 180, 0);
        car.AddComponent<Rigidbody>().mass = 100;
        car.AddComponent<MeshCollider>();
        car.AddComponent<ConstantForce>();
        // ad[0] engine, ad[1] boost, ad[2] jump.
        for (int i = 0; i < 3; i++)
            car.AddComponent<AudioSource>();
        GameObject body = Make("Body", car.transform, car.transform.position);
        GameObject[] wheels = new GameObject[4];
        string[] names = { "WheelLF", "WheelRF", "WheelLB", "WheelRB" };
        for (int i = 0; i < 4; i++)
        {
            // Even i is left (x -1) and i below 2 is front (z 1.4). For i 0, local (-1, -0.4, 1.4)
            // turned 180 degrees becomes (1, -0.4, -1.4), so WheelLF sits at world (1, 0.41,
            // 198.6).
            Vector3 local = new Vector3(i % 2 == 0 ? -1 : 1, -0.4f, i < 2 ? 1.4f : -1.4f);
            wheels[i] = Make(names[i], car.transform, car.transform.TransformPoint(local));
            Mesh mesh = new Mesh();
            // Only the bounds are set: a 0.3 by 0.8 by 0.8 box whose y and z sizes match, centred
            // on the wheel's origin.
            mesh.bounds = new Bounds(Vector3.zero, new Vector3(0.3f, 0.8f, 0.8f));
            wheels[i].AddComponent<MeshFilter>().mesh = mesh;
        }
        FunCarControllerTrain fcc = car.AddComponent<FunCarControllerTrain>();
        fcc.vehicleBody = body;
        fcc.wheelLeftFront = wheels[0];
        fcc.wheelRightFront = wheels[1];
        fcc.wheelLeftBack = wheels[2];
        fcc.wheelRightBack = wheels[3];
        fcc.tirePhysicsMat = new PhysicMaterial();
        fcc.bodyPhysicsMat = new PhysicMaterial();
        fcc.boostParticals = new[] { Particles("BigBoost", car) };
        fcc.SmallBoostParticals = new[] { Particles("SmallBoost", car) };
        fcc.SkidSmoke = new[] { Particles("SkidSmokeL", car), Particles("SkidSmokeR", car) };
        fcc.Ball = ball;
        car.AddComponent<CarSoundTrain>();
        return car;
    }

    static ParticleSystem Particles(string name, GameObject car)
    {
        // Each particle system is a child object made at the car's position.
        return Make(name, car.transform, car.transform.position).AddComponent<ParticleSystem>();
    }

    static Language Label(string name, Transform parent, string key)
    {
        GameObject g = Make(name, parent, Vector3.zero);
        // The Text starts out showing the raw key.
        g.AddComponent<Text>().text = key;
        Language lang = g.AddComponent<Language>();
        lang.Key = key;
        return lang;
    }

    static GameObject Make(string name, Transform parent, Vector3 pos)
    {
        GameObject g = new GameObject(name);
        // The position is set before parenting, and SetParent keeps world position by default, so
        // pos is always a world position.
        g.transform.position = pos;
        if (parent != null)
            g.transform.SetParent(parent);
        return g;
    }

    // Private [SerializeField] inspector values, set as the scene file would.
    static void Set(object target, string field, object value)
    {
        // GetField looks the name up on the target's runtime type. A wrong name returns null, and
        // calling SetValue on it throws a NullReferenceException; a value of the wrong type makes
        // SetValue throw an ArgumentException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }
}
