// The host program: loads the scene, runs frames and reads one command a line, each one what a
// player does on screen, then prints what the player would see.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using IAP;
using UnityEngine;

/// <summary>
/// Stands in for the touch screen: every command becomes the call that the matching button, field
/// or stick would make, and the main loop follows each one with a frame and a printout of the
/// screen.
/// </summary>
public static class Program
{
    /// <summary>
    /// Printed once at start and again whenever Run returns false.
    /// </summary>
    const string Help = "commands: left | right | buy damage|health|speed | accept | cancel | name TEXT | sound | play | stick X Y | wait SECONDS"
        + " | boost | double | menu | again | newgame | newgame ok | newgame cancel | nomoney close | iap noads|dna2000|dna10000|double"
        + " | restore | facebook | recommend | enemy DAMAGE HEALTH SPEED HP | quit";

    public static void Main(string[] args)
    {
        // With no argument the saved progress comes from PlayerPrefs.txt in the program's own
        // folder, so a run continues from where the last one saved.
        Scene.Load(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"));
        // This frame comes before the first Show because the screens and the name field are only
        // set by the Start methods, e.g. GameLogic.Start opening the main menu.
        Engine.Frame();
        Console.WriteLine(Help);
        Show();
        string line;
        // Input ends at end of stream or at a line reading quit; either way the loop falls through
        // to PlayerPrefs.Save, so progress is written even without quit.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // A blank line runs no frame and prints nothing.
            if (line.Trim().Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            // Splitting drops empty entries, so extra spaces between words do no harm; an unknown
            // command still gets its frame and printout after the help.
            if (!Run(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries))) Console.WriteLine(Help);
            Engine.Frame();
            Show();
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Invariant culture makes 0.5 parse the same under every system locale; text that is not a
    /// number throws FormatException, which nothing here catches.
    /// </summary>
    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    // One player's action; false when the command is not known.
    public static bool Run(string[] c)
    {
        GameLogic logic = GameLogic.LinkOnObj;
        FBAnalyticsManager fb = FBAnalyticsManager.Link;
        InAppManager store = Scene.store;
        // A missing second word becomes the empty string, which is what selects the bare newgame
        // branch below.
        string arg = c.Length > 1 ? c[1] : "";
        // c always has a first word here, because Main skips blank lines before splitting.
        switch (c[0])
        {
            case "left": MonstersManager.Link.ButtonLeft(); break;
            case "right": MonstersManager.Link.ButtonRight(); break;
            case "buy":
                // Each branch sends its analytics event first and then buys by improvement id (1
                // damage, 2 health, 3 speed); an unknown word returns false before anything is
                // sent.
                if (arg == "damage") { fb.SendAnalitycImproveDamage(); logic.shopController.buyImpro(GameLogic.IMPROVE_DAMAGE); }
                else if (arg == "health") { fb.SendAnalitycImproveHealth(); logic.shopController.buyImpro(GameLogic.IMPROVE_HEALTH); }
                else if (arg == "speed") { fb.SendAnalitycImproveSpeed(); logic.shopController.buyImpro(GameLogic.IMPROVE_SPEED); }
                else return false;
                break;
            case "accept": logic.shopController.confirmMenuAccept(); break;
            case "cancel": logic.shopController.confirmMenuCancel(); break;
            case "name":
                // The field is cleared and refilled one character at a time, calling
                // inputChangeSymbol after each as keystrokes would; inputSetName then takes the
                // finished text. Words are rejoined with single spaces, so "name  A   B" gives "A
                // B", and a bare name leaves the field empty.
                logic.txtPlayerNickNameField.text = "";
                foreach (char ch in string.Join(" ", c.Skip(1)))
                {
                    logic.txtPlayerNickNameField.text += ch;
                    MenuInterfaceController.Link.inputChangeSymbol();
                }
                MenuInterfaceController.Link.inputSetName();
                break;
            case "sound": MenuInterfaceController.Link.changeSoundSettings(); break;
            case "play": fb.SendAnalitycClickPlay(); MenuInterfaceController.Link.butStartGame(); break;
            case "stick":
                // Both numbers are needed: with fewer words c[2] is out of range and throws. The
                // axes keep these values until the next stick command.
                CnControls.CnInputManager.SetAxis("Horizontal", Number(c[1]));
                CnControls.CnInputManager.SetAxis("Vertical", Number(c[2]));
                break;
            // Runs extra frames of 0.02 s each, on top of the one Main runs after every command:
            // wait 1 gives 50 more frames, while a zero or negative time gives none.
            case "wait": for (int i = (int)Math.Round(Number(arg) / 0.02f); i > 0; i--) Engine.Frame(); break;
            // A button that is not interactable takes no press.
            case "boost": if (logic.InterfController.btnTempSpeed.interactable) logic.plController.useTempSpeed(); break;
            // The rewarded video is handed DoubleDNAperRaund to call as its reward.
            case "double": if (GameManager.Link.btnDoubleDNA.interactable) AdsManager.Instance.ShowRewardedVideo(GameManager.Link.DoubleDNAperRaund); break;
            case "menu":
                fb.SendAnalitycClickDontTryAgain();
                fb.SendAnalyticRoundTime("RoundTimeToMenu");
                MenuInterfaceController.Link.butBackToMenu();
                break;
            case "again":
                fb.SendAnalyticRoundTime("RoundTimeTryAgain");
                fb.SendAnalitycClickTryAgain();
                MenuInterfaceController.Link.butStartGame();
                break;
            case "newgame":
                if (arg == "") MenuInterfaceController.Link.butAgainGame();
                else if (arg == "ok") MenuInterfaceController.Link.newAgainGameOk();
                else if (arg == "cancel") MenuInterfaceController.Link.newAgainGameCancel();
                else return false;
                break;
            // Hides the submenu directly, as its close button would; nothing else changes.
            case "nomoney": Scene.noMoneyMenu.SetActive(false); break;
            case "iap":
                // noads sends both the click and the confirm events before buying; the other
                // products are bought with no event.
                if (arg == "noads") { fb.SendAnalitycClickRemoveAds(); fb.SendAnalitycClickConfirmRemoveAds(); store.BuyProductID(InAppManager.pNoAds); }
                else if (arg == "dna2000") store.BuyProductID(InAppManager.pMoney2000);
                else if (arg == "dna10000") store.BuyProductID(InAppManager.pMoney10000);
                else if (arg == "double") store.BuyProductID(InAppManager.pDoubleMoney);
                else return false;
                break;
            case "restore": store.RestorePurchases(); break;
            case "facebook": fb.SendAnalitycClickFB(); MenuInterfaceController.Link.ClickOnFacebookbutton(); break;
            case "recommend": logic.InterfController.showRecommendGame(); break;
            case "enemy":
                // Max health is fixed at 100, so the fourth number reads as health out of 100; the
                // first three are the damage, health and speed improvement counts for the skin,
                // and the printout shows the body sprite and bar edge that result.
                Scene.enemy.eMaxHealth = 100;
                Scene.enemy.eHealth = Number(c[4]);
                SkinController.Link.changeSkin(Scene.enemy.gameObject, (int)Number(c[1]), (int)Number(c[2]), (int)Number(c[3]));
                logic.InterfController.updateHealthBar(Scene.enemy);
                Console.WriteLine("enemy: " + Scene.enemy.sprBody.sprite.name + ", health bar right edge " + Scene.enemy.trsHealthBar.offsetMax.x);
                break;
            default: return false;
        }
        return true;
    }

    // What the player hears, read from the two audio sources.
    static string Sound(bool lastSound)
    {
        // The first AudioSource plays music, the second effects. The last effect is named only
        // when lastSound is set and it is still playing, which Show asks for on the game screen
        // alone.
        AudioSource music = SoundManager.LinkOnObj.sourceBackground, sound = SoundManager.LinkOnObj.sourceSound;
        return "music: " + music.clip.name + (music.mute ? " (muted)" : "")
            + "  sounds: " + (sound.mute ? "muted" : "on") + (lastSound && sound.isPlaying ? ", last " + sound.clip.name : "");
    }

    // What the player sees: the screen that is up and its texts.
    public static void Show()
    {
        GameLogic logic = GameLogic.LinkOnObj;
        ShopController shop = logic.shopController;
        PlayerController pl = logic.plController;
        // The screen is chosen by which of objInterfaces is active, menu checked first; when
        // neither menu nor game is up, the end screen is assumed.
        if (logic.objInterfaces[GameLogic.INTERFACE_MAIN_MENU].activeSelf)
        {
            MonstersManager monsters = MonstersManager.Link;
            // Shown as locked when either lock overlay is active.
            bool locked = monsters.LockSecondMonster.activeSelf || monsters.LockThirdMonster.activeSelf;
            Console.WriteLine("[menu] " + shop.txtPlayerLevel.text + "  DNA: " + shop.txtPlayerExp.text
                + "  damage " + shop.txtImproDamage.text + " (cost " + shop.getCostImpro(GameLogic.IMPROVE_DAMAGE) + ")"
                + "  health " + shop.txtImproHealth.text + " (cost " + shop.getCostImpro(GameLogic.IMPROVE_HEALTH) + ")"
                + "  speed " + shop.txtImproSpeed.text + " (cost " + shop.getCostImpro(GameLogic.IMPROVE_SPEED) + ")");
            // currentMonster counts from 0, so 0 prints as monster 1 of 3.
            Console.WriteLine("  monster " + (monsters.currentMonster + 1) + " of 3" + (locked ? " [locked]" : "")
                + "  skin: " + logic.menuMonsterController.sprBody.sprite.name + ", " + logic.menuMonsterController.sprDamageLeft.sprite.name
                + "  name: \"" + logic.txtPlayerNickNameField.text + "\"  " + Sound(false)
                + (monsters.ButtonPlay.activeSelf ? "  [Play]" : ""));
            if (shop.subConfirmMenuBuy.activeSelf) Console.WriteLine("  confirm: " + shop.subConfirmText.text + " cost " + shop.subConfirmCost.text + " (accept / cancel)");
            if (Scene.noMoneyMenu.activeSelf) Console.WriteLine("  not enough DNA: the improvement costs " + GameManager.Link.txtNoMoneyCost.text + " (nomoney close)");
            if (MenuInterfaceController.Link.subMenuAgainGame.activeSelf) Console.WriteLine("  start over from the beginning? (newgame ok / newgame cancel)");
        }
        else if (logic.objInterfaces[GameLogic.INTERFACE_GAME].activeSelf)
        {
            // Both zone tags are gathered; the nearest is found by squared distance in x and y
            // alone, which orders them the same as true distance. With no zones FirstOrDefault
            // gives null and only the count 0 is printed.
            GameObject[] zoneObjects = GameObject.FindGameObjectsWithTag("WarningZone").Concat(GameObject.FindGameObjectsWithTag("DeathZone")).ToArray();
            Vector3 at = pl.playerTransform.position;
            GameObject near = zoneObjects.OrderBy(z => Math.Pow(z.transform.position.x - at.x, 2) + Math.Pow(z.transform.position.y - at.y, 2)).FirstOrDefault();
            string zones = zoneObjects.Length + (near == null ? "" : " (nearest " + near.tag + " at " + near.transform.position + ")");
            Console.WriteLine("[game] position " + pl.playerTransform.position + "  health " + logic.getPlayerHealth() + "/" + logic.getPlayerMaxHealth()
                + "  DNA: " + shop.txtGameExp.text + "  zones: " + zones
                + "  boost: " + (logic.InterfController.btnTempSpeed.interactable ? "ready" : "cooling " + pl.objTmpSpeedAvailable.fillAmount.ToString("F2", CultureInfo.InvariantCulture))
                + "  " + Sound(true));
        }
        else
        {
            // expPerRaund holds the DNA earned this round, the second figure the total. The double
            // offer appears only while its button is interactable.
            Console.WriteLine("[end] round over: " + logic.expPerRaund + " DNA this round  DNA: " + logic.getPlayerExp()
                + (GameManager.Link.btnDoubleDNA.interactable ? "  (double: watch a video to double it)" : "") + "  (menu / again)");
        }
    }
}
