/*
 * Sweeps a shine image across this UI element with DOTween. Start measures the element and shine
 * widths and sets the travel distance. ResetShinePosition puts the shine just outside the starting
 * edge. AnimateShine tweens it across, then resets it and fires the optional flasher. When _loop
 * is set, the sweep repeats forever with a pause between runs.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ShineAcross : MonoBehaviour {
	public enum Direction {
		LeftToRight = 1,
		RightToLeft = 2
	}

	[SerializeField]
	private Canvas _canvas;
	[SerializeField]
	private RectTransform _shineTransform;
	[SerializeField]
	private float _duration = 0.5f;
	[SerializeField]
	private float _interval = 0.2f;
	public Direction _direction = Direction.LeftToRight;
	public bool _loop = false;
	public bool CanLoop = true;
	[SerializeField]
	private Flash _flasher;

	private RectTransform _transform;
	private float _destination;
	private float _shineWidth;
	private float _imageWidth;

	public GameObject ShineImage
	{
		get { return _shineTransform.gameObject; }
	}

	public GameObject FlashImage
	{
		get { return _flasher.FlashImage; }
	}

	private void Start()
	{
		_transform = GetComponent<RectTransform>();
		if (_canvas == null)
		{
			_canvas = GetComponentInParent<Canvas>();
		}
		_imageWidth = _transform.rect.width * _canvas.scaleFactor;
		_shineWidth = (_shineTransform.rect.width * _canvas.scaleFactor);
		// The shine must travel the element's width plus its own to clear the far edge. For
		// example, an element of 200 and a shine of 50 at scale 1 give 250.
		_destination = _imageWidth + _shineWidth;
		if (_direction == Direction.RightToLeft)
		{
			// A right-to-left sweep moves the same distance toward negative X.
			_destination *= -1;
		}

		if (CanLoop)
		{
			ResetShinePosition();
			AnimateShine();
		}
	}

	private void AnimateShine()
	{
		if (CanLoop)
		{
			Sequence s = DOTween.Sequence();
			s.Append (_shineTransform.DOAnchorPosX(_destination, _duration, false).OnComplete(() =>
			{
				ResetShinePosition();
				if (_flasher != null)
				{
					_flasher.Animate();
				}
			}));
			if (_loop)
			{
				// The interval is appended after the move, so with SetLoops(-1) every repeat waits
				// this long before the next sweep.
				s.AppendInterval(_interval);
				s.SetLoops(-1);
			}
		}
	}

	private void ResetShinePosition()
	{
		// false keeps local values rather than world placement, so the anchors set below apply
		// relative to this element.
		_shineTransform.SetParent(_transform, false);
		_shineTransform.anchoredPosition = Vector3.zero;
		Vector2 anchorMax;
		Vector2 anchorMin;
		Vector2 pivot;
		if (_direction == Direction.LeftToRight)
		{
			// The anchor is the left-middle and the pivot is the shine's right edge, so at x = 0
			// the shine sits just left of the element.
			anchorMax = new Vector2(0,0.5f);
			anchorMin = new Vector2(0,0.5f);
			pivot = new Vector2(1,0.5f);
		}
		else
		{
			anchorMax = new Vector2(1,0.5f);
			anchorMin = new Vector2(1,0.5f);
			pivot = new Vector2(0,0.5f);
		}
		_shineTransform.anchorMax = anchorMax;
		_shineTransform.anchorMin = anchorMin;
		_shineTransform.pivot	  = pivot;
	}
}
