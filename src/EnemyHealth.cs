/*
 * Tracks an enemy's hit points and applies damage from player projectiles. On death it either
 * hands off to a unique boss's own death sequence or removes the enemy from the spawner, plays an
 * explosion and hides it. Within this class, rewards come only from HurtDamage reaching zero, so
 * planet collisions pay nothing. isPreview blocks hp loss, death and rewards while still showing
 * damage text.
 */
using UnityEngine;

[RequireComponent (typeof (Enemy))]
public class EnemyHealth : MonoBehaviour 
{
    public Enemy enemy;
    public GameObject dieParticle;
    public bool isPreview = false;
    public bool isInvincible = false;
    [SerializeField]
    public float hp = 100f;// 체력
    [SerializeField]
    public float maxHp = 100f;// 맥스체력
    public Vector3 hpBarPosition = Vector3.zero;
    public float scoreDiameter = 1f;//점수배율 +1 -> +2로

    void Awake()
    {
        enemy = GetComponent<Enemy>();
    }
    void OnEnable()
    {
        hp = maxHp;
        isInvincible = false;
    }
    /// <summary>
    /// Scales the base hp by enemy type and refills hp. For a base of 200: TYPE_01 gets 200,
    /// TYPE_02 300, TYPE_03 100, and TYPE_04 and TYPE_05 260.
    /// </summary>
    public void SetHp(float maxHp)
    {
        switch(enemy.myEnemyType)
        {
            case EENEMYTYPE.TYPE_01:	this.maxHp = maxHp;	break;
            case EENEMYTYPE.TYPE_02:	this.maxHp = maxHp*1.5f;	break;
            case EENEMYTYPE.TYPE_03:	this.maxHp = maxHp*0.5f;	break;
            case EENEMYTYPE.TYPE_04:	this.maxHp = maxHp*1.3f;	break;
            case EENEMYTYPE.TYPE_05:	this.maxHp = maxHp*1.3f;	break;
            default:  this.maxHp = maxHp; break;
        }
        hp = this.maxHp;
    }
    /// <summary>
    /// Ignored once dead or while invincible. hp is clamped at 0, but the damage text shows the
    /// full damage even when it exceeds the remaining hp.
    /// </summary>
    public void HurtDamage(float damage, bool isIgnore = true,Collider2D col = null)
    {
		if (enemy && enemy.isDie)
        {
            return;
        }
        if(isInvincible) 
        {
            return;
        }
        enemy.pushStiff = true;
        // Subtract damage number from health
        if(!isPreview)
            hp = Mathf.Max(0, hp-damage);
        GameManager.Instance.AddDamageText(transform.position, Quaternion.identity, damage);

        // If health reaches 0 Die , else play damaged sound
		if (hp <= 0) {
			// Die runs before GiveCoinScore. GiveCoinScore does not check isDie, so it still pays
			// after Die marks the enemy dead.
			Die ();
			GiveCoinScore ();
		}
		else {
			AudioManager.Instance.PlaySFX ("enemy_hit");
		}
    }
    /// <summary>
    /// Normal enemies pay coins = (roll + (int)(roll × wave × 0.5)) / 10, with roll in 30..49 and
    /// wave = WaveNum − 1 (infinity adds 20). For example, WaveNum 3 with roll 40 gives 40 + 40 =
    /// 80, so 8 coins, and score 50 × scoreDiameter × 3 = 150.
    /// </summary>
    public void GiveCoinScore()
    {
        if(isPreview) return;
        if(!enemy.isBoss)
        {
            float wave = 1f;
            
            switch(GameManager.Instance.gameMode)
            {
                case EGAMEMODE.NORMALMODE:
                wave = (int)GameManager.Instance.WaveNum-1f;
                break;
                case EGAMEMODE.INFINITYMODE:
                wave = (int)GameManager.Instance.WaveNum+20f-1f;
                break;
            }


            int receiveCoinNum = Random.Range(30,50);
            float addCoin = wave*0.5f;
            
            receiveCoinNum = receiveCoinNum  + (int)(receiveCoinNum * addCoin);
            receiveCoinNum = receiveCoinNum / 10;
            PlayerInfo.Instance.AddCoin(receiveCoinNum, false);
            PlayerInfo.Instance.AddScore((int)((50f * scoreDiameter) * (int)GameManager.Instance.WaveNum));
        }
        else
        {
            // Bosses pay 180..229 coins and 2500 score per effective wave. Normal-mode wave 5
            // gives 900..1145 coins and 12500 score.
            int effectiveWave = 1;
            switch(GameManager.Instance.gameMode)
            {
                case EGAMEMODE.NORMALMODE:
                effectiveWave = GameManager.Instance.WaveNum;
                break;
                case EGAMEMODE.INFINITYMODE:
                effectiveWave = GameManager.Instance.WaveNum+20;
                break;
            }

            GameManager.Instance.AddCoinEffect(transform.position);

            PlayerInfo.Instance.AddCoin(Random.Range(180,230) * effectiveWave, false);
            PlayerInfo.Instance.AddScore(effectiveWave*2500);
           
        }

        
        
    }
    public void DieInvoke()
    {
        Die();
    }
    /// <summary>
    /// Unique bosses go to the first of EnemyUniqueRotate, EnemyHead or EnemyUniqueMine found.
    /// isDie is set after that Die returns, because EnemyHead.Die and EnemyUniqueMine.Die return
    /// early on isDie. If none is found, the enemy stays alive. isKill only reaches the spawner.
    /// </summary>
    public void Die(bool isKill = true)
    {
        if (enemy.isDie) return;
        if(isPreview)
            return;
        
        

        if(enemy.myEnemyType == EENEMYTYPE.UNIQUEBOSS)
        {
            var uniqueRotate = GetComponent<EnemyUniqueRotate>();
            if(uniqueRotate != null)
            {
                uniqueRotate.Die();
                enemy.isDie = true;
            }
            else
            {
                var enemyHead = GetComponent<EnemyHead>();
                if(enemyHead != null)
                {
                    enemyHead.Die();
                    enemy.isDie = true;
                }
                else
                {
                    var uniqueMine = GetComponent<EnemyUniqueMine>();
                    if(uniqueMine != null)
                    {
                        uniqueMine.Die();
                        enemy.isDie = true;
                    }
                }
            }
        }
        
        else
        {
            // Remove the enemy needed for Do Not Exist Wave
            EnemySpawnManager.Instance.RemoveSpawnEnemy(this, isKill);
            // Play a die sound;
            AudioManager.Instance.PlaySFX("enemy_explosion");
            // Disappear

            Disappear();
        }
        
    }

