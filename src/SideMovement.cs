/*
 * Moves the object back and forth along local X between the floor's edges. Each leg takes
 * _duration seconds, and the object starts by heading toward the side opposite its starting
 * position.
 */
using UnityEngine;

public class SideMovement : MonoBehaviour {

	[SerializeField]
	private Transform _floor;
	[SerializeField]
	private float _duration;

	private float _minX;
	private float _maxX;
	private float _currentTime;
	private float _startingPos;
	private Direction _direction;

	private enum Direction
	{
		Left,
		Right,
	}

	private void Awake()
	{
		float scaleX = _floor.localScale.x / 2f;
		// Half the floor scale, inset by half this object's scale, keeps the object within the
		// floor. A floor of 10 and an object of 2 give a range of -4 to 4.
		_minX = -scaleX + transform.localScale.x / 2;
		_maxX = scaleX - transform.localScale.x / 2;
		_startingPos = transform.localPosition.x;
		_direction = _startingPos >= 0 ? Direction.Left : Direction.Right;
	}

	private void Update()
	{
		float to = _direction == Direction.Right ? _maxX : _minX;
		if (_currentTime <= _duration)
		{
			_currentTime += Time.deltaTime;
			Vector3 pos = transform.localPosition;
			// Mathf.Lerp clamps t at 1, so overshooting _duration on the last frame still stops
			// exactly at the limit.
			pos.x = Mathf.Lerp(_startingPos, to, _currentTime / _duration);
			transform.localPosition = pos;
		} else {
			_currentTime = 0;
			_direction = _direction == Direction.Right ? Direction.Left : Direction.Right;
			// The next leg starts from where the object actually stopped.
			_startingPos = transform.localPosition.x;
		}
	}
}
