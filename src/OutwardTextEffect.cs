using UnityEngine;
using DG.Tweening;
using TMPro;

/// <summary>
/// Writes a text on its label and grows it outward while it fades away.
/// </summary>
public class OutwardTextEffect : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _label;
    [SerializeField]
    private float _scale = 2f;
    [SerializeField]
    private float _duration = 0.5f;

    public void Animate(string text)
    {
        _label.text = text;
        _label.alpha = 1f;
        transform.localScale = Vector3.one;

        transform.DOScale(Vector3.one * _scale, _duration);
        DOTween.To(() => _label.alpha, (float x) => _label.alpha = x, 0f, _duration);
    }
}
