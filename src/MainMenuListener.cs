/*
 * One script serves several main-menu buttons, and Start and BtnOnClick pick the behaviour from
 * the GameObject's name. Play and Massacre Mode set the game mode in Variables, move GameManager
 * to the vehicle selection state, advance MenuManager and tween the main camera. The other buttons
 * log a design event, play the click sound, and open settings or an external page. On the play
 * button, Update also pulses the button's scale.
 */
using TapLegend;
using UnityEngine;
using System.Collections;

public class MainMenuListener : MonoBehaviour
{
    GameObject[] lionsArray;
    PlayerSelectionCamera moveCamera;
    static bool isDisable=false;
    /// <summary>
    /// Set only in Start, for the object named btn_PlayMM, and gates the scale pulse in Update.
    /// </summary>
    private bool isPlayButton;
    /// <summary>
    /// Current goal of the scale lerp, swapped between 1.2 and 1 by Update.
    /// </summary>
    private Vector3 targetScale;

    void Start()
    {
        if (gameObject.name.Equals("btn_PlayMM"))
        {
            isPlayButton = true;
            targetScale = new Vector3(1.2f, 1.2f, 1.2f);
             // Only returns from PAUSEMENU count. Every second one shows the rate prompt: the
             // counter goes 0 to 1 with nothing shown, then 1 to 2, which switches to RATEUS and
             // resets it to 0.
             if(SingeltonBase<GameManager>.Instance.GetPreviousGameState()==GameManager.GameState.PAUSEMENU)
            {
                Variables.rateCount++;
                if (Variables.rateCount >= 2)
                {
                    SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.RATEUS);
                    Variables.rateCount = 0;
                }
            }
        }
        else if(name.Equals("Massacre Mode"))
        {
            // Massacre Mode counts as unlocked once the first entry of unlockLevelsArrays reaches
            // 6, and the first child is then hidden.
            if (UserPrefs.unlockLevelsArrays[0] >= 6) {
                gameObject.transform.GetChild(0).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Starts a 3-second iTween move of Main Camera to pos1, looking at the first child of
    /// MenuPlayers, then disables the camera's TranslateObject. Each GameObject.Find must find its
    /// object, or the following member access throws NullReferenceException.
    /// </summary>
    private void MoveCamera()
    {
        Hashtable hash = new Hashtable();
        hash.Add("time", 3);
        hash.Add("axis", "x");
        hash.Add("looktarget",GameObject.Find("MenuPlayers").transform.GetChild(0).position);
        hash.Add("position", GameObject.Find("pos1").transform.position);
        iTween.MoveTo(GameObject.Find("Main Camera"), hash);
        GameObject.Find("Main Camera").GetComponent<TranslateObject>().enabled = false;
    }

    /// <summary>
    /// Dispatches on this object's name; a name matching no branch does nothing.
    /// </summary>
    public void BtnOnClick()
    {
        if (name.Equals("btn_PlayMM"))
        {
            // Career and Massacre take the same state change and menu switch and differ only in
            // the mode stored in Variables; only Play also disables MainMenuPlayer's
            // TranslateObject.
            Variables._gameMode = GameManager.GameMode.CAREER;
            SingeltonBase<GAManager>.Instance.LogDesignEvent("MainMenu:Play");
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.VEHICLESELECTIONMENU);
            SingeltonBase<MenuManager>.Instance.SwitchNextMenu();
            GameObject.Find("MainMenuPlayer").GetComponent<TranslateObject>().enabled = false;
            MoveCamera();
        }
        else if(name.Equals("Massacre Mode"))
        {
            // Uses the same threshold as Start; below it the popup prefab is spawned from
            // Resources and the state stays unchanged.
            if (UserPrefs.unlockLevelsArrays[0] >= 6)
            {
                SingeltonBase<GAManager>.Instance.LogDesignEvent("MainMenu:Massacre");
                MoveCamera();
                Variables._gameMode = GameManager.GameMode.MASSACRE;
                SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.VEHICLESELECTIONMENU);
                SingeltonBase<MenuManager>.Instance.SwitchNextMenu();
            }
            else {
                Instantiate(Resources.Load("uGUIMenus/MassacreModePopup"));
            }
        }
        else if (name.Equals("btn_Settings"))
        {
            SingeltonBase<GAManager>.Instance.LogDesignEvent("MainMenu:Settings");
            ShowSettingMenu();
        }
        else if (name.Equals("btn_Facebook"))
        {
            SingeltonBase<GAManager>.Instance.LogDesignEvent("Mainmenu");
            // This ChangeState overload takes a SoundState and plays the click sound.
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND);
            SingeltonBase<GAManager>.Instance.LogDesignEvent("MainMenu:Facebook");
            ShowFacebook();
        }
        else if (name.Equals("btn_Twitter"))
        {
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND);
            SingeltonBase<GAManager>.Instance.LogDesignEvent("MainMenu:Twitter");
            ShowTwitter();
        }
        else if (name.Equals("btn_MoreGames"))
        {
            SingeltonBase<GAManager>.Instance.LogDesignEvent("MainMenu:MoreGames");
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND);
            MoreGames();
        }
    }

    public void ShowFacebook()
    {
        // The flag is set before the page opens, whether or not the user follows it.
        UserPrefs.isFbFan = true;
        Application.OpenURL("http://www.facebook.com/000000000000000");
    }

    public void ShowTwitter()
    {
        UserPrefs.isTwitterAnnouncer = true;
        Application.OpenURL("http://www.twitter.com/Brilaro");
    }
    public void ShowSettingMenu()
    {
        // The two-argument overload plays the click sound and enters LEVELSETTINGS in one call.
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.LEVELSETTINGS);
    }

    public void MoreGames()
    {
        if (UserPrefs.isAmazonBuild)
        {
            Application.OpenURL("amzn://apps/android?s=com.brilaro");
        }
        else
        {
            Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
        }
    }

    public void DisableSignInButton()
    {
        // Hides only the instance named btn_MoreGames, and only when the user is signed in to
        // Google.
        if (UserPrefs.isGoogleSignedIn && gameObject.name.Equals("btn_MoreGames"))
        {
            gameObject.SetActive(false);
        }
    }

    public void LeaderBoard()
    {
    }

    void Update()
    {
        if (isPlayButton)
        {
            // Lerps toward targetScale at three times deltaTime. The lerp only approaches its
            // goal, so the 1.19 and 1.01 thresholds flip the target early: scale grows from about
            // 1.0 until x passes 1.19, then shrinks until x drops below 1.01, and repeats.
            GetComponent<RectTransform>().localScale = Vector3.Lerp(GetComponent<RectTransform>().localScale,targetScale,Time.deltaTime*3f);
            if (GetComponent<RectTransform>().localScale.x>1.19f) {
                targetScale = new Vector3(1f, 1f, 1f);
            }
            if (GetComponent<RectTransform>().localScale.x < 1.01f)
            {
                targetScale = new Vector3(1.2f, 1.2f, 1.2f);
            }
        }
    }
}
