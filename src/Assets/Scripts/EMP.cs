/*
 * Trigger that pauses the movement of any Enemy-tagged collider's Enemy for two seconds.
 */
using UnityEngine;

public class EMP : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D col)
	{
		if(col.CompareTag("Enemy"))
		{
			Enemy enemy = col.GetComponentInParent<Enemy>();
			enemy.Emp(2f);
		}
	}
}
