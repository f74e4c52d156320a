/*
 * Moves the player's bucket in mini-game 2 between three lanes 2.5 units apart, using arrow keys
 * or a horizontal mouse swipe. Each move is an iTween step guarded by canMove. A collision removes
 * a target object, while a non-target makes it report GameOver to the MiniGame2Manager found in
 * Start and remove the bucket.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class Bucket : MonoBehaviour {

	public float Speed;
	float movex;
	float movey;

	private Rigidbody2D _rigidbody2D;

	private float currentMouserPosX;
	private float previousMousePosX;

	private MiniGame2Manager _miniGame2Manager;
	private bool canMove = true;
	void Start () {
		_rigidbody2D =GetComponent<Rigidbody2D>();
		_miniGame2Manager = FindObjectOfType <MiniGame2Manager> ();
	}
	
	void Update () {
		if(Input.GetKeyDown(KeyCode.RightArrow))
		{
			MoveRight ();

		}
		if(Input.GetKeyDown(KeyCode.LeftArrow))
		{
			MoveLeft ();
		}
		if(Input.GetMouseButtonDown(0))
		{
			previousMousePosX = Input.mousePosition.x;
		}
		// The release x is compared with the press x stored on button down; equal values, as in a
		// tap, move nothing.
		if(Input.GetMouseButtonUp(0))
		{
			currentMouserPosX = Input.mousePosition.x;
			SwipeDetect();
		}
	}
	void FixedUpdate ()
	{
	}
	void SwipeDetect () {
		if (currentMouserPosX > previousMousePosX) {
			MoveRight ();
		} else if(currentMouserPosX<previousMousePosX)
		{
			MoveLeft ();
		}
	}

	public void MoveRight () {
		// From x = 0 a right move reaches 2.5; at 2.5 this check fails, so the bucket stays
		// between -2.5 and 2.5.
		if (transform.position.x < 2f) {
			StartCoroutine (RightAnimE ());
		}
	}

	public void MoveLeft () {
		if (transform.position.x > -2f) {
			StartCoroutine (LeftAnimE ());
		}
	}

	//----------- COROUTINE -----------

	IEnumerator RightAnimE () {
		// canMove stays false for 0.26 s, just past the 0.25 s tween, so input during a move is
		// dropped rather than stacked.
		if (canMove) {
			canMove = false;
			iTween.MoveTo (gameObject,iTween.Hash("position",new Vector3 (transform.localPosition.x + 2.5f, transform.localPosition.y, 0f),"time",0.25f,"islocal",true));
			yield return new WaitForSeconds (0.26f);
			canMove = true;
		}
	}

	IEnumerator LeftAnimE () {
		if (canMove) {
			canMove = false;
			iTween.MoveTo (gameObject,iTween.Hash("position",new Vector3 (transform.localPosition.x - 2.5f, transform.localPosition.y, 0f),"time",0.25f,"islocal",true));
			yield return new WaitForSeconds (0.26f);
			canMove = true;
		}
	}
	//--------------------------------
	void OnCollisionEnter2D (Collision2D other) {
		if(other.gameObject.tag == "Mini2Target") {
			Destroy (other.gameObject);
		}
		else if (other.gameObject.tag == "Mini2NotTarget") {
			Destroy (other.gameObject);
			_miniGame2Manager.GameOver ();
			Destroy (this.gameObject);
		}
	}

	void Restart () {
		SceneManager.LoadScene ("MiniGame-2");
	}

	IEnumerator RestartE () {
		yield return new WaitForSeconds (2);
		Restart ();
	}
}
