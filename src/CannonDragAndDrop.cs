/*
 * Lets the player place turrets on eight slots around a planet by pressing a turret button, or an
 * already placed turret, and dragging it onto a free slot. Awake raycasts inward to find the slot
 * points on the planet surface. It then builds one trigger-collider object per slot, keeping the
 * collider, renderer and object lists in the same slot order. ClickButtonCheck enters drag mode,
 * and Update then moves the world and UI drag images. On release, Update asks the shared
 * CustomizeTargetObj which slot was nearest, removes a moved turret from its old place and inserts
 * the turret type at that slot index.
 */
using UnityEngine;
using System.Collections.Generic;

public class CannonDragAndDrop : MonoBehaviour {


    public Transform targetSpriteTrans;
    public SpriteRenderer targetSpriteRenderer;
    public CustomizeTargetObj cto;

    public RectTransform targetSpriteTrans2;
    public UnityEngine.UI.Image targetSpriteRenderer2;

    [Header("sprites")]
    public Sprite baseSprite; //구멍 모양
    public Sprite normalSingleSprite; //노멀 발사체
    public Sprite normalMultipleSprite;
    public Sprite drillSprite; //던지기 모양
    public Sprite shoveSprite; //쏠배 취소
    public Sprite guideSingleSprite; //유도 발사체
    public Sprite guideMultipleSprite;
    public Sprite smiteSprite; //단발 + 기모아서 공격 시스템
    public Sprite splashSprite;
    public Sprite shoveAttackSprite; //쏠배 + 그냥공격
    public Sprite meleeSprite;
    public Sprite crowdcontrolSprite;
    public Sprite laserSprite;
    public Sprite iceSprite;
    public Sprite gravitySprite;
    public Sprite passSprite;
    public Sprite ySprite;
    public Sprite percentSprite;
    public Sprite airExploSprite;
    public Sprite airDotSprite;
    public Sprite flyTrapSprite;
    public Sprite allKillSprite;
    public Sprite airBombSprite;
    public Sprite mineSprite;
    public Sprite flameSprite;
    public Sprite rotateLaserSprite;

    public Transform gridTrans;
    CustomizeBtnCheck[] custoBtns;
    public Planet myPlanet;

    public ETURRET spawnType;
    public bool isCanDelete;

    public Camera UICamera;

    ScrollObject[] scrollObjs;
    public Transform scrollTrans;

