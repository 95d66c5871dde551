/*
 * A turret button in the customize screen that hands its turret type to CannonDragAndDrop on press
 * and ends the pick on release. RefreshCanDragDrop decides whether the button can be pressed from
 * ownership and the saved turret list, and dims the icon when it cannot.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CustomizeBtnCheck : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler {

    public CannonDragAndDrop dragDrop;
    public ETURRET myTurretType;

    int pointerId = -99;

    public bool isCanDragDrop;
    public bool isHave;

    ScrollObject myScrollObj;
    public UnityEngine.UI.Image myIconImg;
    public GameObject lockObj;

    public GameObject iconObj;

    void Awake()
    {
        myScrollObj = GetComponentInParent<ScrollObject>();
    }

    void OnEnable()
    {
        RefreshCanDragDrop();
    }

    public void HaveCheck()
    {
        isHave = PlayerInfo.Instance.GetMyTurretHave(myTurretType);
    }

    /// <summary>
    /// Owned types can be picked unless, while the unique boss is alive, the type already appears
    /// in the saved turret list; once that boss is killed, the same type may be placed more than
    /// once.
    /// </summary>
    public void RefreshCanDragDrop()
    {
        HaveCheck();
        if (isHave)
        {
            if (myTurretType == ETURRET.ALLKILL)
            {
                iconObj.SetActive(true);
                lockObj.SetActive(false);
            }
            isCanDragDrop = true;
            if (!PlayerInfo.Instance.myData.killUniqueBoss) // 유니크보스가 살아있을 때만
            {
                foreach (ETURRET turret in PlayerInfo.Instance.myData.turrets)
                {
                    if (myTurretType == turret)
                    {
                        isCanDragDrop = false;
                        break;
                    }
                }
            }

            if (isCanDragDrop)
            {

                if (myIconImg)
                {
                    myIconImg.color = Color.white;
                }
            }
            else
            {

                if (myIconImg)
                {
                    // Alpha 0.4 marks a button that cannot be picked.
                    myIconImg.color = new Color(1.0f, 1.0f, 1.0f, 0.4f);
                }
            }
        }else
        {
            isCanDragDrop = false;
            if (myIconImg)
            {
                myIconImg.color = new Color(1.0f, 1.0f, 1.0f, 0.4f);
            }
            if (myTurretType == ETURRET.ALLKILL)
            {
                iconObj.SetActive(false);
                lockObj.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Implementing IDragHandler makes the EventSystem deliver drags to this object instead of a
    /// handler further up the hierarchy.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        if (pointerId != eventData.pointerId)
        {
            return;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // -99 means no pointer is held.
        if (pointerId != -99)
        {
            return;
        }

        if (!isCanDragDrop)
        {
            return;
        }

        // Starts drag mode; the drop itself is handled in CannonDragAndDrop.Update.
        dragDrop.ClickButtonCheck(this);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (pointerId != eventData.pointerId)
            return;

        dragDrop.ClickButtonUnCheck();
        Reset();
    }

    void Reset()
    {
        pointerId = -99;
    }
}
