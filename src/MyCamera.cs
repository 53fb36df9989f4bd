/*
 * Places the camera behind the player aimed at Global.TARGET and blends it along during a shot.
 * Both Reset overloads stop coroutines, clear follow and zero the power slider. Follow and
 * SmoothFollow start coroutines that ease smoothDamp and targetPos.y and then enable the
 * LateUpdate blend. Shake vibrates and jitters the position for about half a second.
 */
using UnityEngine;
using System.Collections;

public class MyCamera : MonoBehaviour
{

    public static MyCamera instance;

    Transform target;
    Vector3 targetPos;
    bool follow;
    Transform mTrans;

    float speed = 8f;
    float smoothDamp = 0.5f;

    void Awake()
    {
        instance = this;
        mTrans = transform;
    }

    // Use this for initialization
    void Start()
    {
        target = Global.TARGET;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void LateUpdate()
    {
        // Between Reset and Follow the camera does not move on its own.
        if (!follow) return;

        Vector3 lookDirection = target.position - mTrans.position;
        Quaternion lookRotation = Quaternion.LookRotation(lookDirection);
        // The clamp caps the blend factor at 1. At 60 fps it is 8 × 0.0167 ≈ 0.13 per frame.
        mTrans.rotation = Quaternion.Slerp(mTrans.rotation, lookRotation, Mathf.Clamp01(speed * Time.deltaTime));

        mTrans.position = Vector3.Lerp(mTrans.position, targetPos, Time.deltaTime * smoothDamp);
    }

    public void Reset()
    {
        follow = false;
        StopAllCoroutines();
        mTrans.LookAt(Global.TARGET);
        // This overload ends 6 behind and 1 above the point it started from.
        mTrans.position -= mTrans.rotation * Vector3.forward * 6;
        mTrans.position -= mTrans.rotation * (-Vector3.up) * 1;
        mTrans.LookAt(Global.TARGET);
        if (Global.POWER_SLIDER)
            Global.POWER_SLIDER.sliderValue = 0;
    }

    public void Reset(Vector3 position)
    {
        follow = false;
        StopAllCoroutines();
        mTrans.position = position;
        mTrans.LookAt(Global.TARGET);
        // From the given point: 14 back, 0.8 to the right in two steps, and 1 down before aiming
        // again.
        mTrans.position -= mTrans.rotation * Vector3.forward * 14;
        mTrans.position -= mTrans.rotation * (-Vector3.right) * 0.4f;
        mTrans.position -= mTrans.rotation * (-Vector3.up) * -1;
        mTrans.position -= mTrans.rotation * (-Vector3.right) * 0.4f;
        mTrans.LookAt(Global.TARGET);
        if (Global.POWER_SLIDER)
            Global.POWER_SLIDER.sliderValue = 0;
    }

    public void Follow()
    {
        // Name-based stop only affects coroutines started by name, which is how Shake starts
        // ShakeIt.
        StopCoroutine("ShakeIt");
        targetPos = mTrans.position;
        StartCoroutine(Smooth(1f, 2, 0.5f));
        // The camera keeps its spot, but its goal height starts 10 higher and eases back over 0.5
        // s while smoothDamp goes from 1 to 2.
        StartCoroutine(SmoothPos(targetPos.y + 10, targetPos.y, 0.5f));
        follow = true;
    }

    public void SmoothFollow()
    {
        StopAllCoroutines();
        targetPos = Global.TARGET.position;
        targetPos.y += 25;
        StartCoroutine(Smooth(0.6f, 0.3f, 5));
        // These are absolute heights, so the goal's y goes from 25 to -10 over 5 s and overrides
        // the offset set above.
        StartCoroutine(SmoothPos(25, -10, 5));
        follow = true;
    }

    IEnumerator Smooth(float frm, float to, float time)
    {
        float i = 0;
        float rate = 1f / time;
        // i grows by deltaTime / time, so the loop lasts about time seconds and ends near the to
        // value.
        while (i < 1)
        {
            i += rate * Time.deltaTime;
            smoothDamp = Mathf.Lerp(frm, to, i);
            yield return 0;
        }
    }

    IEnumerator SmoothPos(float frm, float to, float time)
    {
        float i = 0;
        float rate = 1f / time;
        while (i < 1)
        {
            i += rate * Time.deltaTime;
            targetPos.y = Mathf.Lerp(frm, to, i);
            yield return 0;
        }
    }

    public void Shake()
    {
        StopCoroutine("ShakeIt");
        // An unset "Vibration" pref reads 0, so vibration is on by default.
        if (PlayerPrefs.GetInt("Vibration") == 0 && SystemInfo.supportsVibration)
        {
            Handheld.Vibrate();
        }
        StartCoroutine("ShakeIt");
    }

    IEnumerator ShakeIt()
    {
        float shakeVal = 0.05f;
        float rate = 2;
        float i = 0;
        while (i < 1)
        {
            i += rate * Time.deltaTime;
            // Jitter of up to ±0.05 per axis each frame for about 0.5 s (rate 2). The offsets
            // accumulate rather than returning to the start.
            mTrans.position = new Vector3(mTrans.position.x + Random.Range(-shakeVal, shakeVal), mTrans.position.y + Random.Range(-shakeVal, shakeVal), mTrans.position.z + Random.Range(-shakeVal, shakeVal));
            yield return 0;
        }
    }
}
