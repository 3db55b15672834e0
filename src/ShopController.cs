using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Upgrade shop. The chosen upgrade id is kept in PlayerPrefs between opening the confirm menu and
/// accepting it.
/// </summary>
public class ShopController : MonoBehaviour {

    // Подтверждающее меню покупки
    public GameObject subConfirmMenuBuy;
    // Текст меню покупки
    public Text subConfirmText;
    // Текст цены меню покупки
    public Text subConfirmCost;

    [Space(10)]
    // Уровень
    public Text txtPlayerLevel;
    // Оставшиеся очки
    public Text txtPlayerExp;

    [Space(10)]
    // Уровень повреждений (увеличения)
    public Text txtImproDamage;
    // Уровень Здоровья (увеличения)
    public Text txtImproHealth;
    // Уровень Скорости (увеличения)
    public Text txtImproSpeed;

    [Space(5)]
    // Отсавшиеся очки (для игры)
    public Text txtGameExp;

    [Space(10)]
    // Изображение кнопки улучшения повреждениий
    public Image imgButDamage;
    // Изображение кнопки улучшения Здоровья
    public Image imgButHealth;
    // Изображение кнопки улучшения скорости
    public Image imgButSpeed;
    [Space(5)]
    // Активная кнопка
    public Sprite sprButActivePlus;
    // Неактивная кнопка
    public Sprite sprButInActivePlus;

    int improGrowFirst;
    int improGrowSec;
    int improGrowThird;

    void Start () {
        // Growth values refresh on each remote update. The handler is removed in OnDestroy.
        RemoteSettings.Updated += GetImproGrowsFromRemote;
        GetImproGrowsFromRemote();
        
        // Clears a pending choice from an earlier session so accept cannot apply a stale upgrade.
        PlayerPrefs.DeleteKey("Shop_BuyImpro");

        // Отключаем подтверждающее меню
        subConfirmMenuBuy.SetActive(false);

        updateInterfaceElement();
    }

    void OnDestroy()
    {
        RemoteSettings.Updated -= GetImproGrowsFromRemote;
    }

    // Метод обновления интерфейса магазина
    public void updateInterfaceElement()
    {
        // Начальные надписи
        txtPlayerLevel.text = "Level: " + GameLogic.LinkOnObj.getPlayerLevel();
        txtPlayerExp.text = "" + GameLogic.LinkOnObj.getPlayerExp();
        txtGameExp.text = "" + GameLogic.LinkOnObj.getPlayerExp();
        
        // Начальные надписи улуше. игрока
        txtImproDamage.text = "" + (GameLogic.LinkOnObj.getPlayerImprove(GameLogic.IMPROVE_DAMAGE) + 1);
        txtImproHealth.text = "" + (GameLogic.LinkOnObj.getPlayerImprove(GameLogic.IMPROVE_HEALTH) + 1);
        txtImproSpeed.text = "" + (GameLogic.LinkOnObj.getPlayerImprove(GameLogic.IMPROVE_SPEED) + 1);

        // Обновление кнопок улучшения
        imgButDamage.gameObject.SetActive(true);
        imgButHealth.gameObject.SetActive(true);
        imgButSpeed.gameObject.SetActive(true);

        // Меняем картинку на кнопки / Деактивируем кнопку
        // DAMAGE
        if (GameLogic.LinkOnObj.getPlayerImprove(GameLogic.IMPROVE_DAMAGE) >= 17)
        {
            imgButDamage.gameObject.SetActive(false);
        }
        else
        {
            // Проверка на возможность улучшения
            // Нельзя улучшить
            if (GameLogic.LinkOnObj.getPlayerExp() < getCostImpro(GameLogic.IMPROVE_DAMAGE))
            {
                imgButDamage.sprite = sprButInActivePlus;
            }
            else
            // Можно улучшать
            {
                imgButDamage.sprite = sprButActivePlus;
            }
        }
        // Здоровье
        if (GameLogic.LinkOnObj.getPlayerImprove(GameLogic.IMPROVE_HEALTH) >= 17)
        {
            imgButHealth.gameObject.SetActive(false);
        }
        else
        {
            // Нельзя улучшить
            if (GameLogic.LinkOnObj.getPlayerExp() < getCostImpro(GameLogic.IMPROVE_HEALTH))
            {
                imgButHealth.sprite = sprButInActivePlus;
            }
            else
            // Можно улучшать
            {
                imgButHealth.sprite = sprButActivePlus;
            }
        }
        // Скорость
        if (GameLogic.LinkOnObj.getPlayerImprove(GameLogic.IMPROVE_SPEED) >= 17)
        {
            imgButSpeed.gameObject.SetActive(false);
        }
        else
        {
            // Нельзя улучшить
            if (GameLogic.LinkOnObj.getPlayerExp() < getCostImpro(GameLogic.IMPROVE_SPEED))
            {
                imgButSpeed.sprite = sprButInActivePlus;
            }
            else
            // Можно улучшать
            {
                imgButSpeed.sprite = sprButActivePlus;
            }
        }

        // Визуализируем монстра
        GameLogic.LinkOnObj.SkinController.changeSkin(GameLogic.LinkOnObj.objMenuMonster, GameLogic.LinkOnObj.getPlayerImprove(GameLogic.IMPROVE_DAMAGE),
            GameLogic.LinkOnObj.getPlayerImprove(GameLogic.IMPROVE_HEALTH), GameLogic.LinkOnObj.getPlayerImprove(GameLogic.IMPROVE_SPEED));

        //Обновление ника
        GameLogic.LinkOnObj.updateNickName();
    }

