/*
 * Handles the main menu buttons. It sets the static Link in Awake, switches screens through
 * GameLogic and flips the sound setting in PlayerPrefs, keeping the icon and SoundManager in line
 * with it. It strips Cyrillic letters from nickname input and runs the restart flow. Outside the
 * editor, a restart waits for a rewarded ad before player data is wiped and reloaded.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuInterfaceController : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so other scripts can use it from their Start.
    /// </summary>
    public static MenuInterfaceController Link;

    // Подменю повторного начала игры
    public GameObject subMenuAgainGame;

    [Space(10)]
    // Поле ввода имени
    public Text inptInputName;

    [Space(10)]
    // Спрайты состояния звука
    public Sprite sprSoundOn;
    public Sprite sprSoundOff;
    // Картинка звука
    public Image imgSoundSpr;
    
    private void Awake()
    {
        Link = this;
    }

    void Start () {
        // Возвращаем корректный спрайт
        updateSoundSprite();

        // Отключаем все под меню
        subMenuAgainGame.SetActive(false);
	}

    // Установка имени
    public void inputSetName()
    {
        // Scans from the end, matching each character against the ranges А–Я and а–я; Ё and ё lie
        // outside these ranges and are not matched.
        for (int i = inptInputName.text.Length - 1; i >= 0; i--)
            if ((inptInputName.text[i] >= 'А' && inptInputName.text[i] <= 'Я') || (inptInputName.text[i] >= 'а' && inptInputName.text[i] <= 'я'))
                GameLogic.LinkOnObj.txtPlayerNickNameField.text = inptInputName.text.Remove(i, 1);
        PlayerPrefs.SetString("Data_Name", inptInputName.text);
        GameLogic.LinkOnObj.updateNickName();
    }

    // Проверка последнего символа
    public void inputChangeSymbol()
    {
        // Проверяем последний символ в строке
        if (inptInputName.text.Length > 0)
        {
            // Only the newest character is checked, so this works when it runs after every edit.
            char strChar = inptInputName.text[inptInputName.text.Length - 1];
            // Есть ли русские буквы
            if ((strChar >= 'А' && strChar <= 'Я') || (strChar >= 'а' && strChar <= 'я'))
                GameLogic.LinkOnObj.txtPlayerNickNameField.text = inptInputName.text.Remove(inptInputName.text.Length - 1, 1);
        }
    }

    // Меню повторения игры
    public void butAgainGame()
    {
        subMenuAgainGame.SetActive(true);
        // The menu monster stays hidden while the submenu is open; newAgainGameCancel shows it
        // again.
        GameLogic.LinkOnObj.menuMonsterController.objUIMonster.SetActive(false);
    }

    //Фейбсук
    public void ClickOnFacebookbutton()
    {
        Application.OpenURL("https://www.facebook.com/pg/elvarexstudio/posts/?ref=page_internal");
    }

    // Начало игры
    public void butStartGame()
    {
        // Shows the game interface, sets the status and then starts a new game, in that order.
        GameLogic.LinkOnObj.showInterface(GameLogic.INTERFACE_GAME);
        GameLogic.LinkOnObj.setGameStatus(GameLogic.INTERFACE_GAME);
        GameLogic.LinkOnObj.startNewGame();
    }

    // Возвращение назад
    public void butBackToMenu()
    {
        GameLogic.LinkOnObj.showInterface(GameLogic.INTERFACE_MAIN_MENU);
    }

    // Изменение состояния звука
    public void changeSoundSettings()
    {
        // Any value other than 1 counts as off. A missing key reads as 0, so the first press sets
        // it to 1 and turns sound on.
        if (PlayerPrefs.GetInt("Settings_Sound") == 1)
            PlayerPrefs.SetInt("Settings_Sound", 0);
        else
            PlayerPrefs.SetInt("Settings_Sound", 1);
        updateSoundSprite();
    }

    // Обновляем спрайт звукового меню
    public void updateSoundSprite()
    {
        // Start also calls this, so the saved mute state is applied to SoundManager when the menu
        // loads.
        if (PlayerPrefs.GetInt("Settings_Sound") == 1)
        {
            imgSoundSpr.sprite = sprSoundOn;
            // Включаем звуки
            SoundManager.LinkOnObj.onSound();
        }
        else
        {
            imgSoundSpr.sprite = sprSoundOff;
            // Отключаем звуки
            SoundManager.LinkOnObj.offSound();
        }
    }

    // Подтверждение повторного начала игры
    public void newAgainGameOk()
    {
        // The editor skips the ad and resets at once.
        if (Application.isEditor)
        {
            adsAgainGameShowed();
        }
        else
        {
            // The reset runs only when AdsManager calls back adsAgainGameShowed.
            AdsManager.Instance.ShowRewardedVideo(adsAgainGameShowed);
        }
    }

    // Закрытия подменю
    public void newAgainGameCancel()
    {
        GameLogic.LinkOnObj.menuMonsterController.objUIMonster.SetActive(true);
        subMenuAgainGame.SetActive(false);
    }

    // Действия после просмотра рекламы (Новичок)
    public void adsAgainGameShowed()
    {
        // Data is removed before it is loaded again, so the load starts from scratch. The shop is
        // refreshed next, and the submenu closes last, which also shows the monster again.
        GameLogic.LinkOnObj.removePlayerData();
        GameLogic.LinkOnObj.loadPlayerData();
        GameLogic.LinkOnObj.shopController.updateInterfaceElement();
        newAgainGameCancel();
    }
}
