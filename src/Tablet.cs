/*
 * Moves a tablet by CnControls joystick axes on each physics step, and tints it red while it
 * touches a PipeCollider-tagged object, by collision or trigger, restoring white on exit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class Tablet : MonoBehaviour {
	
	public Rigidbody2D _rigidbody2D;
	public float Speed;
	float movex;
	float movey;
	private SpriteRenderer srOfTablet;
	// Use this for initialization
	void Start () {
		_rigidbody2D =GetComponent<Rigidbody2D>();
		srOfTablet=GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	void FixedUpdate ()
	{
		movex = CnControls.CnInputManager.GetAxis ("Horizontal");
		movey = CnControls.CnInputManager.GetAxis ("Vertical");
		// Velocity is overwritten on every step, so the tablet stops when the axes return to 0;
		// Speed scales both axes equally.
		GetComponent<Rigidbody2D> ().velocity= new Vector2(movex*Speed,movey*Speed);
		// Rising past y = 26.5 counts as finishing: the JAMES flag is saved and the selection
		// screen loads.
		if(transform.position.y>26.5)
		{
			MyUtils.SetBool (MyConstants.JAMES, true);
			SceneManager.LoadScene ("SelectionScreen");
		}
	}
	void OnCollisionEnter2D(Collision2D other)
	{
		if(other.gameObject.tag =="PipeCollider") {
			srOfTablet.color=new Color(1,0,0);
		}
		
	}
	void OnCollisionExit2D(Collision2D other)
	{
  		if(other.gameObject.tag =="PipeCollider") {
			srOfTablet.color=new Color(1,1,1);

		}
	}
			void OnTriggerEnter2D (Collider2D other)
	{
				if (other.gameObject.tag == "PipeCollider") {
						Debug.Log ("Collided with Pipe");
						srOfTablet.color=new Color(1,0,0);
				}
	}
		void OnTriggerExit2D (Collider2D other)
	{
				if (other.gameObject.tag == "PipeCollider") {
						Debug.Log ("exit");
						srOfTablet.color=new Color(1,1,1);
				}
	}
	
}