    /// <summary>
    /// The particle comes from the "EnemyDie" pool and takes the model's scale; dieParticle only
    /// decides whether to request it. Unique bosses are not deactivated here.
    /// </summary>
    public void Disappear()
    {
        if(isPreview) return;
        GameObject obj;
        if(dieParticle != null)
        {
            if(ObjectPoolManager.TryGetNextObject("EnemyDie", transform.position, Quaternion.identity,out obj))
            {
                if(enemy.modelTrans)
                {
                    obj.transform.localScale = enemy.modelTrans.localScale;
                }
            } 
        }
        if(enemy) enemy.isDie = true;
        EnemyHead head = GetComponent<EnemyHead>();
        if(head)
        {
            head.AllTailDestroy();
        }
        if(enemy.myEnemyType != EENEMYTYPE.UNIQUEBOSS)
        {
            gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Silent removal with no sound, particle or reward. The spawner is notified only on request,
    /// always with isKill false, and the object is deactivated whatever its type.
    /// </summary>
    public void JustDisppear(bool removeFromSpawner = false)
    {
        if(removeFromSpawner)
        {
            EnemySpawnManager.Instance.RemoveSpawnEnemy(this, false);
            
        }
            
        if(enemy) enemy.isDie = true;
        EnemyHead head = GetComponent<EnemyHead>();
        if(head)
        {
            head.AllTailDestroy();
        }
        gameObject.SetActive(false);
		
    }
    
    void OnTriggerEnter2D(Collider2D col)
    {
        // Attack may sit on the collider, a child or a parent, checked in that order.
        if(col.CompareTag("PlayerProjectile"))
        {
            Attack attack = col.GetComponent<Attack>();
            if(attack == null)
            {
                attack = col.GetComponentInChildren<Attack>();
                if(attack == null)
                    attack = col.GetComponentInParent<Attack>();
            }
            if(attack != null)
            {
                // Hurt by player's projectile
                HurtDamage(attack.damage, false, col);
            }
        }
        else if( col.CompareTag("Planet") && enemy.myEnemyType != EENEMYTYPE.UNIQUEBOSS)
        {
            // Ordinary enemies touching the planet die with isKill false and earn nothing. Unique
            // bosses and TYPE_BOSS are unaffected.
            if(enemy.myEnemyType != EENEMYTYPE.TYPE_BOSS)
			Die(false);
        }
    }
    
    /// <summary>
    /// Marks the hp bar anchor, offset by hpBarPosition, in the editor.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(transform.position + hpBarPosition, 0.2f);
    }
}
