/*
 * Pulls enemies that touch this object's trigger toward its centre. On first contact each enemy is
 * shoved along the vector from it to this object and recorded, and Update re-shoves every recorded
 * living enemy once per intervalTime. A coroutine started in OnEnable runs each physics step and
 * drops enemies whose isDie is set. The object registers with GameManager while alive, and
 * ReserveDestroy's timer runs DestroyMe, which unregisters it, spawns gravityEndSrc if assigned
 * and destroys it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Gravity : MonoBehaviour {

    public GameObject gravityEndSrc;
    float totalTime = 0f;
    List<Enemy> enemyList = new List<Enemy>();

    public float durationTime = 4f;
    float intervalTime = 1f;

    void OnTriggerEnter2D(Collider2D col)
    {
        // The collider may sit on a child or on a parent of the Enemy, so both directions are
        // searched.
        Enemy enemy = col.GetComponentInParent<Enemy>();

        if (!enemy)
        {
            enemy = col.GetComponentInChildren<Enemy>();
        }

        // The Contains check means an enemy that leaves and re-enters gets no second entry shove.
        if (enemy && !enemyList.Contains(enemy))
        {
            // dir points from the enemy to this object, and its length is the distance: an offset
            // of (-3,-4) gives direction (-0.6,-0.8) and strength 5.
            Vector3 dir = transform.position - enemy.transform.position;
            enemy.Shove(dir.normalized, dir.magnitude, 0);
            enemyList.Add(enemy);
        }
    }

    void OnEnable()
    {
        StartCoroutine(FixedCorou());
        GameManager.Instance.AddDestroyObj(gameObject);
        AudioManager.Instance.PlaySFX("obj_skill_gravity");
    }
	
	// Update is called once per frame
	void Update () {
        totalTime += Time.deltaTime;
        if (totalTime >= intervalTime)
        {
            // Resetting to zero instead of subtracting drops any time past the interval, so pulls
            // happen at least a full second apart.
            totalTime = 0;
            foreach (Enemy enemy in enemyList)
            {
                if (enemy != null && !enemy.isDie)
                {
                    Vector3 dir = transform.position - enemy.transform.position;
                    enemy.Shove(dir.normalized, dir.magnitude, 0);
                }
            }
        }
	}

    IEnumerator FixedCorou()
    {
        WaitForFixedUpdate wait = new WaitForFixedUpdate();
        while (true)
	    {
            for (int i = 0; i < enemyList.Count; ++i)
            {
                if (enemyList[i].isDie)
                {
                    enemyList.Remove(enemyList[i]);
                    // Stepping i back makes the element that shifted into slot i get checked on
                    // the next pass.
                    --i;
                }
            }
            yield return wait;
	    }
    }

    void Reset()
    {
        foreach (Enemy enemy in enemyList)
        {
            if (enemy != null && !enemy.isDie)
            {
                // Points each surviving enemy's target back at the player's planet.
                enemy.targetTrans = GameManager.Instance.myPlanet.transform;
            }
        }
    }

    public void ReserveDestroy(float durationTime)
    {
        // Replaces the inspector default of 4 seconds before the destroy is scheduled.
        this.durationTime = durationTime;
        Invoke("DestroyMe", this.durationTime);
    }

    void DestroyMe()
    {
        GameManager.Instance.RemoveDestroyObj(gameObject);
        if(gravityEndSrc)
            Instantiate(gravityEndSrc, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }
}
