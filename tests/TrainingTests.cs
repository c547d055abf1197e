/*
 * Drives the training scene through a test host: each test loads the scene, often starts a drill
 * with TrainingManager.Train, advances simulated time with Host.Step, and feeds contacts through
 * Host.Touch and controls through Input. It then checks on-screen text, car and ball physics,
 * sounds and the camera. Order matters: Load must run before any scene object is read. Drills open
 * with a countdown of about three seconds, so most tests step past it before acting.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TrainingTests : TestBase
{
    /// <summary>
    /// Each accessor calls Host.Find on every use, so after a second Load it reaches the objects of
    /// the reloaded scene rather than stale ones.
    /// </summary>
    static TrainingManager Tm { get { return TrainingManager.Instance; } }
    static GameObject Car { get { return Host.Find("Player"); } }
    static Rigidbody CarBody { get { return Car.GetComponent<Rigidbody>(); } }
    static FunCarControllerTrain Fcc { get { return Car.GetComponent<FunCarControllerTrain>(); } }

    static string TextOf(string path)
    {
        return Host.Find(path).GetComponent<Text>().text;
    }

    static void Load()
    {
        SceneManager.LoadScene("training");
        // Half a second lets the scene's start-up run before any assertion, such as the default
        // language being saved in T5 and the initial camera position in T4.
        Host.Step(0.5f);
    }

    /// <summary>
    /// Touches all four wheel colliders against the ground in one phase: "stay" brings
    /// tiresOnGround to 4 and "exit" back to 0, as T2 checks.
    /// </summary>
    static void Ground(string phase)
    {
        foreach (string w in new[] { "colLB", "colLF", "colRB", "colRF" })
            Host.Touch(Host.Find(w), Host.Find("Ground"), phase);
    }

    /// <summary>
    /// Scores by raising a trigger enter between the ball and the goal, without the ball having to
    /// travel there.
    /// </summary>
    static void ScoreInto(string goal)
    {
        Host.Touch(Host.Find("Ball"), Host.Find(goal), "enter");
    }

    // T1: countdown, placement, the drill clock; a goal passes drill 1 and drill 2 follows.
    [Fact]
    public void AttackDrillPassedByAGoalGoesOn()
    {
        Load();
        Tm.Train(1);
        Host.Step(0.5f);
        Assert.Equal("3", TextOf("CounterText"));
        Assert.Equal("1", TextOf("TrainId"));
        Assert.Equal(new Vector3(0, 0.81f, 120), Car.transform.position);
        Assert.Equal(new Vector3(0, 4.61f, -120), Host.Find("Ball").transform.position);
        // 0.5 s plus 2.8 s makes 3.3 s after Train, which is past the countdown, so the label
        // reads GO and the pause flag is cleared.
        Host.Step(2.8f);
        Assert.Equal("GO", TextOf("CounterText"));
        Assert.False(Tm.gamePause);
        Host.Step(1f);
        Assert.Equal("04", TextOf("Seconds"));
        ScoreInto("PurpleGoal");
        // After a goal, 5.2 s covers the wait before the next drill, whose number then shows in
        // TrainId.
        Host.Step(5.2f);
        Assert.Equal("2", TextOf("TrainId"));
        Assert.True(Host.Find("Ball").activeSelf);
    }

    // T2: wheel contacts reach the controller; throttle, jump, boost and air pitch; the sounds follow.
    [Fact]
    public void WheelsReportGroundAndTheCarDrives()
    {
        Load();
        Tm.Train(0);
        // 3.2 s clears the countdown of the free drive started by Train(0).
        Host.Step(3.2f);
        Ground("stay");
        Host.Step(0.1f);
        Assert.Equal(4, Fcc.tiresOnGround);
        Input.SetAxis("Vertical", 1);
        Input.SetAxis("Horizontal", 1);
        Host.Step(0.5f);
        Assert.True(Host.Find("turnLF").transform.localEulerAngles.y > 20);
        Assert.True(Vector3.Dot(CarBody.velocity, Car.transform.forward) > 1);
        Assert.True(Car.GetComponent<AudioSource>().pitch > 0.5f);
        // The vertical speed is captured before the jump so the check measures only what the jump
        // adds, more than 15 within 0.05 s.
        float vy = CarBody.velocity.y;
        Input.SetAxis("Fire2", 1);
        Host.Step(0.05f);
        Assert.True(CarBody.velocity.y - vy > 15);
        Assert.True(Car.GetComponents<AudioSource>()[2].isPlaying);
        Input.SetAxis("Fire2", 0);
        Input.SetAxis("Fire1", 1);
        Host.Step(0.2f);
        Assert.True(Fcc.speedboostON);
        Assert.True(Car.GetComponents<AudioSource>()[1].isPlaying);
        Input.SetAxis("Fire1", 0);
        // Vertical is still at 1 when the wheels leave the ground, so the airborne car gets a
        // pitch torque of 10000 on its x axis.
        Ground("exit");
        Host.Step(0.1f);
        Assert.Equal(0, Fcc.tiresOnGround);
        Assert.True(Host.Find("WheelLB").transform.localPosition.y < -0.55f);
        Assert.Equal(new Vector3(10000, 0, 0), Car.GetComponent<ConstantForce>().relativeTorque);
    }

    // T3: ball colour by half, flares blink, a car hit pushes it, a goal hides it, waves, blasts and cheers.
    [Fact]
    public void BallTakesItsHalfsColourAndAGoalBlastsThePlayer()
    {
        Load();
        Tm.Train(1);
        Host.Step(3.5f);
        LensFlare flare = Host.Find("Flare1").GetComponent<LensFlare>();
        Assert.Equal((Color)new Color32(157, 0, 157, 255), flare.color);
        bool on = flare.enabled;
        Host.Step(0.5f);
        Assert.NotEqual(on, flare.enabled);
        // The car moves along -z at 20 when it touches the ball, and the ball's z speed must drop
        // below -10 in 0.05 s.
        CarBody.velocity = new Vector3(0, 0, -20);
        Host.Touch(Host.Find("Ball"), Car, "enter");
        Host.Step(0.05f);
        Assert.True(Host.Find("Ball").GetComponent<Rigidbody>().velocity.z < -10);
        ScoreInto("PurpleGoal");
        Host.Step(0.2f);
        Assert.False(Host.Find("Ball").activeSelf);
        Assert.NotNull(Host.Find("GoalWave(Clone)"));
        Assert.True(CarBody.velocity.magnitude > 10);
        Assert.True(Host.Find("PurpleGoal").GetComponent<AudioSource>().isPlaying);
        Assert.True(Host.Find("PurpleGoal").transform.GetChild(0).GetComponent<AudioSource>().isPlaying);
    }

    // T4: the ball cam sits behind the car on the line from the ball; the car cam trails the heading.
    [Fact]
    public void CameraFollowsBallThenCar()
    {
        Load();
        Transform cam = Camera.main.transform;
        Assert.True(Vector3.Distance(new Vector3(0, 2.81f, 210), cam.position) < 0.01f);
        Tm.ChangeCam();
        // At a yaw of 90 the car faces +x, so a trailing camera sits toward -x: (-10, 2.81, 200),
        // within 0.1.
        Car.transform.rotation = Quaternion.Euler(0, 90, 0);
        Host.Step(2);
        Assert.True(Vector3.Distance(new Vector3(-10, 2.81f, 200), cam.position) < 0.1f);
    }

    // T5: with no saved language EN is saved and the labels show its words; a saved one is applied.
    [Fact]
    public void LabelsShowTheSavedLanguage()
    {
        Load();
        Assert.Equal("EN", PlayerPrefs.GetString("SLanguageL"));
        Assert.Equal("Attack", TextOf("ATTACK"));
        // The second Load reads the saved FR and relabels the buttons.
        PlayerPrefs.SetString("SLanguageL", "FR");
        Load();
        Assert.Equal("Attaque", TextOf("ATTACK"));
        Assert.Equal("Reprendre", TextOf("RESUME"));
    }

    [Fact]
    public void DrillFailedByItsClockRepeats()
    {
        Load();
        Tm.Train(1);
        // After 9.5 s with no goal, the countdown and the drill clock have both run out, so drill
        // 1 starts again from 3 and the game is paused.
        Host.Step(9.5f);
        Assert.Equal("1", TextOf("TrainId"));
        Assert.Equal("3", TextOf("CounterText"));
        Assert.True(Tm.gamePause);
    }

    [Fact]
    public void TenAttackDrillsPassedShowTheEndScreen()
    {
        Load();
        Tm.Train(1);
        // Each pass waits 3.2 s for the countdown, scores, then waits 5.2 s. After the tenth pass
        // the end screen shows and TrainId stays at 10.
        for (int i = 1; i <= 10; i++)
        {
            Host.Step(3.2f);
            Assert.Equal(i.ToString(), TextOf("TrainId"));
            ScoreInto("PurpleGoal");
            Host.Step(5.2f);
        }
        Assert.True(Host.Find("CompleteMenu").activeSelf);
        Assert.True(Host.Find("TrainPanel").activeSelf);
        Assert.True(Tm.gamePause);
        Assert.Equal("10", TextOf("TrainId"));
    }

    [Fact]
    public void DefenceDrillPassesOnATimeout()
    {
        Load();
        Tm.Train(2);
        Host.Step(9.5f);
        Assert.Equal("2", TextOf("TrainId"));
    }

    [Fact]
    public void FlipDownWithJWhileAirborneAndStill()
    {
        Load();
        Tm.Train(0);
        Host.Step(3.2f);
        // With no ground contact and zero velocity the car counts as airborne and still. J then
        // sets forceone, pushes it down below -9.5 and applies a 50000 roll torque, and forceone
        // clears within 0.3 s.
        CarBody.velocity = Vector3.zero;
        Input.PressKey(KeyCode.J);
        Host.Step(0.05f);
        Assert.True(Tm.forceone);
        Assert.True(CarBody.velocity.y < -9.5f);
        Assert.Equal(new Vector3(0, 0, 50000), Car.GetComponent<ConstantForce>().relativeTorque);
        Host.Step(0.3f);
        Assert.False(Tm.forceone);
    }

    [Fact]
    public void JOnTheGroundDoesNothing()
    {
        Load();
        Ground("stay");
        Host.Step(0.1f);
        Input.PressKey(KeyCode.J);
        Host.Step(0.05f);
        Assert.False(Tm.forceone);
        Assert.Equal(Vector3.zero, CarBody.velocity);
    }

    [Fact]
    public void FlipdownNeedsTapFromTheCountdown()
    {
        Load();
        // Called before any drill, Flipdown does nothing. After 4.2 s of drill 0 it works and
        // clears tap.
        Tm.Flipdown();
        Assert.False(Tm.forceone);
        Assert.Equal(Vector3.zero, CarBody.velocity);
        Tm.Train(0);
        Host.Step(4.2f);
        CarBody.velocity = Vector3.zero;
        Tm.Flipdown();
        Assert.True(Tm.forceone);
        Assert.False(Tm.tap);
    }

    [Fact]
    public void PauseFreezesTheClockAndQuitGoesToTheMenu()
    {
        Load();
        Tm.Train(1);
        Host.Step(4.5f);
        Assert.Equal("04", TextOf("Seconds"));
        // The clock reads 04 at 4.5 s and stays there for 3 s of pause. One second after resuming
        // it reads 03. Quit then loads build index 0 with Time.timeScale at 1.
        Tm.pause();
        Host.Step(3);
        Assert.Equal("04", TextOf("Seconds"));
        Assert.True(Host.Find("PauseMenu").activeSelf);
        Tm.resume();
        Host.Step(1);
        Assert.Equal("03", TextOf("Seconds"));
        Tm.pause();
        Tm.Quit();
        Host.Step(0.1f);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1f, Time.timeScale);
    }

    // The jump above height 20 pulls toward TrainingManager's ball.
    [Fact]
    public void HighJumpPullsTowardTheBall()
    {
        Load();
        Tm.Train(0);
        Host.Step(3.2f);
        // Height 25 is above the threshold of 20, so the jump gives more than 20 upward and a pull
        // along -z faster than 70.
        Car.transform.position = new Vector3(0, 25, 200);
        Ground("stay");
        Host.Step(0.1f);
        Input.SetAxis("Fire2", 1);
        Host.Step(0.05f);
        Assert.True(CarBody.velocity.y > 20);
        Assert.True(CarBody.velocity.z < -70);
    }
}
