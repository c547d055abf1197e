/*
 * Runs a sequence of drills for one car and one ball. Train picks attack, defence or free play,
 * StartTrain loads the next drill's start positions, ball velocity and time limit, and the
 * CountDown coroutine places both bodies, counts 3-2-1-GO and releases the ball. While a timed
 * drill runs, Timer counts the limit down once a second. Either expiry or a Goal call hands
 * control to TrainCheck, which decides pass or fail, repeats or advances the drill, and shows the
 * completion menu after drill 10 passes. Pausing works through Time.timeScale, and a flip-down
 * move is offered both on the J key and on screen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class TrainingManager : MonoBehaviour {

    #region singleton declaration
    /// <summary>
    /// Set by Awake; the Instance getter creates a new GameObject only while this is still null.
    /// </summary>
    private static TrainingManager _instance;
    /// <summary>
    /// Returns the last instance whose Awake has run; if there is none, it first adds this
    /// component to a new GameObject named _TrainingManager and then returns _instance.
    /// </summary>
    public static TrainingManager Instance
    {
        get
        {
            if (_instance == null)
               new GameObject("_TrainingManager").AddComponent<TrainingManager>();
            return _instance;
        }
    }
    #endregion

    public GameObject Ball;
    public GameObject Car;
    /// <summary>
    /// True from the start of each countdown and after completion, false only between GO and the
    /// next CountDown or TrainingComplete.
    /// </summary>
    [HideInInspector]
    public bool gamePause = true;
    [HideInInspector]
    public bool ballCam = true;

    [SerializeField]
    private GameObject trainPanel;
    /// <summary>
    /// Indexed 0 to 3 by pause, resume and TrainingComplete, so at least four entries are needed;
    /// index 1 is shown on pause and index 2 on completion.
    /// </summary>
    public GameObject[] menus;
    /// <summary>
    /// Its first child holds the Text and Language components that CountDown writes 3, 2, 1 and GO
    /// into.
    /// </summary>
    [SerializeField]
    private GameObject counter;

    /// <summary>
    /// Shows the remaining seconds padded to two digits, so 5 appears as 05.
    /// </summary>
    [SerializeField]
    private Text txt_second;

    [SerializeField]
    private Text txt_train;

    private Rigidbody crgb;
    private Rigidbody brgb;

    /// <summary>
    /// Time limit of the current drill, set by AttackTraining or DefenceTraining and counted down
    /// by Timer.
    /// </summary>
    private int seconds = 0;

    /// <summary>
    /// The running CountDown enumerator, kept so StopTrain can stop that exact coroutine.
    /// </summary>
    private IEnumerator count;

    /// <summary>
    /// Start pose and ball launch written by the drill setup methods and applied every time
    /// CountDown runs.
    /// </summary>
    private Vector3 carPos;
    private Quaternion carRot;

    private Vector3 ballPos;
    private Vector3 ballVel;

    /// <summary>
    /// Index 0 is the countdown tick and index 1 the GO sound, both played through AudioManager.
    /// </summary>
    [SerializeField]
    private AudioClip[] clips;
    /// <summary>
    /// Current drill number: 0 after Train, raised to 1 by the first StartTrain and never past 10,
    /// because TrainCheck stops advancing once drill 10 passes.
    /// </summary>
    private int trainingid = 0;
    [SerializeField]
    private AudioClip[] ui;

    /// <summary>
    /// Any value other than 1 or 2 takes the free-play branches in StartTrain and TrainCheck, while
    /// CountDown tests only for 0.
    /// </summary>
    private int trainingMode = 1;//1 for attack ,2 for defence 0 for freeplay

    /// <summary>
    /// Outcome of the last drill. It starts true so the first StartTrain moves from drill 0 to 1;
    /// false makes StartTrain repeat the same drill.
    /// </summary>
    private bool taskComplete = true;
    /// <summary>
    /// Set by Goal and cleared by each attack or defence setup; FreePlay leaves it unchanged.
    /// </summary>
    private bool goal = false;
    /// <summary>
    /// AudioSources on this GameObject: index 0 plays countdown clips and index 1 plays UI clips,
    /// so two are needed.
    /// </summary>
    AudioSource[] ad;
    /// <summary>
    /// Registers the singleton and caches the car and ball Rigidbodies that CountDown and
    /// TrainingComplete drive.
    /// </summary>
    void Awake()
    {
        _instance = this;

        crgb = Car.GetComponent<Rigidbody>();
        brgb = Ball.GetComponent<Rigidbody>();
        ad = GetComponents<AudioSource>();
        // A Graphics preference of 1, or no stored value, selects deferred shading; any other
        // value uses forward rendering.
        if (PlayerPrefs.GetInt("Graphics", 1) == 1)
        {
            Camera.main.renderingPath = RenderingPath.DeferredShading;
        }
        else
        {
            Camera.main.renderingPath = RenderingPath.Forward;

        }
        // Both flip locks start cleared, so the J key works at once, while the on-screen flip
        // waits until CountDown or ReleaseFlip sets tap.
        forceone = false;
        tap = false;
    }

    /// <summary>
    /// Shows menu index 1 over the training panel and sets timeScale to 0, which freezes physics
    /// and holds the countdown's WaitForSeconds steps until resume.
    /// </summary>
    public void pause()
    {
        menus[0].SetActive(false);
        menus[1].SetActive(true);
        menus[2].SetActive(false);
        menus[3].SetActive(false);

        trainPanel.SetActive(true);
        Time.timeScale = 0;
    }
    /// <summary>
    /// Restores normal time and hides all four menus and the panel; nothing restarts, so a
    /// countdown halted partway simply continues.
    /// </summary>
    public void resume()
    {
        Time.timeScale = 1;
        menus[0].SetActive(false);
        menus[1].SetActive(false);
        menus[2].SetActive(false);
        menus[3].SetActive(false);
        trainPanel.SetActive(false);
    }
    /// <summary>
    /// timeScale is global, so it is reset to 1 before scene 0 loads; otherwise quitting from pause
    /// would leave the loaded scene frozen.
    /// </summary>
    public void Quit()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene(0);
    }
    public void ChangeCam()
    {
        ballCam = !ballCam;
    }

    /// <summary>
    /// Entry point for choosing a mode: it restores time if called from a paused menu, restarts at
    /// drill 0, cancels any running countdown, timer or queued restart, and sets taskComplete so
    /// StartTrain advances to drill 1.
    /// </summary>
    public void Train(int i)
    {
        Time.timeScale = 1;
        trainPanel.SetActive(false);
        trainingid = 0;
        trainingMode = i;
        // StopTrain has to run before StartTrain, or the old countdown coroutine and a pending
        // StartTrain invoke could still fire alongside the new drill.
        StopTrain();
        taskComplete = true;
        StartTrain();
    }

    /// <summary>
    /// Resets the scene for the current drill and runs the 3-2-1-GO sequence, one second per step
    /// in scaled time; only StartTrain starts it and stores it in count.
    /// </summary>
    IEnumerator CountDown()
    {
        gamePause = true ;
        // Kinematic keeps the ball fixed at ballPos through the count; it is released with ballVel
        // at GO.
        brgb.isKinematic = true;
        if (trainingMode != 0)
        {
            // Pads to two digits: seconds 5 shows 05, seconds 15 shows 15.
            if (seconds < 10)
            {
                txt_second.text = "0" + seconds.ToString();
            }
            else
            {
                txt_second.text = seconds.ToString();
            }
        }
        else
        {
            // Free play has no timer to display, so ResetColor is called on the ball's BallTrain
            // component instead.
            Ball.GetComponent<BallTrain>().ResetColor();
        }
        Car.transform.position = carPos;
        Ball.transform.position = ballPos;
        Ball.transform.rotation = Quaternion.identity;
        

        // Velocities are cleared so motion from the previous drill does not carry into the new
        // start.
        crgb.velocity = Vector3.zero;
        crgb.angularVelocity = Vector3.zero;
        brgb.velocity = Vector3.zero;
        brgb.angularVelocity = Vector3.zero;
        // Activating the ball here means every drill starts with it active, whatever state it was
        // left in.
        Ball.SetActive(true);
        
        // Defence drills aim the car at the ball's start point; all other modes use the stored
        // carRot.
        if (trainingMode == 2)
        {
            Car.transform.LookAt(Ball.transform.position);
        }
        else
        {
            Car.transform.rotation = carRot;
        }


        // Each tick uses clip 0 at pitch 0.8; GO uses clip 1 at pitch 1.5.
        ad[0].pitch = 0.8f;
        AudioManager(0);
        counter.SetActive(false);
        // The Language component is switched off while raw digits are written, and is re-enabled
        // with key GO only at the last step.
        counter.transform.GetChild(0).gameObject.GetComponent<Language>().enabled = false;
        counter.transform.GetChild(0).gameObject.GetComponent<Text>().text = "3";
        counter.SetActive(true);
        yield return new WaitForSeconds(1f);

        ad[0].pitch = 0.8f;
        AudioManager(0);
        counter.SetActive(false);
        counter.transform.GetChild(0).gameObject.GetComponent<Text>().text = "2";
        counter.SetActive(true);
        yield return new WaitForSeconds(1f);

        ad[0].pitch = 0.8f;
        AudioManager(0);
        counter.SetActive(false);
        counter.transform.GetChild(0).gameObject.GetComponent<Text>().text = "1";
        counter.SetActive(true);
        yield return new WaitForSeconds(1f);
        ad[0].pitch = 1.5f;
        AudioManager(1);
        counter.SetActive(false);
        counter.transform.GetChild(0).gameObject.GetComponent<Text>().text = "GO";
        counter.transform.GetChild(0).gameObject.GetComponent<Language>().Key = "GO";
        counter.transform.GetChild(0).gameObject.GetComponent<Language>().enabled = true;
        counter.transform.GetChild(0).gameObject.GetComponent<Language>().Change();
        counter.SetActive(true);
        // At GO the player gets control: gamePause clears and the ball becomes dynamic.
        gamePause = false;
       
        brgb.isKinematic = false;
        // Velocity is applied after isKinematic is cleared, so the launch acts on a dynamic body.
        brgb.velocity = ballVel;
        // Timed modes start Timer one second after GO and then repeat it every second.
        if (trainingMode != 0)
        {
            InvokeRepeating("Timer", 1f, 1f);
        }
        yield return new WaitForSeconds(1f);
        counter.SetActive(false);
        // tap turns true one second after GO, which enables the on-screen Flipdown.
        tap = true;
    }

    /// <summary>
    /// Runs once per second during a timed drill. With seconds = 5, the first five ticks show 04,
    /// 03, 02, 01 and 00; the sixth tick, about six seconds after GO, finds 0 and ends the drill
    /// through TrainCheck.
    /// </summary>
    void Timer()
    {
        if (seconds > 0)
        {
            seconds -= 1;
            if (seconds > 9)
            {
                txt_second.text = seconds.ToString();
            }
            else
            {
                txt_second.text = "0" + seconds.ToString();
            }
        }
        else
        {
            TrainCheck();
            // Cancelling after TrainCheck does not touch the next drill's timer, because CountDown
            // schedules that one only at GO, three seconds after it starts.
            CancelInvoke("Timer");
        }
    }

    /// <summary>
    /// Public hook that records a goal in the current drill and scores it at once; in timed modes
    /// it also stops Timer, so expiry cannot score the same drill a second time.
    /// </summary>
    public void Goal()
    {
        goal = true;
        TrainCheck();
        if (trainingMode != 0)
        {
            CancelInvoke("Timer");
        }
        
    }

    /// <summary>
    /// Loads the next drill into the shared setup fields and starts its countdown. trainingid grows
    /// only when the last drill passed, so a failed drill reloads with the same id, and free play
    /// leaves the id unchanged. TrainCheck may also queue this through Invoke, which StopTrain
    /// cancels by name.
    /// </summary>
    void StartTrain()
    {
        if (trainingMode == 1)
        {
            if (taskComplete)
            {
                trainingid += 1;
            }
            AttackTraining(trainingid);
        }
        else if (trainingMode == 2)
        {
            if (taskComplete)
            {
                trainingid += 1;
            }
            DefenceTraining(trainingid);
        }
        else
        {
            
            FreePlay();
            
        }
        txt_train.text = trainingid.ToString();
        // The enumerator is stored in count before it starts, so StopTrain can stop this run.
        count = CountDown();
        StartCoroutine(count);
    }

    /// <summary>
    /// Halts the current drill: the countdown coroutine, any StartTrain queued by TrainCheck and
    /// the running Timer, then clears the time display.
    /// </summary>
    void StopTrain()
    {
        // Any exception from StopCoroutine is ignored; count is still null the first time Train
        // calls this.
        try
        {
            StopCoroutine(count);
        }
        catch (System.Exception)
        {

        }
        CancelInvoke("StartTrain");
        CancelInvoke("Timer");
        txt_second.text = "00";
    }



    /// <summary>
    /// Scores the drill that just ended: attack passes with a goal, defence passes without one.
    /// Free play instead queues a restart after 5 seconds and returns before the completion check.
    /// </summary>
    void TrainCheck()
    {
        if (trainingMode == 1)
        {
            if (goal)
            {
                taskComplete = true;
            }
            else
            {
                taskComplete = false;
            }
        }
        else if (trainingMode == 2)
        {
            if (!goal)
            {
                taskComplete = true;
            }
            else
            {
                taskComplete = false;
            }
        }
        else
        {
            Invoke("StartTrain", 5);
            return;
        }
        // Continues unless drill 10 was passed. With drill 3 passed it advances to 4. With drill
        // 10 failed, 10 < 11 and !taskComplete both hold, so drill 10 repeats. With drill 10
        // passed neither side holds, and training completes.
        if (trainingid < 10 || (trainingid < 11 && !taskComplete))
        {
            // After a goal the next drill waits 5 seconds through Invoke; otherwise it starts
            // immediately.
            if (goal)
            {
                Invoke("StartTrain", 5);
            }
            else
            {
                StartTrain();
            }
        }else
        {
            TrainingComplete();
        }
    }

    /// <summary>
    /// Ends the session: it freezes the ball, shows menu index 2 over the panel and stops all drill
    /// timing, so a new session needs Train.
    /// </summary>
    void TrainingComplete()
    {
        gamePause = true;
        brgb.isKinematic = true;
        menus[0].SetActive(false);
        menus[1].SetActive(false);
        menus[2].SetActive(true);
        menus[3].SetActive(false);

        trainPanel.SetActive(true);
        StopTrain();
    }

    /// <summary>
    /// Fills the setup fields for attack drill i (1 to 10) and clears goal. In drills 1 to 6 the
    /// car starts at z 120 facing 180 degrees yaw, while the ball starts elsewhere with the listed
    /// launch velocity. seconds sets how long the player has before the drill fails.
    /// </summary>
    void AttackTraining(int i)
    {
        goal = false;
        switch (i)
        {
            case 1:
                //ball up
                carPos = new Vector3(0, 0.81f, 120);
                carRot = Quaternion.Euler(0, 180, 0);
                ballPos = new Vector3(0, 4.61f, -120);
                ballVel = Vector3.zero;
                seconds = 5;
                break;
            case 2:
                //ball movement z axis
                carPos = new Vector3(0, 0.81f, 120);
                carRot = Quaternion.Euler(0, 180, 0);
                ballPos = new Vector3(0, 10, -120);
                ballVel = new Vector3(0, -60, 0);
                seconds = 5;
                break;
            case 3:
                //ball movement on x axis
                carPos = new Vector3(0, 0.81f, 120);
                carRot = Quaternion.Euler(0, 180, 0);
                ballPos = new Vector3(100, 10, -180);
                ballVel = new Vector3(-40, -40, 0);
                seconds = 6;
                break;
            case 4:
                //ball movement on both axis
                carPos = new Vector3(0, 0.81f, 120);
                carRot = Quaternion.Euler(0, 180, 0);
                ballPos = new Vector3(100, 15, -100);
                ballVel = new Vector3(-45, -45, -20);
                seconds = 7;
                break;
            case 5:
                //movement on x and z axis on backboard
                carPos = new Vector3(0, 0.81f, 120);
                carRot = Quaternion.Euler(0, 180, 0);
                ballPos = new Vector3(100, 15, 0);
                ballVel = new Vector3(-45, -45, -30);
                seconds = 7;
                break;
            case 6:
                //movement on z backboard
                carPos = new Vector3(0, 0.81f, 120);
                carRot = Quaternion.Euler(0, 180, 0);
                ballPos = new Vector3(0, 15, 150);
                ballVel = new Vector3(0, -60, -80);
                seconds = 5;
                break;
            case 7:
                //move forward
                carPos = new Vector3(0, 0.81f, 180);
                carRot = Quaternion.Euler(0, 180, 0);
                ballPos = new Vector3(0, 4.61f, 160);
                ballVel = Vector3.zero;
                seconds = 10;
                break;
            case 8:
                //flip to rotate
                carPos = new Vector3(0, 0.81f, 180);
                carRot = Quaternion.Euler(0, 180, 0);
                ballPos = new Vector3(-90, 4.61f, 90);
                ballVel = Vector3.zero;
                seconds = 15;
                break;
            case 9:
                //flip to goal touch ball
                carPos = new Vector3(90, 0.81f, -130);
                carRot = Quaternion.Euler(0, 220, 0);
                ballPos = new Vector3(-60, 4.61f, -140);
                ballVel = new Vector3(40, 40, -60);
                seconds = 9;
                break;
            case 10:
                //for goal use flip stop car goal
                carPos = new Vector3(-30, 0.81f, -200);
                carRot = Quaternion.Euler(0, 145, 0);
                ballPos = new Vector3(70, 30, -160);
                ballVel = new Vector3(-120, -20, -50);
                seconds = 5;
                break;
            // Any other id leaves the previous setup in place; only goal has been cleared.
            default:
                break;
        }
    }

    /// <summary>
    /// Fills the setup for defence drill i (1 to 10) and clears goal. The car starts at z 200 to
    /// 230 and each ball leaves z 0 with positive z velocity toward it. The drill passes if seconds
    /// run out without a Goal call.
    /// </summary>
    void DefenceTraining(int i)
    {
        goal = false;
        switch (i)
        {
            case 1:
                //save ball movw backwards
                carPos = new Vector3(0, 0.81f, 200);
                carRot = Quaternion.Euler(0, 180, 0);
                ballPos = new Vector3(0, 4.61f, 0);
                ballVel = new Vector3(0, 0, 100);
                seconds = 5;
                break;
            case 2:
                //ball movement on z axis
                carPos = new Vector3(0, 0.81f, 200);
                carRot = Quaternion.Euler(0, 180, 0);
                ballPos = new Vector3(80, 4.61f, 0);
                ballVel = new Vector3(-35, 0, 100);
                seconds = 5;
                break;
            case 3:
                //ball movement on x axis
                carPos = new Vector3(0, 0.81f, 200);
                carRot = Quaternion.Euler(0, 180, 0);
                ballPos = new Vector3(-80, 4.61f, 0);
                ballVel = new Vector3(35, 0, 100);
                seconds = 5;
                break;
            case 4:
                //head collision 1
                carPos = new Vector3(0, 0.81f, 220);
                carRot = Quaternion.Euler(0, 180, 0);
                ballPos = new Vector3(0, 30, 0);
                ballVel = new Vector3(0, -30, 100);
                seconds = 4;
                break;
            case 5:
                //flip hit right
                carPos = new Vector3(0, 0.81f, 220);
                carRot = Quaternion.Euler(0, 180, 0);
                ballPos = new Vector3(80, 30, 0);
                ballVel = new Vector3(-45, -30, 100);
                seconds = 4;
                break;
            case 6:
                //flip hit left
                carPos = new Vector3(0, 0.81f, 220);
                carRot = Quaternion.Euler(0, 180, 0);
                ballPos = new Vector3(-80, 30, 0);
                ballVel = new Vector3(45, -30, 100);
                seconds = 4;
                break;
            case 7:
                //head collision 2
                carPos = new Vector3(0, 0.81f, 230);
                carRot = Quaternion.Euler(0, 180, 0);
                ballPos = new Vector3(0, 50, 0);
                ballVel = new Vector3(0, -30, 200);
                seconds = 3;
                break;
            case 8:
                //flip hit right 2
                carPos = new Vector3(5, 0.81f, 230);
                carRot = Quaternion.Euler(0, 180, 0);
                ballPos = new Vector3(80, 50, 0);
                ballVel = new Vector3(-70, -30, 200);
                seconds = 3;
                break;
            case 9:
                //flip hit left 2
                carPos = new Vector3(-8, 0.81f, 230);
                carRot = Quaternion.Euler(0, 180, 0);
                ballPos = new Vector3(-80, 50, 0);
                ballVel = new Vector3(60, -30, 200);
                seconds = 3;
                break;
            case 10:
                //hit to save goal
                carPos = new Vector3(0, 0.81f, 220);
                carRot = Quaternion.Euler(0, 180, 0);
                ballPos = new Vector3(-80, 50, 0);
                ballVel = new Vector3(-165, -30, 100);
                seconds = 7;
                break;
            // Any other id keeps the previous setup; only goal has been cleared.
            default:
                break;
        }
    }

    /// <summary>
    /// Free play keeps the last seconds and goal values; CountDown starts no timer in mode 0, so
    /// only a Goal call restarts the drill, 5 seconds later.
    /// </summary>
    private void FreePlay()
    {
        carPos = new Vector3(0, 0.81f, 200);
        carRot = Quaternion.Euler(0, 180, 0);
        ballPos = new Vector3(0, 4.61f, 0);
        ballVel = Vector3.zero;
    }

    /// <summary>
    /// Plays clip s on the first AudioSource at whatever pitch CountDown has just set.
    /// </summary>
    private void AudioManager(int s)
    {
        ad[0].clip = clips[s];
        ad[0].Play();
    }

    /// <summary>
    /// Plays UI clip i on the second AudioSource, so UI sounds do not cut off the countdown sounds.
    /// </summary>
    public void UIAudio(int i)
    {
        ad[1].clip = ui[i];
        ad[1].Play();
    }

    /// <summary>
    /// True for 0.2 s after any flip, which blocks both Update and Flipdown from flipping again.
    /// </summary>
    public bool forceone;
    /// <summary>
    /// Extra gate used only by the on-screen Flipdown; CountDown (after GO) and ReleaseFlip set it,
    /// while Awake and Flipdown clear it.
    /// </summary>
    public bool tap;

    /// <summary>
    /// Keyboard flip-down on J. It fires only when FunCarControllerTrain reports zero
    /// tiresOnGround, speed is under 2, and no flip is in progress; it adds 10 along the car's
    /// downward axis and sets a 50000 torque around the car's local z axis.
    /// </summary>
    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.J))
        {
            if (Car.GetComponent<FunCarControllerTrain>().tiresOnGround == 0)
            {
                if (Car.GetComponent<Rigidbody>().velocity.magnitude < 2 && forceone == false)
                {

                    Car.GetComponent<Rigidbody>().velocity = Car.GetComponent<Rigidbody>().velocity + -Car.GetComponent<Transform>().up * 10;
                    // Blocks repeats until ReleaseFlip clears it 0.2 s later.
                    forceone = true;
                    Car.GetComponent<ConstantForce>().relativeTorque = Vector3.zero;
                    Car.GetComponent<ConstantForce>().relativeTorque = new Vector3(0, 0, 50000);
                    StartCoroutine(ReleaseFlip());
                }
            }
        }

    }

    /// <summary>
    /// Waits 0.2 s of scaled time, then unlocks flipping and re-arms tap for the on-screen button.
    /// </summary>
    IEnumerator ReleaseFlip()
    {
        yield return new WaitForSeconds(0.2f);

        forceone = false;
        tap = true;


    }

    /// <summary>
    /// On-screen version of the J flip-down. It also needs tap, which it clears until ReleaseFlip
    /// sets it again.
    /// </summary>
    public void Flipdown()
    {
        // Checks the same tiresOnGround and speed conditions as the J key, and also requires tap.
        if (Car.GetComponent<FunCarControllerTrain>().tiresOnGround == 0)
        {
            if (Car.GetComponent<Rigidbody>().velocity.magnitude < 2 && forceone == false && tap == true)
            {
                tap = false;
                Car.GetComponent<Rigidbody>().velocity = Car.GetComponent<Rigidbody>().velocity + -Car.GetComponent<Transform>().up * 10;
                forceone = true;
                Car.GetComponent<ConstantForce>().relativeTorque = Vector3.zero;
                Car.GetComponent<ConstantForce>().relativeTorque = new Vector3(0, 0, 50000);
                StartCoroutine(ReleaseFlip());
            }

        }
    }

}
