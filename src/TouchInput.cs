/*
 * Turns an upward touch swipe into a shot power and a sideways angle and raises the static onSwipe
 * event. OnPress records the start point. OnDrag updates the power slider and fires early once a
 * second has passed and the slider exceeds 0.2. Releasing fires if nothing has fired yet, and
 * isSwiped stops a second shot.
 */
using UnityEngine;

public class TouchInput : MonoBehaviour
{

    public delegate void OnSwipe(float shootPower, float rightAngle);
    public static event OnSwipe onSwipe;

    public float bestSwipe;
    private Vector2 startPos, endPos, difference;
    private bool isDrag;

    private float nextSwipe;
    private bool isSwiped;
    private float shootPower, rightAngle;

    // Use this for initialization
    void Start()
    {

    }

    void OnDrag(Vector2 delta)
    {
        if (!isDrag) return;
        endPos = Input.GetTouch(0).position;
        difference = endPos - startPos;
        // Swiping bestSwipe percent of the screen height gives power 1. With bestSwipe 30, a 45%
        // swipe gives 1.5.
        shootPower = (100 * difference.y / Screen.height) / bestSwipe;
        shootPower = Mathf.Clamp(shootPower, 0, 1.5f);
        if (Global.CAN_SWIPE)
            Global.POWER_SLIDER.sliderValue = (shootPower > 1) ? shootPower - 1f + 0.5f : shootPower * 0.5f;
        if (Time.time > nextSwipe && Global.CAN_SWIPE && Global.POWER_SLIDER.sliderValue > 0.2f)
        {
            shootPower = Mathf.Clamp(shootPower, 0.75f, 1.15f);
            isDrag = false;
            isSwiped = true;
            SwipeIt();
        }
    }

    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            isSwiped = false;
            isDrag = true;
            nextSwipe = Time.time + 1f;
            startPos = Input.GetTouch(0).position;
        }
        else
        {
            isDrag = false;
            endPos = Input.GetTouch(0).position;
            difference = endPos - startPos;
            if (!isSwiped && Global.CAN_SWIPE) SwipeIt();
        }
    }

    void SwipeIt()
    {
        // Only upward drags longer than 5% of the screen height shoot.
        if (difference.y > 0.05 * Screen.height)
        {
            shootPower = (100 * difference.y / Screen.height) / bestSwipe;
            shootPower = Mathf.Clamp(shootPower, 0.75f, 1.15f);
            rightAngle = (Screen.width + difference.x) / (Screen.width);
            // Both branches give dx / width, so a drag 25% of the width to the right yields 0.25,
            // which is then clamped to ±0.4.
            rightAngle = (rightAngle > 1) ? rightAngle - 1 : -1 + rightAngle;

            rightAngle = Mathf.Clamp(rightAngle, -0.4f, 0.4f);
            if (onSwipe != null && Global.CAN_SWIPE) onSwipe(shootPower,rightAngle);
        }
    }
}
