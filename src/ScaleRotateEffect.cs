/*
 * Gives a UI element an endless pulse and wobble with two DOTween sequences. One punch-scales the
 * element and pauses, and the other swings its local rotation back and forth about one axis. Awake
 * picks the axis and, when _autoStart is set, starts both; Kill stops them.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ScaleRotateEffect : MonoBehaviour{

    [Header("Scaling")]
    public float _scalePct = 0.1f;
    public float _scaleDuration = 0.5f;
    public float _scaleInterval = 1f;

    [Header("Rotating")]
    public float _maxRotation = 5f;
    public float _rotationDuration = 0.2f;

    [SerializeField]
    private RotationAxis _rotationAxis;

    [Space(20)]
    [SerializeField]
    private bool _autoStart = true;



    private Sequence scaleSequence;
    private Sequence rotationSequence;
    private enum RotationAxis
    {
        X, Y, Z
    }

    private Vector3 _rotationVector;

    private void Awake()
    {
        if (_rotationAxis == RotationAxis.X)
            _rotationVector = new Vector3(1f, 0f, 0f);
        else if(_rotationAxis == RotationAxis.Y)
            _rotationVector = new Vector3(0f, 1f, 0f);
        else
            _rotationVector = new Vector3(0f, 0f, 1f);

        if (_autoStart)
            Animate();
    }

    public void Animate()
    {
        // Stops the loops of an earlier call, so they do not stack on the same transform.
        if (scaleSequence != null)
            Kill();

        // The object needs a RectTransform, since both tweens run on it.
        var tran = GetComponent<RectTransform>();

        scaleSequence = DOTween.Sequence();
        scaleSequence.Append(tran.DOPunchScale(Vector3.one * _scalePct, _scaleDuration, 10, 1));
        scaleSequence.AppendInterval(_scaleInterval);


        scaleSequence.SetLoops(-1);


        rotationSequence = DOTween.Sequence();
        // The swing goes to +max in half the duration, to -max over the full duration, then back
        // to +max in half again. One loop therefore takes two durations and ends where it started;
        // with the defaults that is 5 to -5 degrees every 0.4 seconds.
        rotationSequence.Append(tran.DOLocalRotate(_rotationVector * _maxRotation, _rotationDuration / 2));
        rotationSequence.Append(tran.DOLocalRotate(_rotationVector * -_maxRotation, _rotationDuration));
        rotationSequence.Append(tran.DOLocalRotate(_rotationVector * _maxRotation, _rotationDuration / 2));

        rotationSequence.SetLoops(-1);




    }


    public void Kill()
    {
        scaleSequence.Kill();
        rotationSequence.Kill();
    }
}
