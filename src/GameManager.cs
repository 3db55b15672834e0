using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public static GameManager Link;

    // Подменю "недостаточно ДНК"
    public GameObject subMenuNoMoney;
    // Цена улучшения в подменю
    public Text txtNoMoneyCost;
    // Кнопка удвоения ДНК за раунд (экран конца игры)
    public Button btnDoubleDNA;

    void Awake()
    {
        Link = this;
    }

    void Start()
    {
        subMenuNoMoney.SetActive(false);
    }

    // Не хватает ДНК на улучшение
    public void ShowNoMoneyMenu(int improID)
    {
        txtNoMoneyCost.text = "" + GameLogic.LinkOnObj.shopController.getCostImpro(improID);
        subMenuNoMoney.SetActive(true);
    }

    // Кнопка удвоения снова доступна (после смерти)
    public void RecoverGameButton()
    {
        btnDoubleDNA.interactable = true;
    }

    // ДНК за раунд начисляются ещё раз, один раз за раунд
    public void DoubleDNAperRaund()
    {
        if (!btnDoubleDNA.interactable)
        {
            return;
        }
        btnDoubleDNA.interactable = false;
        GameLogic.LinkOnObj.addPlayerExp(GameLogic.LinkOnObj.expPerRaund, GameLogic.typeofReceivedExp.purchase);
    }
}
