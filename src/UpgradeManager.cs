using UnityEngine;
using TMPro;

/// <summary>
/// The tricks upgrade: each level makes a flip worth more coins.
/// </summary>
public class UpgradeManager : MonoSingleton<UpgradeManager>
{
    [SerializeField]
    private int _baseTricks = 5;
    [SerializeField]
    private int _tricksStep = 1;
    [SerializeField]
    private int _tricksBasePrice = 100;

    [SerializeField]
    private TextMeshProUGUI _tricksLevelLabel;
    [SerializeField]
    private TextMeshProUGUI _tricksPriceLabel;

    /// <summary>
    /// Coins one flip is worth.
    /// </summary>
    public int CurrTricks;

    /// <summary>
    /// Set when an upgrade spends currency; the title screen rewrites its label and clears it.
    /// </summary>
    public bool currencyChange;

    protected override void Awake()
    {
        base.Awake();
        UpdateStats();
    }

    public void UpdateStats()
    {
        CurrTricks = _baseTricks + MonoSingleton<PersistenceEngine>.Instance.Tricks * _tricksStep;
    }

    public void CheckUpgradesInfo()
    {
        _tricksLevelLabel.text = "LVL " + (MonoSingleton<PersistenceEngine>.Instance.Tricks + 1);
        _tricksPriceLabel.text = "$" + TricksPrice();
    }

    /// <summary>
    /// The price grows with each level: base price times the next level.
    /// </summary>
    private int TricksPrice()
    {
        return _tricksBasePrice * (MonoSingleton<PersistenceEngine>.Instance.Tricks + 1);
    }

    /// <summary>
    /// Buys the next tricks level when the currency covers its price; otherwise nothing changes.
    /// </summary>
    public void ButtonUpgradeTricks()
    {
        int price = TricksPrice();
        if (MonoSingleton<PersistenceEngine>.Instance.Currency < price)
            return;

        MonoSingleton<PersistenceEngine>.Instance.Currency -= price;
        MonoSingleton<PersistenceEngine>.Instance.Tricks++;
        MonoSingleton<PersistenceEngine>.Instance.RacesWithoutUpgradingBike = 0;
        UpdateStats();
        CheckUpgradesInfo();
        currencyChange = true;

        IdleCheck.ReportAction();
    }
}
