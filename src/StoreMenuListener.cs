/*
 * Drives the store menu. Start fills the coin and gem labels from UserPrefs. BtnOnClick passes
 * each package button's product ID to GameManager.PurchasePackage, and Back removes the store and
 * returns to the previous game state. UpdateCoinsGems refreshes the labels after balance changes,
 * and Removeads stores the ad flag.
 */
using TapLegend;
using UnityEngine;
using UnityEngine.UI;

public class StoreMenuListener : MonoBehaviour {

    GameObject coinsLabel;
    GameObject gemsLabel;
    GameObject PurchasePanel;

	// Use this for initialization
	void Start () {

        coinsLabel = GameObject.FindWithTag("lbl_CoinsStoreMenu");
        coinsLabel.GetComponent<Text>().text = UserPrefs.totalCoins.ToString();

        gemsLabel = GameObject.FindWithTag("lbl_GemsStoreMenu");
        gemsLabel.GetComponent<Text>().text = UserPrefs.totalGems.ToString();
    }

    public void BtnOnClick()
    {
        if (name.Equals("btn_Package1"))
        {
            SingeltonBase<GameManager>.Instance.PurchasePackage("android.test.purchased");
        }
        else if (name.Equals("btn_Package2"))
        {
            SingeltonBase<GameManager>.Instance.PurchasePackage("com.brilaro.mermaid.coins2500gems8");
        }
        else if (name.Equals("btn_Package3"))
        {
            SingeltonBase<GameManager>.Instance.PurchasePackage("com.brilaro.mermaid.coins6500");
        }
        else if (name.Equals("btn_Package4"))
        {
            SingeltonBase<GameManager>.Instance.PurchasePackage("com.brilaro.mermaid.gems35");
        }
        else if (name.Equals("btn_Package5"))
        {
            SingeltonBase<GameManager>.Instance.PurchasePackage("com.brilaro.mermaid.coins7500gems45");
        }
        else if (name.Equals("btn_Back"))
        {
            Destroy(GameObject.FindWithTag("StoreMenu"));
            Resources.UnloadUnusedAssets();

            // Both branches play the click sound and re-enter the previous state, but
            // MenuManager.StartMenu runs only when that state was not CRASHED or TIMEOVER. For
            // example, a store opened from CRASHED goes back to CRASHED without StartMenu.
            if(SingeltonBase<GameManager>.Instance.GetPreviousGameState() != GameManager.GameState.CRASHED
                && SingeltonBase<GameManager>.Instance.GetPreviousGameState() != GameManager.GameState.TIMEOVER)
            {
                SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, SingeltonBase<GameManager>.Instance.GetPreviousGameState());
                SingeltonBase<MenuManager>.Instance.StartMenu();
            }
            else {
                SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, SingeltonBase<GameManager>.Instance.GetPreviousGameState());
            }
        }
    }

    public void Removeads()
    {
        UserPrefs.isIgnoreAds = true;
        // Saving persists the ad flag at once.
        UserPrefs.Save();
    }

    /// <summary>
    /// Relies on Start having cached both labels.
    /// </summary>
    public void UpdateCoinsGems()
    {
        coinsLabel.GetComponent<Text>().text = UserPrefs.totalCoins.ToString();
        gemsLabel.GetComponent<Text>().text = UserPrefs.totalGems.ToString();
    }

}
