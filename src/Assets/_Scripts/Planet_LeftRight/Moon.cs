/*
 * Ties the moon's attack damage to the saved moon level and switches its model, tail and parent
 * RotateZ across game start, game over and reset.
 */
using UnityEngine;

public class Moon : MonoBehaviour
{
    #region Component
    RotateZ rotateZ;
    public GameObject ModelObj;
    public GameObject TailObj;
    public GameObject exploParticleObj;

    public Attack attack;
    #endregion Component

    void Awake()
    {
        rotateZ = GetComponentInParent<RotateZ>();
        if(!attack)
        {
            attack = GetComponent<Attack>();
        }
    }

    public void OnEnable()
    {
        RefreshMoon();
    }

    public void RefreshMoon()
    {
        if(attack)
        {
            // Level 1 gives 20 and each further level adds 1, so level 5 gives 24; recomputed on
            // every OnEnable.
            attack.damage = 20 + (PlayerInfo.Instance.myData.moon_Level - 1);
        }
    }

    public void Die()
    {
        ModelObj.SetActive(false);
        exploParticleObj.SetActive(true);
    }
    public void Reset()
    {
        ModelObj.SetActive(true);
        if(rotateZ && rotateZ.transform)
        {
            // Zeroes the parent rotator's rotation so the moon restarts from its initial orbit
            // position.
            rotateZ.transform.rotation = Quaternion.identity;
        }
    }


    public void GameStart()
    {
        if(rotateZ)
        {
            rotateZ.isRotate = true;
        }
        // The tail is shown only when the player owns the moon.
        if(PlayerInfo.Instance.myData.moon_IsHave)
        {
            TailObj.SetActive(true);
        }
        else
        {
            TailObj.SetActive(false);
        }
    }
    public void GameOver()
    {
        if(rotateZ)
        {
            rotateZ.isRotate = false;
        }
        TailObj.SetActive(false);
    }
    public void Stop()
    {
        if(rotateZ)
        {
            rotateZ.Stop();
        }
    }
}
