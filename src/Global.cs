using UnityEngine;

public class Global {
    public static UISlider POWER_SLIDER;
    public static bool CAN_SWIPE;

    public static Transform TARGET;
    public static Animation PARTICLE;

    public static bool flag = true;
    /// <summary>
    /// Clears all mode keys once per flag cycle; OnMenu sets the flag again so the next scene load
    /// resets them.
    /// </summary>
    public static void OnStart()
    {
        if (flag)
        {
            PlayerPrefs.SetString("LivesRemain","NotSelected");
            PlayerPrefs.SetString("UnderMin","NotSelected");
            PlayerPrefs.SetString("UmissUloose","NotSelected");
            PlayerPrefs.SetString("Tutorial", "NotSelected");
            flag=false;
        }

    }


}
