/*
 * Runs the main menu scene. The first time Awake runs while the static bSplash is false, it loads
 * the splash scene instead. Start finds the settings, shop, tutorial and daily-rewards panels
 * under the Canvas and parks them off screen at hidePos. A panel opens by moving to the origin and
 * setting its Animator's bShowMenu to true. It closes by clearing bShowMenu; a coroutine then
 * moves it back after 0.5 seconds, clears its flag and sets BtnClick.bEnabled to true. Named
 * buttons reach EvtOnBtnClick through the static BtnClick.OnBtnClick event, which is ignored while
 * bEnabled is false. Escape closes one open panel in a fixed priority order, or asks for the exit
 * ad when none is open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class GlavniMeni : MonoBehaviour {

    /// <summary>
    /// Static, so it keeps its value across scene loads; once it is set, later loads of this scene
    /// skip the splash redirect.
    /// </summary>
    public static bool bSplash = false;
    /// <summary>
    /// Each of these four flags is true from the moment its panel opens until its hide coroutine
    /// finishes, and Update reads them to decide what Escape closes.
    /// </summary>
    private bool bMenuShop = false;
    private bool bMenuSettings = false;
    private bool bMenuTutorial = false;
    private bool bMenuDailyRewards = false;
    /// <summary>
    /// Tutorial page index: 0, 1 and 2 show imgTut1, imgTut2 and imgTut3, and reaching 3 closes the
    /// tutorial.
    /// </summary>
    private int tutNo = 0;

    private RectTransform MenuSettings;
    private RectTransform MenuShop;
    private RectTransform MenuTutorial;
    private RectTransform MenuDailyRewards;


    /// <summary>
    /// Panels are hidden by anchoring them here, far outside the visible canvas, instead of being
    /// deactivated.
    /// </summary>
    private Vector2 hidePos = new Vector2(10000, 10000);

    private Audio audio;

    private Text lblFB;
    private Image btnFBImage;

    private Image imgSFX, imgAlerts, imgMusic;
    public Text btnFBtext;
    public Sprite imgON, imgOFF, imgON_music, imgOFF_music, imgON_alert, imgOFF_alert;
    private Image imgTut1, imgTut2, imgTut3;
    private bool bAlerts = false;
    private Shop shop;
    public GameObject btnShop;

    void Awake()
    {
        // Replaces this scene with the splash scene on the first visit; setting the flag first
        // keeps the splash from redirecting again when the menu is loaded later.
        if (!bSplash)
        {
            bSplash = true;
            Application.LoadLevel("splashScreen");
        }
    }

    void Start()
    {
        // Any stored value other than 1 means alerts are off; when the key is missing, 0 is
        // written and saved so later reads find it.
        if (PlayerPrefs.HasKey("MusicAlert"))
        {
            if (PlayerPrefs.GetInt("MusicAlert") == 1)
                bAlerts = true;

            else
                bAlerts = false;
        }
        else
        {
            PlayerPrefs.SetInt("MusicAlert", 0);
            PlayerPrefs.Save();
        }

        shop = this.gameObject.GetComponent<Shop>();
        // Each lookup is dereferenced at once, so a missing Canvas or a missing child name throws
        // here.
        MenuSettings = GameObject.Find("Canvas").transform.Find("MenuSettings").GetComponent<RectTransform>();
        MenuShop = GameObject.Find("Canvas").transform.Find("MenuShop").GetComponent<RectTransform>();
        MenuTutorial = GameObject.Find("Canvas").transform.Find("MenuTutorial").GetComponent<RectTransform>();
        MenuDailyRewards = GameObject.Find("Canvas").transform.Find("MenuDailyRewards").GetComponent<RectTransform>();

        // Every panel starts parked off screen; the open handlers move them to the origin.
        MenuSettings.anchoredPosition = hidePos;
        MenuShop.anchoredPosition = hidePos;
        MenuTutorial.anchoredPosition = hidePos;
        MenuDailyRewards.anchoredPosition = hidePos;

        imgTut1 = GameObject.Find("Canvas").transform.Find("MenuTutorial/BG/Panel").Find("imgTut1").GetComponent<Image>();
        imgTut2 = GameObject.Find("Canvas").transform.Find("MenuTutorial/BG/Panel").Find("imgTut2").GetComponent<Image>();
        imgTut3 = GameObject.Find("Canvas").transform.Find("MenuTutorial/BG/Panel").Find("imgTut3").GetComponent<Image>();

        // Only the first tutorial page is visible; the other two are set to fully transparent
        // black.
        imgTut1.color = Color.white;
        imgTut2.color = new Color(0, 0, 0, 0);
        imgTut3.color = new Color(0, 0, 0, 0);

        btnFBImage = GameObject.Find("Canvas").transform.Find("MenuSettings/BG/Panel").Find("btnFB").GetComponent<Image>();
        PodesiFBDumice();

        imgSFX = GameObject.Find("imgSFX").GetComponent<Image>();
        imgMusic = GameObject.Find("imgMusic").GetComponent<Image>();
        imgAlerts = GameObject.Find("imgAlerts").GetComponent<Image>();

        // The handler is removed again when Play is pressed and in OnDestroy; otherwise the static
        // event would keep a reference to this component after it is destroyed.
        BtnClick.OnBtnClick += EvtOnBtnClick;
        // The Audio component must be found before PodesiDugmice reads it.
        audio = GameObject.Find("AUDIO").GetComponent<Audio>();

        btnShop.SetActive(false);

        PodesiDugmice();
    }

    /// <summary>
    /// Sets the three toggle icons from the current state: music and sound come from the Audio
    /// component, and alerts come from bAlerts as loaded in Start.
    /// </summary>
    void PodesiDugmice()
    {
        if (audio.MusicEnabled)
            imgMusic.sprite = imgON_music;

        else
            imgMusic.sprite = imgOFF_music;

        if (audio.FXEnabled)
            imgSFX.sprite = imgON;

        else
            imgSFX.sprite = imgOFF;

        if (bAlerts)
            imgAlerts.sprite = imgON_alert;

        else
            imgAlerts.sprite = imgOFF_alert;
    }



    void EvtOnBtnClick(GameObject _button)
    {
        // While a panel has bEnabled set to false, every named click is dropped, so panels cannot
        // be stacked through this route.
        if (BtnClick.bEnabled)
        {
            switch (_button.transform.name)
            {
                case "btnPlay":
                    // Unsubscribes before leaving the scene, so no further clicks reach this menu.
                    BtnClick.OnBtnClick -= EvtOnBtnClick;
                    btnPlayClick();
                    break;

                case "btnTutorial":
                    // Named clicks stay blocked until HideTutorial turns them back on.
                    BtnClick.bEnabled = false;
                    btnTutorialClick();
                    break;

                case "btnLike":
                    btnLikeClick();
                    break;

                case "btnSettings":
                    BtnClick.bEnabled = false;
                    btnSettingsClick();
                    break;

                case "btnShop":
                    break;

                case "btnMoreGames":
                    btnMoreGamesClick();
                    break;
            }

        }
    }

    void Update()
    {
        // Priority: shop, then settings, then tutorial, then daily rewards; only one of them is
        // closed for each Escape press.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (bMenuShop)
                btnShopCloseClick();

            else if (bMenuSettings)
                btnSettingsCloseClick();

            else if (bMenuTutorial)
                btnTutorialCloseClick();

            else if (bMenuDailyRewards)
                btnCollectClick();

            else
                ZenvirixCMS.Instance.ShowAd("Exit");

            // The click sound plays on every Escape press, including the one that shows the exit
            // ad.
            audio.PlayBtnClick();
        }
    }

    void OnDestroy()
    {
        BtnClick.OnBtnClick -= EvtOnBtnClick;
    }

    public void btnExitClick() //on back in GlavniMeniu
    {
        ZenvirixCMS.Instance.ShowAd("Exit");
    }
    public void btnPlayClick()
    {
        audio.PlayBtnClick();
        Application.LoadLevel("room_select");
        ClickCounter.ClickedOnBtn();

    }

    //TUTORIAL
    #region TUTORIAL
    public void btnTutorialClick()
    {
        // Each time the tutorial opens it resets to page one, whatever page it was closed on.
        imgTut1.color = Color.white;
        imgTut2.color = new Color(0, 0, 0, 0);
        imgTut3.color = new Color(0, 0, 0, 0);

        tutNo = 0;
        bMenuTutorial = true;
        MenuTutorial.anchoredPosition = Vector2.zero;
        MenuTutorial.GetComponent<Animator>().SetBool("bShowMenu", true);
        audio.PlayBtnClick();
        ClickCounter.ClickedOnBtn();
    }

    public void btnTutorialCloseClick()
    {
        MenuTutorial.GetComponent<Animator>().SetBool("bShowMenu", false);

        // The panel stays at the origin and its flag stays true for the 0.5 second wait in
        // HideTutorial.
        StartCoroutine(HideTutorial());

        audio.PlayBtnClick();
        ClickCounter.ClickedOnBtn();
        ZenvirixCMS.Instance.ShowAd("Back");
    }

    public void btnTutorialNextClick()
    {
        audio.PlayBtnClick();
        ClickCounter.ClickedOnBtn();

        // Trace: opening sets tutNo to 0; the first Next gives 1 and shows imgTut2, the second
        // gives 2 and shows imgTut3, and the third gives 3 and closes.
        tutNo++;

        if (tutNo == 1)
        {
            imgTut1.color = new Color(0, 0, 0, 0);
            imgTut2.color = Color.white;
            imgTut3.color = new Color(0, 0, 0, 0);
        }
        if (tutNo == 2)
        {
            imgTut1.color = new Color(0, 0, 0, 0);
            imgTut2.color = new Color(0, 0, 0, 0);
            imgTut3.color = Color.white;
        }
        if (tutNo == 3)
            btnTutorialCloseClick();
    }

    #endregion

    public void btnLikeClick()
    {

        Application.OpenURL("https://social.example/pages/Example-Games/0000000000");
        audio.PlayBtnClick();
        ClickCounter.ClickedOnBtn();

    }
    //SETTINGS MENU
    #region SETTINGS
    public void btnSettingsClick()
    {
        // Mirrors the tutorial opener; EvtOnBtnClick has already cleared bEnabled before calling
        // this.
        bMenuSettings = true;
        MenuSettings.anchoredPosition = Vector2.zero;
        MenuSettings.GetComponent<Animator>().SetBool("bShowMenu", true);

        audio.PlayBtnClick();
        ClickCounter.ClickedOnBtn();
    }

    public void btnSettingsCloseClick()
    {

        MenuSettings.GetComponent<Animator>().SetBool("bShowMenu", false);
        StartCoroutine(HideSettings());

        audio.PlayBtnClick();
        ClickCounter.ClickedOnBtn();
        ZenvirixCMS.Instance.ShowAd("Back");
    }

    /// <summary>
    /// Waits 0.5 seconds after bShowMenu is cleared, then parks the panel, clears its flag and
    /// re-enables named clicks.
    /// </summary>
    IEnumerator HideSettings()
    {
        yield return new WaitForSeconds(0.5f);
        MenuSettings.anchoredPosition = hidePos;
        bMenuSettings = false;
        BtnClick.bEnabled = true;
    }
    #endregion

    #region SHOP
    #region SHOP
    /// <summary>
    /// Unlike the other openers, this one neither plays the click sound nor clears
    /// BtnClick.bEnabled.
    /// </summary>
    public void btnShopClick()
    {
        bMenuShop = true;
        MenuShop.anchoredPosition = Vector2.zero;
        MenuShop.GetComponent<Animator>().SetBool("bShowMenu", true);
    }
    #endregion


    public void btnMoreGamesClick()
    {

        audio.PlayBtnClick();
        ClickCounter.ClickedOnBtn();
        string url = "https://store.example/apps/developer?id=Example+Games&hl=en";
        Application.OpenURL(url);
    }

    /// <summary>
    /// Flips the setting on the Audio component and then picks the icon from the new value.
    /// </summary>
    public void btnSoundClick()
    {
        audio.FXEnabled = !audio.FXEnabled;

        if (audio.FXEnabled)
            imgSFX.sprite = imgON;
        else
            imgSFX.sprite = imgOFF;

        audio.PlayBtnClick();
        ClickCounter.ClickedOnBtn();

    }

    public void btnMusicClick()
    {
        // Same pattern as the sound toggle, using the music sprites.
        audio.MusicEnabled = !audio.MusicEnabled;

        if (audio.MusicEnabled)
            imgMusic.sprite = imgON_music;

        else
            imgMusic.sprite = imgOFF_music;


        audio.PlayBtnClick();
        ClickCounter.ClickedOnBtn();
    }

    public void btnAlertsClick()
    {

        bAlerts = !bAlerts;

        if (bAlerts)
            imgAlerts.sprite = imgON_alert;

        else
            imgAlerts.sprite = imgOFF_alert;

        // Stored as 1 or 0 and saved at once; Start reads the same key back on the next visit.
        PlayerPrefs.SetInt("MusicAlert", bAlerts == true ? 1 : 0);
        PlayerPrefs.Save();
        audio.PlayBtnClick();
        ClickCounter.ClickedOnBtn();
    }

    public void btnFBClick()
    {
        audio.PlayBtnClick();
        ClickCounter.ClickedOnBtn();
    }

    public void btnRestoreClick()
    {
        ZenvirixCMS.Instance.Restore();
        audio.PlayBtnClick();
    }

    public void btnBuyRemoveAdsClick()
    {
        audio.PlayBtnClick();
        ZenvirixCMS.Instance.BuyRemoveAds();
    }
    public void btnBuyUnlockAllClick()
    {
        audio.PlayBtnClick();
        ZenvirixCMS.Instance.BuyUnlockAll();
    }

    public void btnShopCloseClick()
    {
        // HideShop parks the panel after the same 0.5 second wait used by the other panels.
        MenuShop.GetComponent<Animator>().SetBool("bShowMenu", false);
        StartCoroutine(HideShop());

        audio.PlayBtnClick();
        ClickCounter.ClickedOnBtn();
    }
    #endregion


    #region IENUMERATORS
    IEnumerator HideShop()
    {
        yield return new WaitForSeconds(0.5f);
        MenuShop.anchoredPosition = hidePos;
        bMenuShop = false;
        BtnClick.bEnabled = true;
    }
    IEnumerator HideTutorial()
    {
        yield return new WaitForSeconds(0.5f);
        MenuTutorial.anchoredPosition = hidePos;
        bMenuTutorial = false;
        BtnClick.bEnabled = true;
    }

    #endregion


    void PodesiFBDumice()
    { }

    /// <summary>
    /// Clears bEnabled itself, because this opener is not reached through EvtOnBtnClick, which does
    /// that for the tutorial and settings panels.
    /// </summary>
    public void showDailyRewards()
    {
        bMenuDailyRewards = true;
        MenuDailyRewards.anchoredPosition = Vector2.zero;
        MenuDailyRewards.GetComponent<Animator>().SetBool("bShowMenu", true);

        BtnClick.bEnabled = false;
    }
    #region DAILY_REWARDS

    /// <summary>
    /// Collecting only closes the panel; Escape also routes here while daily rewards are shown.
    /// </summary>
    public void btnCollectClick()
    {
        MenuDailyRewards.GetComponent<Animator>().SetBool("bShowMenu", false);

        StartCoroutine(HideDailyRewards());

        audio.PlayBtnClick();
        ClickCounter.ClickedOnBtn();
    }
    #endregion


    /// <summary>
    /// Same timing as the other hide coroutines; it is the point where named clicks blocked by
    /// showDailyRewards are allowed again.
    /// </summary>
    IEnumerator HideDailyRewards()
    {
        yield return new WaitForSeconds(0.5f);
        MenuDailyRewards.anchoredPosition = hidePos;
        bMenuDailyRewards = false;
        BtnClick.bEnabled = true;
    }
}
