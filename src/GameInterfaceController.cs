/*
 * Resizes player and enemy health bars from health values read through GameLogic.LinkOnObj, and
 * opens an external store page.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameInterfaceController : MonoBehaviour
{
    public GameObject objTextGameEnd;
    public RectTransform trsHPBarUnderPlayer;
    public Button btnTempSpeed;

    public void updateHealthBar()
    {
        // Right edge goes from -100 (empty) to 0 (full). For example, max 200 and health 50 gives
        // -100 + 0.5 × 50 = -75.
        trsHPBarUnderPlayer.offsetMax = new Vector2(-100.0f + 100.0f / GameLogic.LinkOnObj.getPlayerMaxHealth() * GameLogic.LinkOnObj.getPlayerHealth(), trsHPBarUnderPlayer.offsetMax.y);
        // Left edge stays at 0, so the bar shrinks from the right.
        trsHPBarUnderPlayer.offsetMin = new Vector2(0, trsHPBarUnderPlayer.offsetMin.y);
    }

    public void updateHealthBar(EnemyController enController)
    {
        // Same scaling, applied to the given enemy's bar.
        enController.trsHealthBar.offsetMax = new Vector2(-100.0f + 100.0f / GameLogic.LinkOnObj.getEnemyMaxHealth(enController) * GameLogic.LinkOnObj.getEnemyHealth(enController), enController.trsHealthBar.offsetMax.y);
        enController.trsHealthBar.offsetMin = new Vector2(0, enController.trsHealthBar.offsetMin.y);
    }

    public void showRecommendGame() { 
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.elvarex.spore.monsters.io.technology.genesis");
    }
}
