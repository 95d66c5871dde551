/*
 * Turns auto play on while the button is held down and off when it is released.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class AutoButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

    public void OnPointerDown(PointerEventData eventData)
    {
        GameManager.Instance.AutoGameOn();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        GameManager.Instance.AutoGameOff();
    }
}
