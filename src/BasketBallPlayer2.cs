/*
 * Controls the shooter. It holds the current ball at a hand point, launches it along a computed
 * arc after a swipe, spawns the next ball, and steps through preset positions after baskets.
 * Control runs from TouchInput.onSwipe to OnSwipe, which is gated by BallScript.isReady, and then
 * to ShootTheBall. ShootTheBall starts Detach, which releases the ball after 0.3 s with the
 * velocity from GetVelocity, and it invokes GenerateBall after 1 s. Static isGameOver is raised by
 * BallScript and LevelManager and cleared by UIManager, and BallScript sets changePlayerPos
 * through instance.
 */
using UnityEngine;
using System.Collections;

public class BasketBallPlayer2 : MonoBehaviour {
    private bool isParented = true;
    public Transform initialBallTransform;
    private Transform currentBall;
    public Transform Target;
    public static BasketBallPlayer2 instance;
    public static bool isGameOver;
    public bool changePlayerPos;
    public Transform [] BBPlayerPositions;
    /// <summary>
    /// Index into BBPlayerPositions that cycles 0 to 4, so the array needs at least five entries.
    /// </summary>
    private int difficultyIncrementor;

    
    Animation playerAnimation;
    public UISlider powerSlider;
    public Transform ballRef;
    
    private float shootPower, rightAngle;
    
	// Use this for initialization
	void Start () {
        BallScript.isReady = true;
        // LevelManager spawns this ball in Awake, which runs before any Start in the loaded scene.
        currentBall = LevelManager.currentBall;
        // Forces the first Update to place the player and reset the camera.
        changePlayerPos = true;
        instance = this;
        isGameOver = false;
        Global.POWER_SLIDER = powerSlider;
	}

    void OnEnable()
    {
        TouchInput.onSwipe += OnSwipe;
    }

    void OnDisable()
    {
        // Detaching from the static event keeps a disabled player from receiving swipes.
        TouchInput.onSwipe -= OnSwipe;
    }
	
	// Update is called once per frame
	void Update () {
        if (changePlayerPos)
        {
            // The player takes the marker's current spot, and then the marker itself is shifted
            // along its own axes. Marker 0 moves back by 1, odd markers move right by 2.5 and even
            // ones left by 2.5, so each revisit of a slot is farther off.
            transform.position = BBPlayerPositions[difficultyIncrementor].position;
            if (difficultyIncrementor == 0)
            {
                BBPlayerPositions[difficultyIncrementor].Translate(0, 0, -1f);
            }
            else if (difficultyIncrementor % 2 != 0)
            {
                BBPlayerPositions[difficultyIncrementor].Translate(2.5f, 0, 0);
            }
            else
            {
                BBPlayerPositions[difficultyIncrementor].Translate(-2.5f, 0, 0);
            }
                difficultyIncrementor++;
            if (difficultyIncrementor == 5)
                difficultyIncrementor = 0;
            
            changePlayerPos = false;

            MyCamera.instance.Reset(new Vector3(transform.position.x, transform.position.y + 7, transform.position.z));
        }

        transform.LookAt(Target);
        // While held, the ball is pinned to initialBallTransform every frame, and Detach clears
        // this.
        if (!isParented) return;
        currentBall.position = initialBallTransform.position;
	}

