/*
 * Holds game-wide state that the treatment scripts share through the singleton Instance, mainly
 * treamentSequence and countWaxStrip, and Awake fills the item dictionaries from DataProvider.
 * Awake keeps the first object tagged GameManager alive across scene loads and destroys any later
 * copy. OnDestroy marks the singleton as quitting once no tagged object is left. Pausing works
 * through Time.timeScale, and the ads-free flag is kept in PlayerPrefs rather than in a field.
 */
using UnityEngine;
using System.Collections.Generic;
using ChartboostSDK;

public class GameManager : Singleton<GameManager>
{
    public Player player;
    public bool onUnlockCharacterClicked = false;
    public Color[] waxStripsColors;
    public UI2DSprite[] waxStrips;
    public UITexture bgSelection;
    public UITexture tattoObject;
    public UITexture tattoButtonTatto;
    public UITexture bgSheets;
    public int selectedCharacterIndex;
    public int treamentSequence;
    public int countWaxStrip;
    public int stonesCounter;

    public GameObject waxStripsOnScreen;

    public Dictionary <string, BaseItem> waxStripsDictionary;
    public Dictionary<string, BaseItem > bedSheetDictionary;
    public Dictionary<string, BaseItem> tatooDictionary;
    public Dictionary<string, BaseItem> characterDictionary;


    public bool isPaused = false;

    public bool zoeCharacter;
    public bool mirandaCharacter;
    public bool scarletCharacter;
    public bool ericaCharacter;

    public bool isSoundPaused;

    /// <summary>
    /// Setting timeScale to 0 freezes scaled time and physics; UnPauseGame sets it back to 1, which
    /// is normal speed.
    /// </summary>
    public void PauseGame()
    {
        isPaused = true;
        Time.timeScale = 0f;
    }

    public void UnPauseGame()
    {
        isPaused = false;
        Time.timeScale = 1f;
    }

    public bool AdsFree
    {
        get
        {
            // Stored as an int: 1 reads as ads-free, and any other value or a missing key (default
            // 0) reads as false.
            return (PlayerPrefs.GetInt("ADSFREEGAME", 0) == 1) ? true : false;
        }

        set
        {
            PlayerPrefs.SetInt("ADSFREEGAME", (value == true) ? 1 : 0);
        }
    }
	// Use this for initialization
	void Awake () 
    {
        // The count includes this object, so a second copy that comes with a new scene sees 2 and
        // removes itself.
        if (GameObject.FindGameObjectsWithTag("GameManager").Length > 1)
        {
            // Destroy takes effect at the end of the frame, so the rest of Awake still runs on the
            // copy being removed.
            Destroy(this.gameObject);
        }
        else
        {
            DontDestroyOnLoad(this.gameObject);
        }
        Singleton<GameManager>.Instance.isSoundPaused = false;
        waxStripsDictionary = DataProvider.GetWaxStripsDictionary();
        bedSheetDictionary = DataProvider.GetBedSheetDictionary();
        tatooDictionary = DataProvider.GetTatooDictionary();
        characterDictionary = DataProvider.GetCharacterDictionary();
        
    }

    void Start()
    {
        Chartboost.cacheMoreApps(CBLocation.Default);
    }

    public void ShowMoreApps()
    {
        if (Chartboost.hasMoreApps(CBLocation.Default))
        {
            Chartboost.showMoreApps(CBLocation.Default);
        }
    }

    public void OnDestroy()
    {
        // The quitting flag is set only when the search finds no tagged object at all.
        if(GameObject.FindGameObjectsWithTag("GameManager").Length < 1)
        {
            Singleton<GameManager>.applicationIsQuitting = true;
        }
    }
}
