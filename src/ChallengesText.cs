using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// The challenge panel: a goal item's task, its progress and a preview of the item.
/// </summary>
public class ChallengesText : MonoSingleton<ChallengesText>
{
    public GameObject currentSpawn;
    public StoreItem currentItem;
    public TextMeshProUGUI taskText;
    public TextMeshProUGUI UnlockText;

    [SerializeField]
    private GameObject _panel;
    [SerializeField]
    private Transform _spawnPos;
    [SerializeField]
    private Image _previewImage;

    private GameObject _spawned;

    /// <summary>
    /// Opens the panel; the preview is a copy of currentSpawn replacing the last one, or else
    /// currentItem's sprite.
    /// </summary>
    public void updateText()
    {
        _panel.SetActive(true);

        if (_spawned != null)
            Destroy(_spawned);

        if (currentSpawn != null)
        {
            _previewImage.enabled = false;
            _spawned = Instantiate(currentSpawn, _spawnPos);
        }
        else
        {
            _previewImage.enabled = true;
            _previewImage.sprite = currentItem.Sprite;
        }
    }
}
