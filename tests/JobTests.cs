using System;
using System.Globalization;
using System.Linq;
using IAP;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// One test for each thing a player can do, played as the host plays it.
public class JobTests : SceneTest
{
    [Fact]
    public void StartShowsSavedProgress()
    {
        PlayerPrefs.SetString("Data_Name", "Rex");
        Saved(("Data_Exp", 250), ("Impro_Damage2", 9), ("Impro_Health2", 8), ("Impro_Speed2", 8), ("level", 26), ("lastMonster", 1), ("Settings_Sound", 1));
        Assert.Equal(GameLogic.INTERFACE_MAIN_MENU, Screen());
        Assert.Equal("Level: 26", Shop.txtPlayerLevel.text);
        Assert.Equal("250", Shop.txtPlayerExp.text);
        // The saved levels 9, 8 and 8 show as 10, 9 and 9, so each text is one more than the
        // stored level. The suffix-2 keys are the ones shown while currentMonster is 1.
        Assert.Equal(new[] { "10", "9", "9" }, new[] { Shop.txtImproDamage.text, Shop.txtImproHealth.text, Shop.txtImproSpeed.text });
        Assert.Equal("Rex", Logic.txtPlayerNickNameField.text);
        Assert.Equal("sound on", MenuInterfaceController.Link.imgSoundSpr.sprite.name);
        Assert.Equal(1, MonstersManager.Link.currentMonster);
        Assert.Equal("Monster 2 damage 3", Logic.menuMonsterController.sprDamageLeft.sprite.name);
    }

    [Fact]
    public void ArrowsCycleMonstersLockedByBestLevel()
    {
        Saved(("Data_Exp", 1000), ("Impro_Damage", 8), ("Impro_Health", 8), ("Impro_Speed", 7));
        Do("buy speed");
        Do("accept");
        Do("right");
        Assert.False(MonstersManager.Link.LockSecondMonster.activeSelf);
        Assert.True(MonstersManager.Link.ButtonPlay.activeSelf);
        Assert.Equal("3", Shop.txtImproDamage.text);
        Assert.Equal("Monster 2 body 0", Logic.menuMonsterController.sprBody.sprite.name);
        Assert.Equal(0.12f, All_Variables.improDamageCoef);
        Do("right");
        // The third monster is still locked here, and the play button and the first buy button are
        // hidden, unlike for the second monster.
        Assert.True(MonstersManager.Link.LockThirdMonster.activeSelf);
        Assert.False(MonstersManager.Link.ButtonPlay.activeSelf);
        Assert.False(MonstersManager.Link.buttonsBuy[0].activeSelf);
        Do("right");
        Assert.Equal(0, MonstersManager.Link.currentMonster);
        // A third right arrow wraps currentMonster back to 0. Damage then shows 9, the stored 8
        // plus one.
        Assert.Equal("9", Shop.txtImproDamage.text);
        Assert.Equal("Monster 1 body 2", Logic.menuMonsterController.sprBody.sprite.name);
    }

    [Fact]
    public void ShopSpendsDnaOnImprovements()
    {
        Saved(("Data_Exp", 1000), ("Impro_Damage", 2));
        Do("buy damage");
        Assert.True(Shop.subConfirmMenuBuy.activeSelf);
        // Damage at level 2 costs 200. Accepting takes DNA from 1000 to 800, stores level 3 and
        // shows 4.
        Assert.Equal("200", Shop.subConfirmCost.text);
        Do("accept");
        Assert.False(Shop.subConfirmMenuBuy.activeSelf);
        Assert.Equal("800", Shop.txtPlayerExp.text);
        Assert.Equal("4", Shop.txtImproDamage.text);
        Assert.Equal(3, PlayerPrefs.GetInt("Impro_Damage"));
        Assert.Equal("Monster 1 damage 1", Logic.menuMonsterController.sprDamageLeft.sprite.name);
        Do("buy speed");
        Do("cancel");
        Assert.False(Shop.subConfirmMenuBuy.activeSelf);
        Assert.Equal("800", Shop.txtPlayerExp.text);
        // With Data_Exp seeded at 50, buying health skips the confirmation and opens noMoneyMenu
        // instead.
        Saved(("Data_Exp", 50));
        Do("buy health");
        Assert.False(Shop.subConfirmMenuBuy.activeSelf);
        Assert.True(Scene.noMoneyMenu.activeSelf);
    }

