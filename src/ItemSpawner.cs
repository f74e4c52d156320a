/*
 * Every 0.8 s, instantiates a random prefab from items in one of three lanes, x = 0, 2.5 or -2.5,
 * at the spawner's own y and z; pressing A also spawns one in the centre lane.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class ItemSpawner : MonoBehaviour {
	
	public GameObject[] items;

	void Start () {
		StartCoroutine (CollectableSpawnerE ());
	}
	
	void Update () {
		if(Input.GetKeyDown(KeyCode.A))
		{
			SpawnPosition1();
		}
	}
	
	IEnumerator CollectableSpawnerE () {
		
		while(true)
		{
			// Random.Range(0, 3) yields 0, 1 or 2, one value per lane; items must be non-empty for
			// the prefab pick to work.
			int random= Random.Range(0,3);
			if(random==0)
			{
				SpawnPosition1();
			}
			else if(random==1)
			{
				SpawnPosition2();
			}
			else if(random==2)
			{
				SpawnPosition3();
			}
			yield return new WaitForSeconds(0.8f);
		}
	}
	void SpawnPosition1()
	{
		Instantiate(items[Random.Range(0,items.Length)].gameObject,new Vector3(0,transform.position.y,transform.position.z),Quaternion.identity);
	}
	void SpawnPosition2()
	{
		Instantiate(items[Random.Range(0,items.Length)].gameObject,new Vector3(2.5f,transform.position.y,transform.position.z),Quaternion.identity);
	}
	void SpawnPosition3()
	{
		Instantiate(items[Random.Range(0,items.Length)].gameObject,new Vector3(-2.5f,transform.position.y,transform.position.z),Quaternion.identity);
	}
}
