/*
 * Drives the in-game screens. The mode buttons write four PlayerPrefs keys, and other scripts test
 * these for "Selected". Update polls the static isGameOver and TutorialComplete flags to show end
 * screens, and it handles pause. OnRestart reloads the scene with isRestart set to "True", so
 * Start skips the mode screen and keeps the chosen mode. OnMenu resets counters and reloads scene
 * 0.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;


public class UIManager : tk2dUIBaseDemoController {
    public Transform UI_Home;
    public Transform UI_Mode;
    public Transform UI_GameComplete;
    public Transform UI_Pause;
    public Transform UI_Play;
    public Animator animm;
    public GameObject Tute_Window;
    public Transform RealPlayer;
    /// <summary>
    /// Static, so the count of ended rounds survives scene reloads, and ads come on every second
    /// end.
    /// </summary>
    static int Count;
    public static bool TutorialComplete = false;

    // Use this for initialization
    void Awake()
    {

    }
    void Start()
    {
        animm = GetComponent<Animator>();
        TutorialComplete = false;
        Tute_Window.SetActive(false);
        // Swipes stay off until a mode is chosen or a restart resumes play.
        Global.CAN_SWIPE = false;
        GameObject.Find("tk2dCamera0").GetComponent<AudioController>().playMainSound();
        if (PlayerPrefs.GetString("isRestart") == "True")
        {
      
            BasketBallPlayer2.isGameOver = false;
            ShowWindow(UI_Play);
            HideWindow(UI_Home);
            // The flag is used up here, and the next load shows the mode screen unless OnRestart
            // sets it again.
            PlayerPrefs.SetString("isRestart", "false");
            Global.CAN_SWIPE = true;
            if (PlayerPrefs.GetString("UnderMin") == "Selected")
            {
                // A restart in UnderMin mode starts a fresh 60 s countdown from now.
                LevelManager.timer = 60;
                LevelManager.startTime = Time.time;
            }
       
            if (RealPlayer.gameObject.CompareTag("BasketBallPlayer2"))
            {

                StartCoroutine(playerIdle());

            }


        }
        else
        {
            HideWindow(UI_Home);
            ShowWindow(UI_Mode);
        }
        // This runs after the restart branch has read UnderMin. On a restart, clearModesOnStart is
        // already false, so the mode keys survive. The first load and each OnMenu clear all four
        // keys.
        Global.OnStart();


    }
    IEnumerator playerIdle()
    {

        // Waits 0.2 s after scene start before setting the idle flag.
        yield return new WaitForSeconds(0.2F);
        RealPlayer.GetComponent<Animator>().SetBool("isIdle",true);

    }
    // Update is called once per frame
    void Update()
    {

        if (PlayerPrefs.GetString("UnderMin") == "Selected")
        {
            UI_Play.Find("Time").gameObject.SetActive(true);
        }
        else
        {
            UI_Play.Find("Time").gameObject.SetActive(false);
        }
        if (BasketBallPlayer2.isGameOver)
        {
            // The flag is cleared at once, so the end screen is set up only once per game over.
            BasketBallPlayer2.isGameOver = false;
            Debug.Log("gameover" + BasketBallPlayer2.isGameOver);
            Count++;
            Debug.Log(Count);
            if (Count % 2 == 0 && Advertisement.IsReady())
                Advertisement.Show();
          
            GameObject.Find("tk2dCamera0").GetComponent<AudioController>().StopMainSound();
            HideWindow(UI_Play);
            HideWindow(UI_Pause);
            ShowWindow(UI_GameComplete);
            Global.CAN_SWIPE = false;

        }
        if (TutorialComplete)
        {
            TutorialComplete = false;
            Count++;
            // This branch skips the ad when "Remove_Adds" is 1, and the game-over branch above
            // does not check that key.
            if(PlayerPrefs.GetInt ("Remove_Adds") != 1)
            {
            if (Count % 2 ==0 && Advertisement.IsReady())
                Advertisement.Show();
            }
            GameObject.Find("tk2dCamera0").GetComponent<AudioController>().StopMainSound();
            HideWindow(UI_Play);
            HideWindow(UI_Pause);
            Tute_Window.SetActive(true);
            Global.CAN_SWIPE = false;
        }
        // Back key pauses only while playing, not on the home, mode, game-complete or tutorial screens.
        if (Input.GetKey(KeyCode.Escape) && !UI_Home.gameObject.activeSelf && !UI_Mode.gameObject.activeSelf && !UI_GameComplete.gameObject.activeSelf && !Tute_Window.activeSelf)
        {
            OnPause();
        }

    }

    void OnPlay()
    {
    }

    void OnTutorial()
    {
        GameObject.Find("tk2dCamera0").GetComponent<AudioController>().playMainSound();
        // Each mode handler writes all four keys, so only one is "Selected". They differ only in
        // which key that is, and UnderMin also starts the timer.
        PlayerPrefs.SetString("LivesRemain", "NotSelected");
        PlayerPrefs.SetString("UnderMin", "NotSelected");
        PlayerPrefs.SetString("UmissUloose", "NotSelected");
        PlayerPrefs.SetString("Tutorial", "Selected");

        RealPlayer.GetComponent<Animator>().SetBool("isIdle", true);
        HideWindow(UI_Mode);
        ShowWindow(UI_Play);
        Global.CAN_SWIPE = true;

    }
    void OnUmissUloose()
    {
        GameObject.Find("tk2dCamera0").GetComponent<AudioController>().playMainSound();
        PlayerPrefs.SetString("LivesRemain", "NotSelected");
        PlayerPrefs.SetString("UnderMin", "NotSelected");
        PlayerPrefs.SetString("UmissUloose", "Selected");
        PlayerPrefs.SetString("Tutorial", "NotSelected");
        RealPlayer.GetComponent<Animator>().SetBool("isIdle", true);
        HideWindow(UI_Mode);
        ShowWindow(UI_Play);
        Global.CAN_SWIPE = true;
    }
    void OnUnderMin()
    {
        GameObject.Find("tk2dCamera0").GetComponent<AudioController>().playMainSound();
        PlayerPrefs.SetString("LivesRemain", "NotSelected");
        PlayerPrefs.SetString("UnderMin", "Selected");
        PlayerPrefs.SetString("UmissUloose", "NotSelected");
        PlayerPrefs.SetString("Tutorial", "NotSelected");
        RealPlayer.GetComponent<Animator>().SetBool("isIdle", true);
        HideWindow(UI_Mode);
        ShowWindow(UI_Play);
        Global.CAN_SWIPE = true;
        LevelManager.timer = 60f;
        // LevelManager compares Time.time - startTime with timer to show the countdown and end the
        // game.
        LevelManager.startTime = Time.time;

    }


    void OnLivesRemain()
    {
        GameObject.Find("tk2dCamera0").GetComponent<AudioController>().playMainSound();
        PlayerPrefs.SetString("LivesRemain", "Selected");
        PlayerPrefs.SetString("UnderMin", "NotSelected");
        PlayerPrefs.SetString("UmissUloose", "NotSelected");
        PlayerPrefs.SetString("Tutorial", "NotSelected");
        RealPlayer.GetComponent<Animator>().SetBool("isIdle", true);
        HideWindow(UI_Mode);
        ShowWindow(UI_Play);
        Global.CAN_SWIPE = true;
    }
    void OnBack()
    {
        GameObject.Find("tk2dCamera0").GetComponent<AudioController>().StopMainSound();
        Application.LoadLevel(0);
    }

    void OnPause()
    {
        // Time runs at one-thousandth speed, and since LevelManager reads the scaled Time.time,
        // the countdown nearly stops too.
        Time.timeScale = 0.001f;
        ShowWindow(UI_Pause);
        HideWindow (UI_Play);
        Global.CAN_SWIPE = false;

    }
    void OnRestart()
    {
        Time.timeScale = 1;
        Global.CAN_SWIPE = true;
        // Static values outlive the scene load, so they are reset before reloading.
        BallScript.BallLeft = 5;
        BasketBallPlayer2.isGameOver = false;
        BallScript.scoreCount = 0;
        PlayerPrefs.SetString("isRestart", "True");
        Application.LoadLevel("BasketBallNew");

    }
    void OnContinue()
    {
        Time.timeScale = 1;
        Global.CAN_SWIPE = true;
        ShowWindow(UI_Play);
        HideWindow(UI_Pause);

    }
    void OnMenu()
    {

        Global.CAN_SWIPE = true;
        // Makes the next Global.OnStart clear all mode keys.
        Global.clearModesOnStart = true;
        Time.timeScale = 1;
        BallScript.BallLeft = 5;
        BasketBallPlayer2.isGameOver = false;
        BallScript.scoreCount = 0;
        Application.LoadLevel(0);
    }
}
