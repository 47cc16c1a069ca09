/*
 * Plays a punch-scale beat followed by a pause, repeated for a little over five seconds.
 */
using UnityEngine;
using DG.Tweening;

public class ScaleBeat : MonoBehaviour {

    [SerializeField]
    private float _scalePct = 0.1f;

    [SerializeField]
    private float _duration = 0.5f;

    [SerializeField]
    private float _interval = 1f;


    public void Animate()
    {

        var sequence = DOTween.Sequence();
        sequence.Append(transform.DOPunchScale(Vector3.one * _scalePct, _duration, 10, 1));
        sequence.AppendInterval(_interval);

        // With the defaults, 5 / 1.5 = 3.33 truncates to 3, plus 1 gives four beats of 1.5 seconds
        // each.
        var loops = (int)(5 / (_interval+_duration)) +1;

        sequence.SetLoops(loops);

    }
}
