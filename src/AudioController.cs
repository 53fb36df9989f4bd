/*
 * Plays or stops the music source and plays the hit source, both assigned by the scene's builder.
 */
using UnityEngine;

public class AudioController : MonoBehaviour {

    public AudioSource mainSound;
    public AudioSource hitSound;

    public void playMainSound()
    {
        mainSound.Play();
    }

    public void StopMainSound()
    {
        mainSound.Stop();
    }

    public void playHitSound()
    {
        hitSound.Play();
    }
}