    Vector3 GetVelocity(Transform currentTransform, Transform target, float angle)
    {
        // shootPower is 0.75 to 1.15 from TouchInput. At 1.0 nothing is removed and the angle
        // stays 50. At 0.9 with rightAngle 0, 50 - 5 = 45, then the 20-degree penalty gives 25,
        // which the clamp raises to 45. The launch angle is therefore always 45 to 50 degrees.
        float reduceAngle = angle * Mathf.Abs(shootPower - 1);
        Vector3 direction = target.position - currentTransform.position;
        float horizontalDistance = direction.magnitude;
        angle -= reduceAngle;
        angle -= angle * Mathf.Abs(rightAngle);
        if (shootPower > 1.03f || shootPower < 0.95f) angle -= 20;
        angle = Mathf.Clamp(angle, 45f, 50);
        float heightDifference = direction.y + 0.3f;
        float a = angle * Mathf.Deg2Rad;

        // The straight-line distance is lengthened by height over tan(angle) to allow for the rim
        // being above or below the release point.
        horizontalDistance += heightDifference / Mathf.Tan(a);

        // Setting y to distance times tan(angle) tilts the heading up to the launch angle before
        // normalizing.
        direction.y = horizontalDistance * Mathf.Tan(a);

        if (rightAngle > 0.1 || rightAngle < -0.1)
        {
            if (direction.x > 1 || direction.x < -1)
                direction.x += currentTransform.position.x > 0 ? direction.x * -rightAngle * 0.5f : direction.x * rightAngle * 0.5f;
            else
                direction.x += 6 * rightAngle;
        }

        // Range formula R = v² sin(2a) / g solved for v. For example, R = 20 with g = -9.81 at 45°
        // gives sqrt(196.2) ≈ 14.0.
        float speed = Mathf.Sqrt((Mathf.Abs(horizontalDistance * Physics.gravity.y)) / Mathf.Sin(2 * a));
        // At 50° this adds 50/45 - 0.75 ≈ 0.36.
        if (angle > 45) speed+=angle / 45 - .75f;

        // Outside 0.9 to 1.08 the power error is scaled by 0.4, so 1.15 adds 6%. Inside that band
        // it is scaled by 0.05, so 1.05 adds 0.25%.
        if (shootPower > 1.08f || shootPower < 0.9f)
            speed += speed * 0.4f * (shootPower - 1);
        else
            speed += speed * 0.05f * (shootPower - 1);
        // Direction is normalized, so the length comes only from speed; the altered y and x only
        // change the heading.
        return speed * direction.normalized;
    }

    void ShootTheBall(float shootPower, float rightAngle)
    {
        GetComponent<AudioSource>().Play();
        Debug.Log("Shootballl");
        Global.CAN_SWIPE = false;
        this.shootPower = shootPower;
        this.rightAngle = rightAngle;

        GetComponent<Animator>().SetBool("takeAim", true);
        StartCoroutine(Detach());
        MyCamera.instance.Follow();
        // Swipes stay blocked until GenerateBall runs one second later and re-enables them.
        Invoke("GenerateBall", 1);
    }

    void GenerateBall()
    {
        GetComponent<Animator>().SetBool("takeAim", false);
        Global.CAN_SWIPE = true;
        // Only the reference is replaced here, because the previous ball despawns itself through
        // BallScript.
        currentBall = PoolManager.Pools["Ball"].Spawn(ballRef, initialBallTransform.position, Quaternion.identity);
        isParented = true;
        // A kinematic body is not moved by physics while it is pinned in Update.
        currentBall.GetComponent<Rigidbody>().isKinematic = true;
        currentBall.position = initialBallTransform.position;
        MyCamera.instance.Reset(new Vector3(transform.position.x, transform.position.y + 7, transform.position.z));
    }

    void OnSwipe(float shootPower, float rightAngle)
    {
        // isReady is cleared here and set again by the flying ball's first collision, giving one
        // shot per ball.
        if (BallScript.isReady)
        {
            ShootTheBall(shootPower, rightAngle);
            Global.CAN_SWIPE = false;
            BallScript.isReady = false;
        }
    }

    public IEnumerator Detach()
    {
        yield return new WaitForSeconds(0.3f);
        isParented = false;
        currentBall.GetComponent<Rigidbody>().isKinematic = false;
      
        // Release happens 6 above and 0.25 ahead of the player, not at the hand point.
        currentBall.position = transform.position + transform.forward * 0.25f + transform.up * 6;

        // Global.TARGET comes from Target.Awake, and 50 is the starting angle that GetVelocity
        // reduces.
        currentBall.GetComponent<Rigidbody>().velocity = GetVelocity(currentBall, Global.TARGET, 50);
        currentBall.GetComponent<Rigidbody>().AddTorque(-1, 0, -1, ForceMode.Impulse);
    }
}