    [Fact]
    public void NameDropsCyrillicAndIsKept()
    {
        Do("name Бо b");
        // The saved name is " b": the Cyrillic letters are gone but the space before b stays.
        Assert.Equal(" b", PlayerPrefs.GetString("Data_Name"));
        Do("name Rex");
        Restart();
        // The name read back after Restart is the last one entered.
        Assert.Equal("Rex", Logic.txtPlayerNickNameField.text);
    }

    [Fact]
    public void SoundButtonMutesBothSourcesAcrossStarts()
    {
        Program.Show();
        // On the first start both sources are muted. A single sound toggle, kept across Restart,
        // unmutes both and later lets the eating sound play.
        Assert.Contains("music: menu music (muted)  sounds: muted", Printed());
        Do("sound");
        Restart();
        SoundManager sound = SoundManager.LinkOnObj;
        Assert.False(sound.sourceBackground.mute || sound.sourceSound.mute);
        Assert.Equal("sound on", MenuInterfaceController.Link.imgSoundSpr.sprite.name);
        Do("play");
        FoodAt(1, 0);
        Engine.Frame();
        Program.Show();
        Assert.Contains("music: game music  sounds: on, last eat", Printed());
    }

    [Fact]
    public void RoundMovesEatsAndBoosts()
    {
        Do("play");
        Assert.Equal(GameLogic.INTERFACE_GAME, Screen());
        GameObject food = FoodAt(3, 0);
        Logic.setPlayerHealth(50);
        // Health 50 sets the HP bar's offsetMax.x to -50.
        Assert.Equal(-50, Logic.InterfController.trsHPBarUnderPlayer.offsetMax.x);
        Do("stick 1 0");
        Assert.True(AnimController.LinkOnObj.playerAnimator.GetBool("isMove"));
        Assert.Equal(-90, Player.bodyTransform.eulerAngles.z);
        Do("wait 1");
        // One second of moving right ends at x 5.2 and passes the food at x 3. DNA becomes 10,
        // health rises from 50 to 52, and the food no longer sits at x 3.
        Assert.Equal(5.2f, Player.playerTransform.position.x, 2);
        Assert.Equal("10", Shop.txtGameExp.text);
        Assert.Equal(52, Logic.getPlayerHealth());
        Assert.NotEqual(3f, food.transform.position.x);
        Do("boost");
        Assert.False(Logic.InterfController.btnTempSpeed.interactable);
        float x = Player.playerTransform.position.x;
        Engine.Frame();
        // One 0.02 s frame moves the boosted player 0.15, that is 7.5 units a second.
        Assert.Equal(0.15f, Player.playerTransform.position.x - x, 3);
        Do("stick 0 0");
        Assert.False(AnimController.LinkOnObj.playerAnimator.GetBool("isMove"));
        Do("wait 10");
        // Ten seconds later the boost button is usable again.
        Assert.True(Logic.InterfController.btnTempSpeed.interactable);
    }

