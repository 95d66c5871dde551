/*
 * Drill variant that damages the player's planet instead of enemies. After a collider enters its
 * trigger, it adds up physics-step time while a collider stays and calls the planet's Hit every
 * 0.2 s. FireStart and FireStop only switch between the Spin and Idle animations.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class EnemyDrill : PlanetObject
{
    float totalTime, intervalTime;
    public float damageCountPerSec = 5f;


    Animator anim;

    bool isEnterTrigger;
    float myTotalTime = 0f, myIntervalTime = 0.2f;

    Dictionary<EnemyHealth, float> enemyHealthSet = new Dictionary<EnemyHealth, float>();

    public override void Awake()
    {
        base.Awake();
        myTurretType = ETURRET.DRILL;

        anim = GetComponentInChildren<Animator>();
    }

    public override void Upgrade()
    {
       
            damage += 5f;
        damageCountPerSec += 1;
    }

    public override void FireStart()
    {
        if (anim)
            anim.Play("Spin");
    }

    void OnEnable()
    {
        
    }

    public override void FireStop()
    {
        if (anim)
            anim.Play("Idle");
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // Entry arms the timer and restarts it at zero; there is no hit on entry.
        isEnterTrigger = true;
        myTotalTime = 0f;
    }

    void OnTriggerStay2D(Collider2D col)
    {
        if (isEnterTrigger)
        {
            myTotalTime += Time.fixedDeltaTime;

            // With a 0.02 s physics step, the tenth step reaches 0.2 s and calls Hit.
            if (myTotalTime >= myIntervalTime)
            {
                myTotalTime -= myIntervalTime;
                GameManager.Instance.myPlanet.Hit();
            }
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        // Any exit disarms the timer, even if another collider is still inside.
        isEnterTrigger = false;
    }
}
