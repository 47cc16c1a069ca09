/*
 * Slides a UI Image back and forth along x between its starting anchored position and a point
 * _distance away in the starting direction, taking _duration seconds for each leg. Awake records
 * both ends and the first destination. Update eases x from the leg's start toward that
 * destination. Once the leg's time runs out, it flips direction and takes the other end from
 * CalculateDestinationX.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[RequireComponent(typeof(Image))]
public class GUIHorizontalMovement : MonoBehaviour
{
    [SerializeField]
    private float _duration;
    [SerializeField]
    private float _distance;
    [SerializeField]
    private Direction _startingDirection;

    private float _maxX;
    private float _minX;

    private float _currentTime;
    private bool _movingLeft;
    private Vector3 _originalPosition;
    private Vector3 _travelingPosition;

    private float _destinationX;
    private float _spriteWidth;
    private Image _image;

    public enum Direction
    {
        Left,
        Right
    }

    void Awake()
    {
        _image = GetComponent<Image>();
        _spriteWidth = _image.sprite.bounds.size.x * _image.rectTransform.localScale.x;
     
        _minX = _image.rectTransform.anchoredPosition.x;
        _maxX = _startingDirection == Direction.Right ? _minX + _distance : _minX - _distance;
        _movingLeft = _startingDirection == Direction.Left;

        _originalPosition = _image.rectTransform.anchoredPosition;
        _travelingPosition = _originalPosition;
        _destinationX = CalculateDestinationX();
    }

    void OnEnable()
    {
        // Puts the image back at its recorded start each time the component is re-enabled; a
        // recorded start equal to the zero vector is not written back.
        if(_originalPosition != default(Vector3))
            _image.rectTransform.anchoredPosition = _originalPosition;
    }

    void Update()
    {
        if (_currentTime <= _duration)
        {
            _currentTime += Time.deltaTime;
            Vector3 pos = _image.rectTransform.anchoredPosition;
            // _currentTime / _duration is the leg's progress; for example, 1 s into a 2 s leg
            // passes 0.5 to the easing.
            pos.x = Mathf.Lerp(_travelingPosition.x,_destinationX,Easing.Sinusoidal.InOut(_currentTime / _duration));

            _image.rectTransform.anchoredPosition = pos;
        }
        else
        {
            // This frame does not move the image, it only turns around: the time restarts at 0 and
            // the next leg begins wherever the image stopped.
            _currentTime = 0;
            _movingLeft = !_movingLeft;
            _travelingPosition = _image.rectTransform.anchoredPosition;
            _destinationX = CalculateDestinationX();
        }
    }

    float CalculateDestinationX()
    {
        // _maxX is the far end and _minX the start, so a left start with distance 50 from x=0
        // moves between 0 and -50; moving in the starting direction heads for the far end.
        var x = _maxX;

        // Moving opposite to the starting direction heads back to _minX. With a left start,
        // _movingLeft is true on the first leg and gives _maxX; after the flip it is false and
        // gives _minX.
        if (_movingLeft != (_startingDirection == Direction.Left))
            x = _minX;

        return x;
    }
}