    [Fact]
    public void DeathZonesWarnKillAndComeBack()
    {
        foreach (GameObject menuZone in Zones("WarningZone")) menuZone.GetComponent<Collider2D>().radius = 100;
        SpawnerDeadZone.Link.d = 1;
        Do("play");
        DeadZoneController zone = Assert.Single(Zones("WarningZone")).GetComponent<DeadZoneController>();
        Do("wait 3");
        Assert.Equal("DeathZone", zone.tag);
        Assert.False(zone.GetComponent<Animator>().enabled);
        Do("wait 5");
        // The stub's == reports a destroyed object as null, so this shows the zone was destroyed
        // within the five seconds while other warning zones appeared.
        Assert.True(zone == null);
        Assert.NotEmpty(Zones("WarningZone"));
        DieInZone();
        Assert.Equal(GameLogic.INTERFACE_END_GAME, Screen());
        Assert.Equal(GameLogic.INTERFACE_END_GAME, Logic.getGameStatus());
        Assert.Empty(Zones("WarningZone").Concat(Zones("DeathZone")));
        Assert.True(GameManager.Link.btnDoubleDNA.interactable);
    }

    [Fact]
    public void AfterRoundMenuOrTryAgainWithRoundTime()
    {
        Do("play");
        Do("wait 1");
        DieInZone();
        // The output read here is dropped, and the asserts below look only at what came after.
        Printed();
        Do("menu");
        Assert.Equal(GameLogic.INTERFACE_MAIN_MENU, Screen());
        string sent = Printed();
        Assert.Contains("[FB] event ClickDontTryAgain", sent);
        // The regex needs a first digit from 1 to 9, so a reported time starting with 0 would fail
        // after one second of play.
        Assert.Matches(@"\[FB\] event RoundTimeToMenu \{Time=[1-9]", sent);
        Do("again");
        Assert.Equal(GameLogic.INTERFACE_GAME, Screen());
        Assert.Contains("[FB] event ClickTryAgain", Printed());
        // Trying again puts the player back at x 0.
        Assert.Equal(Vector3.zero.x, Player.playerTransform.position.x);
    }

    [Fact]
    public void StartOverThroughRewardedVideo()
    {
        Saved(("Data_Exp", 500), ("Impro_Speed", 4), ("level", 30));
        Do("newgame");
        Assert.True(MenuInterfaceController.Link.subMenuAgainGame.activeSelf);
        Do("newgame cancel");
        Assert.False(MenuInterfaceController.Link.subMenuAgainGame.activeSelf);
        Do("newgame");
        Do("newgame ok");
        Assert.Contains("[AdMob] rewarded video shown", Printed());
        Assert.False(MenuInterfaceController.Link.subMenuAgainGame.activeSelf);
        // The rewarded video resets DNA to 0 and the level to 1 and locks the second monster
        // again. After Restart the speed level shows 1 instead of the stored 4 plus one.
        Assert.Equal("0", Shop.txtPlayerExp.text);
        Assert.Equal("Level: 1", Shop.txtPlayerLevel.text);
        Do("right");
        Assert.True(MonstersManager.Link.LockSecondMonster.activeSelf);
        Do("left");
        Restart();
        Assert.Equal("1", Shop.txtImproSpeed.text);
    }

    [Fact]
    public void RewardedVideoDoublesRoundDnaOnce()
    {
        Do("play");
        FoodAt(1, 0);
        Engine.Frame();
        DieInZone();
        Do("double");
        // One food gives 10 DNA and doubling makes 20. The button then stays off, so a second
        // press shows no video.
        Assert.Equal(20, Logic.getPlayerExp());
        Assert.False(GameManager.Link.btnDoubleDNA.interactable);
        Printed();
        Do("double");
        Assert.DoesNotContain("shown", Printed());
    }

