/*
 * Drives the cannon game through its scene with xUnit, using helpers inherited from GameTest
 * (Play, Start, Frames, Until, Get, Quit, Prefs) to run frames and look up named scene objects.
 * The tests cover the charge circles, the cannons' damage and criticals, the buy and upgrade
 * panels, progress kept across starts, and the tutorial's fourth step. Shots are counted by
 * finding every SciFiProjectileScript in the scene, so each fired shot shows up as one more
 * projectile. Most tests begin with Play, while the others begin with Start and then wait with
 * Until for the game to reach a given state.
 */
using System.IO;
using System.Linq;
using SciFiArsenal;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class CannonTests : GameTest
{
    /// <summary>
    /// Finds projectiles only among objects the host still holds, so objects taken out with
    /// Host.Asset are never counted.
    /// </summary>
    static SciFiProjectileScript[] Shots() { return Object.FindObjectsOfType<SciFiProjectileScript>(); }

    /// <summary>
    /// Presses the circle, lets the given number of frames fill the bar, then releases it; the
    /// frame count sets how far the charge has grown.
    /// </summary>
    static void Shoot(string cercle, int frames = 9)
    {
        Get<CercleCharge>(cercle).GetDonwValue();
        Frames(frames);
        Get<CercleCharge>(cercle).GetUpValue();
    }

    static PlayerProfile Profile { get { return GameManager.Instance.MyPlayerProfile; } }

    [Fact]
    public void PressAndReleaseFireAShotScaledByNeedleBarAndStrike()
    {
        Play();
        CercleCharge cercle = Get<CercleCharge>("Cercle1");
        // With the needle at 350 degrees, the shot's expected damage works out to 10 × (1 − 10/60)
        // × 0.9 = 7.5.
        cercle.NeedleTransform.eulerAngles = new Vector3(0, 0, 350);
        Shoot("Cercle1");

        Assert.Equal("AWESOME", cercle.MessageTxt.text);
        Assert.Equal(0.2f, Get<UltiPower>("Ulti").Charge, 3);
        SciFiProjectileScript shot = Assert.Single(Shots());
        Assert.Equal(10 * (1 - 10f / 60) * 0.9f, shot.Damage, 3);
        Assert.NotEqual(0f, shot.GetComponent<Rigidbody>().force.magnitude);
        Assert.Equal(2, GameManager.Instance.MyStrike.StrikeNbr);

        // During the cooldown the circle is not ready and its mask is only partly filled. After 22
        // more frames it is ready again and the strike count has fallen back to 1.
        Frames(10);
        Assert.False(cercle.Ready);
        Assert.True(cercle.Mask.fillAmount < 1f);
        Frames(22);
        Assert.True(cercle.Ready);
        Assert.Equal(1, GameManager.Instance.MyStrike.StrikeNbr);
    }

    [Fact]
    public void MessagesCriticalsAndStrikesFollowTheShotValue()
    {
        Play();
        CercleCharge cercle = Get<CercleCharge>("Cercle1");
        UltiPower ulti = Get<UltiPower>("Ulti");
        // A value of 0.95 gives PERFECT and 0.6 gives GOOD. The text is cleared before the 0.5
        // call to show that 0.5 writes nothing. Together the three calls leave the ultimate at
        // 0.4.
        cercle.Message(0.95f);
        Assert.Equal("PERFECT", cercle.MessageTxt.text);
        cercle.Message(0.6f);
        Assert.Equal("GOOD", cercle.MessageTxt.text);
        cercle.MessageTxt.text = "";
        cercle.Message(0.5f);
        Assert.Equal("", cercle.MessageTxt.text);
        Assert.Equal(0.4f, ulti.Charge, 3);

        Canon canon = Get<Canon>("Canon1");
        // At 100 percent chance, the critical triggers from a shot value of 0.8 but not at 0.79. A
        // negative chance blocks it even at 1.
        canon.ChanceCritique = 100f;
        Assert.False(canon.DamageCritique(0.79f));
        Assert.True(canon.DamageCritique(0.8f));
        canon.ChanceCritique = -1f;
        Assert.False(canon.DamageCritique(1f));

        canon.ChanceCritique = 100f;
        // After two added strikes, the shot's expected damage is 60: base 10, times the default
        // Critique of 2 checked in the upgrade test, times 3.
        GameManager.Instance.MyStrike.AddStrike();
        GameManager.Instance.MyStrike.AddStrike();
        Shoot("Cercle1", 10);
        SciFiProjectileScript shot = Assert.Single(Shots());
        Assert.True(shot.DamageCritique);
        Assert.Equal(10f * 2 * 3, shot.Damage, 2);
    }

    [Fact]
    public void NoShotBeforeTheTitleWhileLockedOrWhileCoolingDown()
    {
        // Under Start the title is still showing, so a press and release fires nothing.
        Start();
        Shoot("Cercle1");
        Assert.Empty(Shots());

        Until(() => GameManager.Instance.GameStatu == GameStatu.Finish);
        // Cercle2 belongs to the second cannon, which is still locked, so it fires nothing. Of the
        // two quick shots from Cercle1, the second falls inside the first one's cooldown.
        Shoot("Cercle2");
        Assert.Empty(Shots());

        Shoot("Cercle1");
        Shoot("Cercle1");
        Assert.Single(Shots());
    }

    [Fact]
    public void CancelDropsTheChargeAndTheNextShotFires()
    {
        Play();
        Get<CercleCharge>("Cercle1").GetDonwValue();
        // Cancelling mid-charge fires nothing and leaves the circle ready, so the next full press
        // and release fires normally.
        Get<BarCharge>("Bar1").CancelCharge();
        Assert.Empty(Shots());
        Assert.True(Get<CercleCharge>("Cercle1").Ready);

        Shoot("Cercle1");
        Assert.Single(Shots());
    }

    [Fact]
    public void BuyingACannonNeedsItsLevelAndItsPrice()
    {
        Play();
        Canon canon = Get<Canon>("Canon2");
        // At level 1 the second cannon only shows the level popup. At level 2 the buy panel opens
        // with a price of 1000, and 500 gold is refused with "Need Floos". With 1500 gold the
        // purchase goes through and 500 gold is left.
        canon.OpenPanelBuy();
        Assert.True(Get<PanelPopup>("PanelPopup").IsOpen());
        Assert.Equal("unlock in level2", Get<Text>("PopupMessage").text);

        Profile.Level = 2;
        Profile.SetGold(500);
        canon.OpenPanelBuy();
        Assert.True(Get<PanelBuy>("PanelBuy").IsOpen());
        Assert.Equal("Fire Cannon", Get<Text>("BuyName").text);
        Assert.Equal("1000", Get<Text>("BuyPrice").text);
        Get<Button>("BuyBtn").OnPointerClick(new PointerEventData());
        Assert.False(Get<PanelBuy>("PanelBuy").IsOpen());
        Assert.Equal("Need Floos", Get<Text>("PopupMessage").text);
        Assert.Equal(CanonStatu.Locked, canon.CanonStatu);

        Profile.SetGold(1500);
        canon.OpenPanelBuy();
        Get<Button>("BuyBtn").OnPointerClick(new PointerEventData());
        Assert.Equal(500f, Profile.Gold);
        Assert.Equal(CanonStatu.UnLocekd, canon.CanonStatu);
        Assert.Equal(1, PlayerPrefs.GetInt("Canon2"));
        Assert.Contains(canon, GameManager.Instance.MyPlayer.ActiveCanon);
        Assert.Equal("Fire Cannon", Get<Text>("NameStore2").text);
    }

    [Fact]
    public void UpgradePanelShowsValuesPricesCapsAndFades()
    {
        Play();
        Canon canon = Get<Canon>("Canon1");
        // A Critique of 5 is already at its cap, hence MAX. With 120 gold, the damage upgrade at
        // 100 is affordable (alpha 1), while the cooldown upgrade at 250 is not (alpha 0.5).
        canon.Critique = 5f;
        Profile.SetGold(120);
        canon.OpenPanelUpgrade();

        Assert.True(Get<PanelUpgrade>("PanelUpgrade").CanonUpgrade.activeSelf);
        Assert.Equal("10", Get<Text>("ValueDamage").text);
        Assert.Equal("100", Get<Text>("UpgradeDamagePrice").text);
        Assert.Equal("MAX", Get<Text>("UpgradeCritiquePrice").text);
        Assert.Equal("10%", Get<Text>("ValueChanceCritique").text);
        Assert.Equal("3s", Get<Text>("ValueCoolDown").text);
        Assert.Equal(1f, Get<Image>("UpgradeDamage").color.a);
        Assert.Equal(0.5f, Get<Image>("UpgradeCoolDown").color.a);
        Assert.Equal("Open", Get<PanelSetting>("PanelSetting").MyAudio.clip.name);

        Get<PanelUpgrade>("PanelUpgrade").CloseCanon();
        Assert.False(Get<PanelUpgrade>("PanelUpgrade").CanonUpgrade.activeSelf);
        // The closed panel's image is at alpha 0 straight away because the DOFade stub sets the
        // end value at once.
        Assert.Equal(0f, Get<Image>("PanelUpgrade").color.a);
        Assert.Equal("Close", Get<PanelSetting>("PanelSetting").MyAudio.clip.name);
    }

    [Fact]
    public void UpgradesPayRaiseTheirStatAndStopAtTheCaps()
    {
        Play();
        Canon canon = Get<Canon>("Canon1");
        canon.OpenPanelUpgrade();
        Profile.SetGold(10000);
        // The second cannon is set to the caps (Critique 5, chance 50, cooldown 1). Clicking its
        // three upgrades must charge nothing, and the first cannon must keep its defaults of 2, 10
        // and 3.
        Canon capped = Get<Canon>("Canon2");
        capped.Critique = 5f;
        capped.ChanceCritique = 50f;
        capped.CoolDownTimer = 1f;
        Get<PanelUpgrade>("PanelUpgrade").OpenCanon(capped);
        foreach (string max in new[] { "UpgradeCritique", "UpgradeChanceCritique", "UpgradeCoolDown" }) Get<Button>(max).OnPointerClick(new PointerEventData());
        Assert.Equal(new[] { 2f, 10f, 3f, 10000f }, new[] { canon.Critique, canon.ChanceCritique, canon.CoolDownTimer, Profile.Gold });
        canon.OpenPanelUpgrade();

        // One damage upgrade raises damage from 10 to 11 and the level from 1 to 2. It costs 100
        // gold, saves the new value to PlayerPrefs, and marks the data as not yet synced.
        Get<Button>("UpgradeDamage").OnPointerClick(new PointerEventData());
        Assert.Equal(11f, canon.Damage, 3);
        Assert.Equal(2, canon.DamageLevel);
        Assert.Equal(9900f, Profile.Gold);
        Assert.Equal(11f, PlayerPrefs.GetFloat("Canon1Damage"), 3);
        Assert.False(ApiManager.Instance.synced);
        Assert.Equal("Upgrade", Get<PanelSetting>("PanelSetting").MyAudio.clip.name);

        // Each step adds 0.5 to Critique and 5 to the critical chance, and takes 0.5 off the
        // cooldown. The prices are 150, 200 and 250, so the gold goes from 9900 to 9300.
        canon.UpGradeCritique();
        canon.UpGradeChanceCritique();
        canon.UpGradeCoolDown();
        Assert.Equal(new[] { 2.5f, 15f, 2.5f }, new[] { canon.Critique, canon.ChanceCritique, canon.CoolDownTimer });
        Assert.Equal(9900f - 150 - 200 - 250, Profile.Gold);
        Assert.Equal("X2.5", Get<Text>("ValueCritique").text);

        // Raising Critique from 4.8 stops at the cap of 5 and, as asserted, leaves the gold as it
        // was.
        canon.Critique = 4.8f;
        float gold = Profile.Gold;
        canon.UpGradeCritique();
        Assert.Equal(5f, canon.Critique);
        Assert.Equal(gold, Profile.Gold);
        Assert.Equal("MAX", Get<Text>("UpgradeCritiquePrice").text);

        // The cooldown goes down from 1.2 only as far as its floor of 1.
        canon.CoolDownTimer = 1.2f;
        canon.UpGradeCoolDown();
        Assert.Equal(1f, canon.CoolDownTimer);
        Assert.Equal("MAX", Get<Text>("UpgradeCoolDownPrice").text);

        // With no gold the damage stays at 11, the NoGold sound plays and the gold panel's
        // animation runs.
        Profile.SetGold(0);
        canon.UpGradeDamage();
        Assert.Equal(11f, canon.Damage, 3);
        Assert.Equal("NoGold", Get<PanelSetting>("PanelSetting").MyAudio.clip.name);
        Assert.True(Get<Animation>("PanelGold").isPlaying);
    }

    [Fact]
    public void ProgressIsKeptAcrossStarts()
    {
        Play();
        Assert.Equal(0f, Profile.Gold);
        Assert.Equal(10f, Get<Canon>("Canon1").Damage);
        Assert.True(PlayerPrefs.HasKey("Canon1Damage"));
        Profile.SetGold(5000);
        Profile.Level = 2;
        Get<Canon>("Canon1").UpGradeDamage();
        Get<Canon>("Canon2").UnLocked();
        Get<UltiPower>("Ulti").Damage = 150f;
        ApiManager.Instance.SetName("Bob");
        Quit();

        // After Quit and a new Start, everything set before comes back. The gold is 5000 less one
        // 100 upgrade, which the Gold text shows as "4,900" with a thousands separator.
        Start();
        Assert.Equal(4900f, Profile.Gold);
        Assert.Equal("4,900", Get<Text>("Gold").text);
        Assert.Equal(2, Profile.Level);
        Assert.Equal(11f, Get<Canon>("Canon1").Damage, 3);
        Assert.Equal(CanonStatu.UnLocekd, Get<Canon>("Canon2").CanonStatu);
        Assert.Equal(150f, Get<UltiPower>("Ulti").Damage);
        Assert.Equal("Bob", ApiManager.Instance.Name);

        // No Quit comes before Host.Clear here, so the gold of 7 can only survive through the save
        // made by the pause command.
        Profile.SetGold(7);
        Program.Command("pause", System.IO.TextWriter.Null);
        Host.Clear();
        Start();
        Assert.Equal(7f, Profile.Gold);
    }

    [Fact]
    public void TutorialStepFourChargesTheUltimate()
    {
        // Deleting the saved prefs file makes the game start with the tutorial again.
        File.Delete(Prefs);
        Play();
        CercleCharge cercle = Get<CercleCharge>("Cercle1");
        Step04 step = Get<Step04>("Step04");
        cercle.GetDonwValue();
        Assert.Equal("TutoBarCharge", Get<Animation>("Bar1").clip);
        Frames(3);
        cercle.GetUpValue();
        Assert.True(step.StepAnim.isPlaying);
        Assert.Equal(0f, Get<UltiPower>("Ulti").Charge);

        // Both tutorial shots are full charges that give PERFECT but deal 0 damage. The ultimate
        // hint shows after the first shot only, and after the second the ultimate is ready and the
        // tutorial has ended.
        for (int shot = 1; shot <= 2; shot++)
        {
            Until(() => cercle.Ready);
            cercle.GetDonwValue();
            Until(() => Get<Image>("BarFill1").fillAmount >= 1f);
            Frames(5);
            cercle.GetUpValue();
            Assert.Equal("PERFECT", Get<Text>("Message1").text);
            Assert.Equal(0f, Shots().Last().Damage);
            Assert.Equal(shot == 1, step.UltiHint.activeSelf);
        }
        Assert.True(Get<UltiPower>("Ulti").Ready);
        Assert.True(TutoManager.Instance.EndTuto);
        Quit();

        // Once the tutorial has ended, a new start sets no tutorial clip on the bar and does not
        // play the step's animation.
        Start();
        cercle = Get<CercleCharge>("Cercle1");
        Until(() => GameManager.Instance.GameStatu == GameStatu.Finish);
        cercle.GetDonwValue();
        Assert.Null(Get<Animation>("Bar1").clip);
        Frames(3);
        cercle.GetUpValue();
        Assert.False(Get<Step04>("Step04").StepAnim.isPlaying);
    }
}
