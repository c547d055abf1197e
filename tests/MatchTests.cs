using System.IO;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MatchTests : TestBase
{
    static GameManager Gm { get { return GameManager.Instance; } }
    static GameObject Car { get { return Host.Find("Player"); } }
    static Rigidbody CarBody { get { return Car.GetComponent<Rigidbody>(); } }
    static FunCarController Fcc { get { return Car.GetComponent<FunCarController>(); } }
    static GameObject Ball { get { return Gm.Ball; } }

    static string TextOf(string path)
    {
        return Host.Find(path).GetComponent<Text>().text;
    }

    static void Line(string line)
    {
        Assert.True(MatchScene.Command(line.Split(' ')));
    }

    // The scene is built; the lines given run before its first frame (remote players join then).
    static void Load(params string[] lines)
    {
        SceneManager.LoadScene("match");
        foreach (string l in lines)
            Line(l);
        Host.Step(0.1f);
    }

    // Solo: the countdown runs at once; GO after 3 s with the ball in play.
    static void Kickoff()
    {
        Load();
        Ground("stay");
        Host.Step(3.2f);
    }

    static int Score()
    {
        object score = PhotonNetwork.player.customProperties["score"];
        return score == null ? 0 : int.Parse(score + "");
    }

    static void Ground(string phase)
    {
        foreach (string w in new[] { "colLB", "colLF", "colRB", "colRF" })
            Host.Touch(Host.Find("Player/" + w), Host.Find("Floor"), phase);
    }

    // G1: the own car spawns at its team's side, "wait" until all are ready, then 3, 2, 1, GO and the ball.
    [Fact]
    public void MatchStartsWhenAllAreReady()
    {
        Load("remote join Bob purple");
        Assert.Equal(new Vector3(-20, 0.81f, 200), Car.transform.position);
        Assert.Equal("Wait", TextOf("CountText"));
        Assert.Equal(1, Gm.PlayerReadyCount);
        Host.Step(2f);
        Assert.Equal("Wait", TextOf("CountText"));
        Line("remote ready Bob");
        Host.Step(0.1f);
        Assert.Equal("3", TextOf("CountText"));
        Assert.True(Gm.gamePause);
        Host.Step(2f);
        Assert.Equal("1", TextOf("CountText"));
        Assert.Null(Ball);
        Host.Step(1f);
        Assert.Equal("GO", TextOf("CountText"));
        Assert.False(Gm.gamePause);
        Assert.True(Ball.GetComponent<PhotonView>().isMine);
        Host.Step(1.1f);
        Assert.False(Host.Find("CountDown").activeSelf);
    }

    // G1 rule: a car's spawn slot is its place among its own team's players.
    [Fact]
    public void SpawnSlotFollowsThePlaceInTheTeam()
    {
        Load("remote join Bob purple", "remote join Cara purple", "remote join Dan orange");
        Host.Step(0.1f);
        Assert.Equal(new Vector3(-20, 0.81f, 200), Car.transform.position);
        Assert.Equal(new Vector3(0, 0.81f, -200), Host.Find("Cara3").transform.position);
        Assert.Equal(new Vector3(0, 0.81f, 200), Host.Find("Dan4").transform.position);
    }

    // G2: tags and names by owner; the remote car loses controller, sound and audio and gets a label.
    [Fact]
    public void CarsAreSetUpByOwner()
    {
        Load("remote join Bob purple");
        GameObject bob = Host.Find("Bob2");
        Assert.Equal("Orange", Car.tag);
        Assert.Equal("Purple", bob.tag);
        Assert.Same(Car.transform, Camera.main.GetComponent<RLCamera>().target);
        Assert.True(Fcc.enabled);
        Assert.True(Car.GetComponent<CarSound>().enabled);
        Assert.True(Car.GetComponent<ConstantForce>().enabled);
        Assert.Null(bob.GetComponent<FunCarController>());
        Assert.Null(bob.GetComponent<CarSound>());
        Assert.Empty(bob.GetComponents<AudioSource>());
        Transform label = Host.Find("HUDCanvas").transform.GetChild(0);
        Assert.Equal("Bob", label.GetChild(0).GetComponent<Text>().text);
        Assert.Equal((Color)new Color32(128, 0, 128, 128), label.GetComponent<Image>().color);
        bob.GetComponentInChildren<Renderer>().isVisible = false;
        Host.Step(0.1f);
        Assert.False(label.gameObject.activeSelf);
        Assert.Equal("TeamOrange", Host.Find("UiAccordingTeam").GetComponent<Image>().sprite.name);
        Assert.Equal("Bob2", TextOf("MuteList/2/Name"));
        Assert.False(Host.Find("Mute1").activeSelf);
    }

    // G3: a jump, throttle along the heading, boost drains and sounds, a pad refills it and comes back.
    [Fact]
    public void DrivingBoostAndPads()
    {
        Kickoff();
        AudioSource[] ad = Car.GetComponents<AudioSource>();
        Input.SetAxis("Fire2", 1);
        Host.Step(0.05f);
        Assert.True(CarBody.velocity.y > 15);
        Assert.True(ad[2].isPlaying);
        Input.SetAxis("Fire2", 0);
        Input.SetAxis("Vertical", 1);
        Input.SetAxis("Fire1", 1);
        Host.Step(1.5f);
        Assert.True(Car.transform.position.z < 195);
        Assert.True(Fcc.speedboostON);
        Assert.True(Fcc.boostTime < 4);
        Assert.True(ad[0].pitch > 0.5f);
        Assert.True(ad[1].isPlaying);
        Input.SetAxis("Fire1", 0);
        Host.Step(0.2f);
        Assert.False(ad[1].isPlaying);
        float left = Fcc.boostTime;
        Host.Step(0.5f);
        Assert.Equal(left, Fcc.boostTime);
        GameObject pad = Host.Find("BoostPad1");
        Host.Touch(Car, pad, "enter");
        Assert.Equal(5, Fcc.boostTime);
        Assert.False(pad.GetComponent<SphereCollider>().enabled);
        Assert.False(pad.GetComponentInChildren<ParticleSystem>().isPlaying);
        Host.Step(51f);
        Assert.True(pad.GetComponent<SphereCollider>().enabled);
    }

    // G3 rule: a car holding more than 4 of boost passes through a pad without using it.
    [Fact]
    public void PadIsNotUsedAboveBoostFour()
    {
        Kickoff();
        Fcc.BoostRefill(4.5f);
        Host.Touch(Car, Host.Find("BoostPad2"), "enter");
        Assert.Equal(4.5f, Fcc.boostTime);
        Assert.True(Host.Find("BoostPad2").GetComponent<SphereCollider>().enabled);
    }

    // G4: the own car's state is written in order; a remote car snaps to streamed state while paused and
    // eases once play runs; its wheels spin; the own boost state goes to the others once per change.
    [Fact]
    public void RemoteStateIsFollowed()
    {
        Load("remote join Bob purple");
        GameObject bob = Host.Find("Bob2");
        Assert.Equal(new Vector3(-20, 0.81f, -200), bob.transform.position);
        Line("remote stream Bob2 10 0.81 -150");
        Host.Step(0.05f);
        Assert.Equal(new Vector3(10, 0.81f, -150), bob.transform.position);
        Assert.Equal(new object[] { Car.transform.position, Car.transform.rotation, Vector3.zero, Vector3.zero },
            PhotonCloud.LastWritten[Car.GetComponent<PhotonView>()]);
        Line("remote ready Bob");
        Host.Step(3.2f);
        Line("remote stream Bob2 10 0.81 -100 20");
        Host.Step(0.05f);
        Assert.True(bob.transform.position.z > -150 && bob.transform.position.z < -100);
        Assert.NotEqual(Quaternion.identity, Host.Find("Bob2/WheelLB").transform.localRotation);
        Input.SetAxis("Fire1", 1);
        Host.Step(0.3f);
        Input.SetAxis("Fire1", 0);
        Host.Step(0.3f);
        Assert.Equal(2, PhotonCloud.SentToOthers.Count(r => r.method == "BoostSync"));
    }

    // G5: ball mass from the room, still for 3 s, a car's hit pushes it and takes it over; colours after
    // it leaves the arena; the line to the ground and the projection follow.
    [Fact]
    public void BallTakesWeightOwnerAndColours()
    {
        Kickoff();
        Rigidbody rb = Ball.GetComponent<Rigidbody>();
        Assert.Equal(10, rb.mass);
        Assert.True(rb.isKinematic);
        Host.Step(3f);
        Assert.False(rb.isKinematic);
        Ball.GetComponent<PhotonView>().TransferOwnership(2);
        CarBody.velocity = new Vector3(0, 0, -20);
        Host.Touch(Car, Ball, "enter");
        Assert.True(Ball.GetComponent<PhotonView>().isMine);
        Host.Touch(Ball, Host.Find("Floor"), "exit");
        Host.Step(0.1f);
        Assert.True(rb.velocity.z < 0);
        Assert.True(Ball.GetComponent<ConstantForce>().enabled);
        Assert.Equal((Color)new Color32(157, 0, 157, 255), Ball.GetComponentInChildren<LensFlare>().color);
        Vector3 p = Ball.transform.position;
        Assert.Equal(new Vector3(p.x, 0, p.z), Ball.GetComponent<LineRenderer>().GetPosition(1));
        Assert.Equal(p, Object.FindObjectOfType<Projection>().transform.position);
    }

    // G5 rule: the lowest ball weight still gives the ball a mass.
    [Fact]
    public void LightestBallHasAMass()
    {
        PhotonCloud.JoinRoom("Light", new Hashtable { { "matchTime", 5 }, { "ballweight", 0 }, { "ball", 0 }, { "orange_score", 0 }, { "purple_score", 0 } },
            "Ann", new Hashtable { { "team", (byte)PunTeams.Team.red } });
        Kickoff();
        Assert.Equal(1, Ball.GetComponent<Rigidbody>().mass);
    }

    // G6: a goal in the other team's net: room and player score, "NAME Scored!" in orange, blast and cheer,
    // then a new ball after the pause.
    [Fact]
    public void GoalScoresAndRestarts()
    {
        Kickoff();
        GameObject old = Ball;
        CarBody.velocity = new Vector3(5, 0, 0);
        Host.Touch(Ball, Host.Find("GoalPostPurple"), "enter");
        Host.Step(0.2f);
        Assert.True(old == null);
        Assert.Equal(1, int.Parse(PhotonNetwork.room.customProperties["orange_score"] + ""));
        Assert.Equal(1, Score());
        Assert.Equal("Nobbie Scored!", TextOf("Notification"));
        Assert.Equal((Color)new Color32(204, 91, 0, 255), Host.Find("Notification").GetComponent<Text>().color);
        Assert.Equal("1", TextOf("OrangeScore"));
        Assert.True(Gm.gamePause);
        Assert.True(Host.Find("GoalPostPurple/Cheer").GetComponent<AudioSource>().isPlaying);
        Assert.NotEqual(5f, CarBody.velocity.x);
        Host.Step(3f);
        Assert.Equal(new Vector3(-20, 0.81f, 200), Car.transform.position);
        Assert.NotNull(Ball);
        Assert.Equal("3", TextOf("CountText"));
        Host.Step(3f);
        Assert.False(Gm.gamePause);
    }

    // G6 rule: an own goal scores for the other team, not for the player, and shows in red; the ball's
    // collider is off at once, so a second contact before it goes counts nothing.
    [Fact]
    public void OwnGoalShowsWrongInRed()
    {
        Kickoff();
        Host.Touch(Ball, Host.Find("GoalPostOrange"), "enter");
        Host.Touch(Ball, Host.Find("GoalPostOrange"), "enter");
        Host.Step(0.1f);
        Assert.Equal(1, int.Parse(PhotonNetwork.room.customProperties["purple_score"] + ""));
        Assert.Equal(0, Score());
        Assert.Equal("Nobbie Scored Wrong!", TextOf("Notification"));
        Assert.Equal(Color.red, Host.Find("Notification").GetComponent<Text>().color);
        Assert.Equal("1", TextOf("PurpleScore"));
    }

    // Unknown language: the goal message is the scorer's name alone, in white.
    [Fact]
    public void UnknownLanguageShowsOnlyTheName()
    {
        Kickoff();
        PlayerPrefs.SetString("SLanguageL", "XX");
        Host.Touch(Ball, Host.Find("GoalPostPurple"), "enter");
        Host.Step(0.1f);
        Assert.Equal("Nobbie", TextOf("Notification"));
        Assert.Equal(Color.white, Host.Find("Notification").GetComponent<Text>().color);
        Host.Step(5f);
        Assert.False(Host.Find("Notification").activeSelf);
    }

    // G7: the clock counts the room's minutes down, announces the last minute, warns at 10 s, publishes its
    // status and ends the match.
    [Fact]
    public void ClockEndsTheMatch()
    {
        PhotonCloud.JoinRoom("Timed", new Hashtable { { "matchTime", 2 }, { "ballweight", 0 }, { "ball", 4 }, { "orange_score", 2 }, { "purple_score", 1 } },
            "Ann", new Hashtable { { "team", (byte)PunTeams.Team.blue } });
        Load();
        Assert.Equal("1", TextOf("Minutes"));
        Assert.Equal("59", TextOf("Seconds"));
        Assert.Equal("1:59", PhotonNetwork.room.customProperties["status"]);
        Host.Step(60f);
        Assert.Equal("1 Minute Left!", TextOf("Notification"));
        Host.Step(49.5f);
        Assert.Equal("10 Seconds Left!", TextOf("Notification"));
        Host.Step(10.5f);
        Assert.True(Gm.gameOver);
        Assert.Equal("00", TextOf("Seconds"));
        Assert.True(Host.Find("ResultPanel").activeSelf);
        Assert.StartsWith("Orange Wins!", TextOf("ResultText"));
    }

    // G8: chat goes to all in team colour without "<"; /clear empties; settings announced; lag announced.
    [Fact]
    public void ChatSettingsAndLag()
    {
        Load();
        Line("chat hi <b>all");
        Assert.Equal("\n<color=#ffb833>Nobbie : </color>hi b>all", TextOf("ChatHistory"));
        Line("chat /clear");
        Assert.Equal("", TextOf("ChatHistory"));
        Object.FindObjectOfType<LobbyChat>().RTC("3", 3);
        Assert.Equal("\n<color=#33ff33>Match Time Changed To 3 Minutes</color>", TextOf("ChatHistory"));
        Line("ping 200");
        Host.Step(31f);
        Assert.Contains("Nobbie has a high ping (200 ms)", TextOf("ChatHistory"));
    }

    // G8 rule: an empty chat line sends nothing.
    [Fact]
    public void EmptyChatLineSendsNothing()
    {
        Load();
        Line("chat");
        Assert.Equal("", TextOf("ChatHistory") ?? "");
        Assert.DoesNotContain(PhotonCloud.SentToOthers, r => r.method == "LobbyChatting");
    }

    // G9: ball cam behind the car away from the ball, car cam trailing the heading; the sliders.
    [Fact]
    public void CameraFollowsBallOrCar()
    {
        Kickoff();
        Transform cam = Camera.main.transform;
        Vector3 car = Car.transform.position;
        Vector3 away = new Vector3(car.x, 0, car.z).normalized;
        Assert.True(Vector3.Distance(car + new Vector3(0, 2, 0) + away * 10, cam.position) < 0.5f);
        Line("slider height 6");
        Line("slider distance 15");
        Host.Step(0.1f);
        Assert.Equal(6, cam.GetComponent<RLCamera>().carCamHeight);
        Assert.True(Vector3.Distance(car + new Vector3(0, 6, 0) + away * 15, cam.position) < 0.5f);
        Gm.ChangeCam();
        Host.Step(3f);
        Assert.True(cam.position.z > Car.transform.position.z + 10);
    }

    // G10: the owner's texture file on the own car and its booster colour; a remote owner's on theirs.
    [Fact]
    public void CarTexturesForAll()
    {
        byte[] jpg = new byte[300];
        jpg[0] = 0xFF; jpg[1] = 0xD8;
        File.WriteAllBytes(Path.Combine(Data, "Car1.jpg"), jpg);
        File.WriteAllBytes(Path.Combine(Data, "Car8.jpg"), jpg);
        Load("remote join Bob purple 1");
        Host.Step(0.2f);
        MaterialsOfCar mine = Car.GetComponent<MaterialsOfCar>();
        Assert.NotNull(mine.CarBodyRender.materials[0].mainTexture);
        Assert.Equal(mine.BoosterColor[0], mine.Partical[0].startColor);
        GameObject bob = Host.Find("Bob2");
        PhotonCloud.ReceiveRpc(bob.GetComponent<PhotonView>(), PhotonNetwork.otherPlayers[0], "Materialchange", 8, 2);
        Host.Step(0.2f);
        MaterialsOfCar theirs = bob.GetComponent<MaterialsOfCar>();
        Assert.NotNull(theirs.Wheels[0].material.mainTexture);
        Assert.Equal(theirs.BoosterColor[2], theirs.Partical[0].startColor);
    }

    // G10 rule: a texture file below its size is asked for again once, not on every frame.
    [Fact]
    public void ShortTextureFileIsAskedForOnce()
    {
        File.WriteAllBytes(Path.Combine(Data, "Car1.jpg"), new byte[50]);
        Load();
        Host.Step(1f);
        Assert.Equal(2, PhotonCloud.SentToOthers.Count(r => r.method == "Materialchange"));
        Assert.Null(Car.GetComponent<MaterialsOfCar>().CarBodyRender.materials[0].mainTexture);
    }

    // G11: arrows glow in turn, the limit puts things back at (0, 5, 0), the ball's shadow goes with it.
    [Fact]
    public void ArenaArrowsLimitAndShadow()
    {
        Kickoff();
        Assert.Equal(1.5f, Host.Find("Arrows0/Arrow4").transform.position.y);
        Assert.Equal(0.5f, Host.Find("Arrows5/Arrow0").transform.position.y);
        Host.Touch(Car, Host.Find("LimitedArea"), "enter");
        Assert.Equal(new Vector3(0, 5, 0), Car.transform.position);
        Host.Touch(Ball, Host.Find("GoalPostPurple"), "enter");
        Host.Step(0.1f);
        Assert.Null(Object.FindObjectOfType<Projection>());
    }
}
