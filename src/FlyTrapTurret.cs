/*
 * Grabs a single enemy that enters its trigger within 80 degrees of its facing, drags it in and
 * kills it. FireStart scales the motion speed by flytrap level and enables the trigger collider;
 * FireStop disables it. OnTriggerEnter2D claims the first eligible target, turns off its collider
 * unless it is a preview, and starts FlyTrapMove. FlyTrapMove stretches the head (fireTrans) out
 * to the target, then pulls head and enemy back to the rest point, plays the chop and calls Die
 * and GiveCoinScore. LateUpdate redraws the stalk line each frame.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class FlyTrapTurret : PlanetObject
{
    [SerializeField]
    private Collider2D myCol;

    private Transform fireTrans;

    [SerializeField]
    private Transform loopTrans;

    [SerializeField]
    private LineRenderer lineRenderer;

    private Animator anim;

    private Transform targetTrans;
    private Enemy targetEnemy;

    private float speedRatio = 1f;

    private bool isReadyToFire = true;

    /// <summary>
    /// The stalk line shows only while the turret is not selected.
    /// </summary>
    protected override void UnSelectThisAdd()
    {
        lineRenderer.enabled = true;
    }

    protected override void SelectThisAdd()
    {
        lineRenderer.enabled = false;
    }

    public override void Awake()
    {
        base.Awake();
        transform = GetComponent<Transform>();
        myTurretType = ETURRET.FLYTRAP;
        fireTrans = transform.FindChild("FireTrans");

        // Puts the line on the Planet sorting layer.
        lineRenderer.sortingLayerID = SortingLayer.NameToID("Planet");

        // The trigger starts off, so nothing is caught before FireStart.
        if (myCol != null)
        {
            myCol.enabled = false;
        }

        anim = GetComponentInChildren<Animator>();
    }


    public override void FireStart()
    {
        int level = PlayerInfo.Instance.myData.flyTrap_Level - 1;
        // Speed grows 0.125 per level above 1 and is capped at 3, e.g. level 5 gives 1.5; the cap
        // is reached at level 17.
        speedRatio = Mathf.Min(1f + level * 0.125f, 3f);

        if (myCol != null)
        {
            myCol.enabled = true;
        }
    }

    public override void FireStop()
    {
        if (myCol != null)
        {
            myCol.enabled = false;
        }
        
    }

    void OnEnable()
    {
        // Clears any target left over from before the object was disabled, since a non-null
        // targetTrans blocks every new catch.
        targetTrans = null;
        targetEnemy = null;
    }

    void OnTriggerEnter2D(Collider2D col)
    {

        // Boss enemies are never caught.
        if (col.CompareTag("EnemyBoss"))
        {
            return;
        }

        Vector3 dir = col.transform.position - transform.position;
        // Only colliders within 80 degrees of the turret's up direction count.
        float angle = Vector3.Angle(transform.up, dir);
        if (angle > 80f)
        {
            return;
        }

        // One target at a time: while targetTrans is set, further entries are ignored until
        // FlyTrapMove clears it.
        if (targetTrans == null)
        {
            targetTrans = col.transform;
            targetEnemy = targetTrans.GetComponentInParent<Enemy>();
            if (targetEnemy && !targetEnemy.enemyHealth.isPreview)
            {
                // The caught enemy's collider is switched off while it is held; preview enemies
                // keep theirs.
                targetEnemy.collider2D.enabled = false;
            }
            // 적 타겟팅
            isReadyToFire = false;

            StartCoroutine(FlyTrapMove());
        }
       
    }

    void LateUpdate()
    {
        // Once the held target is dead, the head is put back at its rest point (0, 0.84, 0) and a
        // rotation tween back to identity is started, again on every frame this holds.
        if (targetEnemy != null && targetEnemy.isDie)
        {
            fireTrans.localPosition = new Vector3(0f, 0.84f, 0f);
            fireTrans.DOLocalRotateQuaternion(Quaternion.identity, 0.4f);

        }
     
        // The line runs from the head to a point 0.5466 units along the turret's local up axis.
        lineRenderer.SetPosition(0, fireTrans.position);
        lineRenderer.SetPosition(1, transform.position + transform.TransformDirection(new Vector3(0f, 0.5466f, 0f)));

    }

    IEnumerator FlyTrapMove()
    {
        float totalTime = 0f;
        float duration = 0.4f;

        WaitForEndOfFrame wait = new WaitForEndOfFrame();
        if (targetTrans != null)
        {
            // 적 출발지점으로

            while (true)
            {
                
                // Time is scaled by speedRatio, so a ratio of 2 halves the 0.4 second reach to 0.2
                // seconds.
                totalTime += Time.deltaTime * speedRatio;
                
                // The ratio is capped at 0.98 and used as a per-frame lerp factor from the current
                // position, so the head closes a growing share of the remaining gap each frame
                // rather than moving linearly.
                float ratio = Mathf.Clamp(totalTime / duration, 0f, 0.98f);

                Vector3 dir = targetTrans.position - transform.position;
                dir.Normalize();


                fireTrans.position = Vector3.Lerp(fireTrans.position, targetTrans.position, ratio);

                fireTrans.up = dir;
                

                // When the reach time is up, the enemy is snapped to the head and the pull-back
                // starts with a fresh 0.3 second timer.
                if (totalTime >= duration)
                {
                    if (targetEnemy != null)
                    {
                        targetEnemy.transform.position = fireTrans.position;
                    }

                    totalTime = 0f;
                    duration = 0.3f;

                    bool chopOnce = false;

                    while (true)
                    {
                        totalTime += Time.deltaTime * speedRatio;
                        ratio = Mathf.Clamp01(totalTime / duration);


                        // Lerping from the current local position toward the rest point eases the
                        // head back; at ratio 1 it lands exactly there.
                        fireTrans.localPosition =
                            Vector3.Lerp(fireTrans.localPosition, new Vector3(0f, 0.84f, 0f), ratio);


                        // A new rotation tween is started each frame, its 0.4 second length
                        // shortened by speedRatio.
                        fireTrans.DOLocalRotateQuaternion(Quaternion.identity, 0.4f * (1f/speedRatio));

                        if (targetEnemy != null)
                        {
                            // Keeps the enemy on the head as it retracts.
                            targetEnemy.transform.position = fireTrans.position;
                        }
                       

                        // chopOnce limits the chop animation and sound to one play, at 20 percent
                        // of the pull-back.
                        if (ratio >= 0.2f && anim && !chopOnce)
                        {
                            anim.Play("Chop");
                            AudioManager.Instance.PlaySFX("turret_venus_chop");
                            chopOnce = true;
                        }


                        // At the end of the pull-back the enemy is killed and scored, and the
                        // turret is marked ready again.
                        if (ratio >= 1f)
                        {
                            isReadyToFire = true;

                            if (targetEnemy != null && targetEnemy.enemyHealth != null)
                            {
                                targetEnemy.enemyHealth.Die(true);
                                targetEnemy.enemyHealth.GiveCoinScore();
                            }

                            break;
                        }

                        yield return wait;
                    }

                    // 다시 적 앞에 있는 착지지점으로 돌아감

                    targetTrans = null;

                    fireTrans.DOLocalRotateQuaternion(Quaternion.identity, 0.4f * (1f / speedRatio));
                   
                    // Clearing targetTrans just above lets OnTriggerEnter2D accept the next enemy.
                    yield break;
                }

                yield return wait;          
            }

           
        }


    }
}
