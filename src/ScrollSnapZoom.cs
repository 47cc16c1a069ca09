/*
 * Snaps a horizontal scroll panel to whichever item is nearest a center marker and zooms that
 * item. Each frame, Update finds the item whose world x is closest to _center. It grows that item
 * toward full size, shrinks the rest toward _scaledDownPercentage, and eases the panel so that
 * item sits at its snap position.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollSnapZoom : MonoBehaviour {
    [SerializeField]
    private RectTransform _scrollPanelTransform;

    [SerializeField]
    private RectTransform[] _items;

    [SerializeField]
    private RectTransform _center;

    [SerializeField]
    private ScrollRect _scrollPanel;

    private float _itemDistance;

    [SerializeField]
    private float _scaledDownPercentage = 0.7f;

    [SerializeField]
    private float _scaleSpeed = 0.1f;

    public RectTransform[] Items
    {
        set
        {
            _items = new RectTransform[value.Length];
            System.Array.Copy(value, _items, value.Length);
        }
    }

    private void Awake()
    {
        // Needs at least two evenly spaced items, since the gap between the first two sets every
        // snap position.
        _itemDistance = Mathf.Abs(_items[1].anchoredPosition.x - _items[0].anchoredPosition.x);
    }

    // Update is called once per frame
    void Update () {

        float nearestPos = Mathf.Abs(_center.position.x - _items[0].transform.position.x);
        int centerIndex = 0;
        for(int i = 1; i < _items.Length; i++)
        {
            float distance = Mathf.Abs(_center.position.x - _items[i].transform.position.x);
            if(nearestPos > distance)
            {
                nearestPos = distance;
                centerIndex = i;
            }
        }

        ScaleUpAndScaleDown(centerIndex);

        // Example: with a 300 unit gap, item 2 snaps the panel to x = -600.
        LerpToTargetPosition(centerIndex * -_itemDistance);
    }

    void LerpToTargetPosition(float pos)
    {
        // Moves a fraction Time.deltaTime * 5 of the remaining gap each frame, about 8% at 60 fps,
        // so the panel slows as it nears the target.
        float newXPos = Mathf.Lerp(_scrollPanelTransform.anchoredPosition.x, pos, Time.deltaTime * 5f);
        Vector2 newAnchoredPosition = new Vector2(newXPos, _scrollPanelTransform.anchoredPosition.y);



        _scrollPanelTransform.anchoredPosition = newAnchoredPosition;


    }

    void ScaleUpAndScaleDown(int index)
    {
        for(int i = 0; i < _items.Length; i++)
        {
            if(i == index)
            {
                // Scale changes by _scaleSpeed per frame and is clamped at the limits; from 0.7 at
                // the default speed of 0.1, an item reaches full size in three frames.
                if(_items[i].localScale.x <= 1f)
                {
                    _items[i].localScale += Vector3.one * _scaleSpeed;
                    if(_items[i].localScale.x > 1)
                    {
                        _items[i].localScale = Vector3.one;
                    }
                }
            }
            else
            {
                if(_items[i].localScale.x >= _scaledDownPercentage)
                {
                    _items[i].localScale -= Vector3.one * _scaleSpeed;
                    if(_items[i].localScale.x <_scaledDownPercentage)
                    {
                        _items[i].localScale = Vector3.one * _scaledDownPercentage;
                    }
                }
            }
        }
    }
}