    // Вызов подверждения покупки улучшения
    public void buyImpro (int improID)
    {
        // Same cap as the hidden buttons.
        if(GameLogic.LinkOnObj.getPlayerImprove(improID) >= 17)
        {
            return;
        }

        // Проверка на улучшение, как следствие - вывод сообщения
        if (showConfirmMenu(improID))
        {
            // Saved only when the confirm menu actually opened.
            PlayerPrefs.SetInt("Shop_BuyImpro", improID);// Сохраняем покупаемый товар
        }
    }

    // Метод отображения меню подтверждения (false - если нельзя улучшить)
    public bool showConfirmMenu(int improID)
    {
        // Проверка на возможность улучшить
        if(GameLogic.LinkOnObj.getPlayerExp() < getCostImpro(improID))
        {
            // Not enough experience, so the no-money menu opens and no choice is saved.
            GameManager.Link.ShowNoMoneyMenu(improID);
            return false;
        }

        // Если все нормально, то спокойно отображаем меню
        // Включаем меню
        subConfirmMenuBuy.SetActive(true);
        // Отключаем монстра
        GameLogic.LinkOnObj.menuMonsterController.objUIMonster.SetActive(false);

        // Выывод накой характеристики улучшаем
        if (improID == GameLogic.IMPROVE_DAMAGE)
        {
            subConfirmText.text = "Do you really want to improve your <color=green>damage</color>?";
        }
        else if (improID == GameLogic.IMPROVE_SPEED)
        {
            subConfirmText.text = "Do you really want to improve your <color=green>speed</color>?";
        }
        else if (improID == GameLogic.IMPROVE_HEALTH)
        {
            subConfirmText.text = "Do you really want to improve your max <color=green>health</color>?";
        }

        // Ввыод размера стоимости
        subConfirmCost.text = "" + getCostImpro(improID);

        return true;
    }

    // Рассчет покупки прокачки
    public int getCostImpro (int improID)
    {
        // Cost is the base shopImproCost plus growth times the current upgrade level. With base
        // 100, growth 20 and level 3, the cost is 160. Growth depends on the selected monster.
        int growth = GetImproGrows();
        return All_Variables.shopImproCost + growth * GameLogic.LinkOnObj.getPlayerImprove(improID);
    }

    //получение коэффициентов роста цены улучшений от монстра
    private int GetImproGrows()
    {
        if (MonstersManager.Link.currentMonster == 0)
        {
            return improGrowFirst;
        }
        else if (MonstersManager.Link.currentMonster == 1)
        {
            return improGrowSec;
        }
        else
        {
            return improGrowThird;
        }
    }

    //считывание с удалённых настроек значений для роста цены улучшений
    private void GetImproGrowsFromRemote()
    {
        // GetInt returns 0 for a missing key, which leaves every cost at the base.
        improGrowFirst = RemoteSettings.GetInt("improGrowFirstMonster");
        improGrowSec = RemoteSettings.GetInt("improGrowSecondMonster");
        improGrowThird = RemoteSettings.GetInt("improGrowThirdMonster");
    }

    // Нажатие принять
    public void confirmMenuAccept()
    {
        // Считываем улучшение
        int improID = PlayerPrefs.GetInt("Shop_BuyImpro");
        // A missing key reads as 0, meaning nothing is pending. Valid upgrade ids must therefore
        // be positive.
        if (improID <= 0)
        {
            return;
        }

        // Снимаем количество опыта
        GameLogic.LinkOnObj.setPlayerExp(GameLogic.LinkOnObj.getPlayerExp() - getCostImpro(improID));

        // Улучшаем монстра
        GameLogic.LinkOnObj.setPlayerImprove(improID, GameLogic.LinkOnObj.getPlayerImprove(improID) + 1);

        // Сохраняем
        GameLogic.LinkOnObj.savePlayerData();

        // Cancel does the shared cleanup: it clears the choice, recounts the level, restores the
        // monster and refreshes the UI.
        confirmMenuCancel();
    }

    // Нажатие отмена
    public void confirmMenuCancel()
    {
        // Удаляем запись о покупке
        PlayerPrefs.DeleteKey("Shop_BuyImpro");

        // Подсчитываем уровень монстра
        GameLogic.LinkOnObj.countedPlayerLevel();

        // Визуализируем монстра
        GameLogic.LinkOnObj.SkinController.changeSkin(GameLogic.LinkOnObj.objMenuMonster, GameLogic.LinkOnObj.getPlayerImprove(GameLogic.IMPROVE_DAMAGE),
            GameLogic.LinkOnObj.getPlayerImprove(GameLogic.IMPROVE_HEALTH), GameLogic.LinkOnObj.getPlayerImprove(GameLogic.IMPROVE_SPEED));

        // Включаем монстра обратно
        GameLogic.LinkOnObj.menuMonsterController.objUIMonster.SetActive(true);

        // Отключаем подтверждающее меню
        subConfirmMenuBuy.SetActive(false);

        // Обновляем интерфейс
        updateInterfaceElement();
    }
}
