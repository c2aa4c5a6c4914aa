/*
 * Popup for restocking a depleted spell. depletedSpellID 0 buys 3 fire charges and 1 buys 2
 * thunder charges, each for 1 gem plus 250 coins. If funds are short, a store purchase starts
 * instead. A successful buy saves, refreshes the HUD labels and closes the popup; other IDs only
 * play the click sound.
 */
using TapLegend;
using UnityEngine;
using UnityEngine.UI;

public class SpellMenuController : MonoBehaviour {

    public Text spellName;
    public Text spellCurrencyCost;

	// Use this for initialization
	void Start () {

	}
	
	
	public void onBuyClick () {
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND);
        if (Variables.depletedSpellID.Equals(0))
        {
            // Both currencies are required. For example, 1 gem and 300 coins become 0 gems and 50
            // coins, with 3 more fire charges.
            if (UserPrefs.totalGems >= 1 && UserPrefs.totalCoins >= 250)
            {
                UserPrefs.totalGems -= 1;
                UserPrefs.totalCoins -= 250;
                UserPrefs.fireSpellCounter += 3;
                UserPrefs.Save();
                GameObject.FindWithTag("Hud").GetComponent<EventHandler>().UpdateLabels();
                Close();
            }
            else {
                // The popup stays open while the purchase starts.
                SingeltonBase<GameManager>.Instance.PurchasePackage("com.brilaro.mermaid.coins2500gems8");
            }
        }
        else if (Variables.depletedSpellID.Equals(1))
        {
            if (UserPrefs.totalGems >= 1 && UserPrefs.totalCoins >= 250)
            {
                UserPrefs.totalGems -= 1;
                UserPrefs.totalCoins -= 250;
                UserPrefs.thunderSpellCounter += 2;
                UserPrefs.Save();
                GameObject.FindWithTag("Hud").GetComponent<EventHandler>().UpdateLabels();
                Close();
            }
            else {
                SingeltonBase<GameManager>.Instance.PurchasePackage("com.brilaro.mermaid.coins2500gems8");
            }
        }
    }
    public void onCancelClick() {
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND);
        Close();
    }
    private void Close() {
        // Unloads unused assets, then destroys this popup's GameObject.
        Resources.UnloadUnusedAssets();
        Destroy(gameObject);
    }
}
