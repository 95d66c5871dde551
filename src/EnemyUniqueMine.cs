/*
 * Drives a mine-like unique boss. After its eye intro finishes, it opens its weapon, swaps the
 * intro sprite for the layered eye and starts its PlanetObjects firing. It then runs weapon
 * rotation, eye tracking toward myPlanet and an 8 s charge cooldown. Each charge raises the wall
 * box, makes the enemy invincible and launches it at the planet under physics; once it slows, it
 * restores movement and restarts the cooldown, so charges repeat. Die stops all of this and plays
 * a closing and explosion sequence before deactivating.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

[RequireComponent (typeof (Enemy))]
public class EnemyUniqueMine : MonoBehaviour 
{
    private Transform weaponTrans;
    private Enemy enemy;
    [HideInInspector]
    public Transform transform;
    /// <summary>
    /// Weapon spin speed in degrees per second.
    /// </summary>
    private float rotPerSec = 30f;
    public GameObject animSpriteObj;
    public GameObject layerEyeObj;
	private SpriteRenderer spriteRenderer;
	[SerializeField]
	private Transform eyeTrans = null;
    public Animator eyeAnim;
    public Animator weaponAnim;
    private PlanetObject[] planetObjs;
    [HideInInspector]
    public Rigidbody2D rigidbody2D;
    public GameObject explo = null;
    
    void Awake() 
    {
        transform = GetComponent<Transform>();
        enemy = GetComponent<Enemy>();
        weaponTrans = transform.FindChild("Weapon");
        planetObjs = GetComponentsInChildren<PlanetObject>();
		spriteRenderer = animSpriteObj.GetComponent<SpriteRenderer>();
        rigidbody2D = GetComponent<Rigidbody2D>();
    }
    void OnEnable()
    {
        animSpriteObj.SetActive(true);
        layerEyeObj.SetActive(false);
		StartCoroutine(AnimCheck());
		eyeTrans.localPosition = Vector3.zero;
		foreach(var obj in planetObjs) obj.gameObject.SetActive (true);
		spriteRenderer.color = Color.white;
    }

    /// <summary>
    /// Skips a frame and waits for the eye's current state to finish. It then plays Open on the
    /// weapon and waits 1 s before switching to the active look.
    /// </summary>
    IEnumerator AnimCheck()
    {
        yield return null;
        while(true)
        {
            AnimatorStateInfo info = eyeAnim.GetCurrentAnimatorStateInfo(0);
            if(info.normalizedTime >= 1f)
            {
                if(weaponAnim) weaponAnim.Play("Open");
                yield return new WaitForSeconds(1f);

                animSpriteObj.SetActive(false);
                layerEyeObj.SetActive(true);
                foreach(var obj in planetObjs) obj.FireStart();
                StartCoroutine(Rotate());
                StartCoroutine(FollowEyeToPlanet());
                StartCoroutine(SkillCoolTime());
                break;
            }
            yield return null;
        }
    }
    /// <summary>
    /// Accumulates frame time to 8 s, then starts a charge. It ends after one trigger, and
    /// WaitMoveStop restarts it.
    /// </summary>
    IEnumerator SkillCoolTime()
    {
        float totalTime = 0f;
        float coolTime = 8f;
        while(true)
        {
            totalTime += Time.deltaTime;
            if(totalTime >= coolTime)
            {
                ChargerModeOn();
                break;
            }
            yield return null;
        }
    }
    /// <summary>
    /// Eases the eye's local position toward a point 0.007 units in the planet's direction, every
    /// second frame.
    /// </summary>
    IEnumerator FollowEyeToPlanet()
    {
        var planetTrans = GameManager.Instance.myPlanet.transform;
        Vector3 dir = Vector3.zero;
        while(true)
        {
            dir = planetTrans.position - transform.position;
            eyeTrans.localPosition = Vector3.Lerp(eyeTrans.localPosition
            , dir.normalized* 0.007f, Time.deltaTime * 5f);

            yield return null;
            yield return null;
        }
    }
    /// <summary>
    /// Holds the rotation, without ending the loop, while the enemy is dead.
    /// </summary>
    IEnumerator Rotate()
    {
        while(true)
        {
            if(enemy.isDie)
            {
                yield return null;
                continue;
            }
            weaponTrans.Rotate(0f,0f,rotPerSec*Time.deltaTime);
            yield return null;
        }
    }
    /// <summary>
    /// The wall is turned off ahead of the isDie guard. The label then shows the next wave, so
    /// WaveNum 4 shows 5.
    /// </summary>
    public void Die()
    {
        GameManager.Instance.wallBox.Off();
		if(enemy.isDie) return;
        enemy.StopMove();
        StopAllCoroutines();
        layerEyeObj.SetActive(false);
        animSpriteObj.SetActive(true);
        eyeAnim.Play("UniqueBossLoop");
        StartCoroutine(DieDirection());
        foreach(var obj in planetObjs) obj.FireStop();
        GameManager.Instance.waveText.text = "Wave";
        GameManager.Instance.waveText.color = myColor.GetColor(75,152,57,255);
        GameManager.Instance.waveNumText.text = ((int)GameManager.Instance.WaveNum+1).ToString();
        GameManager.Instance.bossFollowBar.HpBottomOff();
    }

    /// <summary>
    /// First charge step: wall on, invincible, movement stopped, and the intro sprite shown while
    /// ChargerModeOn plays.
    /// </summary>
    public void ChargerModeOn()
    {
        GameManager.Instance.wallBox.On();
        enemy.enemyHealth.isInvincible = true;
        enemy.StopMove();
        animSpriteObj.SetActive(true);
        layerEyeObj.SetActive(false);
        eyeAnim.Play("ChargerModeOn");
        StartCoroutine(ChargerModeAnimSync());
    }

    /// <summary>
    /// After the charge animation ends, shakes for 1.2 s and hands the body to physics with no
    /// gravity and drag 0.5. After 1.3 s it applies an impulse of 30 toward myPlanet, giving a
    /// speed of 30 divided by the body's mass, which drag then slows.
    /// </summary>
    IEnumerator ChargerModeAnimSync()
    {
        yield return null;
        while(true)
        {
            AnimatorStateInfo info = eyeAnim.GetCurrentAnimatorStateInfo(0);
            if(info.normalizedTime >= 1f)
            {
                break;
            }
            yield return null;
        }
        transform.DOShakePosition(1.2f,0.3f,100,360,false,true);
        rigidbody2D.isKinematic = false;
        rigidbody2D.gravityScale = 0f;
        rigidbody2D.drag = 0.5f;
        yield return new WaitForSeconds(1.3f);
        Vector3 dir = GameManager.Instance.myPlanet.transform.position - transform.position;
        rigidbody2D.AddForce(dir.normalized * 30f, ForceMode2D.Impulse);

        StartCoroutine(WaitMoveStop());
    }
    /// <summary>
    /// Once speed is 2 or less, stops the body and waits for ChargerModeOff to finish. It then
    /// undoes ChargerModeOn and restarts the cooldown, lifting invincibility last.
    /// </summary>
    IEnumerator WaitMoveStop()
    {
        yield return new WaitUntil(()=> rigidbody2D.velocity.magnitude <= 2f);
        rigidbody2D.velocity = Vector3.zero;
        eyeAnim.Play("ChargerModeOff");
        yield return null;
        while(true)
        {
            AnimatorStateInfo info = eyeAnim.GetCurrentAnimatorStateInfo(0);
            if(info.normalizedTime >= 1f)
            {
                break;
            }
            yield return null;
        }
         yield return null;
        GameManager.Instance.wallBox.Off();
        enemy.StartMove();
        animSpriteObj.SetActive(false);
        layerEyeObj.SetActive(true);
        StartCoroutine(SkillCoolTime());
        enemy.enemyHealth.isInvincible = false;
    }
    /// <summary>
    /// Normal mode stops the BGM, while infinity mode switches to bgm2. After the close animation,
    /// a 2 s shake and a 2.5 s wait, a scale-5 explosion replaces the sprites when explo is set.
    /// The object is deactivated either way.
    /// </summary>
    IEnumerator DieDirection()
    {
        if(PlayerInfo.Instance.myData.isMusicOn)
        {
            switch(GameManager.Instance.gameMode)
            {
                case EGAMEMODE.NORMALMODE:	
                    BGMManager.Instance.StopBGM();
                break;
                case EGAMEMODE.INFINITYMODE:	
                    BGMManager.Instance.PlayBGM("bgm2");
                break;
            }
        }
        AudioManager.Instance.PlaySFX("boss_eye_close");
        eyeAnim.Play("UniqueClose");
        yield return null;
        while(true)
        {
            AnimatorStateInfo info = eyeAnim.GetCurrentAnimatorStateInfo(0);
            if(info.normalizedTime >= 1f)
            {
                break;
            }
            yield return null;
        }
        transform.DOShakePosition(2f,0.3f,100,360,false,true);
        yield return new WaitForSeconds(2.5f);

            if(explo)
            {
                GameObject obj = Instantiate(explo, transform.position, Quaternion.Euler(-90f,0f,0f));
            
                if(obj)
                {
					obj.transform.localScale = new Vector3(5f,5f,5f);
                }
                animSpriteObj.SetActive(false);
                layerEyeObj.SetActive(false);
                AudioManager.Instance.PlaySFX("planet_explosion");
            }

        gameObject.SetActive(false);
        yield return null;
    }
}
