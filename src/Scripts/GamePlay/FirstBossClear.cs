/*
 * On each enable, waits one second and then spawns four firework particles under this object at
 * random positions and scales, each with a sound and 1.3 seconds apart, at about 1.0, 2.3, 3.6 and
 * 4.9 seconds.
 */
using UnityEngine;
using System.Collections;

public class FirstBossClear : MonoBehaviour {

    public GameObject particle;

    private void OnEnable()
    {
        StartCoroutine(EnableCorou());
    }

    IEnumerator EnableCorou()
    {
        yield return new WaitForSeconds(1.0f);
        for(int i =0; i< 4; i++)
        {
            GameObject newObj = Instantiate(particle, transform);
            if (newObj)
            {
                Transform trans = newObj.transform;
                // Local offsets within ±450 by ±310 units, and a uniform scale of 400 to 800.
                trans.localPosition = new Vector3(Random.Range(-450f, 450f), Random.Range(-310f, 310f), 0f);
                float randScale = Random.Range(400f, 800f);
                trans.localScale = Vector3.one * randScale;
            }
            AudioManager.Instance.PlaySFX("ui_firework");
            yield return new WaitForSeconds(1.3f);
        }
    }



}
