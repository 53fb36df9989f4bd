/*
 * Fires the Idle, TakeAim and Shoot animator triggers through public methods, hashing the names
 * once in Start. The Animator sits in a static field, so the last instance to run Awake supplies
 * it for all instances.
 */
using UnityEngine;

public class Test : MonoBehaviour {

    public static Test Instance;
    static Animator thisAnimator;
    int Idle, takeAim, Shoot;

	// Use this for initialization
	void Awake () {

        Instance = this;
        thisAnimator = GetComponent<Animator>();
       
        
	}

    void Start()
    {

        Idle = Animator.StringToHash("Idle");
        takeAim = Animator.StringToHash("TakeAim");
        Shoot = Animator.StringToHash("Shoot");
    }

	// Update is called once per frame
	void Update () {
	
	}

    public void OnIdle()
    {
        thisAnimator.SetTrigger(Idle);
    }

    public void OnTakeAim()
    {
        thisAnimator.SetTrigger(takeAim);
    }

    public void OnShoot()
    {
        thisAnimator.SetTrigger(Shoot);
    }
}
