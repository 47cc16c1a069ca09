/*
 * Counts the flips of one race and turns them into coins. Each RotationCounter call adds
 * CurrTricks both to NewCoins, the per-trick amount shown on tricksT, and to NewCoinsTotal, the
 * race total the end screens pay out. ResetRotation clears only the per-trick count, while
 * RaceStart clears both.
 */
using UnityEngine;
using TMPro;

public class RotationManager : MonoSingleton<RotationManager> {
    [SerializeField]
    private TextMeshProUGUI tricksT;

    private ScaleRotateEffect scaleScript;
    
    private bool scale;

    public int rotations;
    public int NewCoins;
    public int NewCoinsTotal;

    private int coins;

    private void Awake() {
        base.Awake();
        // tricksT must be assigned in the inspector, since it is read here without a check.
        scaleScript = tricksT.GetComponent<ScaleRotateEffect>();
    }

    public void RaceStart() {
        NewCoins = 0;
        NewCoinsTotal = 0;
    }

    public void ResetRotation() {

        if (tricksT != null)
        {
            tricksT.gameObject.SetActive(false);
        }
        rotations = 0;
        NewCoins = 0;
    }

    public void RotationCounter() {

        MonoSingleton<Challenges>.Instance.addFlip();
        rotations++;
        
        scaleScript.Animate();

        NewCoins += MonoSingleton<UpgradeManager>.Instance.CurrTricks;
        // Example: with CurrTricks 5, three flips show 3 and $15.
        NewCoinsTotal += MonoSingleton<UpgradeManager>.Instance.CurrTricks;

        tricksT.text = rotations+" 反转\n$" + NewCoins;
        tricksT.gameObject.SetActive(true);

    }
    
}
