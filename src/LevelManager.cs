using UnityEngine;

public class LevelManager : MonoBehaviour {

    public TextMesh BallLeft;
    public TextMesh TimerControl;
    public static float timer;
    public static float startTime;
    public static Transform currentBall;
    public Transform ballRef;
    private bool onetime;
	// Use this for initialization
	void Awake () {
        onetime = true;
        // Spawned at origin; BasketBallPlayer2 reads this in Start, so Awake must spawn it first.
        currentBall = PoolManager.Pools["Ball"].Spawn(ballRef, Vector3.zero, Quaternion.identity);
	}
	
	// Update is called once per frame
    void Update()
    {
         
        // startTime is the mode start time and timer its length, both set by UIManager; display is
        // floored seconds left.
        if (PlayerPrefs.GetString("UnderMin") == "Selected"  && Time.time - startTime < timer)
        {
            
            TimerControl.text = ((int)(timer - (Time.time - startTime))).ToString();
        }
        
        // onetime stops the game-over flag from being raised again every frame after time runs
        // out.
        if ((Time.time - startTime >= timer) && PlayerPrefs.GetString("UnderMin")=="Selected" && onetime)
        {
            
            onetime=false;
            BasketBallPlayer2.isGameOver = true;
        }

        // The same text shows lives left in lives mode and score in every other mode.
        if (PlayerPrefs.GetString("LivesRemain") == "Selected")
        {
            
            BallLeft.text = BallScript.BallLeft.ToString();
        }
        else
        {
            
            BallLeft.text = BallScript.scoreCount.ToString();
        }
    }


  
    
}
