/*
 * Fades this object's CanvasGroup by lowering alpha one unit per second from 1.1, then deactivates
 * the object once alpha is at or below 0.01, about 1.1 seconds after it starts.
 */
using UnityEngine;

public class GameStartFadeOut : MonoBehaviour
{
    CanvasGroup cg;
    float timer = 1.1f;

    void Start()
    {
        cg = GetComponent<CanvasGroup>();
    }

    void Update()
    {
        timer -= Time.deltaTime;
        cg.alpha = timer;
        if (cg.alpha <= 0.01f)
            gameObject.SetActive(false);
    }
}