    void Awake()
    {
        // Gives the target object a back reference so it can read baseSprite and reserveSprite
        // while highlighting slots.
        cto.dragDrop = this;

        scrollObjs = scrollTrans.GetComponentsInChildren<ScrollObject>();


        // Slot i lies at angle (360 - 45) * i + 90 degrees, which reduces to 90, 45, 0, 315, 270,
        // 225, 180, 135 for i = 0..7, so the slots step 45 degrees clockwise starting from
        // straight up.
        float angleDegree = 45; //40~50

        int layer = LayerMask.GetMask("Planet");
        for (int i = 0; i < 8; i++)
        {
            Vector3 dir = new Vector3(Mathf.Cos(((360 - angleDegree) * i + 90) * Mathf.Deg2Rad), Mathf.Sin(((360 - angleDegree) * i + 90) * Mathf.Deg2Rad));

            // The ray starts one unit out along dir and points back toward the origin, so its
            // first hit on the Planet layer within 10 units is the planet's surface in that
            // direction; if it misses, that slot keeps Vector3.zero.
            RaycastHit2D hit = Physics2D.Raycast(dir, -dir, 10.0f, layer);
            if (hit.collider != null)
            {
                cannonPos[i] = hit.point;
            }
        }

        int count = 0;
        // One slot object per entry of cannonPos; count is the slot index shared by colList,
        // rendererList and objList, which later code relies on to turn a hit collider into a slot
        // number.
        foreach(Vector3 v in cannonPos)
        {
            GameObject slotObj = new GameObject("_" + count + "cannonPos");
            slotObj.transform.position = v;
            // Points the slot's up axis away from the origin, so the 0.07 collider offset below
            // pushes the trigger slightly outward from the planet.
            slotObj.transform.up = v;
            slotObj.layer = LayerMask.NameToLayer("CustomizeCannon");
            CircleCollider2D col = slotObj.AddComponent<CircleCollider2D>();
            col.radius = 0.15f;
            col.offset = new Vector2(0, 0.07f);
            // A trigger, so the dragged target object gets trigger enter and exit callbacks for
            // slots rather than a collision response.
            col.isTrigger = true;

            colList.Add(col);

            SpriteRenderer renderer = slotObj.AddComponent<SpriteRenderer>();
            renderer.sortingLayerName = "Planet";
            renderer.sortingOrder = 10;
            rendererList.Insert(count, renderer);
            objList.Insert(count, slotObj);

            count++;
        }

        // The buttons need this reference before they can call ClickButtonCheck from their pointer
        // handlers.
        if (gridTrans != null)
        {
            custoBtns = gridTrans.GetComponentsInChildren<CustomizeBtnCheck>();
        }

        if (custoBtns != null)
        {
            foreach(CustomizeBtnCheck btn in custoBtns)
            {
                btn.dragDrop = this;
            }
        }

        // Cached once; Update scales viewport coordinates by this size to place the UI drag image.
        canvasSize = new Vector2(canvasRectransform.rect.width, canvasRectransform.rect.height);

    }

    Vector2 canvasSize;
    public RectTransform canvasRectransform;

    /// <summary>
    /// True while a turret is picked up; Update switches from selection raycasts to drag handling
    /// on it.
    /// </summary>
    bool isTouchButton;
    PlanetObject planetObj;

    bool isTouch;

    /// <summary>
    /// Sprite of the picked turret type, set in ClickButtonCheck and shown on the slot nearest to
    /// the drag.
    /// </summary>
    [HideInInspector]
    public Sprite reserveSprite;

    int pointerId = -99;

    /// <summary>
    /// Surface points of the eight slots, filled in Awake; the index matches the slot index later
    /// passed to InsertTurret.
    /// </summary>
    Vector3[] cannonPos = new Vector3[8];

    List<SpriteRenderer> rendererList = new List<SpriteRenderer>();
    List<GameObject> objList = new List<GameObject>();
    List<Collider2D> colList = new List<Collider2D>();

    void Update()
    {
        // Idle mode: a new touch is tested against placed turrets, and hitting one picks it up for
        // moving or deletion.
        if (!isTouchButton)
        {
            if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
            {
                int layerMask = LayerMask.GetMask("CustomizeCannonCheck");
                Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                // Only colliders on the CustomizeCannonCheck layer are tested, so slot triggers
                // and other objects are ignored here.
                RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 999, layerMask);
                if (hit.collider != null)
                {
                    planetObj = hit.collider.GetComponentInParent<PlanetObject>();
                    if (planetObj != null)
                    {
                        planetObj.SelectThis();
                        // Sets isTouchButton and isCanDelete, so the following touch phases go to
                        // the drag branch.
                        ClickButtonCheck(planetObj);
                    }

                    // Marks the touch as started, since its Began phase was consumed here and the
                    // drag branch only moves the images while isTouch is set.
                    isTouch = true;
                }
            }
            return;
        }
    else
        {
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);

