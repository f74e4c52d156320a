/*
 * Logs a message when a collider tagged TweezerToolBar2 enters this trigger.
 */
using UnityEngine;

public class HeadKhaalAttach : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.tag == "TweezerToolBar2")
		{
			Debug.Log("Collided with tweezerToolBar2");
		}
	}
}
