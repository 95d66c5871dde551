/*
 * Manages the player's planet: it builds up to eight turret slots from the saved turret list,
 * places each turret on the planet surface, tracks hit points, runs the death sequence and keeps
 * the planet inside the screen. Awake instantiates turret prefabs into planetList. OnEnable then
 * fills rayPoints by raycasting against the Planet layer, and RePositionPlanetObjects reads those
 * points by the same slot index, so Awake must run first. InsertTurret and RemovePlanetObject edit
 * planetList in place so an index keeps naming the same surface slot, and InsertTurret writes the
 * layout back to PlayerInfo's saved turret array. Damage comes through trigger callbacks and
 * Update; each path lowers planetHp and calls Die at zero, which chains two delayed Invoke calls
 * toward the game-over screen.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Slot i of planetList pairs with rayPoints[i], so list order is also the placement order around
/// the planet.
/// </summary>
public class Planet : MonoBehaviour
{
    private PlanetObject[] myObjects;
    /// <summary>
    /// Parent of every instantiated turret; Awake replaces the inspector value with the child named
    /// "Weapons", and GameOver and the death sequence rotate or hide this whole group at once.
    /// </summary>
    public Transform weaponTrans;
    /// <summary>
    /// Each of the following *Src fields is the prefab cloned for one ETURRET value, in both Awake
    /// and InsertTurret; a null prefab means that turret type is skipped.
    /// </summary>
    public GameObject normalSingleSrc;
    public GameObject normalMultipleSrc;
    public GameObject drillSrc;
    public GameObject laserSrc;
    public GameObject shoveSrc;
    public GameObject splashSrc;
    public GameObject guideSingleSrc;
    public GameObject guideMultipleSrc;
    public GameObject smiteSrc;
    public GameObject crowdControlSrc;
    public GameObject iceRoadSrc;
    public GameObject gravitySrc;
    public GameObject passSrc;
    public GameObject YSrc;
    public GameObject percentSrc;
    public GameObject airExploSrc;
    public GameObject airDotSrc;
    public GameObject flyTrapSrc;
    public GameObject allKillSrc;
    public GameObject airBombSrc;
    public GameObject mineSrc;
    public GameObject flameThrowerSrc;

    public GameObject rotateLaserSrc;

    /// <summary>
    /// Holds one entry per slot, with null marking an empty slot; RePositionPlanetObjects indexes
    /// it from 0 to 7, so it needs at least eight entries by the time OnEnable runs.
    /// </summary>
    public List<PlanetObject> planetList = new List<PlanetObject>();
    public CircleCollider2D circleCollider2D;
    /// <summary>
    /// Screen margin in pixels measured against a 1242-pixel-wide screen; OnEnable scales it to the
    /// real camera width to get realInterval.
    /// </summary>
    private float interval = 50f;

    //레이 8개 발사해서 포인트를 계산
    private Vector3[] rayPoints = new Vector3[8];

    /// <summary>
    /// Set by Die and cleared by Reset; while true, trigger contacts no longer deal damage.
    /// </summary>
    private bool isDie;

    [Header("HpBar")]
    public GameObject hpBarObj;
    public Image hpBarOrange;
    public Image hpBarRed;
    public Text myHpText;
    private float planetHp;

    public GameObject modelObj;
    public GameObject exploParticle;

    public Moon myMoon;

    /// <summary>
    /// Recomputed from the planet level in RefreshPlanet; SetHp divides by it to get the bar fill.
    /// </summary>
    public float planetMaxHp { get; private set; }
    private void Awake()
    {
        // Collects the PlanetObject components already under the planet when it wakes.
        myObjects = GetComponentsInChildren<PlanetObject>();

        weaponTrans = transform.FindChild("Weapons");
        // Rebuilds the slot list from the saved turret array in array order. A NONE entry adds a
        // null placeholder so that later turrets keep their slot index.
        foreach (ETURRET turretType in PlayerInfo.Instance.myData.turrets)
        {
            switch (turretType)
            {
                case ETURRET.NONE:
                    planetList.Add(null);
                    break;
                case ETURRET.DRILL:
                    if (drillSrc != null)
                    {
                        // The clone is parented under weaponTrans so that rotating or hiding that
                        // transform affects every turret.
                        var newObj = GameObject.Instantiate(drillSrc, weaponTrans);
                        var po = newObj.GetComponent<PlanetObject>();
                        if (!planetList.Contains(po))
                            planetList.Add(po);
                    }
                    break;
                case ETURRET.NORMAL_SINGLE:
                    if (normalSingleSrc != null)
                    {
                        var newObj = GameObject.Instantiate(normalSingleSrc, weaponTrans);
                        var po = newObj.GetComponent<PlanetObject>();
                        if (!planetList.Contains(po))
                            planetList.Add(po);
                    }
                    break;
                case ETURRET.LASER:
                    if (laserSrc != null)
                    {
                        var newObj = GameObject.Instantiate(laserSrc, weaponTrans);
                        var po = newObj.GetComponent<PlanetObject>();
                        if (!planetList.Contains(po))
                            planetList.Add(po);
                    }
                    break;
                case ETURRET.NORMAL_MULTIPLE:
                    if (normalMultipleSrc != null)
                    {
                        var newObj = GameObject.Instantiate(normalMultipleSrc, weaponTrans);
                        var po = newObj.GetComponent<PlanetObject>();
                        if (!planetList.Contains(po))
                            planetList.Add(po);
                    }
                    break;
                case ETURRET.SHOVE:
                    if (shoveSrc != null)
                    {
                        var newObj = GameObject.Instantiate(shoveSrc, weaponTrans);
                        var po = newObj.GetComponent<PlanetObject>();
                        if (!planetList.Contains(po))
                            planetList.Add(po);
                    }
                    break;
                case ETURRET.SPLASH:
                    if (splashSrc != null)
                    {
                        var newObj = GameObject.Instantiate(splashSrc, weaponTrans);
                        var po = newObj.GetComponent<PlanetObject>();
                        if (!planetList.Contains(po))
                            planetList.Add(po);
                    }
                    break;
                case ETURRET.GUIDED_SINGLE:
                    if (guideSingleSrc != null)
                    {
                        var newObj = GameObject.Instantiate(guideSingleSrc, weaponTrans);
                        var po = newObj.GetComponent<PlanetObject>();
                        if (!planetList.Contains(po))
                            planetList.Add(po);
                    }
                    break;
                case ETURRET.SMITE:
                    if (smiteSrc != null)
                    {
                        var newObj = GameObject.Instantiate(smiteSrc, weaponTrans);
                        var po = newObj.GetComponent<PlanetObject>();
                        if (!planetList.Contains(po))
                            planetList.Add(po);
                    }
                    break;
                case ETURRET.GUIDED_MULTIPLE:
                    if (guideMultipleSrc != null)
                    {
                        var newObj = GameObject.Instantiate(guideMultipleSrc, weaponTrans);
                        var po = newObj.GetComponent<PlanetObject>();
                        if (!planetList.Contains(po))
                            planetList.Add(po);
                    }
                    break;
                case ETURRET.CROWDCONTROL:
                    if (crowdControlSrc != null)
                    {
                        var newObj = GameObject.Instantiate(crowdControlSrc, weaponTrans);
                        var po = newObj.GetComponent<PlanetObject>();
                        if (!planetList.Contains(po))
                            planetList.Add(po);
                    }
                    break;
                case ETURRET.ICEROAD:
                    if (iceRoadSrc != null)
                    {
                        var newObj = GameObject.Instantiate(iceRoadSrc, weaponTrans);
                        var po = newObj.GetComponent<PlanetObject>();
                        if (!planetList.Contains(po))
                            planetList.Add(po);
                    }
                    break;
                case ETURRET.GRAVITY:
                    if (gravitySrc != null)
                    {
                        var newObj = GameObject.Instantiate(gravitySrc, weaponTrans);
                        var po = newObj.GetComponent<PlanetObject>();
                        if (!planetList.Contains(po))
                            planetList.Add(po);
                    }
                    break;
                case ETURRET.PASS:
                    if (passSrc != null)
                    {
                        var newObj = GameObject.Instantiate(passSrc, weaponTrans);
                        var po = newObj.GetComponent<PlanetObject>();
                        if (!planetList.Contains(po))
                            planetList.Add(po);
                    }
                    break;
                case ETURRET.Y:
                    if (YSrc != null)
                    {
                        var newObj = GameObject.Instantiate(YSrc, weaponTrans);
                        var po = newObj.GetComponent<PlanetObject>();
                        if (!planetList.Contains(po))
                            planetList.Add(po);
                    }
                    break;
                case ETURRET.PERCENT:
                    if (percentSrc != null)
                    {
                        var newObj = GameObject.Instantiate(percentSrc, weaponTrans);
                        var po = newObj.GetComponent<PlanetObject>();
                        if (!planetList.Contains(po))
                            planetList.Add(po);
                    }
                    break;
                case ETURRET.AIREXPLOSION:
                    if (airExploSrc != null)
                    {
                        var newObj = GameObject.Instantiate(airExploSrc, weaponTrans);
                        var po = newObj.GetComponent<PlanetObject>();
                        if (!planetList.Contains(po))
                            planetList.Add(po);
                    }
                    break;
                case ETURRET.AIRDOT:
                    if (airDotSrc != null)
                    {
                        var newObj = GameObject.Instantiate(airDotSrc, weaponTrans);
                        var po = newObj.GetComponent<PlanetObject>();
                        if (!planetList.Contains(po))
                            planetList.Add(po);
                    }
                    break;
                case ETURRET.FLYTRAP:
                    if (flyTrapSrc != null)
                    {
                        var newObj = GameObject.Instantiate(flyTrapSrc, weaponTrans);
                        var po = newObj.GetComponent<PlanetObject>();
                        if (!planetList.Contains(po))
                            planetList.Add(po);
                    }
                    break;
                case ETURRET.ALLKILL:
                    if (allKillSrc != null)
                    {
                        var newObj = GameObject.Instantiate(allKillSrc, weaponTrans);
                        var po = newObj.GetComponent<PlanetObject>();
                        if (!planetList.Contains(po))
                            planetList.Add(po);
                    }
                    break;
                case ETURRET.AIRBOMB:
                    if (airBombSrc != null)
                    {
                        var newObj = GameObject.Instantiate(airBombSrc, weaponTrans);
                        var po = newObj.GetComponent<PlanetObject>();
                        if (!planetList.Contains(po))
                            planetList.Add(po);
                    }
                    break;
                case ETURRET.MINE:
                    if (mineSrc != null)
                    {
                        var newObj = GameObject.Instantiate(mineSrc, weaponTrans);
                        var po = newObj.GetComponent<PlanetObject>();
                        if (!planetList.Contains(po))
                            planetList.Add(po);
                    }
                    break;
                case ETURRET.FLAMETHROWER:
                    if (flameThrowerSrc != null)
                    {
                        var newObj = GameObject.Instantiate(flameThrowerSrc, weaponTrans);
                        var po = newObj.GetComponent<PlanetObject>();
                        if (!planetList.Contains(po))
                            planetList.Add(po);
                    }
                    break;
                case ETURRET.ROTATELASER:
                    if (rotateLaserSrc != null)
                    {
                        var newObj = GameObject.Instantiate(rotateLaserSrc, weaponTrans);
                        var po = newObj.GetComponent<PlanetObject>();
                        if (!planetList.Contains(po))
                            planetList.Add(po);
                    }
                    break;
            }
        }
    }
    private void OnEnable()
    {
        // With interval 50 the ratio is 50/1242 ≈ 0.0403, so a 1080-pixel-wide camera gives
        // realInterval ≈ 43.5 pixels and a 1242-pixel one gives exactly 50.
        ratio = interval / 1242f;
        realInterval = Camera.main.pixelWidth * ratio;

        // The HP bar stays hidden until GameStart opens it.
        HpBarClose();

        // Shows the moon only when the saved data says the player owns it.
        if (!PlayerInfo.Instance.myData.moon_IsHave)
        {
            if (myMoon)
            {
                myMoon.gameObject.SetActive(false);
            }
        }
        else
        {
            if (myMoon)
            {
                myMoon.gameObject.SetActive(true);
            }
        }

        // The angle for slot i is (360 - 45) * i + 90 degrees: slot 0 is at 90° (straight up),
        // slot 1 at 405° ≡ 45°, slot 2 at 720° ≡ 0°, slot 3 at 1035° ≡ 315°. The eight slots
        // therefore go clockwise from the top in 45° steps.
        float deg = 45f;
        int layerMask = LayerMask.GetMask("Planet");

        for (int i = 0; i < 8; i++)
        {
            // dir is a unit vector, so each ray starts one unit from the world origin.
            Vector3 dir = new Vector3(Mathf.Cos(((360 - deg) * i + 90.0f) * Mathf.Deg2Rad), Mathf.Sin(((360 - deg) * i + 90.0f) * Mathf.Deg2Rad), 0);
            // Casting back along -dir for up to 10 units against only the Planet layer finds the
            // surface point facing that direction. Because the origins are fixed world points, the
            // points are measured around the world origin, not around the planet's current
            // position.
            RaycastHit2D hit = Physics2D.Raycast(dir, -dir, 10, layerMask);
            rayPoints[i] = hit.point;
        }

        // Needs rayPoints filled by the loop above, so this call must stay after it.
        RePositionPlanetObjects();

        // Also sets hit points to full, so re-enabling the planet heals it.
        RefreshPlanet();

        UIManager.Instance.CheckPlayButtonCanPress();
    }

    private void Start()
    {
        // Overrides whatever radius the collider was given in the inspector.
        circleCollider2D.radius = 0.22f;
    }
    /// <summary>
    /// Counts occupied slots only; null placeholders from NONE entries or removed turrets are
    /// skipped.
    /// </summary>
    public int GetTurretObjectCount()
    {
        int count = 0;
        foreach (PlanetObject po in planetList)
        {
            if (po)
            {
                count++;
            }
        }
        return count;
    }
    /// <summary>
    /// Starts the death sequence. The shake runs for 2 seconds and snaps the planet back to the
    /// origin when it ends, while Die연출 fires 1.5 seconds in, partway through the shake.
    /// </summary>
    private void Die()
    {
        isDie = true;

        transform.DOShakePosition(2f, 0.3f, 100, 360, false, true).OnComplete(
        () =>
        {
            transform.position = Vector3.zero;
        });

        Invoke("Die연출", 1.5f);

        if (myMoon)
        {
            myMoon.GameOver();
        }

        GameManager.Instance.GameOver();

        // Stops Update from dealing further boss damage once the planet is dead.
        isTriggerStay = false;
    }
    /// <summary>
    /// Second stage of the death sequence: it hides the planet model and all turrets and shows the
    /// explosion in their place. It then schedules the final game-over UI 1.5 seconds later, 3
    /// seconds after Die.
    /// </summary>
    private void Die연출()
    {
        AudioManager.Instance.PlaySFX("planet_explosion");
        modelObj.SetActive(false);
        weaponTrans.gameObject.SetActive(false);
        exploParticle.SetActive(true);

        HpBarClose();
        if (myMoon)
        {
            myMoon.Die();
        }

        Invoke("Die연출2", 1.5f);
    }
    /// <summary>
    /// Last stage of the death sequence; it hands off to the game-over UI with false as its
    /// argument.
    /// </summary>
    private void Die연출2()
    {
        UIManager.Instance.GameOver(false);
    }
    /// <summary>
    /// Frees a slot without shifting the others: the turret's position is overwritten with null, so
    /// every later index still names the same surface slot. Only the first matching entry is
    /// replaced. The GameObject is not destroyed here and the saved turret array is not updated.
    /// Returns false when po is not in the list.
    /// </summary>
    public bool RemovePlanetObject(PlanetObject po)
    {
        if (planetList.Contains(po))
        {
            int index = planetList.IndexOf(po);
            planetList.Remove(po);
            planetList.Insert(index, null);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Puts a turret of the given type into a slot and returns whether a new turret object was
    /// created.
    /// </summary>
    public bool InsertTurret(ETURRET turretType, int index)
    {
        // Out-of-range slots are pulled to the nearest valid one, e.g. index 12 becomes 7 and -3
        // becomes 0.
        int targetIndex = Mathf.Clamp(index, 0, 7);

        GameObject newObj = null;

        // NONE leaves the slot untouched. Any other type destroys the current occupant and removes
        // its entry, so the Insert in the matching case below can put the new turret back at the
        // same index.
        if (turretType != ETURRET.NONE)
        {
            if (planetList[targetIndex] != null)
            {
                Destroy(planetList[targetIndex].gameObject);
            }
            planetList.RemoveAt(targetIndex);
        }

        switch (turretType)
        {
            case ETURRET.NONE:
                break;
            case ETURRET.NORMAL_SINGLE:
                if (normalSingleSrc != null)
                {
                    newObj = GameObject.Instantiate(normalSingleSrc, weaponTrans);
                    PlanetObject po = newObj.GetComponent<PlanetObject>();
                    // Inserting at targetIndex restores the list length that RemoveAt reduced,
                    // keeping slot indices aligned with rayPoints.
                    planetList.Insert(targetIndex, po);
                }
                break;
            case ETURRET.DRILL:
                if (drillSrc != null)
                {
                    newObj = GameObject.Instantiate(drillSrc, weaponTrans);
                    PlanetObject po = newObj.GetComponent<PlanetObject>();
                    planetList.Insert(targetIndex, po);
                }
                break;
            case ETURRET.LASER:
                if (laserSrc != null)
                {
                    newObj = GameObject.Instantiate(laserSrc, weaponTrans);
                    PlanetObject po = newObj.GetComponent<PlanetObject>();
                    planetList.Insert(targetIndex, po);
                }
                break;
            case ETURRET.NORMAL_MULTIPLE:
                if (normalMultipleSrc != null)
                {
                    newObj = GameObject.Instantiate(normalMultipleSrc, weaponTrans);
                    PlanetObject po = newObj.GetComponent<PlanetObject>();
                    planetList.Insert(targetIndex, po);
                }
                break;
            case ETURRET.SHOVE:
                if (shoveSrc != null)
                {
                    newObj = GameObject.Instantiate(shoveSrc, weaponTrans);
                    PlanetObject po = newObj.GetComponent<PlanetObject>();
                    planetList.Insert(targetIndex, po);
                }
                break;
            case ETURRET.SPLASH:
                if (splashSrc != null)
                {
                    newObj = GameObject.Instantiate(splashSrc, weaponTrans);
                    PlanetObject po = newObj.GetComponent<PlanetObject>();
                    planetList.Insert(targetIndex, po);
                }
                break;
            case ETURRET.GUIDED_SINGLE:
                if (guideSingleSrc != null)
                {
                    newObj = GameObject.Instantiate(guideSingleSrc, weaponTrans);
                    PlanetObject po = newObj.GetComponent<PlanetObject>();
                    planetList.Insert(targetIndex, po);
                }
                break;
            case ETURRET.SMITE:
                if (smiteSrc != null)
                {
                    newObj = GameObject.Instantiate(smiteSrc, weaponTrans);
                    PlanetObject po = newObj.GetComponent<PlanetObject>();
                    planetList.Insert(targetIndex, po);
                }
                break;
            case ETURRET.GUIDED_MULTIPLE:
                if (guideMultipleSrc != null)
                {
                    newObj = GameObject.Instantiate(guideMultipleSrc, weaponTrans);
                    PlanetObject po = newObj.GetComponent<PlanetObject>();
                    planetList.Insert(targetIndex, po);
                }
                break;
            case ETURRET.CROWDCONTROL:
                if (crowdControlSrc != null)
                {
                    newObj = GameObject.Instantiate(crowdControlSrc, weaponTrans);
                    PlanetObject po = newObj.GetComponent<PlanetObject>();
                    planetList.Insert(targetIndex, po);
                }
                break;
            case ETURRET.ICEROAD:
                if (iceRoadSrc != null)
                {
                    newObj = GameObject.Instantiate(iceRoadSrc, weaponTrans);
                    PlanetObject po = newObj.GetComponent<PlanetObject>();
                    planetList.Insert(targetIndex, po);
                }
                break;
            case ETURRET.GRAVITY:
                if (gravitySrc != null)
                {
                    newObj = GameObject.Instantiate(gravitySrc, weaponTrans);
                    PlanetObject po = newObj.GetComponent<PlanetObject>();
                    planetList.Insert(targetIndex, po);
                }
                break;
            case ETURRET.PASS:
                if (passSrc != null)
                {
                    newObj = GameObject.Instantiate(passSrc, weaponTrans);
                    PlanetObject po = newObj.GetComponent<PlanetObject>();
                    planetList.Insert(targetIndex, po);
                }
                break;
            case ETURRET.Y:
                if (YSrc != null)
                {
                    newObj = GameObject.Instantiate(YSrc, weaponTrans);
                    PlanetObject po = newObj.GetComponent<PlanetObject>();
                    planetList.Insert(targetIndex, po);
                }
                break;
            case ETURRET.PERCENT:
                if (percentSrc != null)
                {
                    newObj = GameObject.Instantiate(percentSrc, weaponTrans);
                    PlanetObject po = newObj.GetComponent<PlanetObject>();
                    planetList.Insert(targetIndex, po);
                }
                break;
            case ETURRET.AIREXPLOSION:
                if (airExploSrc != null)
                {
                    newObj = GameObject.Instantiate(airExploSrc, weaponTrans);
                    PlanetObject po = newObj.GetComponent<PlanetObject>();
                    planetList.Insert(targetIndex, po);
                }
                break;
            case ETURRET.AIRDOT:
                if (airDotSrc != null)
                {
                    newObj = GameObject.Instantiate(airDotSrc, weaponTrans);
                    PlanetObject po = newObj.GetComponent<PlanetObject>();
                    planetList.Insert(targetIndex, po);
                }
                break;
            case ETURRET.FLYTRAP:
                if (flyTrapSrc != null)
                {
                    newObj = GameObject.Instantiate(flyTrapSrc, weaponTrans);
                    PlanetObject po = newObj.GetComponent<PlanetObject>();
                    planetList.Insert(targetIndex, po);
                }
                break;
            case ETURRET.ALLKILL:
                if (allKillSrc != null)
                {
                    newObj = GameObject.Instantiate(allKillSrc, weaponTrans);
                    PlanetObject po = newObj.GetComponent<PlanetObject>();
                    planetList.Insert(targetIndex, po);
                }
                break;
            case ETURRET.AIRBOMB:
                if (airBombSrc != null)
                {
                    newObj = GameObject.Instantiate(airBombSrc, weaponTrans);
                    PlanetObject po = newObj.GetComponent<PlanetObject>();
                    planetList.Insert(targetIndex, po);
                }
                break;
            case ETURRET.MINE:
                if (mineSrc != null)
                {
                    newObj = GameObject.Instantiate(mineSrc, weaponTrans);
                    PlanetObject po = newObj.GetComponent<PlanetObject>();
                    planetList.Insert(targetIndex, po);
                }
                break;
            case ETURRET.FLAMETHROWER:
                if (flameThrowerSrc != null)
                {
                    newObj = GameObject.Instantiate(flameThrowerSrc, weaponTrans);
                    PlanetObject po = newObj.GetComponent<PlanetObject>();
                    planetList.Insert(targetIndex, po);
                }
                break;
            case ETURRET.ROTATELASER:
                if (rotateLaserSrc != null)
                {
                    newObj = GameObject.Instantiate(rotateLaserSrc, weaponTrans);
                    PlanetObject po = newObj.GetComponent<PlanetObject>();
                    planetList.Insert(targetIndex, po);
                }
                break;
        }

        // Moves the new turret onto its surface point.
        RePositionPlanetObjects();

        // Writes the whole layout back to the saved data, turning empty slots into NONE, so Awake
        // rebuilds the same arrangement next time.
        for (int i = 0; i < planetList.Count; i++)
        {
            if (planetList[i] != null)
            {
                PlayerInfo.Instance.myData.turrets[i] = planetList[i].myTurretType;
            }
            else
            {
                PlayerInfo.Instance.myData.turrets[i] = ETURRET.NONE;
            }
        }

        // newObj is set only when a prefab was cloned, so NONE or a missing prefab both return
        // false.
        if (newObj == null)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
    /// <summary>
    /// Snaps each occupied slot onto its surface point and turns it so its local up points along
    /// the vector from the world origin to that point, i.e. outward.
    /// </summary>
    private void RePositionPlanetObjects()//Pivot위치가 중앙임을 감안해서
    {
        for (int i = 0; i < 8; i++)
        {
            // Empty slots are skipped; only occupied ones are moved.
            if (planetList[i] != null)
            {
                planetList[i].transform.position = rayPoints[i];
                planetList[i].transform.up = rayPoints[i];

                // Keeps only the x and z Euler angles of the rotation that setting up produced,
                // with the y angle forced to zero.
                Vector3 localEuler = planetList[i].transform.rotation.eulerAngles;
                localEuler.y = 0f;
                planetList[i].transform.rotation = Quaternion.Euler(localEuler);
            }
        }
    }
    //게임오버 되었을 때 초기화 부분
    public void Reset()
    {
        isDie = false;
        // Refills to the current maximum without recomputing it from the level; RefreshPlanet does
        // that.
        planetHp = planetMaxHp;
        SetHp();

        if (myMoon)
        {
            myMoon.Reset();
        }

        //Die연출에서 한 것들을 모두 되돌려놔야한다.
        transform.DOMove(Vector3.zero, 0.2f);
        hpBarObj.SetActive(true);
        modelObj.SetActive(true);
        weaponTrans.gameObject.SetActive(true);

        // Clears any boss contact left over from the previous round so no damage tick fires right
        // after a restart.
        bossHitTotaltime = 0f;
        isTriggerStay = false;
    }
    public void RefreshPlanet()
    {
        // Maximum HP grows by 10 per level above 1: level 1 gives 100 and level 5 gives 100 + 4 ×
        // 10 = 140. The planet is then healed to full.
        planetMaxHp = 100 + (PlayerInfo.Instance.myData.planet_Level - 1) * 10;
        planetHp = planetMaxHp;
        SetHp();

        if (myMoon)
        {
            myMoon.Reset();
        }
    }
    /// <summary>
    /// Shows or hides the moon to match ownership, then has the moon refresh itself; that last call
    /// runs whether or not the moon is owned.
    /// </summary>
    public void RefreshMoon()
    {
        if (!PlayerInfo.Instance.myData.moon_IsHave)
        {
            if (myMoon)
            {
                myMoon.gameObject.SetActive(false);
            }
        }
        else
        {
            if (myMoon)
            {
                myMoon.gameObject.SetActive(true);
            }
        }
        myMoon.RefreshMoon();
    }
    /// <summary>
    /// Updates the red bar fill and the text; e.g. 75 HP of 140 gives a fill of about 0.536 and the
    /// text "75/140". Both values are truncated to whole numbers for display.
    /// </summary>
    private void SetHp()
    {
        hpBarRed.fillAmount = planetHp / planetMaxHp;

        myHpText.text = ((int)planetHp).ToString() + "/" + ((int)planetMaxHp).ToString();
    }
    public void MoonStop()
    {
        myMoon.Stop();
    }
    /// <summary>
    /// Starts every turret firing, starts the moon and shows the HP bar. It also clears boss
    /// contact state so a new round starts without pending boss damage.
    /// </summary>
    public void GameStart()
    {
        FireStart();

        if (myMoon)
        {
            myMoon.GameStart();
        }

        HpBarOpen();

        bossHitTotaltime = 0f;
        isTriggerStay = false;
    }
    public void HpBarOpen()
    {
        if (hpBarObj)
        {
            hpBarObj.SetActive(true);
        }
    }
    public void HpBarClose()
    {
        if (hpBarObj)
        {
            hpBarObj.SetActive(false);
        }
    }
    /// <summary>
    /// Only occupied slots are told to fire.
    /// </summary>
    public void FireStart()
    {
        foreach (var po in planetList)
        {
            if (po)
            {
                po.FireStart();
            }
        }
    }
    /// <summary>
    /// Turns the whole weapon group back to no rotation over 0.5 seconds with an OutBack ease (a
    /// slight overshoot before settling), then stops all turrets.
    /// </summary>
    public void GameOver()
    {
        weaponTrans.DOLocalRotateQuaternion(Quaternion.identity, 0.5f).SetEase(Ease.OutBack);
        FireStop();
    }
    private void FireStop()
    {
        foreach (var po in planetList)
        {
            if (po)
            {
                po.FireStop();
            }
        }
    }
    /// <summary>
    /// Handles the first contact with anything that can hurt the planet. Ordinary enemies and enemy
    /// projectiles deal one hit each, while a boss starts continuous damage that Update keeps
    /// applying.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D col)
    {
        // After death, new contacts are ignored so Die cannot start a second time.
        if (isDie)
            return;

        if (col.CompareTag("Enemy") || col.CompareTag("EnemyProjectile"))
        {
            // Hit already plays the hit sound and updates the bar.
            Hit();

            if (planetHp <= 0)
            {
                Die();
            }
        }
        else
        {
            if (col.CompareTag("EnemyBoss"))
            {
                // Marks the boss as touching and restarts its timer, so the first repeat hit comes
                // a full interval after this immediate one.
                isTriggerStay = true;

                bossHitTotaltime = 0f;
                BossHit();
                // BossHit already plays the same sound, so on boss contact it is heard twice.
                AudioManager.Instance.PlaySFX("planet_hit");

                SetHp();
                if (planetHp <= 0)
                {
                    Die();
                }
            }
        }
    }
    /// <summary>
    /// Leaving contact stops the repeated boss damage; the timer is reset the next time a boss
    /// touches.
    /// </summary>
    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.CompareTag("EnemyBoss"))
        {
            isTriggerStay = false;

        }
    }
    /// <summary>
    /// True while a boss collider overlaps the planet; Update deals boss damage only while it is
    /// set.
    /// </summary>
    public bool isTriggerStay;

    /// <summary>
    /// Time accumulated since the last boss tick.
    /// </summary>
    private float bossHitTotaltime;

    /// <summary>
    /// Seconds between repeated boss hits while contact lasts.
    /// </summary>
    private float bossHitIntervalTime = 0.5f;

    /// <summary>
    /// Applies boss damage every 0.5 seconds while contact lasts.
    /// </summary>
    void Update()
    {
        if (isTriggerStay)
        {
            bossHitTotaltime += Time.deltaTime;
            if (bossHitTotaltime >= bossHitIntervalTime)
            {
                // Subtracting the interval instead of zeroing keeps the leftover time. If the
                // total reaches 0.52, a hit fires and 0.02 carries over, so ticks stay on a steady
                // 0.5-second beat.
                bossHitTotaltime -= bossHitIntervalTime;
                BossHit();
                AudioManager.Instance.PlaySFX("planet_hit");

                SetHp();
                if (planetHp <= 0)
                {
                    // Die clears isTriggerStay, so this loop stops after a fatal tick.
                    Die();
                }
            }
        }
    }
    /// <summary>
    /// Applies one ordinary hit. Damage grows by 5 per wave: in normal mode wave 1 deals 10 and
    /// wave 4 deals 10 + 5 × 3 = 25. Infinity mode counts as 20 waves further on, so its wave 1
    /// deals 10 + 5 × 20 = 110.
    /// </summary>
    public void Hit()
    {
        AudioManager.Instance.PlaySFX("planet_hit");
        switch (GameManager.Instance.gameMode)
        {
            case EGAMEMODE.NORMALMODE:
                // Mathf.Max keeps HP from going below zero, so the callers' planetHp <= 0 check
                // sees exactly zero on a fatal hit.
                planetHp = Mathf.Max(0, planetHp - (10f + 5f * ((int)GameManager.Instance.WaveNum - 1)));
                break;
            case EGAMEMODE.INFINITYMODE:
                planetHp = Mathf.Max(0, planetHp - (10f + 5f * ((int)GameManager.Instance.WaveNum + 20 - 1)));
                break;
        }

        SetHp();
        UIManager.Instance.BloodScreenOn();
        GameManager.Instance.ShakeHitCamera();
    }
    /// <summary>
    /// A boss tick deals three times the normal-mode hit for the current wave in every game mode;
    /// e.g. wave 3 gives (10 + 5 × 2) × 3 = 60.
    /// </summary>
    public void BossHit()
    {
        AudioManager.Instance.PlaySFX("planet_hit");
        planetHp = Mathf.Max(0, planetHp - (10f + 5f * ((int)GameManager.Instance.WaveNum - 1)) * 3);

        SetHp();
        UIManager.Instance.BloodScreenOn();
        GameManager.Instance.ShakeHitCamera();
    }
    /// <summary>
    /// While true, LateUpdate stops keeping the planet on screen.
    /// </summary>
    bool isCustomizeMode;
    /// <summary>
    /// Tells every occupied slot to leave customize mode and turns the on-screen clamping in
    /// LateUpdate back on.
    /// </summary>
    public void CustomizeModeOff()
    {
        for (int i = 0; i < planetList.Count; i++)
        {
            if (planetList[i] != null)
            {
                planetList[i].CustomizeModeOff();
            }
        }

        isCustomizeMode = false;
    }
    /// <summary>
    /// Tells every occupied slot to enter customize mode and suspends the on-screen clamping.
    /// </summary>
    public void CustomizeModeOn()
    {
        for (int i = 0; i < planetList.Count; i++)
        {
            if (planetList[i] != null)
            {
                planetList[i].CustomizeModeOn();
            }
        }

        isCustomizeMode = true;
    }
    /// <summary>
    /// Margin in real screen pixels, set in OnEnable from interval and the camera width; the same
    /// value is used on both axes.
    /// </summary>
    private float realInterval;
    private float ratio;

    /// <summary>
    /// Runs after the frame's movement and pushes the planet back so its screen position stays at
    /// least realInterval pixels from every screen edge.
    /// </summary>
    private void LateUpdate()
    {
        if (isCustomizeMode)
        {
            return;
        }
        Vector2 ScreenPosition = Camera.main.WorldToScreenPoint(transform.position);
        Vector3 customPosition = Vector3.zero;
        Vector3 resultPosition = transform.position;

        // Each axis is clamped on its own. Only the offending coordinate is replaced by the world
        // coordinate of the margin pixel, and the other keeps its current value.
        if (ScreenPosition.x < (realInterval))
        {
            resultPosition.x = Camera.main.ScreenToWorldPoint(new Vector3(realInterval, 0, 0)).x;
        }
        else if (ScreenPosition.x > (Camera.main.pixelWidth - realInterval))
        {
            resultPosition.x = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth - realInterval, 0, 0)).x;
        }

        // The vertical margin uses the same pixel count as the horizontal one, even though it was
        // derived from the screen width.
        if (ScreenPosition.y < (realInterval))
        {
            resultPosition.y = Camera.main.ScreenToWorldPoint(new Vector3(0, realInterval, 0)).y;
        }
        else if (ScreenPosition.y > (Camera.main.pixelHeight - realInterval))
        {
            resultPosition.y = Camera.main.ScreenToWorldPoint(new Vector3(0, Camera.main.pixelHeight - realInterval, 0)).y;
        }
        // The clamped position is written every frame, even when nothing moved.
        transform.position = resultPosition;
    }
}
