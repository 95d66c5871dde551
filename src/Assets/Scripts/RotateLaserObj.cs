/*
 * Drives a deployable laser that slides out, opens, fires a beam and sweeps it 90 degrees
 * clockwise before shrinking away. Fire moves the object and then starts CannonOn, which runs the
 * staged tweens. The beam's completion starts RotateCW, and RotateCW ends in Disable. OnEnable
 * restores the child transforms so each activation starts from the same pose, and OnDisable kills
 * their tweens. Enemies touching the beam take damage once on entry and then once per intervalTime
 * while they stay, timed per EnemyHealth in a dictionary.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RotateLaserObj : MonoBehaviour {

    [HideInInspector]
    public Transform transform;

    public Transform laserCannonTrans;
    public Transform laserObjTrans;
    public Transform laserHeadTrans;
    public AnimationCurve animCurve;

    public float damage = 1f;

    private float damageCountPerSec = 5f;        // 5타 per 1sec
    private float intervalTime;
    Dictionary<EnemyHealth, float> enemyHealthSet = new Dictionary<EnemyHealth, float>();

	// Use this for initialization
	void Awake ()
    {
        transform = GetComponent<Transform>();
	}

    void OnEnable()
    {
        // Start pose that CannonOn tweens from: barrel lowered, beam at unit scale, head flattened
        // to zero height.
        laserCannonTrans.localPosition = new Vector3(0, -0.07f, 0);
        laserObjTrans.localScale = Vector3.one;
        laserHeadTrans.localScale = new Vector3(1, 0, 1);
    }

    public void Fire(Vector3 dir)
    {
        // SetRelative makes dir * 2 an offset from the current position, so dir (0,1,0) moves the
        // object up two units.
        transform.DOMove(dir * 2, 0.3f).SetRelative().OnComplete(() =>
        {
            StartCoroutine(CannonOn());
        });

        AudioManager.Instance.PlaySFX("podlaser_deploy");
    }

    void OnDisable()
    {
        transform.DOKill();
        laserObjTrans.DOKill();
        laserHeadTrans.DOKill();
        laserCannonTrans.DOKill();
    }

    IEnumerator CannonOn()
    {
        // 나타나기
        transform.DOScale(2, 0.2f);
        yield return new WaitForSeconds(0.2f);

        // 포신 빼기
        laserCannonTrans.DOLocalMoveY(0.1f, 0.2f);
        // Waits 0.3 s after a 0.2 s tween, which leaves a short pause before the beam appears.
        yield return new WaitForSeconds(0.3f);

        // 발사! 
        laserHeadTrans.DOScaleY(1, 0.1f);
        laserObjTrans.DOScaleY(250, 0.3f).OnComplete(()=>
        {
            // 회전
            StartCoroutine(RotateCW());
        });
    }

    IEnumerator RotateCW()
    {
        float totalTime = 0;
        float duration = 1.5f;
        float startEulerZ = transform.rotation.eulerAngles.z;
        // Subtracting 90 degrees from Z turns the object clockwise when viewed down the Z axis.
        float endEulerZ = startEulerZ - 90f;
        AudioManager.Instance.PlaySFX("podlaser_laser");
        while (true)
        {
            totalTime += Time.deltaTime;
            // The elapsed fraction goes through animCurve for easing; at 0.75 s of the 1.5 s
            // sweep, ratio is 0.5.
            float ratio = totalTime / duration;
            float realRatio = animCurve.Evaluate(ratio);
            transform.localRotation = Quaternion.Slerp(Quaternion.Euler(0, 0, startEulerZ), Quaternion.Euler(0, 0, endEulerZ), realRatio);

            // The rotation for the current frame is applied before this check, so the last frame
            // still sets the curve's value at a ratio of 1 or more.
            if (totalTime >= duration)
                break;
            yield return null;
        }

        Disable();

    }

    void Disable()
    {
        // Stops RotateCW and any other coroutine before the shrink tween starts.
        StopAllCoroutines();

        transform.DOScale(0, 0.4f).SetEase(Ease.InBack).OnComplete(() =>
        {
            // Deactivated rather than destroyed; OnEnable resets the pose when it is next enabled.
            gameObject.SetActive(false);
        });
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        EnemyHealth enemyHealth = col.GetComponentInChildren<EnemyHealth>();

        if (enemyHealth == null)
            enemyHealth = col.GetComponentInParent<EnemyHealth>();
        
        if (enemyHealth != null)
        {
            enemyHealth.HurtDamage(damage, true);
            // Entry deals an immediate hit and restarts this enemy's timer at zero, so the next
            // hit comes a full interval later.
            enemyHealthSet[enemyHealth] = 0f;
        }
    }

    void OnTriggerStay2D(Collider2D col)
    {
        // With 5 hits per second the interval is 0.2 s.
        intervalTime = 1f / damageCountPerSec;

        EnemyHealth enemyHealth = col.GetComponentInChildren<EnemyHealth>();

        if (enemyHealth == null)
            enemyHealth = col.GetComponentInParent<EnemyHealth>();

        // Only enemies recorded on entry build up time here.
        if (enemyHealth != null && enemyHealthSet.ContainsKey(enemyHealth))
        {
            // Stay callbacks run on physics steps, so fixedDeltaTime is added: with a 0.02 s step,
            // 10 steps reach 0.2 s and deal one hit, and the subtraction keeps any remainder.
            enemyHealthSet[enemyHealth] += Time.fixedDeltaTime;
            if (enemyHealthSet[enemyHealth] >= intervalTime)
            {
                enemyHealthSet[enemyHealth] -= intervalTime;
                enemyHealth.HurtDamage(damage, true);
            }
        }
    }
}
