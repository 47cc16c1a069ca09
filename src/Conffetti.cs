using UnityEngine;

/// <summary>
/// Confetti for a win or a new prize.
/// </summary>
public class Conffetti : MonoSingleton<Conffetti>
{
    [SerializeField]
    private GameObject _conffettiPrefab;

    public void spawnConffetti()
    {
        SimplePool.Spawn(_conffettiPrefab, transform.position, Quaternion.identity);
    }
}
