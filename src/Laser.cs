using UnityEngine;
using System.Collections.Generic;

public class Laser : PlanetObject {
    private float intervalTime = 0f;
    public float damageCountPerSec = 5f;
    private LaserObject laserObj;

    private Dictionary<EnemyHealth, float> enemyHealthSet = new Dictionary<EnemyHealth, float>();

    public override void Awake()
    {
        base.Awake();

        laserObj = GetComponentInChildren<LaserObject>();

        myTurretType = ETURRET.LASER;
    }

    public override void Upgrade()
    {
        damage += 10f;
    }
    
    public override void FireStart()
    {
        // Damage is 10 plus 2 per level above 1. Beam size is 70 plus 4 per level. For example,
        // level 4 gives 16 damage and size 82.
        int level = PlayerInfo.Instance.myData.laser_Level - 1;
        damage = 10 + level * 2;
        laserObj.laserSize = 70 + level * 4;
        laserObj.LaserStart();
    }

    public override void FireStop()
    {
        laserObj.LaserStop();
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // 닿는 순간 데미지를 주고 딕셔너리에 추가
        

        EnemyHealth enemyHealth = col.GetComponentInChildren<EnemyHealth>();

        // The enemy component is looked for in children first, then in parents, so the collider
        // can sit anywhere in the enemy's hierarchy.
        if (enemyHealth == null)
        {
            enemyHealth = col.GetComponentInParent<EnemyHealth>();
        }


        if (enemyHealth != null)
        {
            enemyHealth.HurtDamage(damage, true, null);
            
            // Entering hits at once and resets the timer to 0. An enemy that leaves and comes back
            // is hit immediately again.
            enemyHealthSet[enemyHealth] = 0f;
            
               
        }

        
    }

    void OnTriggerStay2D(Collider2D col)
    {
        // 닿는 시간을 누적하고, (intervalTime)를 넘으면 데미지를 주고 누적 시간에서 뺀다
       
        intervalTime = 1f / damageCountPerSec;

        EnemyHealth enemyHealth = col.GetComponentInChildren<EnemyHealth>();

        if (enemyHealth == null)
        {
            enemyHealth = col.GetComponentInParent<EnemyHealth>();
        }

        // Only enemies registered by OnTriggerEnter2D take tick damage here.
        if (enemyHealth != null && enemyHealthSet.ContainsKey(enemyHealth))
        {
            // Physics time is added because trigger stay runs once per physics step, not once per
            // rendered frame.
            enemyHealthSet[enemyHealth] += Time.fixedDeltaTime;
            // 딕셔너리에 있는 적이 이 적과 일치한다면,
            // 닿은 시간을 다시 측정 (다른거 체크하고 또 다시 이 적을 체크하기 때문에)
            // 시간초기화가 아니라 시간더하기로 한다 (엄청난 속도의 공격 일어날 수 있기 때문에)


            if (enemyHealthSet[enemyHealth] >= intervalTime)
            {
                // 인터벌타임으로 충분히 어떠한 공격이든 받아낼 수 있오록
                // 지금 중첩을 빼준다 (중첩을 빼주면 또 새롭게 공격받을준비가 됨)

                
                enemyHealthSet[enemyHealth] -= intervalTime;
                enemyHealth.HurtDamage(damage, true, null);
            }
        }
    }
}
