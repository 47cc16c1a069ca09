using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Flashes an image: its alpha rises to 1 and falls back to 0.
/// </summary>
public class Flash : MonoBehaviour
{
    public GameObject FlashImage;

    [SerializeField]
    private float _duration = 0.3f;

    public void Animate()
    {
        Image image = FlashImage.GetComponent<Image>();
        image.DOFade(1f, _duration / 2).OnComplete(() =>
        {
            image.DOFade(0f, _duration / 2);
        });
    }
}
