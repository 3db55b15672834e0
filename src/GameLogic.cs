/*
 * Holds the player's progress on PlayerController and moves it between PlayerPrefs and the
 * screens. Awake sets the static link and loads DNA and the current monster's improvements; Start
 * shows the main menu and puts the saved name in the field. startNewGame turns the health
 * improvement count into max health and resets the round, and addPlayerExp saves after every gain.
 * Improvement keys carry a suffix from lastMonster, so each monster keeps its own counts while DNA
 * is shared by all.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's core: screens, the player's progress (DNA, improvements, level, health) and the
/// start of a round.
/// </summary>
public class GameLogic : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; other classes reach the game through it.
    /// </summary>
    public static GameLogic LinkOnObj;

    // Экраны
    public const int INTERFACE_MAIN_MENU = 0;
    public const int INTERFACE_GAME = 1;
    public const int INTERFACE_END_GAME = 2;

    // Улучшения
    public const int IMPROVE_DAMAGE = 1;
    public const int IMPROVE_HEALTH = 2;
    public const int IMPROVE_SPEED = 3;

    public enum typeofReceivedExp { food, purchase }

    public PlayerController plController;
    public SkinController SkinController;
    public GameObject objMenuMonster;
    public MenuMonsterController menuMonsterController;
    public ShopController shopController;
    public GameInterfaceController InterfController;
    // Поле ввода имени
    public InputField txtPlayerNickNameField;

    [Header("Interfaces")]
    // Экраны по номеру: меню, игра, конец игры
    public GameObject[] objInterfaces;

    // ДНК, полученные за раунд
    public int expPerRaund;

    private int gameStatus = INTERFACE_MAIN_MENU;

    void Awake()
    {
        LinkOnObj = this;
        loadPlayerData();
    }

    void Start()
    {
        showInterface(INTERFACE_MAIN_MENU);
        setGameStatus(INTERFACE_MAIN_MENU);
        updateNickName();
    }

    // Показываем один экран
    public void showInterface(int id)
    {
        // Every screen but id is turned off; an id outside 0 to 2 hides all three and plays menu
        // music.
        for (int i = 0; i < objInterfaces.Length; i++)
            objInterfaces[i].SetActive(i == id);
        if (id == INTERFACE_GAME)
            SoundManager.LinkOnObj.playGameMusic();
        else
            SoundManager.LinkOnObj.playMenuMusic();
    }

    public void setGameStatus(int status) { gameStatus = status; }
    public int getGameStatus() { return gameStatus; }

    // Новый раунд
    public void startNewGame()
    {
        plController.playerTransform.position = Vector3.zero;
        // e.g. standartMaxHp 100, improHealthCoef 0.1 and 5 health improvements give 100 * (1 +
        // 0.5) = 150; with a coefficient of 0 max health stays at the base value.
        plController.pMaxHealth = All_Variables.standartMaxHp * (1 + plController.pImprHealth * All_Variables.improHealthCoef);
        // Health is set after max health because setPlayerHealth clamps to pMaxHealth.
        setPlayerHealth(plController.pMaxHealth);
        SkinController.changeSkin(plController.gameObject, plController.pImprDamage, plController.pImprHealth, plController.pImprSpeed);
        expPerRaund = 0;
        // После смерти зон нет, и некому поднять флаг respawn
        SpawnerDeadZone.Link.ResetTimer();
        SpawnerDeadZone.Link.respawn = true;
    }

    // Съеденная еда появляется в другом месте поля
    public void spawnEat(GameObject food)
    {
        // With the 40-unit field each axis ranges from -20 to 20.
        food.transform.position = new Vector3(Random.Range(-All_Variables.widthWorldField / 2f, All_Variables.widthWorldField / 2f),
            Random.Range(-All_Variables.heightWorldField / 2f, All_Variables.heightWorldField / 2f), 0);
    }

    public void updateNickName()
    {
        // A name never saved reads as the empty string.
        txtPlayerNickNameField.text = PlayerPrefs.GetString("Data_Name");
    }

    // Улучшения
    public int getPlayerImprove(int improID)
    {
        if (improID == IMPROVE_DAMAGE) return plController.pImprDamage;
        if (improID == IMPROVE_HEALTH) return plController.pImprHealth;
        // Any id other than 1 or 2 is treated as speed; setPlayerImprove below does the same.
        return plController.pImprSpeed;
    }

    public void setPlayerImprove(int improID, int value)
    {
        if (improID == IMPROVE_DAMAGE) plController.pImprDamage = value;
        else if (improID == IMPROVE_HEALTH) plController.pImprHealth = value;
        else plController.pImprSpeed = value;
    }

    // Уровень: 1 + все улучшения (до 52 при 17 на каждое); лучший уровень открывает монстров
    public void countedPlayerLevel()
    {
        // e.g. 3 damage, 2 health and 0 speed give level 6. The "level" key keeps the best level,
        // so it only rises here; a missing key reads as 0.
        plController.plLevel = 1 + plController.pImprDamage + plController.pImprHealth + plController.pImprSpeed;
        if (plController.plLevel > PlayerPrefs.GetInt("level"))
            PlayerPrefs.SetInt("level", plController.plLevel);
    }

    public int getPlayerLevel() { return plController.plLevel; }

    // ДНК
    public int getPlayerExp() { return plController.pExp; }
    public void setPlayerExp(int exp) { plController.pExp = exp; }

    public void addPlayerExp(int amount, typeofReceivedExp type)
    {
        if (type == typeofReceivedExp.food)
        {
            // Doubling applies to food alone; a purchase adds its amount unchanged and does not
            // count toward expPerRaund, so doubling the round's DNA does not grow expPerRaund.
            if (PlayerPrefs.GetInt("doubleDNA") == 1)
                amount *= 2;
            expPerRaund += amount;
        }
        setPlayerExp(getPlayerExp() + amount);
        // Every gain is saved at once.
        savePlayerData();
        shopController.updateInterfaceElement();
    }

    // Здоровье
    public float getPlayerHealth() { return plController.pHealth; }
    public float getPlayerMaxHealth() { return plController.pMaxHealth; }

    public void setPlayerHealth(float health)
    {
        plController.pHealth = Mathf.Clamp(health, 0, plController.pMaxHealth);
        InterfController.updateHealthBar();
    }

    public float getEnemyHealth(EnemyController enemy) { return enemy.eHealth; }
    public float getEnemyMaxHealth(EnemyController enemy) { return enemy.eMaxHealth; }

    // Сохранение: ДНК и улучшения текущего монстра (ключи как в MonstersManager)
    private string monsterKey()
    {
        int monster = PlayerPrefs.GetInt("lastMonster");
        // Monster 0 gives "", 1 gives "2", 2 gives "3", the same suffixes removePlayerData
        // deletes.
        return monster == 0 ? "" : "" + (monster + 1);
    }

    public void savePlayerData()
    {
        // The DNA key has no suffix, so DNA is shared by all monsters.
        PlayerPrefs.SetInt("Data_Exp", plController.pExp);
        PlayerPrefs.SetInt("Impro_Damage" + monsterKey(), plController.pImprDamage);
        PlayerPrefs.SetInt("Impro_Health" + monsterKey(), plController.pImprHealth);
        PlayerPrefs.SetInt("Impro_Speed" + monsterKey(), plController.pImprSpeed);
        PlayerPrefs.Save();
    }

    public void loadPlayerData()
    {
        // Missing keys read as 0, so a new player starts with no DNA and no improvements.
        plController.pExp = PlayerPrefs.GetInt("Data_Exp");
        plController.pImprDamage = PlayerPrefs.GetInt("Impro_Damage" + monsterKey());
        plController.pImprHealth = PlayerPrefs.GetInt("Impro_Health" + monsterKey());
        plController.pImprSpeed = PlayerPrefs.GetInt("Impro_Speed" + monsterKey());
        countedPlayerLevel();
    }

    // Прогресс новичка: первый монстр без улучшений и ДНК
    public void removePlayerData()
    {
        // Deleting lastMonster makes monsterKey return "" afterwards, pointing saves at the first
        // monster.
        foreach (string key in new string[] { "Data_Exp", "lastMonster", "level1", "level2", "level3" })
            PlayerPrefs.DeleteKey(key);
        foreach (string suffix in new string[] { "", "2", "3" })
        {
            PlayerPrefs.DeleteKey("Impro_Damage" + suffix);
            PlayerPrefs.DeleteKey("Impro_Health" + suffix);
            PlayerPrefs.DeleteKey("Impro_Speed" + suffix);
        }
        // Лучший уровень новичка: монстры снова закрыты
        PlayerPrefs.SetInt("level", 1);
        PlayerPrefs.Save();
        MonstersManager.Link.currentMonster = 0;
        SkinController.ChangeSkin(0);
    }
}
