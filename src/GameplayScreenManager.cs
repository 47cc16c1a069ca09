/*
 * In-race HUD. On enable it writes the current and next level numbers and the currency. Each
 * unpaused frame it refreshes the currency, the rotation coins and the player's race position from
 * PositionManager. The four tutorial methods toggle the finger and play texts and fire the mask
 * animator's in or out trigger; the closing ones also mark the matching first-time flag in
 * PersistenceEngine.
 */
using UnityEngine;
using UnityEngine.UI;

 using TMPro;


public class GameplayScreenManager : MonoBehaviour
{


    [SerializeField] private TextMeshProUGUI currentPosT;
    [SerializeField] private TextMeshProUGUI currencyT;
    [SerializeField] private TextMeshProUGUI currentLevelT;
    [SerializeField] private TextMeshProUGUI nextLevelT;
    [SerializeField] TextMeshProUGUI rotationCoins;
	[SerializeField] GameObject PlayText;
     [SerializeField] GameObject PlayText2;
     [SerializeField] GameObject Finger;
	public Animator MaskAnim;

    /// <summary>
    /// Starts at 100 so the first frame's position check differs from almost any real position and
    /// writes the label.
    /// </summary>
    int currentPos = 100;

	void OnEnable()
	{
		// Level is stored from zero, so the labels show Level+1 and +2; with Level 4 they read 5
		// and 6.
		currentLevelT.text = (MonoSingleton<PersistenceEngine>.Instance.Level + 1) + string.Empty;
		nextLevelT.text = (MonoSingleton<PersistenceEngine>.Instance.Level + 2) + string.Empty;
		currencyT.text = MonoSingleton<PersistenceEngine>.Instance.Currency.ToString();
	}

  

  

    void Update()
    {
        // Nothing is refreshed while the game is paused at a time scale of 0.
        if (Time.timeScale == 0f)
            return;

        // Hides both play texts on every unpaused frame, so after turnTUTOn or turnTUT2On they
        // stay visible only while time is stopped.
        PlayText.SetActive(false);
        PlayText2.SetActive(false);
        currencyT.text = "$"+MonoSingleton<PersistenceEngine>.Instance.Currency.ToString();
        rotationCoins.text = "$" + MonoSingleton<RotationManager>.Instance.NewCoinsTotal;

        if (currentPos == 0 || currentPos == 1)
        {
            currentPosT.text = "第1名";
        }

        // The label is rebuilt only when PositionManager reports a new position; a position of 0
        // is shown as first place.
        if (MonoSingleton<PositionManager>.Instance.PlayerPos != currentPos)
        {
            currentPos = MonoSingleton<PositionManager>.Instance.PlayerPos;
            currentPosT.text = AddOrdinal(currentPos);

            if (currentPos == 0)
            {
                currentPosT.text = "第1名";
            }
        }

        if (currentPos == 0)
        {
            currentPosT.text = "第1名"; 
        }
    }

    /// <summary>
    /// Every branch uses the same "第…名" form; any number at or below 0 is shown as first place.
    /// </summary>
    public static string AddOrdinal(int num)
    {
        if (num <= 0) return "第1名";

        switch (num % 100)
        {
            case 11:
            case 12:
            case 13:
                return "第" + num + "名";
        }

        switch (num % 10)
        {
            case 1:
                return "第" + num + "名";
            case 2:
                return "第" + num + "名";
            case 3:
                return "第" + num + "名";
            default:
                return "第" + num + "名";
        }
    }


	public void turnTUT2On(){
		MaskAnim.SetTrigger("in");
		Finger.SetActive(true);
		PlayText2.SetActive(true);
	}

	public void turnTUT2Off(){
          PlayText2.SetActive(false);
          Finger.SetActive(false);
          MonoSingleton<PersistenceEngine>.Instance.FirstTime2 = 1;  
		  MaskAnim.SetTrigger("out");
	}

	public void turnTUTOn(){
		MaskAnim.SetTrigger("in");
		Finger.SetActive(true);
		PlayText.SetActive(true);
	}

	public void turnTUTOff(){
          Finger.SetActive(false);
          PlayText.SetActive(false);
          MonoSingleton<PersistenceEngine>.Instance.FirstTime = 1;  
		  MaskAnim.SetTrigger("out");
	}
}
