/*
 * Each frame, writes the controller's Score into this Text using ScoreFormat, placed between the
 * before and after strings, or hides the parent object when the game does not use a score.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreDisplay : MonoBehaviour
{
    Text t;
    public string TextBecoreScore = string.Empty;
    public string TextAfterScore = string.Empty;

	void Start ()
    {
        t = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (GameController.obj.UsesScore)
        {
            t.text = TextBecoreScore + GameController.obj.Score.ToString(GameController.obj.ScoreFormat) + TextAfterScore;
        }
        else
        {
            // Hides the whole parent, so a label or frame placed next to the score disappears
            // along with it.
            transform.parent.gameObject.SetActive(false);
        }
	}
}