            // Drag mode: Began arms the drag, Moved moves both images, and Ended or Canceled drops
            // the turret.
            if (touch.phase == TouchPhase.Began)
            {
                isTouch = true;
            }
            else if (touch.phase == TouchPhase.Moved && isTouch)
            {
                Vector3 pos = Camera.main.ScreenToWorldPoint(touch.position);
                pos.z = 0.0f;
                // Moves the world-space target, which is what overlaps the slot triggers.
                targetSpriteTrans.position = pos;

                if (UICamera)
                {
                    Vector3 touchViewportPos = UICamera.ScreenToViewportPoint(touch.position);
                    // Viewport coordinates run 0..1, so (0.5, 0.25) on a 1080 x 1920 canvas gives
                    // (540, 480); this lines up with the touch when the image's anchor sits at the
                    // canvas's lower-left corner.
                    Vector3 myPos = new Vector3(canvasSize.x * touchViewportPos.x, canvasSize.y * touchViewportPos.y, 0.0f);
                    targetSpriteTrans2.anchoredPosition3D = myPos;
                }
            }
            else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                isTouch = false;
                // Hides the slots first; TouchUp still returns the nearest slot it recorded during
                // the drag.
                ClickButtonUnCheck();

                // Null when the release was not over any slot.
                Collider2D col = cto.TouchUp();

                // A placed turret was picked up, and it is taken off the planet whatever the drop
                // target, so dropping it on a slot moves it and dropping it elsewhere deletes it.
                if (isCanDelete && planetObj)
                {

                    // The index is read before the removal call and is used to clear the same
                    // position in the saved turret array.
                    int index = myPlanet.planetList.IndexOf(planetObj);

                    myPlanet.RemovePlanetObject(planetObj);

                    if (index != -1)
                    {
                        PlayerInfo.Instance.myData.turrets[index] = ETURRET.NONE;
                    }

                    //여기에다가 planet 내부 리스트부터 제거해야한다.
                    Destroy(planetObj.gameObject);
                    // The unselect sound plays only for a plain delete; a move gets the set sound
                    // below.
                    if (!colList.Contains(col))
                    {
                        AudioManager.Instance.PlaySFX("ui_turret_unselect");
                    }
                }


                // colList holds slot colliders in slot order, so the position of col is the slot
                // number; a null col or any other collider is not found and nothing is placed.
                if (colList.Contains(col))
                {
                    int slotIndex = colList.IndexOf(col);
                    Debug.Log("num: " + slotIndex);
                    
                    if (slotIndex != -1)
                    {
                            // Places spawnType, which ClickButtonCheck took from the pressed
                            // button or the picked-up turret.
                            myPlanet.InsertTurret(spawnType, slotIndex);
                            UIManager.Instance.TutorialOff();
                            AudioManager.Instance.PlaySFX("ui_turret_set");
                    }
                }

