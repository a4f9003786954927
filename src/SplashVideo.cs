/*
 * Plays one full-screen intro movie, chosen by the first flag that is true in the order checked,
 * with a black background. It then loads the scene at build index 1. If no flag is set, no movie
 * plays and that scene loads at once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;

public class SplashVideo : MonoBehaviour
{
    public bool vitalSplash;
    public bool pelderixSplash;
    public bool titanSplash;
    public bool whiplashSplash;
    public bool bribeVelSplash;
    // Start is called before the first frame update
    void Start()
    {
        if (vitalSplash)
        {
            // CancelOnInput lets a touch on the screen stop playback early.
            Handheld.PlayFullScreenMovie("Vital.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
        }
        else if (pelderixSplash)
        {
            Handheld.PlayFullScreenMovie("PELDERIX.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
        }
        else if (titanSplash)
        {
            Handheld.PlayFullScreenMovie("Titan.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
        }
        else if (whiplashSplash)
        {
            Handheld.PlayFullScreenMovie("Whiplash.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
        }
        else if (bribeVelSplash)
        {
            Handheld.PlayFullScreenMovie("BRAVAREN.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
        }
        
        // This load runs whether or not any movie was played.
        SceneManager.LoadScene(1);
    }
}
