/*
 * Plays a timed splash sequence, then loads the scene "scene". At Start it resets timeScale and
 * applies the saved volume to both audio sources. Each frame, progress grows by deltaTime, both
 * alphas are reset to 0, and the window that progress falls in decides each image's alpha and when
 * its sound starts.
 */
using UnityEngine;

public class SplashController : MonoBehaviour
{

    public CanvasGroup img1, img2;
    public AudioSource as1, as2;
    public float progress;

    void Start()
    {
        Time.timeScale = 1;
        float vol = PlayerPrefs.GetFloat("Volume", 1f);
        as1.volume = vol;
        as2.volume = vol;
    }

    void Update ()
    {
        progress += Time.deltaTime;
        img1.alpha = 0;
        img2.alpha = 0;

        // Timeline: img1 fades in over 0.5–1.5 s, holds until 3 s and fades out by 4 s. img2
        // starts at 4.5 s, holds from 12.5 s and fades out by 15 s. The load happens at 15.5 s.
        if    (progress >= 0.5f && progress < 1.5f)
        {
            img1.alpha = progress - 0.5f;
            if (!as1.isPlaying)
                as1.Play();
        }
        if (progress >= 1.5f && progress < 3)
            img1.alpha = 1;
        if (progress >= 3 && progress < 4)
            img1.alpha = Mathf.Abs(4 - progress);
        if (progress >= 4.5f && progress < 12.5f)
        {
            // Rises by 1/6 each second, reaching 1 at 10.5 s.
            img2.alpha = (progress - 4.5f) / 6f;
            if (!as2.isPlaying)
                as2.Play();
        }
        if (progress >= 12.5f && progress < 14)
            img2.alpha = 1;
        if (progress >= 14 && progress < 15)
            img2.alpha = Mathf.Abs(15 - progress);
        if (progress >= 15.5f)
            Application.LoadLevel("scene");
    }
}
