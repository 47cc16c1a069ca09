using UnityEngine;
using DG.Tweening;

/// <summary>
/// Punches the currency icon's scale when the balance changes.
/// </summary>
public class CurrencyAnimation : MonoBehaviour
{
    [SerializeField]
    private Transform _icon;
    [SerializeField]
    private float _punch = 0.3f;
    [SerializeField]
    private float _duration = 0.4f;

    public void Animate(float delay)
    {
        Sequence sequence = DOTween.Sequence();
        sequence.AppendInterval(delay);
        sequence.Append(_icon.DOPunchScale(Vector3.one * _punch, _duration, 10, 1));
    }
}
