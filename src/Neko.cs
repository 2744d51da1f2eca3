/*
 * Makes the paddle follow the mouse in world space during PREGAME and PLAYING, and scores one
 * point for each collision while PLAYING. After each hit, physics simulation is turned off briefly
 * so that one contact is not counted many times.
 */
using UnityEngine;

public class Neko : MonoBehaviour
{

	public Transform t;
    public float CollisionDelay;
    public Rigidbody2D rb;

    void Start ()
	{
		t = transform;
	}
	
	void Update ()
    {
        if (GameController.obj.GameState == GameStates.PLAYING || GameController.obj.GameState == GameStates.PREGAME)
            rb.MovePosition(Camera.main.ScreenToWorldPoint(Input.mousePosition));

        // Re-enables simulation once the 0.05 s delay set by a scoring collision has passed.
        CollisionDelay -= Time.deltaTime;
        if (CollisionDelay <= 0 && !rb.simulated)
            rb.simulated = true;

    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (GameController.obj.GameState != GameStates.PLAYING)
            return;

        CollisionDelay = 0.05f;
        rb.simulated = false;
        GameController.obj.Score++;
    }
}