    [Fact]
    public void AdvertsBannerInterstitialsAndDisabling()
    {
        Assert.Contains("[AdMob] banner shown", Printed());
        AdsManager.Instance.ShowInterstitial();
        Assert.Contains("[AdMob] interstitial shown", Printed());
        CultureInfo device = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("en-US");
        AdsManager.Instance.DisableAds(AdsManager.AdType.ALL, AdsManager.PeriodType.Week);
        CultureInfo.CurrentCulture = new CultureInfo("th-TH");
        // Ads are disabled under en-US and the game restarts under th-TH, whose default calendar
        // is the Thai Buddhist one, and ads must still be off. The finally block restores the
        // device culture even if Restart throws.
        try { Restart(); } finally { CultureInfo.CurrentCulture = device; }
        Assert.DoesNotContain("banner shown", Printed());
        AdsManager.Instance.ShowInterstitial();
        Assert.DoesNotContain("interstitial", Printed());
        AdsManager.Instance.EnabledAds(AdsManager.AdType.ALL);
        Do("wait 2");
        AdsManager.Instance.ShowInterstitial();
        // Once ads are enabled again and two seconds pass, the banner comes from AppLovin and the
        // interstitial from AdMob. After the next Restart both come from AdMob.
        Assert.Contains("[AppLovin] banner shown\n[AdMob] interstitial shown", Printed());
        Assert.True(AdsManager.Instance.isRewardedAdsLoading());
        Restart();
        AdsManager.Instance.ShowInterstitial();
        Assert.Contains("[AdMob] banner shown\n[AdMob] interstitial shown", Printed());
        int rewards = 0;
        for (int i = 0; i < 2; i++)
        {
            AdsManager.Instance.ShowRewardedVideo(() => rewards++);
            Engine.Frame();
        }
        Assert.Equal(2, rewards);
        // Splitting on the message gives one more piece than it has occurrences, so two videos
        // give three pieces.
        Assert.Equal(2, Printed().Split("[AdMob] rewarded video shown").Length - 1);
        Application.platform = RuntimePlatform.IPhonePlayer;
        try { Restart(() => (AdsManager.Instance.AdMobBannerIdIOS, AdsManager.Instance.AdMobBannerIdANDROID) = ("ios-banner", "")); } finally { Application.platform = RuntimePlatform.Android; }
        Assert.Contains("[AdMob] banner shown", Printed());
        // On iPhone, with only the iOS banner id set, a banner still shows but rewarded ads are
        // not loading.
        Assert.False(AdsManager.Instance.isRewardedAdsLoading());
    }

    [Fact]
    public void InAppPurchasesAreUnpaidUnlessTheStorePays()
    {
        Do("iap dna2000");
        Assert.Contains("purchase declined: pur_money_2000", Printed());
        // A declined purchase leaves DNA at 0.
        Assert.Equal(0, Logic.getPlayerExp());
        Do("wait 2");
        UnityPurchasing.ApproveNextPurchase();
        Do("iap dna2000");
        Assert.Equal(2000, Logic.getPlayerExp());
        Assert.Equal(2000, PlayerPrefs.GetInt("Data_Exp"));
        UnityPurchasing.ApproveNextPurchase();
        Do("iap dna10000");
        // The approved dna10000 purchase, made with no wait after the last one, adds nothing. The
        // later purchases each wait two seconds first.
        Assert.Equal(2000, Logic.getPlayerExp());
        Do("wait 2");
        UnityPurchasing.ApproveNextPurchase();
        Do("iap noads");
        Assert.Equal(315, PlayerPrefs.GetInt("Data_NoAds"));
        Do("wait 2");
        UnityPurchasing.ApproveNextPurchase();
        Do("iap double");
        Assert.Equal(1, PlayerPrefs.GetInt("doubleDNA"));
        Printed();
        Application.platform = RuntimePlatform.IPhonePlayer;
        try { Do("restore"); } finally { Application.platform = RuntimePlatform.Android; }
        Assert.Contains("[Store] restore", Printed());
        Do("restore");
        // Restore reaches the store only on iPhone. On Android nothing about restore is printed.
        Assert.DoesNotContain("restore", Printed());
    }

    [Fact]
    public void ClicksAndRoundTimeReachFacebook()
    {
        Printed();
        Do("buy speed");
        Do("play");
        Do("wait 2");
        DieInZone();
        Do("again");
        string sent = Printed();
        Assert.Contains("[FB] event ClickImproveSpeed {Click=1}", sent);
        Assert.Contains("[FB] event ClickPlay {Click=1}", sent);
        // After two seconds of play the reported time must start with a digit from 2 to 9.
        Assert.Matches(@"\[FB\] event RoundTimeTryAgain \{Time=[2-9]", sent);
        Assert.DoesNotContain("not sended", sent);
    }

