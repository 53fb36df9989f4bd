/*
 * Runs the life of one pooled ball. A collision re-arms the shooter through the shared isReady
 * flag. The first floor hit charges a miss when no basket was scored, depending on the mode keys
 * in PlayerPrefs, and then despawns the ball one second later. Entering the net trigger counts a
 * basket. OnSpawned clears the per-ball flags so a reused ball starts fresh.
 */
using UnityEngine;
using System.Collections;

public class BallScript : MonoBehaviour {
    public GameObject ParticleEffect;
    public static int LevelNumber = 1;
    public static bool isReady = true;
    public static int BallLeft = 5;
    public static int scoreCount;
    public static BallScript instance;
    /// <summary>
    /// Guards the floor branch so that a bouncing ball costs at most one life and starts only one
    /// despawn.
    /// </summary>
    bool isCollidedToFloor;
    bool basket;
    public bool flag = true;


    // Use this for initialization
    void Start () {
        instance = this;
        
    }
	
	// Update is called once per frame
	void Update () {
    }

    void OnSpawned()
    {
        flag=true;
        isCollidedToFloor = false;
        basket = false;
    }

    void OnCollisionEnter(Collision collision)
    {
        GetComponent<AudioSource>().Play();
        // Any contact sets isReady again, and BasketBallPlayer2.OnSwipe needs that before it
        // accepts the next swipe.
        isReady = true;
        if(collision.collider.CompareTag("Floor") && !isCollidedToFloor)
        {
            // A ball that already passed the net (basket set in OnTriggerEnter) costs nothing when
            // it lands.
            if (!basket)
            {
                if(PlayerPrefs.GetString("LivesRemain")=="Selected"){
                        BallLeft--;}
                if(PlayerPrefs.GetString("UmissUloose")=="Selected")
                    BasketBallPlayer2.isGameOver=true;

                // BallLeft starts at 5 and UIManager resets it to 5, so the fifth counted miss
                // ends the game.
                if (BallLeft ==0)
                {
                    BasketBallPlayer2.isGameOver = true;
                }
            }
            isCollidedToFloor = true;
            StartCoroutine(DestroyBall(1f));
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Net"))
        {
            GameObject.Find("tk2dCamera0").GetComponent<AudioController>().playHitSound();
            BasketBallPlayer2.instance.changePlayerPos = true;
            Instantiate(ParticleEffect, transform.position, transform.rotation);
            basket = true;
            scoreCount++;
            if(PlayerPrefs.GetString("Tutorial")=="Selected")
            {
                // A tutorial ends at 20 baskets, and UIManager polls TutorialComplete to show its
                // window.
                if (scoreCount == 20)
                {
                    UIManager.TutorialComplete = true;
                    
                }
            }
        }
    }

    IEnumerator DestroyBall(float time)
    {
        yield return new WaitForSeconds(time);
        PoolManager.Pools["Ball"].Despawn(transform);
    }
}
