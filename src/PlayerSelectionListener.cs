/*
 * Handles the player-selection menu buttons. Start binds this canvas to the main camera, caches
 * the coin label, bar panels and lock/unlock canvas groups, and gets a ReferenceScript, then shows
 * the stats for UserPrefs.playerID. SetStats shows or hides the lock and unlock overlays by unlock
 * state and resets all attack and health bar segments. BtnOnClick branches on the object's name:
 * Play works only for unlocked players, Back returns to the previous menu, Store leaves for the
 * store state, and Unlock plays the click sound.
 */
using TapLegend;
using UnityEngine;
using UnityEngine.UI;

public class PlayerSelectionListener : MonoBehaviour
{
    GameObject moreGamesLabel;
    GameObject levelLabel;
    GameObject coinsLabel;
    GameObject[] lionsArray;
    PlayerSelectionCamera moveCamera;
    static bool isDisable=false;
    /// <summary>
    /// SetStats always sets alpha, interactable and blocksRaycasts together, so a hidden overlay
    /// also ignores clicks.
    /// </summary>
    CanvasGroup unlockCG;
    CanvasGroup lockCG;

    GameObject healthBarPanel;
    GameObject attackBarPanel;

    GameObject wolfPrice;
    GameObject wolfName;
    GameObject wolfDesc;
    GameObject unlockBtn;

    ReferenceScript references;


    void Start()
    {
        moveCamera = Camera.main.GetComponent<PlayerSelectionCamera>();
        // This object must carry a Canvas, or this line throws.
        gameObject.GetComponent<Canvas>().worldCamera = Camera.main;

        // The unlock button starts hidden; SetStats at the end of Start sets it again from the
        // unlock state.
        if (gameObject.name.Equals("btn_Unlock"))
        {
            unlockCG = GetComponent<CanvasGroup>();
            unlockCG.alpha = 0;
            unlockCG.interactable = false;
            unlockCG.blocksRaycasts = false;

        }

        coinsLabel = GameObject.FindWithTag("lbl_CoinsSelectionMenu");
        coinsLabel.GetComponent<Text>().text = UserPrefs.totalCoins.ToString();

        attackBarPanel = GameObject.Find("AttackBarPanel");
        healthBarPanel = GameObject.Find("HealthBarPanel");
        unlockBtn = GameObject.Find("btn_Unlock");
        wolfPrice = GameObject.FindWithTag("lbl_WolfPrice");
        wolfName = GameObject.FindWithTag("WolfName");
        wolfDesc = GameObject.FindWithTag("lbl_WolfDescription");

        // Reuses an existing Referrer-tagged object or spawns the Referrer prefab, so a
        // ReferenceScript comes from one source or the other.
        if (GameObject.FindWithTag("Referrer") == null)
        {
            GameObject referer = (GameObject) Instantiate(Resources.Load("Referrer"));
            references = referer.GetComponent<ReferenceScript>();
        }
        else
        {
            references = GameObject.FindWithTag("Referrer").GetComponent<ReferenceScript>();
        }

        // Fetched from the found btn_Unlock object so every instance, not just the button, can
        // toggle it. It must be set before SetStats, which uses both groups.
        unlockCG = unlockBtn.GetComponent<CanvasGroup>();
        lockCG = GameObject.FindWithTag("lock_SelectionMenu").GetComponent<CanvasGroup>();

        SetStats(UserPrefs.playerID);

    }


    public void BtnOnClick()
    {
        Debug.Log(this);

        if (name.Equals("btn_Play"))
        {

            // A locked player ignores Play: no sound, no event and no menu switch.
            if (!UserPrefs.playerUnlockArray[UserPrefs.playerID])
            {
                return;
            }


            SingeltonBase<GAManager>.Instance.LogDesignEvent("PlayerSelection:Play");
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND);
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.NONE);
            SingeltonBase<MenuManager>.Instance.SwitchNextMenu();

        }
        else if (name.Equals("btn_Back"))
        {

            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND);
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.NONE);
            SingeltonBase<MenuManager>.Instance.SwitchPreviousMenu();

        }
        else if (name.Equals("btn_Store"))
        {

            SingeltonBase<GAManager>.Instance.LogDesignEvent("PlayerSelection:Store");
            // Destroys the whole PlayerSelectionMenu object and unloads freed assets before
            // entering STORE.
            Destroy(GameObject.FindWithTag("PlayerSelectionMenu"));
            Resources.UnloadUnusedAssets();
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND,GameManager.GameState.STORE);
        }   
        else if (name.Equals("btn_Unlock"))
        {

            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND);
        }
      
    }



    void PurchasePackage(int requiredCoins)
    {
    }



    public void SetStats(int index)
    {
        // index must lie within playerUnlockArray. A locked player gets visible, clickable
        // overlays, and an unlocked player gets hidden ones.
        if (UserPrefs.playerUnlockArray[index])
        {
            unlockCG.alpha = 0;
            unlockCG.interactable = false;
            unlockCG.blocksRaycasts = false;

            lockCG.alpha = 0;
            lockCG.interactable = false;
            lockCG.blocksRaycasts = false;


        }
        else
        {
            unlockCG.alpha = 1;
            unlockCG.interactable = true;
            unlockCG.blocksRaycasts = true;

            lockCG.alpha = 1;
            lockCG.interactable = true;
            lockCG.blocksRaycasts = true;
        }


        // Segments are found by name, from WolfAttackbar_1 to WolfAttackbar_10. A missing one
        // makes Transform.Find return null and .gameObject throw. Every segment gets the "disable"
        // sprite.
        for (int j = 1; j <= 10; j++)
        {
            GameObject barSegment = attackBarPanel.transform.Find("WolfAttackbar_" + j.ToString()).gameObject;
            barSegment.GetComponent<Image>().sprite = references.GetSprite("disable");

        }

        for (int j = 1; j <= 10; j++)
        {
            GameObject barSegment = healthBarPanel.transform.Find("WolfHealthbar_" + j.ToString()).gameObject;
            barSegment.GetComponent<Image>().sprite = references.GetSprite("disable");

        }

    }

    /// <summary>
    /// Refreshes the coin label from the saved total, as Start does.
    /// </summary>
    private void UpdateCoins()
    {
        coinsLabel.GetComponent<Text>().text = UserPrefs.totalCoins.ToString();

    }
}
