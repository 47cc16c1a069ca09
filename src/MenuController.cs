using System;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Base of the menu screens: a screen pops in when enabled and pops out before it is deactivated.
/// </summary>
public class MenuController : MonoBehaviour
{
    [SerializeField]
    private float _popDuration = 0.2f;

    private Vector3 _originalScale = Vector3.one;

    protected virtual void Awake()
    {
        _originalScale = transform.localScale;
    }

    protected virtual void OnEnable()
    {
        transform.localScale = Vector3.zero;
        transform.DOScale(_originalScale, _popDuration).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// Pops the screen out, deactivates it, then calls onDisabled.
    /// </summary>
    public void Disable(Action onDisabled)
    {
        PopOutUI(0).OnComplete(() =>
        {
            gameObject.SetActive(false);
            if (onDisabled != null)
                onDisabled();
        });
    }

    public Tween PopOutUI(float delay)
    {
        Sequence popOut = DOTween.Sequence();
        popOut.AppendInterval(delay);
        popOut.Append(transform.DOScale(Vector3.zero, _popDuration));
        return popOut;
    }
}
