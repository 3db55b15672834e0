/*
 * Lets the player cycle through three monsters (index 0–2) on the menu and saves the choice under
 * lastMonster. SetParams loads the chosen monster's level and improvement values into GameLogic's
 * player controller and raises mainLevel, the highest level recorded. SetActiveMonster then uses
 * mainLevel to lock or unlock the monster and applies its remote coefficients. Monster 1 needs
 * mainLevel above 24 and monster 2 above 50. Comma-separated RemoteSettings strings, one set per
 * monster, are parsed into All_Variables, and they are parsed again whenever the settings update.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MonstersManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; ShopController reads currentMonster through it to pick the price growth.
    /// </summary>
    public static MonstersManager Link;

    public List<GameObject> buttonsBuy = new List<GameObject>();

    public GameObject Monsters;
    public GameObject LockSecondMonster;
    public GameObject LockThirdMonster;

    public GameObject ButtonPlay;

    /// <summary>
    /// Always 0, 1 or 2; ButtonRight and ButtonLeft wrap around the ends.
    /// </summary>
    public int currentMonster = 0;

    /// <summary>
    /// Highest player level recorded, kept under the "level" key; it only rises and gates the
    /// unlocks.
    /// </summary>
    private int mainLevel = 0;

    /// <summary>
    /// Raw comma-separated remote strings; they stay null until GetValuesFromRemote runs.
    /// </summary>
    private string improCoefs1 = null;
    private string improCoefs2 = null;
    private string improCoefs3 = null;
    private string startParam1 = null;
    private string startParam2 = null;
    private string startParam3 = null;

    private string[] arrImproCoefs;
    private string[] arrStartParam;

    private void Awake()
    {
        Link = this;
    }

    // Use this for initialization
    void Start()
    {
        // Handlers run in the order they were added, so the strings are refreshed before
        // SetImproCoefs parses them.
        RemoteSettings.Updated += GetValuesFromRemote;
        RemoteSettings.Updated += SetImproCoefs;
        GetValuesFromRemote();

        if (PlayerPrefs.HasKey("lastMonster"))
        {
            currentMonster = PlayerPrefs.GetInt("lastMonster");
        }
        // SetParams must come first, because it sets the mainLevel that SetActiveMonster uses to
        // decide the lock.
        SetParams();
        SetActiveMonster();
    }

    private void OnDestroy()
    {
        // RemoteSettings.Updated is static, so the handlers are removed to stop calls into a
        // destroyed object.
        RemoteSettings.Updated -= GetValuesFromRemote;
        RemoteSettings.Updated -= SetImproCoefs;
    }

    // Update is called once per frame
    void Update()
    {
    }


    public void ButtonRight()
    {
        // Wraps from 2 to 0; ButtonLeft wraps from 0 to 2.
        if (currentMonster == 2)
        {
            currentMonster = 0;
        }
        else
        {
            currentMonster++;
        }
        SetParams();

        SetActiveMonster();
        PlayerPrefs.SetInt("lastMonster", currentMonster);
    }
    public void ButtonLeft()
    {
        if (currentMonster == 0)
        {
            currentMonster = 2;
        }
        else
        {
            currentMonster--;
        }

        SetParams();
        SetActiveMonster();
        PlayerPrefs.SetInt("lastMonster", currentMonster);
    }
    void SetActiveMonster()
    {
        CheckLevelToUnlock();

        PlayerPrefs.SetInt("lastMonster", currentMonster);

        // The value read back is currentMonster, just stored. Monster 1 puts the tail at z = 0.1
        // and the others at -0.1, keeping x and y.
        if (PlayerPrefs.GetInt("lastMonster") == 1)
        {
            SkinController.Link.objSprTail.gameObject.transform.localPosition = new Vector3(SkinController.Link.objSprTail.gameObject.transform.localPosition.x,
                SkinController.Link.objSprTail.gameObject.transform.localPosition.y, 0.1f);
        }
        else
        {
            SkinController.Link.objSprTail.gameObject.transform.localPosition = new Vector3(SkinController.Link.objSprTail.gameObject.transform.localPosition.x,
                SkinController.Link.objSprTail.gameObject.transform.localPosition.y, -0.1f);
        }
        SetImproCoefs();
    }

    void CheckLevelToUnlock()
    {
        // Monster 0 is never locked.
        if (currentMonster == 0)
        {
            Monsters.SetActive(true);
            SkinController.Link.ChangeSkin(currentMonster);
            LockSecondMonster.SetActive(false);
            LockThirdMonster.SetActive(false);

            for (int i = 0; i < buttonsBuy.Count; i++)
            {
                buttonsBuy[i].SetActive(true);
            }
            ButtonPlay.SetActive(true);

            GameLogic.LinkOnObj.shopController.updateInterfaceElement();
        }

        if (currentMonster > 0)
        {
            if (currentMonster == 1)
            {
                // Example: mainLevel 24 keeps monster 1 locked and 25 unlocks it. A locked monster
                // hides the model, buy buttons and Play button and shows its lock overlay.
                if (mainLevel > 24)
                {
                    SkinController.Link.ChangeSkin(currentMonster);
                    LockSecondMonster.SetActive(false);
                    LockThirdMonster.SetActive(false);
                    Monsters.SetActive(true);
                    ButtonPlay.SetActive(true);
                    for (int i = 0; i < buttonsBuy.Count; i++)
                    {
                        buttonsBuy[i].SetActive(true);
                    }
                    GameLogic.LinkOnObj.shopController.updateInterfaceElement();
                }
                else
                {
                    LockSecondMonster.SetActive(true);
                    LockThirdMonster.SetActive(false);
                    Monsters.SetActive(false);
                    for (int i = 0; i < buttonsBuy.Count; i++)
                    {
                        buttonsBuy[i].SetActive(false);
                    }

                    ButtonPlay.SetActive(false);
                }
            }
            else if (currentMonster == 2)
            {
                // Monster 2 needs mainLevel 51 or more.
                if (mainLevel > 50)
                {
                    SkinController.Link.ChangeSkin(currentMonster);
                    LockSecondMonster.SetActive(false);
                    LockThirdMonster.SetActive(false);
                    Monsters.SetActive(true);

                    for (int i = 0; i < buttonsBuy.Count; i++)
                    {
                        buttonsBuy[i].SetActive(true);
                    }

                    ButtonPlay.SetActive(true);

                    GameLogic.LinkOnObj.shopController.updateInterfaceElement();
                }
                else
                {
                    LockThirdMonster.SetActive(true);
                    LockSecondMonster.SetActive(false);
                    Monsters.SetActive(false);
                    ButtonPlay.SetActive(false);

                    for (int i = 0; i < buttonsBuy.Count; i++)
                    {
                        buttonsBuy[i].SetActive(false);
                    }
                }
            }
        }
    }

    public void SetParams()
    {
        if (currentMonster == 0)
        {
            // The current player level is stored under this monster's key and then read back into
            // plLevel.
            PlayerPrefs.SetInt("level1", GameLogic.LinkOnObj.getPlayerLevel());
            GameLogic.LinkOnObj.plController.plLevel = PlayerPrefs.GetInt("level1");

            GameLogic.LinkOnObj.plController.pImprDamage = PlayerPrefs.GetInt("Impro_Damage");
            GameLogic.LinkOnObj.plController.pImprHealth = PlayerPrefs.GetInt("Impro_Health");
            GameLogic.LinkOnObj.plController.pImprSpeed = PlayerPrefs.GetInt("Impro_Speed");
        }
        else if (currentMonster == 1)
        {
            PlayerPrefs.SetInt("level2", GameLogic.LinkOnObj.getPlayerLevel());
            GameLogic.LinkOnObj.plController.plLevel = PlayerPrefs.GetInt("level2");

            // GetInt above 0 implies the key exists, so this comes down to HasKey; a saved 0 still
            // counts as saved data.
            if (PlayerPrefs.HasKey("Impro_Damage2") || PlayerPrefs.GetInt("Impro_Damage2") > 0)
            {
                GameLogic.LinkOnObj.plController.pImprDamage = PlayerPrefs.GetInt("Impro_Damage2");
                GameLogic.LinkOnObj.plController.pImprHealth = PlayerPrefs.GetInt("Impro_Health2");
                GameLogic.LinkOnObj.plController.pImprSpeed = PlayerPrefs.GetInt("Impro_Speed2");
            }
            else
            {
                // With no saved data, the values come from the skin asset: index 0 damage, 1
                // health, 2 speed. startImproves needs at least three entries.
                GameLogic.LinkOnObj.plController.pImprDamage = SkinController.Link.monsterSkins[1].startImproves[0];
                GameLogic.LinkOnObj.plController.pImprHealth = SkinController.Link.monsterSkins[1].startImproves[1];
                GameLogic.LinkOnObj.plController.pImprSpeed = SkinController.Link.monsterSkins[1].startImproves[2];
            }
        }
        else if (currentMonster == 2)
        {
            PlayerPrefs.SetInt("level3", GameLogic.LinkOnObj.getPlayerLevel());
            GameLogic.LinkOnObj.plController.plLevel = PlayerPrefs.GetInt("level3");

            if (PlayerPrefs.HasKey("Impro_Damage3") || PlayerPrefs.GetInt("Impro_Damage3") > 0)
            {
                GameLogic.LinkOnObj.plController.pImprDamage = PlayerPrefs.GetInt("Impro_Damage3");
                GameLogic.LinkOnObj.plController.pImprHealth = PlayerPrefs.GetInt("Impro_Health3");
                GameLogic.LinkOnObj.plController.pImprSpeed = PlayerPrefs.GetInt("Impro_Speed3");
            }
            else
            {
                GameLogic.LinkOnObj.plController.pImprDamage = SkinController.Link.monsterSkins[2].startImproves[0];
                GameLogic.LinkOnObj.plController.pImprHealth = SkinController.Link.monsterSkins[2].startImproves[1];
                GameLogic.LinkOnObj.plController.pImprSpeed = SkinController.Link.monsterSkins[2].startImproves[2];
            }
        }

        // Called after the improvement values are set and before getPlayerLevel is read below.
        GameLogic.LinkOnObj.countedPlayerLevel();

        if (PlayerPrefs.HasKey("level"))
        {
            mainLevel = PlayerPrefs.GetInt("level");
        }

        // mainLevel only grows. Example: stored 30 with current 20 stays 30; current 35 makes it
        // 35 and saves it.
        if (GameLogic.LinkOnObj.getPlayerLevel() >= mainLevel)
        {
            mainLevel = GameLogic.LinkOnObj.getPlayerLevel();
            PlayerPrefs.SetInt("level", mainLevel);
        }

        GameLogic.LinkOnObj.shopController.updateInterfaceElement();
    }

    void GetValuesFromRemote()
    {
        improCoefs1 = RemoteSettings.GetString("improCoefficients1");
        improCoefs2 = RemoteSettings.GetString("improCoefficients2");
        improCoefs3 = RemoteSettings.GetString("improCoefficients3");
        startParam1 = RemoteSettings.GetString("StartParameters1");
        startParam2 = RemoteSettings.GetString("StartParameters2");
        startParam3 = RemoteSettings.GetString("StartParameters3");
    }

    void SetImproCoefs()
    {
        // Any index other than 0 or 1 uses the third set.
        if (currentMonster == 0)
        {
            // Example: "1.2,1.5,1.1" splits into three entries for damage, health and speed.
            arrImproCoefs = improCoefs1.Split(',');
            arrStartParam = startParam1.Split(',');
            SetValuesToAll_Variable();
        }
        else if (currentMonster == 1)
        {
            arrImproCoefs = improCoefs2.Split(',');
            arrStartParam = startParam2.Split(',');
            SetValuesToAll_Variable();
        }
        else
        {
            arrImproCoefs = improCoefs3.Split(',');
            arrStartParam = startParam3.Split(',');
            SetValuesToAll_Variable();
        }
    }

    // Settings not fetched yet (empty strings) leave the values as they are.
    void SetValuesToAll_Variable()
    {
        // Entries beyond the third are ignored.
        if (arrImproCoefs.Length < 3 || arrStartParam.Length < 3)
        {
            return;
        }
        // Invariant culture makes '.' the decimal point whatever the device locale; a malformed
        // entry throws FormatException.
        All_Variables.improDamageCoef = float.Parse(arrImproCoefs[0], System.Globalization.CultureInfo.InvariantCulture);
        All_Variables.improHealthCoef = float.Parse(arrImproCoefs[1], System.Globalization.CultureInfo.InvariantCulture);
        All_Variables.improSpeedCoef = float.Parse(arrImproCoefs[2], System.Globalization.CultureInfo.InvariantCulture);
        // These use int.Parse with the current culture, so they take whole numbers only, and
        // "10.5" throws.
        All_Variables.standartPlayerDamage = int.Parse(arrStartParam[0]);
        All_Variables.standartMaxHp = int.Parse(arrStartParam[1]);
        All_Variables.standartSpeed = int.Parse(arrStartParam[2]);
    }
}
