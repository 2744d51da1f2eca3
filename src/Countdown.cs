/*
 * Counts down from timer seconds once the game is in PREGAME, shows the whole seconds left and
 * pulses the label's scale, then starts the game and hides itself when the time runs out.
 */
using UnityEngine;
using UnityEngine.UI;

public class Countdown : MonoBehaviour
{
    public Text t;
    public RectTransform rt;
    public float timer = 3;

	void Start ()
    {
	
	}
	
	void Update ()
    {
        if (GameController.obj.GameState != GameStates.PREGAME)
            return;

        if (timer <= 0)
        {
            GameController.obj.StartGame();
            gameObject.SetActive(false);
            return;
        }

        timer -= Time.deltaTime;
        t.text = Mathf.Ceil(timer).ToString();
        // Scale follows the fraction of the current second: at timer 2.3 it is 0.5 + 0.5 * 0.3 =
        // 0.65, so each second the label shrinks from 1 toward 0.5 and then jumps back.
        rt.localScale = Vector2.one * (0.5f + (0.5f * (timer % 1)));
	}
}
