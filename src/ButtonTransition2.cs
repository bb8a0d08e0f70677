/*
 * Gives a UI element press feedback: pointer down shrinks it to 90% scale with a DOTween OutBack
 * ease, while release, exit or click springs it back to full size, each first killing running
 * tweens so only the latest drives the scale.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ButtonTransition2 : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IPointerExitHandler
{
    Transform myT;
    void Awake()
    {
        myT = transform;
    }
    void OnEnable()
    {
        myT.DOKill();
        // Resets scale in case the object was disabled mid-press.
        myT.localScale = Vector3.one;
    }

    public void OnPointerUp(PointerEventData data)
    {
        myT.DOKill();
        myT.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
    }

    public void OnPointerExit(PointerEventData data)
    {
        myT.DOKill();
        myT.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
    }

    public void OnPointerDown(PointerEventData data)
    {
        myT.DOKill();
        // Snaps to full size first, so each press animates from 1 to 0.9 over 0.3 seconds.
        myT.localScale = Vector3.one;
        myT.DOScale(Vector3.one * 0.9f, 0.3f).SetEase(Ease.OutBack);
    }

    public void OnPointerClick(PointerEventData data)
    {
        myT.DOKill();
        myT.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
    }
}
