using TapLegend;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HUD (tag "Hud"): shows the balances and the spell charges.
/// </summary>
public class EventHandler : MonoBehaviour
{
    public Text coinsLabel;
    public Text gemsLabel;
    public Text fireLabel;
    public Text thunderLabel;

    public void UpdateLabels()
    {
        coinsLabel.text = UserPrefs.totalCoins.ToString();
        gemsLabel.text = UserPrefs.totalGems.ToString();
        fireLabel.text = UserPrefs.fireSpellCounter.ToString();
        thunderLabel.text = UserPrefs.thunderSpellCounter.ToString();
    }
}
