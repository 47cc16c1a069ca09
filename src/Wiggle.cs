using UnityEngine;
using DG.Tweening;

/// <summary>
/// Wobbles the object's rotation about z until stopped.
/// </summary>
public class Wiggle : MonoBehaviour
{
    [SerializeField]
    private float _angle = 10f;
    [SerializeField]
    private float _duration = 0.3f;

    private Sequence _wiggle;
    private Quaternion _originalRotation;

    public void StartWiggle()
    {
        if (_wiggle != null)
            return;

        _originalRotation = transform.rotation;
        _wiggle = DOTween.Sequence();
        _wiggle.Append(transform.DOLocalRotate(Vector3.forward * _angle, _duration / 2));
        _wiggle.Append(transform.DOLocalRotate(Vector3.forward * -_angle, _duration));
        _wiggle.Append(transform.DOLocalRotate(Vector3.zero, _duration / 2));
        _wiggle.SetLoops(-1);
    }

    /// <summary>
    /// Kills the wobble and puts the rotation back.
    /// </summary>
    public void StopWiggle()
    {
        if (_wiggle == null)
            return;

        _wiggle.Kill();
        _wiggle = null;
        transform.rotation = _originalRotation;
    }
}
