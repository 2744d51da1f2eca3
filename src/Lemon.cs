/*
 * Resets the lemon whenever it leaves the play area, costs one lemon for each reset, and triggers
 * GameOver when none are left. On LOSE it freezes and hides itself.
 */
using UnityEngine;

public class Lemon : MonoBehaviour
{
    public Rigidbody2D rb;

    void Start ()
    {
	
	}
	
	void Update ()
    {
        if (GameController.obj.GameState == GameStates.LOSE)
        {
            rb.isKinematic = true;
            gameObject.SetActive(false);
        }
        else
        {
		Vector3 pos = transform.position;
		// The play area is x within ±10.5 and y above -7.5. Leaving it respawns the lemon at (0,
		// 7) with zero velocity.
		if(Mathf.Abs(pos.x) >= 10.50f || transform.position.y <= -7.5)
		{
			transform.position = new Vector2 (0, 7);
			rb.velocity = Vector2.zero;
            GameController.obj.LemonsLeft--;
            if (GameController.obj.LemonsLeft <= 0)
                GameController.obj.GameOver();
		}
        }
	}


}
