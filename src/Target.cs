/*
 * Registers its transform as Global.TARGET in Awake, ahead of other scripts' Start.
 */
using UnityEngine;

public class Target : MonoBehaviour {

    void Awake()
    {
        Global.TARGET = transform;
    }
}
