/*
 * Keeps the game's current and previous state, plays the click sound, opens the store, rate-us and
 * settings popups from their prefabs, and credits purchased packages. ChangeState with a state
 * first shifts the current one into previous, then opens any popup; the two-argument form plays
 * the sound before changing state. PurchasePackage asks Billing first and changes nothing when it
 * answers false; otherwise it adds amounts parsed from the product id, saves through UserPrefs and
 * refreshes any open store or HUD labels.
 */
using System.Text.RegularExpressions;
using UnityEngine;

namespace TapLegend
{
    public class GameManager : SingeltonBase<GameManager>
    {
        public enum GameState { MAINMENU, VEHICLESELECTIONMENU, STORE, LEVELSETTINGS, RATEUS, PAUSEMENU, CRASHED, TIMEOVER }
        public enum SoundState { NONE, BUTTONCLICKSOUND }
        public enum GameMode { CAREER, MASSACRE }

        /// <summary>
        /// Starts at MAINMENU, the enum's first member, until ChangeState is called.
        /// </summary>
        GameState currentState;
        GameState previousState;

        // The current state becomes the previous one; the store, rate-us and settings states open a popup.
        public void ChangeState(GameState state)
        {
            previousState = currentState;
            currentState = state;
            string popup = state == GameState.STORE ? "StoreMenu" : state == GameState.RATEUS ? "RateUsMenu"
                : state == GameState.LEVELSETTINGS ? "LevelSettingsMenu" : null;
            if (popup != null)
            {
                Instantiate(Resources.Load("uGUIMenus/" + popup));
            }
        }

        public void ChangeState(SoundState sound)
        {
            if (sound == SoundState.BUTTONCLICKSOUND)
            {
                GetComponent<AudioSource>().Play();
            }
        }

        public void ChangeState(SoundState sound, GameState state)
        {
            ChangeState(sound);
            ChangeState(state);
        }

        public GameState GetPreviousGameState()
        {
            return previousState;
        }

        // A paid purchase credits the numbers after "coins" and "gems" in the id, saves, and
        // refreshes the store's and the HUD's labels where they are open.
        public void PurchasePackage(string productId)
        {
            if (!Billing.Purchase(productId))
            {
                return;
            }
            UserPrefs.totalCoins += Amount(productId, "coins");
            UserPrefs.totalGems += Amount(productId, "gems");
            UserPrefs.Save();
            FindObjectOfType<StoreMenuListener>()?.UpdateCoinsGems();
            FindObjectOfType<EventHandler>()?.UpdateLabels();
        }

        static int Amount(string productId, string currency)
        {
            // Takes the first run of digits right after the currency name: an id ending
            // coins2500gems8 gives 2500 coins and 8 gems, and an id without the name gives 0.
            Match match = Regex.Match(productId, currency + "(\\d+)");
            return match.Success ? int.Parse(match.Groups[1].Value) : 0;
        }
    }
}
