using UnityEngine;

public class Global {
    public static UISlider POWER_SLIDER;
    public static bool CAN_SWIPE;

    public static Transform TARGET;
    public static Animation PARTICLE;

    public static bool clearModesOnStart = true;
    /// <summary>
    /// Clears all mode keys once while clearModesOnStart is set; OnMenu sets it again so the next
    /// scene load resets them.
    /// </summary>
    public static void OnStart()
    {
        if (clearModesOnStart)
        {
            PlayerPrefs.SetString("LivesRemain","NotSelected");
            PlayerPrefs.SetString("UnderMin","NotSelected");
            PlayerPrefs.SetString("UmissUloose","NotSelected");
            PlayerPrefs.SetString("Tutorial", "NotSelected");
            clearModesOnStart=false;
        }

    }


}
