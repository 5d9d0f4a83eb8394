/*
 * Tracks the Enemy objects currently touching this body: each collision start adds the object, and
 * each collision end removes the first matching entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class Phase1Robot : MonoBehaviour
{
    protected List<GameObject> enemies = new List<GameObject>();

	private void OnCollisionEnter2D(Collision2D coll)
	{
        if (coll.gameObject.GetComponent<Enemy>())
        {
            enemies.Add(coll.gameObject);
        }        
	}

	private void OnCollisionExit2D(Collision2D coll)
	{
        int i = 0;
        while(i < enemies.Count && enemies[i]!= coll.gameObject)
        {
            ++i;
        }
        if (i < enemies.Count)
        {
            enemies.RemoveAt(i);
        }
	}
}
