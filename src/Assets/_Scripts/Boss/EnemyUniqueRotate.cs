/*
 * Drives a boss that waits for its eye intro animation to finish, then opens its weapon, swaps the
 * animated sprite for the layered eye, starts every collected planet firing, spins the weapon and
 * makes the eye track the player's planet. OnEnable resets the visuals and starts AnimCheck, which
 * hands off to Rotate and FollowEyeToPlanet. Die stops those coroutines, stops the planets and
 * starts DieDirection. DieDirection picks one of two death sequences from the saved killUniqueBoss
 * flag, and the first-kill sequence sets and saves that flag so later kills take the other one.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

[RequireComponent(typeof(Enemy))]
public class EnemyUniqueRotate : MonoBehaviour
{
    #region Component
    Transform weaponTrans;
    Enemy enemy;
    [HideInInspector]
    public Transform transform;

    public GameObject animSpriteObj;
    public GameObject layerEyeObj;
    SpriteRenderer spriteRenderer;
    [SerializeField]
    private Transform eyeTrans;
    public Animator eyeAnim;
    PlanetObject[] planetObjs;
    public Animator weaponAnim;
    public Animator myRunAnim;
    public GameObject explo;
    #endregion Component

    /// <summary>
    /// Weapon spin in degrees per second about local Z; at 60 fps each frame adds 0.5 degrees.
    /// </summary>
    private float rotPerSec = 30f;

    void Awake()
    {
        transform = GetComponent<Transform>();
        enemy = GetComponent<Enemy>();
        weaponTrans = transform.FindChild("Weapon");
        // Collected once, and inactive children are excluded, so only these planets are later
        // reactivated, fired, stopped and exploded.
        planetObjs = GetComponentsInChildren<PlanetObject>();
        // Taken from animSpriteObj, so the colour fades in DieDirection affect only the animated
        // sprite.
        spriteRenderer = animSpriteObj.GetComponent<SpriteRenderer>();
    }


    void OnEnable()
    {
        // Undoes what DieDirection leaves behind: animated sprite shown, layered eye hidden, eye
        // centred, planets active again and full sprite alpha.
        animSpriteObj.SetActive(true);
        layerEyeObj.SetActive(false);
        StartCoroutine(AnimCheck());
        eyeTrans.localPosition = Vector3.zero;
        foreach (PlanetObject el in planetObjs)
        {
            el.gameObject.SetActive(true);
        }
        spriteRenderer.color = Color.white;
        // Kept off until the end of the first-kill sequence enables it.
        if(myRunAnim)
        {
            myRunAnim.enabled = false;
        }
        
    }

    IEnumerator AnimCheck()
    {
        // Skips a frame so the Animator has entered its state before normalizedTime is read.
        yield return null;
        while(true)
        {
            AnimatorStateInfo info = eyeAnim.GetCurrentAnimatorStateInfo(0);
            // normalizedTime reaches 1 once the current state has played through fully, so the
            // handoff happens on the first frame at or past the end.
            if(info.normalizedTime >= 1f)
            { 
                if(weaponAnim)
                {
                    weaponAnim.Play("Open");
                }
                // Gives the weapon's Open animation one second before the eye swap and firing
                // begin.
                yield return new WaitForSeconds(1f);
                
                animSpriteObj.SetActive(false);
                layerEyeObj.SetActive(true);
                
                foreach (PlanetObject planetObject in planetObjs)
                {
                    planetObject.FireStart();
                }
                
                StartCoroutine(Rotate());
                StartCoroutine(FollowEyeToPlanet());
                // Ends polling after the handoff so Rotate and FollowEyeToPlanet are started only
                // once.
                break;
            }
            yield return null;
        }
    }
   
    IEnumerator FollowEyeToPlanet()
    {
        Transform myPlanetTrans = GameManager.Instance.myPlanet.transform;
        while (true)
        {
            Vector3 dir = myPlanetTrans.position - transform.position;
            // Moves the eye toward an offset of 0.07 units in the planet's direction; at 60 fps
            // the factor is about 0.083, applied every second frame because the loop yields twice.
            eyeTrans.localPosition = Vector3.Lerp(eyeTrans.localPosition, dir.normalized * 0.07f, Time.deltaTime * 5f);
            yield return null;
            yield return null;
        }
    }






    IEnumerator Rotate()
    {
        while(true)
        {
            // While isDie is set the loop idles instead of ending, so the weapon spins again if
            // the flag clears.
            if(enemy.isDie)
            {
                yield return null;
                continue;
            }
            weaponTrans.Rotate(0f, 0f, rotPerSec * Time.deltaTime);
            yield return null;
        }
    }
    public void Die()
    {
        if (enemy.isDie)
        {
            return;
        }
        enemy.StopMove();
        // Stops the intro, rotation and eye-tracking coroutines on this component before the death
        // coroutine starts, freezing the eye and weapon in place.
        StopAllCoroutines();
        layerEyeObj.SetActive(false);
        animSpriteObj.SetActive(true);
        eyeAnim.Play("UniqueBossLoop");
        StartCoroutine(DieDirection());
        foreach (PlanetObject planetObject in planetObjs)
        {
            planetObject.FireStop();
        }
        // In normal mode the boss's death ends the run and shows HP 0; in infinity mode the label
        // returns to the next wave, e.g. WaveNum 4 shows "5".
        switch(GameManager.Instance.gameMode)
        {
            case EGAMEMODE.NORMALMODE:
                GameManager.Instance.myPlanet.GameOver();
                GameManager.Instance.bossFollowBar.SetFillAmount(0f);
                GameManager.Instance.waveText.text = "HP";
                GameManager.Instance.waveNumText.text = "0";
                break;
            case EGAMEMODE.INFINITYMODE:
                GameManager.Instance.waveText.text = "Wave";
                GameManager.Instance.waveText.color = myColor.GetColor(75, 152, 57, 255);
                GameManager.Instance.waveNumText.text = ((int)GameManager.Instance.WaveNum + 1).ToString();
                GameManager.Instance.bossFollowBar.HpBottomOff();
                break;
        }
    }

    IEnumerator DieDirection()
    {
        // A false flag means a first kill, handled by the else branch; every later kill takes this
        // branch.
        if(PlayerInfo.Instance.myData.killUniqueBoss)
        {
            if (PlayerInfo.Instance.myData.isMusicOn)
            {
                switch (GameManager.Instance.gameMode)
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
            // Waits a frame so UniqueClose is the current state before its normalizedTime is
            // polled.
            yield return null;
            while (true)
            {
                AnimatorStateInfo info = eyeAnim.GetCurrentAnimatorStateInfo(0);
                if (info.normalizedTime >= 1f)
                {
                    break;
                }
                yield return null;
            }
            foreach(PlanetObject el in planetObjs)
            {
                // Planets explode 0.15 s apart, so three planets take 0.45 s before the shake.
                GameObject newObj = Instantiate(explo, el.transform.position, Quaternion.Euler(-90f, 0f, 0f));
                if (newObj)
                {
                    newObj.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                }
                el.gameObject.SetActive(false);
                AudioManager.Instance.PlaySFX("planet_explosion");
                yield return new WaitForSeconds(0.15f);
            }
            transform.DOShakePosition(2f, 0.3f, 100, 360f, false, true);
            // Waits 2.5 s, half a second past the 2 s shake, before the final explosion.
            yield return new WaitForSeconds(2.5f);
            if(explo)
            {
                GameObject newObj = Instantiate(explo, transform.position, Quaternion.Euler(-90f, 0f, 0f));
                if (newObj)
                {
                    newObj.transform.localScale = new Vector3(4, 4, 4);
                }
                animSpriteObj.SetActive(false);
                layerEyeObj.SetActive(false);
                AudioManager.Instance.PlaySFX("planet_explosion");
            }
            // Normal mode waits 3 s more, hides the moon if owned, shuts down the player's planet
            // and shows game over; infinity mode goes straight to deactivating the boss.
            switch (GameManager.Instance.gameMode)
            {
                case EGAMEMODE.NORMALMODE:
                    yield return new WaitForSeconds(3f);
                    if (PlayerInfo.Instance.myData.moon_IsHave)
                    {
                        GameManager.Instance.myPlanet.myMoon.gameObject.SetActive(false);
                        GameManager.Instance.myPlanet.myMoon.TailObj.SetActive(false);
                    }
                    GameManager.Instance.myPlanet.CustomizeModeOff();
                    GameManager.Instance.myPlanet.Reset();
                    GameManager.Instance.myPlanet.HpBarClose();
                    GameManager.Instance.myPlanet.modelObj.SetActive(false);
                    GameManager.Instance.myPlanet.weaponTrans.gameObject.SetActive(false);
                    GameManager.Instance.GameOver();
                    UIManager.Instance.GameOver(true);
                    break;
                case EGAMEMODE.INFINITYMODE: break;
            }
            // The next activation runs OnEnable again and replays the intro.
            gameObject.SetActive(false);
        }
        else
        {
            // Saved before the sequence plays, so the flag persists even if it is cut short.
            PlayerInfo.Instance.myData.killUniqueBoss = true;
            PlayerInfo.Instance.SaveData();
            // 초기화
            transform.position = Vector3.zero;
            // The boss is placed at the origin and put back there when the shake completes, so it
            // ends centred.
            transform.DOShakePosition(3f, 4f, 50, 360f, true, true).OnComplete(() => transform.position = Vector3.zero);
            // Covers the 3 s shake plus half a second.
            yield return new WaitForSeconds(3.5f);
            foreach (PlanetObject el in planetObjs)
            {
                GameObject newObj = Instantiate(explo, el.transform.position, Quaternion.Euler(-90f, 0f, 0f));
                if (newObj)
                {
                    newObj.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                }
                el.gameObject.SetActive(false);
                AudioManager.Instance.PlaySFX("ui_firework");
                yield return new WaitForSeconds(0.15f);
            }
            eyeAnim.Play("UniqueClose");
            AudioManager.Instance.PlaySFX("boss_eye_close");
            // Half alpha while the eye is closed; restored to white after the victory banner.
            spriteRenderer.DOColor(new Color(1f, 1f, 1f, 0.5f), 0.8f);
            yield return new WaitForSeconds(2f);
            UIManager.Instance.FirstClearVictoryOn();
            if (PlayerInfo.Instance.myData.isMusicOn)
            {
                BGMManager.Instance.PlayBGM("victory");
            }
            yield return new WaitForSeconds(6f);
            if (PlayerInfo.Instance.myData.isMusicOn)
            {
                BGMManager.Instance.StopBGM();
            }
            UIManager.Instance.FirstClearVictoryOff();
            spriteRenderer.DOColor(Color.white, 0.8f);
            AudioManager.Instance.PlaySFX("boss_eye_open");
            eyeAnim.Play("UniqueOpen");
            yield return new WaitForSeconds(1.2f);
            UIManager.Instance.FirstClearTextOn();
            yield return new WaitForSeconds(7.5f);
            // This branch leaves the boss active with its run animation on, unlike the later-kill
            // branch, which deactivates it.
            myRunAnim.enabled = true;
            AudioManager.Instance.PlaySFX("boss_laugh");
        }

        yield return null;
    }
}
