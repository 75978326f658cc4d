/*
 * Sells a one-time bunker upgrade. The saved unlock flag decides whether the labels show "Locked"
 * with the price or "Purchased". OnBuy checks the balance against the cost, passes the negated
 * cost to UpdateCurrency, sets the flag, commits the save, refreshes the labels, logs analytics
 * and plays a sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class BunkerUpgradeButton : MonoBehaviour 
{
	public BunkerUpgrade.eUpgradeType upgradeType;
	
	[SerializeField]
	private Text lockedText;
	
	[SerializeField]
	private Text unlockCost;

	void Awake()
	{
		// The save key is the enum name plus "IsUnlocked", for example "CASH_PER_KILLIsUnlocked",
		// and Awake, OnBuy and UpdateText must all build the same key.
		if(ZombieSaveManager.Instance.GetBool(upgradeType + "IsUnlocked", false))
		{
			GetComponentInChildren<Button>().enabled = false;
		}
		UpdateText();
	}
	
	public void OnBuy()
	{
		int currentMoney = ZombieSaveManager.Instance.Currency;
		if(currentMoney == 0 ||
		   currentMoney < UpgradeData.UpgradeDataCost[upgradeType.ToString()])
		{
			Debug.LogWarning("Not Enough Money For: " + upgradeType.ToString());
			
			ButtonAudio.Instance.PlayDenied();
			return;
		}

		currentMoney -= UpgradeData.UpgradeDataCost[upgradeType.ToString()];
		ZombieSaveManager.Instance.UpdateCurrency(-UpgradeData.UpgradeDataCost[upgradeType.ToString()]);
		
		// OnBuy never reads the unlocked flag, so disabling the Button here and in Awake is what
		// stops a repeat purchase.
		GetComponentInChildren<Button>().enabled = false;
		ZombieSaveManager.Instance.SetBool(upgradeType + "IsUnlocked", true);
		ZombieSaveManager.Instance.CommitSave();
		UpdateText();

		if(GoogleAnalyticsV3.instance != null)
		{
			string unlockedTitle = string.Format("{0} - Unlocked", upgradeType);

			GoogleAnalyticsV3.instance.LogEvent("Purchases", "Bunker Upgrade Purchased", unlockedTitle, 1);
		}

		ButtonAudio.Instance.PlayAccepted();
	}

	void UpdateText()
	{
		bool isUnlocked = ZombieSaveManager.Instance.GetBool(upgradeType + "IsUnlocked", false);
		if(!isUnlocked)
		{
			lockedText.text = "Locked";
			unlockCost.text = UpgradeData.UpgradeDataCost[upgradeType.ToString()].ToString("N0");
		}
		else
		{
			lockedText.text = "Purchased";
			unlockCost.text = string.Empty;
		}
	}
}
