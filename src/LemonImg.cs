using UnityEngine;

public class LemonImg : MonoBehaviour
{
    public int LemonIndicatorNum;

    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	    // Indicator n hides once fewer than n lemons remain: with 7 left, indicators 8 to 10 are
	    // hidden.
	    if (LemonIndicatorNum > GameController.obj.LemonsLeft)
        {
            gameObject.SetActive(false);
        }
	}
}
