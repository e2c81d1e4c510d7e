// The play scene, built as the scene file would build it: only what a round uses, with the events
// that the scene wires. Scenes are not written for the stand-in; this code does the engine's part.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PlayScene
{
    public readonly bool Solo;
    public GameObject MainCamera, IntroCamera, KiteRed, KiteBlack, KiteSolo, Net, EndScreenGraphics, BirdTotal;
    public Button StartButton;
    public Text Highscore, Caught, Distance;

    public PlayScene(bool solo) { Solo = solo; }

    public static AnimationCurve Line(float from, float to) => new AnimationCurve(new Keyframe(0, from), new Keyframe(1, to));

    public static GameObject Object(string name, float x, float y, params Type[] components)
    {
        var g = new GameObject(name, components);
        g.transform.position = new Vector3(x, y, 0);
        return g;
    }

    /// <summary>A kite with its flight components, five input schemes named Horizontal0, Vertical0, Pull0 ... 4.</summary>
    public static GameObject Kite(string name, float x, float y, GameObject impactPrefab)
    {
        GameObject kite = Object(name, x, y, typeof(CircleCollider2D));
        kite.GetComponent<CircleCollider2D>().radius = 2;
        FlightInfo info = kite.AddComponent<FlightInfo>();
        info.MaxSpeed = 40;
        info.CruiseSpeed = 10;
        kite.AddComponent<FlightPattern>().IndicatorDecay = Line(0, 0.9f);
        FlightBehavior behavior = kite.AddComponent<FlightBehavior>();
        behavior.orientationFactor = 10;
        behavior.AngularDragMin = 0.5f;
        behavior.AngularDragMax = 5;
        behavior.AngularDragCurve = Line(0, 1);
        behavior.LinearDragAtRest = 0.1f;
        behavior.LinearDragAtMaxSpeed = 0.5f;
        behavior.LinearDragFactorBySpeed = Line(0, 1);
        behavior.LinearDragFactorByAngle = Line(1, 0.2f);
        behavior.MaxLiftForce = 9.81f;
        behavior.LiftForceFromSpeed = Line(0, 1);
        FlightControls controls = kite.AddComponent<FlightControls>();
        controls.InputSchemes = Enumerable.Range(0, 5).Select(i => new AxesNames { Horizontal = "Horizontal" + i, Vertical = "Vertical" + i, Pull = "Pull" + i }).ToArray();
        controls.MaxTorqueFromInput = 5;
        Host.Set(controls, "MaxRotationSpeedFromInput", 360f);
        Host.Set(controls, "DampeningByRotationSpeed", Line(0, 1));
        Host.Set(controls, "TorqueFactorFromInputStrength", Line(0, 1));
        controls.otherKite = kite;
        kite.AddComponent<ImpactSpawner>().impactPrefab = impactPrefab;
        return kite;
    }

    public void Build()
    {
        Object("Options", 0, 0, typeof(OptionStorage));
        GameObject impact = Host.Prefab(new GameObject("Impact") { tag = "Impact" });
        GameObject cloud = Host.Prefab(new GameObject("Cloud"));

        KiteRed = Kite("Kite Red", -3, 100, impact);
        KiteBlack = Kite("Kite Black", 3, 100, impact);
        KiteSolo = Kite("Kite Solo", 0, 100, impact);
        KiteRed.GetComponent<FlightControls>().otherKite = KiteBlack;
        KiteBlack.GetComponent<FlightControls>().otherKite = KiteRed;

        // the net between the red and the black kite
        Net = new GameObject("Net");
        DistanceJoint2D Handle(string name, GameObject kite, GameObject opposite)
        {
            GameObject h = Object(name, 0, 0, typeof(DistanceJoint2D));
            h.transform.SetParent(Net.transform);
            h.transform.position = kite.transform.position + (opposite.transform.position - kite.transform.position).normalized * 1.33f;
            h.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            Handle handle = h.AddComponent<Handle>();
            Host.Set(handle, "_parentTransform", kite.transform);
            Host.Set(handle, "_oppositeTransform", opposite.transform);
            return h.GetComponent<DistanceJoint2D>();
        }
        GameObject origin = Object("Origin Link", 0, 0, typeof(Rigidbody2D));
        origin.transform.SetParent(Net.transform);
        GameObject link = Host.Prefab(new GameObject("Link", typeof(Rigidbody2D), typeof(DistanceJoint2D)));
        NetController net = Net.AddComponent<NetController>();
        Host.Set(net, "_netHandle1", Handle("Handle 1", KiteRed, KiteBlack));
        Host.Set(net, "_netHandle2", Handle("Handle 2", KiteBlack, KiteRed));
        Host.Set(net, "_originLink", origin.GetComponent<Rigidbody2D>());
        Host.Set(net, "_linkPrefab", link);
        Host.Set(net, "_linksPerCharacter", 4);
        Host.Set(net, "_initialLengthPerCharacter", 3f);
        Net.AddComponent<EdgeCollider2D>();
        Host.Set(Net.AddComponent<NetRenderer>(), "_netMaterial", new Material());

        // birds, the counter of caught birds and the ground
        GameObject bird = Host.Prefab(new GameObject("Bird", typeof(CircleCollider2D), typeof(NormalBird), typeof(Killer)) { layer = 10 });
        bird.GetComponent<Rigidbody2D>().gravityScale = 0;
        BirdSpawner spawner = Object("Bird Spawner", 0, 0, typeof(BirdSpawner)).GetComponent<BirdSpawner>();
        spawner.player = KiteRed;
        spawner.birdPrefab = bird;
        spawner.offsetFromPlayer = 6;
        spawner.bottom = 2;
        spawner.top = 90;
        // the counter's layer meets only the birds' layer, as the project's layer collision matrix sets it
        GameObject counter = Object("Bird Counter", 0, -1000, typeof(BoxCollider2D), typeof(BirdCounter));
        counter.layer = 11;
        for (int layer = 0; layer < 32; layer++) Physics2D.IgnoreLayerCollision(counter.layer, layer, layer != bird.layer);
        counter.GetComponent<BoxCollider2D>().size = new Vector2(40, 24);
        counter.GetComponent<BoxCollider2D>().isTrigger = true;
        GameObject ground = Object("Ground", 0, -1, typeof(BoxCollider2D));
        ground.tag = "Ground";
        ground.GetComponent<BoxCollider2D>().size = new Vector2(100000, 2);

        // the cameras, the start screen and the end screen
        MainCamera = new GameObject("Main Camera") { tag = "MainCamera" };
        MainCamera.transform.position = new Vector3(0, 100, -10);
        CameraFollow follow = MainCamera.AddComponent<CameraFollow>();
        follow.target1 = KiteRed.transform;
        follow.target2 = KiteBlack.transform;
        follow.lookAhead = follow.screenRumble = Line(0, 1);
        follow.Sensitivity = 5;
        IntroCamera = Object("Intro Camera", -60, 130, typeof(Camera), typeof(CameraIntro));
        IntroCamera.GetComponent<CameraIntro>().targetCam = MainCamera;

        StartScreen start = MainCamera.AddComponent<StartScreen>();
        start.introCam = IntroCamera.GetComponent<CameraIntro>();
        start.kiteRed = KiteRed;
        start.kiteBlack = KiteBlack;
        start.kiteSolo = KiteSolo;
        start.netController = Net;

        Highscore = new GameObject("Highscore", typeof(Text)).GetComponent<Text>();
        Caught = new GameObject("Caught", typeof(Text)).GetComponent<Text>();
        BirdTotal = new GameObject("Bird Total");
        new GameObject("Bird Total Text", typeof(Text)).transform.SetParent(BirdTotal.transform);
        UpgradeSimple upgrades = MainCamera.AddComponent<UpgradeSimple>();
        Stats stats = MainCamera.AddComponent<Stats>();
        stats.highscoreText = Highscore;
        stats.caughtText = Caught;
        stats.birdText = BirdTotal;

        GameObject deadBird = Host.Prefab(new GameObject("Dead Bird", typeof(CircleCollider2D), typeof(BirdController), typeof(Killer)));
        deadBird.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        EndScreenGraphics = Object("End Screen", 1000, 0);
        EndScreenGraphics.SetActive(false);
        EndScreen end = MainCamera.AddComponent<EndScreen>();
        end.kiteRedImpact = KiteRed.GetComponent<ImpactSpawner>();
        end.kiteBlackImpact = KiteBlack.GetComponent<ImpactSpawner>();
        end.birdCounter = counter.GetComponent<BirdCounter>();
        end.screenTransitioner = new GameObject("Screen Transitioner");
        end.screenTransitioner.transform.SetParent(MainCamera.transform);
        end.screenTransitioner.transform.localPosition = new Vector3(20, 0, 0);
        end.endScreenFrom = Object("End Screen From", 1000, 0).transform;
        end.endScreenTo = Object("End Screen To", 1010, 0).transform;
        end.birdSpawn = Object("Bird Spawn", 1010, 5).transform;
        end.endScreenGraphics = EndScreenGraphics;
        end.birdPrefab = deadBird;

        CloudSpawner clouds = MainCamera.AddComponent<CloudSpawner>();
        clouds.cloudPrefab = cloud;
        ApplyOptions options = MainCamera.AddComponent<ApplyOptions>();
        options.cameraScript = follow;
        options.KiteRed = KiteRed;
        options.KiteBlack = KiteBlack;
        options.KiteSolo = KiteSolo;
        options.CloudSpawner = clouds;

        GameObject optionScreen = new GameObject("Option Screen", typeof(Canvas), typeof(OptionScreen));
        optionScreen.GetComponent<Canvas>().worldCamera = IntroCamera.GetComponent<Camera>();
        optionScreen.GetComponent<OptionScreen>().introScreenMoveTarget = IntroCamera.transform;

        // statistics of the flight
        RecordStats record = new GameObject("Record Stats", typeof(RecordStats)).GetComponent<RecordStats>();
        record.RepresentativePlayer = (Solo ? KiteSolo : KiteRed).GetComponent<Rigidbody2D>();
        Distance = new GameObject("Distance", typeof(Text), typeof(ReadDistanceStatistic)).GetComponent<Text>();
        ReadDistanceStatistic distance = Distance.GetComponent<ReadDistanceStatistic>();
        Host.Set(distance, "_recordStats", record);
        Host.Set(distance, "_statistic", RecordStats.Statistic.DistanceTraveled);

        // the events that the scene wires
        StartGameButton startGame = new GameObject("Start Button", typeof(Button), typeof(StartGameButton)).GetComponent<StartGameButton>();
        startGame.optionScreen = optionScreen.GetComponent<OptionScreen>();
        StartButton = startGame.GetComponent<Button>();
        StartButton.onClick.AddListener(() => startGame.StartGameWithButton(Solo));
        StartButton.onClick.AddListener(() => options.apply(Solo));
        StartButton.onClick.AddListener(record.StartRecording);
        StartButton.onClick.AddListener(() => clouds.SetSpawning(true));
        foreach (GameObject kite in new[] { KiteRed, KiteBlack, KiteSolo })
        {
            kite.GetComponent<ImpactSpawner>().OnHitFloor.AddListener(record.StopRecording);
            kite.GetComponent<ImpactSpawner>().OnHitFloor.AddListener(distance.OnRoundFinished);
        }
    }
}
