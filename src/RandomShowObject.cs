/*
 * Each time the object is enabled, it activates exactly one randomly chosen entry of objectList
 * and deactivates all the others.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandomShowObject : MonoBehaviour 
{
	public List<GameObject> objectList;

	public RandomShowObject()
	{
	}

	void OnEnable () 
	{
		RandomShow();
	}

	public void RandomShow () 
	{
		// Integer Random.Range excludes its maximum, so with three objects showNum is 0, 1 or 2.
		int showNum = Random.Range(0, objectList.Count);

		for (int i = 0; i < objectList.Count; ++i) 
		{
			if (i == showNum) 
			{
				objectList[i].SetActive(true);
			}
			else 
			{
				objectList[i].SetActive(false);
			}
		}
	}

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
