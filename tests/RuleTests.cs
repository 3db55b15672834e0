/*
 * Drives the game scene through the SceneTest helpers and checks shop prices, monster unlocks,
 * dead-zone spawning, advert rotation, health and boost rules. Saved writes progress and then
 * restarts the scene, so its values only take effect after that reload. Do runs a player command
 * and advances one frame. Printed drains the captured console, so calling it before an action
 * leaves only that action's advert lines to check. All tests share the scene singletons, one
 * PlayerPrefs file per test and the console capture.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// The rules and branches that the player's actions rest on.
public class RuleTests : SceneTest
{
    [Fact]
    public void ShopCostGrowsPerMonsterAndStopsAt17()
    {
        // At health level 16 the first monster's price is 100 + 50 * 16 = 900. One purchase stores
        // 17, and the label shows 18, one above the stored value. At 17 the buy button hides, so a
        // second "buy health" opens no confirm menu.
        Saved(("Data_Exp", 100000), ("Impro_Health", 16), ("level", 25));
        Assert.Equal(100 + 50 * 16, Shop.getCostImpro(GameLogic.IMPROVE_HEALTH));
        Do("buy health");
        Do("accept");
        Assert.Equal("18", Shop.txtImproHealth.text);
        Assert.False(Shop.imgButHealth.gameObject.activeSelf);
        Do("buy health");
        Assert.False(Shop.subConfirmMenuBuy.activeSelf);
        Assert.Equal(17, PlayerPrefs.GetInt("Impro_Health"));
        // The second monster has no Impro_Health2 key here, yet it is priced as level 2: 100 + 75
        // * 2 = 250.
        Do("right");
        Assert.Equal(100 + 75 * 2, Shop.getCostImpro(GameLogic.IMPROVE_HEALTH));
    }

    [Fact]
    public void MonstersUnlockPastLevels24And50()
    {
        // The second monster stays locked at level 24 and opens at 25. The third opens only past
        // 50. Each Saved restarts the scene, so every lock flag checked here is the one set on
        // start.
        Saved(("level", 24));
        Do("right");
        Assert.True(MonstersManager.Link.LockSecondMonster.activeSelf);
        Saved(("level", 25));
        Assert.False(MonstersManager.Link.LockSecondMonster.activeSelf);
        Do("right");
        Assert.True(MonstersManager.Link.LockThirdMonster.activeSelf);
        Saved(("level", 50), ("lastMonster", 2));
        Assert.True(MonstersManager.Link.LockThirdMonster.activeSelf);
        Saved(("level", 51));
        Assert.False(MonstersManager.Link.LockThirdMonster.activeSelf);
        Assert.Equal("Monster 3 speed 1", Logic.menuMonsterController.sprSpeedLeft.sprite.name);
    }

    [Fact]
    public void EachMonsterKeepsItsOwnImprovements()
    {
        // The second monster's damage label reads "3" before buying, one above its starting level
        // 2. The 250 price from the cost formula takes Data_Exp from 1000 to 750. Only the
        // "2"-suffixed keys change, and the first monster's Impro_Damage stays 1.
        Saved(("Data_Exp", 1000), ("Impro_Damage", 1), ("level", 25));
        Do("right");
        Assert.Equal("3", Shop.txtImproDamage.text);
        Do("buy damage");
        Do("accept");
        Assert.Equal(750, PlayerPrefs.GetInt("Data_Exp"));
        Assert.Equal((3, 2, 1), (PlayerPrefs.GetInt("Impro_Damage2"), PlayerPrefs.GetInt("Impro_Health2"), PlayerPrefs.GetInt("Impro_Damage")));
        Do("left");
        Assert.Equal("2", Shop.txtImproDamage.text);
        Assert.Equal(0.1f, All_Variables.improDamageCoef);
        Restart();
        Do("right");
        Do("right");
        // After a restart, the third monster shows its own speed label and coefficient. It writes
        // no Impro_Damage3 key.
        Assert.Equal(("5", 0.15f), (Shop.txtImproSpeed.text, All_Variables.improDamageCoef));
        Assert.False(PlayerPrefs.HasKey("Impro_Damage3"));
    }

    [Fact]
    public void ZoneCountFollowsFormulaWithinLimitsAndAvoidsStartStrips()
    {
        SpawnerDeadZone spawner = SpawnerDeadZone.Link;
        spawner.DeleteDeadZone();
        spawner.ResetTimer();
        (spawner.a, spawner.b, spawner.c, spawner.d) = (0, 0, 0.5f, 1.9f);
        Engine.Frame(10f);
        spawner.ReCalculateAmountOfZones();
        Assert.Equal(6, spawner.amount);
        spawner.d = -20;
        spawner.ReCalculateAmountOfZones();
        Assert.Equal(1, spawner.amount);
        spawner.c = 100;
        spawner.ReCalculateAmountOfZones();
        Assert.Equal(20, spawner.amount);
        spawner.SpawnDeadZone();
        Vector3[] spots = Zones("WarningZone").Select(z => z.transform.position).ToArray();
        Assert.Equal(20, spots.Length);
        // Every warning zone must lie outside both the vertical strip |x| <= 3 and the horizontal
        // strip |y| <= 4.
        Assert.All(spots, p => Assert.True(System.Math.Abs(p.x) > 3 && System.Math.Abs(p.y) > 4));
    }

    [Fact]
    public void InterstitialsTakeTurnsTwoSecondsApart()
    {
        // Each turn shows an interstitial twice in one frame, yet it expects at most one line. The
        // networks cycle AdMob, Unity Ads, AppLovin, then a silent turn, so the pattern repeats
        // every four turns.
        string[] shown = new string[8];
        for (int i = 0; i < shown.Length; i++)
        {
            Printed();
            AdsManager.Instance.ShowInterstitial();
            AdsManager.Instance.ShowInterstitial();
            shown[i] = Printed().Trim();
            // Waiting 2.1 seconds clears the two-second gap before the next turn.
            Do("wait 2.1");
        }
        Assert.Equal(new[] { "[AdMob] interstitial shown", "[UnityAds] advert shown: video", "[AppLovin] interstitial shown", "",
            "[AdMob] interstitial shown", "[UnityAds] advert shown: video", "[AppLovin] interstitial shown", "" }, shown);
    }

    [Fact]
    public void DisablePeriodsAreKeptAcrossStarts()
    {
        // The forever banner block outlasts the restart, while the session block on interstitials
        // ends with it. The one-hour custom block also survives a restart.
        AdsManager.Instance.DisableAds(AdsManager.AdType.Banner, AdsManager.PeriodType.Forever);
        AdsManager.Instance.DisableAds(AdsManager.AdType.Interstitial, AdsManager.PeriodType.Session);
        Restart();
        Assert.DoesNotContain("banner", Printed());
        AdsManager.Instance.ShowInterstitial();
        Assert.Contains("interstitial shown", Printed());
        AdsManager.Instance.DisableAds(AdsManager.AdType.Interstitial, AdsManager.PeriodType.Custom, System.TimeSpan.FromSeconds(3600));
        Restart();
        // The wait clears the two-second gap, so only the custom block can explain the silence.
        Do("wait 2.1");
        AdsManager.Instance.ShowInterstitial();
        Assert.DoesNotContain("interstitial", Printed());
    }

    [Fact]
    public void BannerFallsBackWhenAdMobFails()
    {
        // Setup runs before the first frame, so the empty ids are set before any banner request.
        Restart(() => AdsManager.Instance.AdMobBannerIdANDROID = "");
        Do("wait 11");
        Assert.DoesNotContain("banner", Printed());
        Restart(() => { AdsManager.Instance.AdMobBannerIdANDROID = ""; AdsManager.Instance.UnityAdsIdANDROID = ""; });
        // With both ids empty, the AppLovin banner appears after 9 seconds but by 10.1.
        Do("wait 9");
        Assert.DoesNotContain("banner", Printed());
        Do("wait 1.1");
        Assert.Contains("[AppLovin] banner shown", Printed());
    }

    [Fact]
    public void AdvertsOnlyInTheFreeVersion()
    {
        // Version is static and survives scene reloads, so finally restores F2P for later tests.
        VersionControl.Version = VersionControl.eVersion.Premium;
        try
        {
            Restart();
            AdsManager.Instance.ShowInterstitial();
        }
        finally { VersionControl.Version = VersionControl.eVersion.F2P; }
        Assert.DoesNotContain("[AdMob]", Printed());
    }

    [Fact]
    public void EveryThirdDeathShowsAnInterstitialUnlessAdsBought()
    {
        // Only the third death prints an interstitial. After the no-ads purchase, deaths print
        // none and the Data_AdsShowCount key is removed.
        for (int death = 1; death <= 3; death++)
        {
            Printed();
            Player.OnPlayerDeath();
            Assert.Equal(death == 3, Printed().Contains("interstitial shown"));
            Do("wait 2.1");
        }
        UnityPurchasing.ApproveNextPurchase();
        Do("iap noads");
        for (int death = 1; death <= 3; death++) Player.OnPlayerDeath();
        Assert.DoesNotContain("interstitial shown", Printed());
        Assert.False(PlayerPrefs.HasKey("Data_AdsShowCount"));
    }

    [Fact]
    public void DoubleDnaPurchaseDoublesFoodOnly()
    {
        // With doubleDNA, one piece of food adds 20 to both totals. AddMoney raises only the
        // player's experience, by exactly 2000.
        Saved(("doubleDNA", 1));
        Do("play");
        FoodAt(1, 0);
        Engine.Frame();
        Assert.Equal((20, 20), (Logic.getPlayerExp(), Logic.expPerRaund));
        Player.AddMoney(2000);
        Assert.Equal((2020, 20), (Logic.getPlayerExp(), Logic.expPerRaund));
    }

    [Fact]
    public void HealthStaysWithinZeroAndMaximumAndSizesTheBar()
    {
        Do("play");
        // Health is clamped to 0..100. The bar's offsetMax.x runs from 0 at full health to -100 at
        // zero.
        Logic.setPlayerHealth(150);
        Assert.Equal(100, Logic.getPlayerHealth());
        Assert.Equal(0, Logic.InterfController.trsHPBarUnderPlayer.offsetMax.x);
        Logic.setPlayerHealth(-10);
        Assert.Equal(0, Logic.getPlayerHealth());
        Assert.Equal(-100, Logic.InterfController.trsHPBarUnderPlayer.offsetMax.x);
        Saved(("Impro_Health", 5));
        Do("play");
        // Improvement level 5 gives a maximum health of 150, compared to three decimals.
        Assert.Equal(150, Logic.getPlayerMaxHealth(), 3);
    }

    [Fact]
    public void BoostLastsThreeSecondsAndCoolsDownForTen()
    {
        Do("play");
        // Food is moved far away so eating cannot change speed during the boost checks.
        FoodAt(500, 500);
        Do("stick 1 0");
        Do("boost");
        Do("wait 3.1");
        float x = Player.playerTransform.position.x;
        // Boost lasts three seconds, and during cooldown a press moves the player only 0.1 per
        // frame. About six seconds in, the fill is near 0.6, and the button returns after ten.
        Do("boost");
        Assert.Equal(0.1f, Player.playerTransform.position.x - x, 3);
        Do("wait 2.9");
        Assert.Equal(0.6f, Player.objTmpSpeedAvailable.fillAmount, 1);
        Assert.False(Logic.InterfController.btnTempSpeed.interactable);
        Do("wait 4");
        Assert.True(Logic.InterfController.btnTempSpeed.interactable);
        Do("boost");
        Player.OnPlayerDeath();
        // Dying and playing again clears the cooldown, and one frame of movement leaves x at 0.1.
        Do("again");
        Assert.True(Logic.InterfController.btnTempSpeed.interactable);
        Assert.Equal(1f, Player.objTmpSpeedAvailable.fillAmount);
        Assert.Equal(0.1f, Player.playerTransform.position.x, 3);
    }

    [Fact]
    public void EndingTheEditDropsEveryCyrillicLetter()
    {
        // Only the Latin letters "Rex" remain once the Cyrillic ones are dropped.
        Logic.txtPlayerNickNameField.text = "ЖЖRexЯя";
        MenuInterfaceController.Link.inputSetName();
        Assert.Equal("Rex", PlayerPrefs.GetString("Data_Name"));
    }
}