    [Fact]
    public void RemoteSettingsTuneZonesAndMonsters()
    {
        string file = System.IO.Path.GetTempFileName();
        string shipped = RemoteSettings.path;
        System.IO.File.WriteAllLines(file, new[] { "DeathZonesFormulaCoefficients=0,0,0,7", "limitOfZones=9", "timeWarningPhase=1.5", "timeDeathPhase=2",
            "improCoefficients1=0.5,0.25,0.2", "StartParameters1=3,40,20", "improGrowFirstMonster=10" });
        RemoteSettings.path = file;
        try { Restart(); }
        finally { RemoteSettings.path = shipped; }
        Assert.Equal((7f, 9), (SpawnerDeadZone.Link.d, SpawnerDeadZone.Link.limitOfZones));
        Assert.Equal((0.5f, 0.25f, 0.2f), (All_Variables.improDamageCoef, All_Variables.improHealthCoef, All_Variables.improSpeedCoef));
        // StartParameters1 gives damage, max HP and speed in that order, and improCoefficients1
        // gives the damage, health and speed coefficients checked above.
        Assert.Equal((3, 40, 20), (All_Variables.standartPlayerDamage, All_Variables.standartMaxHp, All_Variables.standartSpeed));
        Assert.Equal(100, Shop.getCostImpro(GameLogic.IMPROVE_DAMAGE));
        Do("play");
        Engine.Frame();
        Assert.Equal(40, Logic.getPlayerMaxHealth());
        // timeWarningPhase 1.5 reaches each spawned zone as timeWarningZone.
        Assert.Equal(1.5f, Zones("WarningZone").First().GetComponent<DeadZoneController>().timeWarningZone);
        Assert.Equal(7, SpawnerDeadZone.Link.amount);
        // Before the settings are fetched the start goes on; once fetched they apply, read alike in every culture.
        System.IO.File.WriteAllText(file, "");
        RemoteSettings.path = file;
        // With an empty settings file, every key reads as empty and the start still completes.
        try { Restart(); }
        finally { RemoteSettings.path = shipped; System.IO.File.Delete(file); }
        Do("right");
        CultureInfo device = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        // de-DE writes decimals with a comma, yet the values still read as 0.12 and 3, so the
        // settings are parsed the same in every culture.
        try { RemoteSettings.ForceUpdate(); } finally { CultureInfo.CurrentCulture = device; }
        Assert.Equal((0.12f, 120), (All_Variables.improDamageCoef, All_Variables.standartMaxHp));
        Assert.Equal((0.05f, 3f, 20), (SpawnerDeadZone.Link.a, SpawnerDeadZone.Link.d, SpawnerDeadZone.Link.limitOfZones));
    }

    [Fact]
    public void LinksOpenTheirAddresses()
    {
        Do("facebook");
        // Application.OpenURL in the stub only prints the address, so the links are checked from
        // the output.
        Assert.Contains("[Application] open https://www.facebook.com/", Printed());
        Do("recommend");
        Assert.Contains("[Application] open https://play.google.com/store/apps/details?id=", Printed());
    }

    [Fact]
    public void EnemyIsDressedAndItsBarSized()
    {
        Do("enemy 6 4 9 25");
        Assert.Equal("Monster 1 damage 2", Scene.enemy.sprDamageRight.sprite.name);
        Assert.Equal("Monster 1 body 1", Scene.enemy.sprBody.sprite.name);
        Assert.Equal("Monster 1 tail 3", Scene.enemy.sprTail.sprite.name);
        Assert.Equal(-75, Scene.enemy.trsHealthBar.offsetMax.x);
    }
}
