/*
 * Drives a snake-shaped unique boss: once its movement starts it grows a chain of tail segments,
 * each following the one ahead, while the eye animation decides when its child PlanetObjects start
 * firing, after which the eye keeps turning toward myPlanet. AddTail links each new segment to the
 * previous one, and TailMove steps them in list order. Die is reached through EnemyHealth; it
 * stops every coroutine and runs DieDirection, which explodes the tail from its end and then the
 * head. AllTailDestroy does the same teardown at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class EnemyHead : EnemySnake
{
    public GameObject tailSrc;
    public List<EnemyTail> tailList;
    private Enemy enemy;
    public GameObject layerEyeObj;
	private SpriteRenderer spriteRenderer;
	[SerializeField]
	private Transform eyeTrans = null;
    public Animator eyeAnim;
    private int spawnCount = 3;
    /// <summary>
    /// Sorting order for the next tail. Each AddTail takes it and then increments it, so tails get
    /// -100, -99, and so on, and later segments draw over earlier ones.
    /// </summary>
    private int orderInLayer = -100;
    private bool temp = false;
    public GameObject explo = null;
    protected override void Awake()
    {
        base.Awake();
        tailList = new List<EnemyTail>();
        enemy = GetComponent<Enemy>();
        spawnCount = 6;
    }
	private void OnEnable()
	{
		radius = 1f;
        orderInLayer = -100;
		StartCoroutine(AnimCheck());
		eyeTrans.localPosition = Vector3.zero;
		foreach(var obj in planetObjs) obj.gameObject.SetActive (true);
		if(spriteRenderer) spriteRenderer.color = Color.white;
        StartCoroutine(MoveWait());
	}
    /// <summary>
    /// Adds one tail every 0.5 s, spawnCount times, once moveStart turns true. With six tails, the
    /// first appears 0.5 s and the last 3 s after movement starts.
    /// </summary>
    IEnumerator MoveWait()
    {
        WaitForSeconds wait = new WaitForSeconds(0.5f);
        yield return new WaitUntil(()=> enemy.moveStart == true );
        for(int i=0;i<spawnCount;i++)
        {
            yield return wait;
            AddTail();
        }
    }
    /// <summary>
    /// Places the segment beyond the chain's end by repeating the last step. With tails at (0,-2)
    /// and (0,-4), the new one spawns at (0,-6). A lone tail is duplicated in place, and the first
    /// tail spawns on the head.
    /// </summary>
    private void AddTail()
    {
        GameObject obj = null;
        if(tailList.Count > 0)
        {
            Vector3 pos = tailList[tailList.Count-1].transform.position;
            if(tailList.Count > 1)
            {
                pos = tailList[tailList.Count-1].transform.position + (tailList[tailList.Count-1].transform.position - tailList[tailList.Count-2].transform.position);
            }
            obj = Instantiate(tailSrc, pos, Quaternion.identity);
        }
        else
        {
            obj = Instantiate(tailSrc, transform.position, Quaternion.identity);
        }
        EnemyTail tail = obj.GetComponent<EnemyTail>();
        tail.radius = radius;
        // The first tail follows the head and each later one follows the previous tail, forming
        // the chain that Move and RePosition walk.
        if(tailList.Count == 0) tail.myParent = this;
        else tail.myParent = tailList[tailList.Count-1];
        tail.FireStart();
        tail.spriteRenderer.sortingOrder = orderInLayer++;
       
        tailList.Add(tail);
 
    }
    /// <summary>
    /// Steps tails head side first. Each tail then reads a prevPos that its parent has already
    /// recorded this step.
    /// </summary>
    public void TailMove()
    {
        foreach(var tail in tailList)
        {
            tail.Move();
            tail.RePosition();
        }
    }

    IEnumerator FollowTailObject()
    {
        WaitForEndOfFrame wait = new WaitForEndOfFrame();
        while(true)
        {
            foreach(var tail in tailList)
            {
                tail.Move();
                tail.RePosition();
            }
            
            yield return wait;
        }
    }
    /// <summary>
    /// Skips a frame, then polls until the eye's current state has played through once
    /// (normalizedTime ≥ 1). Only then do the PlanetObjects start firing and the eye start
    /// tracking. Without eyeAnim, both start at once.
    /// </summary>
    IEnumerator AnimCheck()
    {
        yield return null;
        while(true)
        {
            if(eyeAnim != null )
            {
                AnimatorStateInfo info = eyeAnim.GetCurrentAnimatorStateInfo(0);
                if(info.normalizedTime >= 1f)
                {
                    foreach(var obj in planetObjs) obj.FireStart();
                    StartCoroutine(FollowEyeToPlanet());
                    break;
                }   
            }
            else
            {
                foreach(var obj in planetObjs) obj.FireStart();
                StartCoroutine(FollowEyeToPlanet());
                break;
            }
            
            yield return null;
        }
    }
    /// <summary>
    /// Eases the eye's up vector toward myPlanet's direction, updating every second frame.
    /// </summary>
    IEnumerator FollowEyeToPlanet()
    {
        var planetTrans = GameManager.Instance.myPlanet.transform;
        Vector3 dir = Vector3.zero;
        while(true)
        {
            dir = planetTrans.position - transform.position;
		    eyeTrans.up = -Vector3.Lerp(-eyeTrans.up, dir.normalized * 0.18f, Time.deltaTime * 10f);

            yield return null;
            yield return null;
        }
        
    }
    /// <summary>
    /// The isDie guard works because EnemyHealth sets isDie only after this returns. In infinity
    /// mode the label shows the next wave, so WaveNum 7 shows 8.
    /// </summary>
    public void Die()
    {
        if(enemy.isDie) return;
        enemy.StopMove();
        StopAllCoroutines();
        eyeAnim.Play("UniqueBossLoop");
        StartCoroutine(DieDirection());
        foreach(var obj in planetObjs) obj.FireStop();

        switch(GameManager.Instance.gameMode)
        {
            case EGAMEMODE.NORMALMODE:	
            break;
            case EGAMEMODE.INFINITYMODE:	
            GameManager.Instance.waveText.text = "Wave";
            GameManager.Instance.waveText.color = myColor.GetColor(75,152,57,255);
            GameManager.Instance.waveNumText.text = ((int)GameManager.Instance.WaveNum+1).ToString();
            GameManager.Instance.bossFollowBar.HpBottomOff();
            break;
        }
        
    }
    /// <summary>
    /// Runs only when killUniqueBoss is set. It waits for the closing animation to finish, then
    /// explodes the tails last to first, 0.15 s apart (about 0.9 s for six). It then shakes the
    /// head for 2 s and, after 2.5 s, spawns a scale-4 explosion and deactivates the head.
    /// </summary>
    IEnumerator DieDirection()
    {
        if(PlayerInfo.Instance.myData.killUniqueBoss)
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
            for(int i=tailList.Count-1;i>=0;--i)
            {
                // Destroyed tails compare equal to null under Unity's operator and are skipped,
                // but their 0.15 s wait still runs.
                if(tailList[i] != null)
                {
                    GameObject obj = Instantiate(explo, tailList[i].transform.position, Quaternion.Euler(-90f,0f,0f));
                    Destroy(tailList[i].gameObject);
                    if(obj)
                    {
                        obj.transform.localScale = new Vector3(1.5f,1.5f,1.5f);
                    }
                    AudioManager.Instance.PlaySFX("planet_explosion");
                }
                yield return new WaitForSeconds(0.15f);
            }
            tailList.Clear();
            transform.DOShakePosition(2f,0.3f,100,360,false,true);
            yield return new WaitForSeconds(2.5f);

            if(explo)
            {
                GameObject obj = Instantiate(explo, transform.position, Quaternion.Euler(-90f,0f,0f));
            
                if(obj)
                {
                    obj.transform.localScale = new Vector3(4f,4f,4f);
                }
                layerEyeObj.SetActive(false);
                AudioManager.Instance.PlaySFX("planet_explosion");
            }
      
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Immediate teardown with one sound: all segments explode in the same frame, the list is
    /// cleared, and the head is deactivated.
    /// </summary>
    public void AllTailDestroy()
    {
        AudioManager.Instance.PlaySFX("planet_explosion");
        for(int i=tailList.Count-1;i>=0;--i)
        {
            GameObject obj = Instantiate(explo, tailList[i].transform.position, Quaternion.Euler(-90f,0f,0f));
            Destroy(tailList[i].gameObject);
            if(obj)
            {
                obj.transform.localScale = new Vector3(1.5f,1.5f,1.5f);
            }   
        }
        tailList.Clear();
       

        gameObject.SetActive(false);
    }
}