                if (planetObj != null)
                {
                    planetObj.UnSelectThis();
                    planetObj = null;
                }
                // Button availability depends on which turret types are placed, so every scroll
                // list is refreshed after each drop.
                RefreshDragDrop();
                UIManager.Instance.CheckPlayButtonCanPress();

            }
            }
        }
    }

    void RefreshDragDrop()
    {
        // Forwards to every ScrollObject found under scrollTrans in Awake.
        foreach(ScrollObject scrollObj in scrollObjs)
        {
            scrollObj.RefreshCanDragDrop();
        }
    }

    /// <summary>
    /// Entry point for both CustomizeBtnCheck and PlanetObject; any other object keeps the previous
    /// spawnType and isCanDelete.
    /// </summary>
    public void ClickButtonCheck(UnityEngine.Object obj)
    {
        AudioManager.Instance.PlaySFX("ui_turret_select2");
        if (obj is CustomizeBtnCheck)
        {
            CustomizeBtnCheck btn = obj as CustomizeBtnCheck;
            spawnType = btn.myTurretType;
            // Picking from a button adds a new turret; only a picked-up placed turret is removed
            // on release.
            isCanDelete = false;
        }else if (obj is PlanetObject)
        {
            PlanetObject po = obj as PlanetObject;
            spawnType = po.myTurretType;
            isCanDelete = true;
        }

        cto.isSelected = true;
        // Maps the turret type to its preview sprite; PASS uses shoveAttackSprite, and unlisted
        // types fall back to normalSingleSprite.
        switch (spawnType)
        {
            case ETURRET.NORMAL_SINGLE:
                reserveSprite = normalSingleSprite;
                break;
            case ETURRET.NORMAL_MULTIPLE:
                reserveSprite = normalMultipleSprite;
                break;
            case ETURRET.GUIDED_SINGLE:
                reserveSprite = guideSingleSprite;
                break;
            case ETURRET.GUIDED_MULTIPLE:
                reserveSprite = guideMultipleSprite;
                break;
            case ETURRET.SMITE:
                reserveSprite = smiteSprite;
                break;
            case ETURRET.SHOVE:
                reserveSprite = shoveSprite;
                break;
            case ETURRET.MELEE:
                reserveSprite = meleeSprite;
                break;
            case ETURRET.CROWDCONTROL:
                reserveSprite = crowdcontrolSprite;
                break;
            case ETURRET.LASER:
                reserveSprite = laserSprite;
                break;
            case ETURRET.SPLASH:
                reserveSprite = splashSprite;
                break;
                case ETURRET.DRILL:
                reserveSprite = drillSprite;
                break;
            case ETURRET.ICEROAD:
                reserveSprite = iceSprite;
                break;
            case ETURRET.GRAVITY:
                reserveSprite = gravitySprite;
                break;
            case ETURRET.PASS:
                reserveSprite = shoveAttackSprite;
                break;
            case ETURRET.Y:
                reserveSprite = ySprite;
                break;
            case ETURRET.PERCENT:
                reserveSprite = percentSprite;
                break;
            case ETURRET.AIREXPLOSION:
                reserveSprite = airExploSprite;
                break;
            case ETURRET.AIRDOT:
                reserveSprite = airDotSprite;
                break;
            case ETURRET.FLYTRAP:
                reserveSprite = flyTrapSprite;
                break;
            case ETURRET.ALLKILL:
                reserveSprite = allKillSprite;
                break;
            case ETURRET.AIRBOMB:
                reserveSprite = airBombSprite;
                break;
            case ETURRET.MINE:
                reserveSprite = mineSprite;
                break;
            case ETURRET.FLAMETHROWER:
                reserveSprite = flameSprite;
                break;
            case ETURRET.ROTATELASER:
                reserveSprite = rotateLaserSprite;
                break;
            default:
                reserveSprite = normalSingleSprite;
                break;
        }

        // Shows free slots with the base sprite in translucent green and hides slots whose
        // planetList entry is set, so only free slots can be drop targets; planetList needs an
        // entry for each slot index.
        for (int i = 0; i < rendererList.Count; i++)
        {
            rendererList[i].sprite = baseSprite;
            rendererList[i].color = new Color(0.0f, 1.0f, 0.44f, 0.5f);
            if (myPlanet.planetList[i] != null)
            {
                objList[i].gameObject.SetActive(false);
            }
            else
            {
                objList[i].gameObject.SetActive(true);
            }

        }

        isTouchButton = true;

        // With no sprite for the type, the UI image keeps whatever sprite it had.
        if (reserveSprite)
        {
            targetSpriteRenderer2.sprite = reserveSprite;
        }
        targetSpriteRenderer2.enabled = true;
        UIManager.Instance.PreviewTurretOff();
    }

    /// <summary>
    /// Leaves drag mode and returns every slot to a blank white renderer before hiding it, so the
    /// next ClickButtonCheck starts from a known state.
    /// </summary>
    public void ClickButtonUnCheck()
    {
        isTouchButton = false;
        cto.isSelected = false;
        targetSpriteRenderer2.enabled = false;
        cto.isSelected = false;
        for (int i = 0; i < rendererList.Count; i++)
        {
            rendererList[i].sprite = null;
            rendererList[i].color = Color.white;
        }
        foreach (GameObject slotObj in objList)
        {
            slotObj.SetActive(false);
        }
    }
}
