/*
 * Exercises the ultimate power and its upgrade panel in a running game session. Each test starts
 * with Play, looks up scene objects by name with Get, drives them through their methods or button
 * clicks, then checks charge, damage, price, gold and label text. The four tests cover charging
 * from shots, the panel's display and purchase callbacks, paying for damage upgrades up to the
 * cap, and rebuilding values from a server item.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class UltimateTests : GameTest
{
    [Fact]
    public void GoodShotsChargeTheUltimateUntilReady()
    {
        Play();
        UltiPower ulti = Get<UltiPower>("Ulti");
        // Four press-and-release cycles: Ready must stay false after the first three and turn true
        // only after the fourth.
        for (int i = 0; i < 4; i++)
        {
            Get<CercleCharge>("Cercle1").GetDonwValue();
            Frames(10);
            Get<CercleCharge>("Cercle1").GetUpValue();
            Assert.Equal(i == 3, ulti.Ready);
            Frames(32);
        }
        Assert.Equal(1f, ulti.ChargeImage.fillAmount);
        // The charge is already full, so adding 0.25 must leave it clamped at 1 rather than 1.25.
        ulti.AddCharge(0.25f);
        Assert.Equal(1f, ulti.Charge);
    }

    [Fact]
    public void UpgradePanelShowsDamagePriceAndCap()
    {
        Play();
        UltiPower ulti = Get<UltiPower>("Ulti");
        PanelUpgrade upgrade = Get<PanelUpgrade>("PanelUpgrade");
        Get<Button>("UltiBtn").OnPointerClick(new PointerEventData());
        Assert.True(upgrade.PowerUpgrade.activeSelf);
        Assert.Equal("100", Get<Text>("ValueDamagePower").text);
        Assert.Equal("500", Get<Text>("UpgradeDamagePowerPrice").text);
        Assert.Equal(0.5f, Get<Image>("UpgradeDamagePower").color.a);

        ulti.Damage = 300f;
        GameManager.Instance.MyPlayerProfile.SetGold(1000);
        upgrade.SetPanelPower(ulti);
        // At 300 damage the price label switches to MAX and the button alpha goes from 0.5 to 1.
        Assert.Equal("MAX", Get<Text>("UpgradeDamagePowerPrice").text);
        Assert.Equal(1f, Get<Image>("UpgradeDamagePower").color.a);

        int bought = 0;
        // SetTimePower is bound twice, yet one click must invoke the callback only once, so the
        // bindings must not stack.
        upgrade.SetTimePower(() => bought++, 3f, 10f, ulti);
        upgrade.SetTimePower(() => bought++, 3f, 10f, ulti);
        Get<Button>("UpgradeTimePower").OnPointerClick(new PointerEventData());
        Assert.Equal(1, bought);
        Assert.Equal("= X3", Get<Text>("ValueTimePower").text);
        Assert.Equal("300", Get<Text>("ValueDamagePower").text);
        Assert.Equal("5", Get<Text>("UpgradeTimePowerPrice").text);
        // With both values at 10, the click must no longer invoke the callback, leaving bought at
        // 1.
        upgrade.SetTimePower(() => bought++, 10f, 10f, ulti);
        Get<Button>("UpgradeTimePower").OnPointerClick(new PointerEventData());
        Assert.Equal(1, bought);

        upgrade.ClosePower();
        Assert.False(upgrade.PowerUpgrade.activeSelf);
        Assert.False(upgrade.PanelGold.activeSelf);
    }

    [Fact]
    public void UpgradePaysRaisesDamageAndStopsAtTheCap()
    {
        Play();
        UltiPower ulti = Get<UltiPower>("Ulti");
        PlayerProfile profile = GameManager.Instance.MyPlayerProfile;
        Get<PanelUpgrade>("PanelUpgrade").OpenPower(ulti);
        profile.SetGold(2000);
        // One damage purchase with 2000 gold: damage goes from 100 to 150, gold from 2000 to 1500,
        // and the price from 500 to 750 (×1.5). The new damage is also written to PlayerPrefs.
        Get<Button>("UpgradeDamagePower").OnPointerClick(new PointerEventData());
        Assert.Equal(150f, ulti.Damage);
        Assert.Equal(1500f, profile.Gold);
        Assert.Equal(750f, ulti.DamagePricePower);
        Assert.Equal(150f, PlayerPrefs.GetFloat("UltiDamage"));
        Assert.Equal("150", Get<Text>("ValueDamagePower").text);
        Assert.Equal("750", Get<Text>("UpgradeDamagePowerPrice").text);
        Assert.False(ApiManager.Instance.synced);

        // 280 plus 50 would exceed the cap, so damage stops at 300. This step costs 750, leaving
        // 750 gold.
        ulti.Damage = 280f;
        ulti.UpGradeDamage();
        Assert.Equal(300f, ulti.Damage);
        Assert.Equal("MAX", Get<Text>("UpgradeDamagePowerPrice").text);
        // At the cap, a further upgrade takes no gold.
        ulti.UpGradeDamage();
        Assert.Equal(750f, profile.Gold);

        // With 10 gold the upgrade is refused, and the NoGold sound and the gold panel animation
        // play instead.
        profile.SetGold(10);
        ulti.Damage = 100f;
        ulti.UpGradeDamage();
        Assert.Equal(100f, ulti.Damage);
        Assert.Equal("NoGold", Get<PanelSetting>("PanelSetting").MyAudio.clip.name);
        Assert.True(Get<Animation>("PanelGold").isPlaying);
    }

    [Fact]
    public void ValuesAreRebuiltFromServerItemsResetAndSent()
    {
        Play();
        UltiPower ulti = Get<UltiPower>("Ulti");
        Items item = new Items();
        // Level 3 traces to damage 100 + 2×50 = 200 and price 500 × 1.5² = 1125.
        item.props.Add(new Props { name = "damage", level = 3 });
        ulti.UpdateValues(item);
        Assert.Equal(200f, ulti.Damage);
        Assert.Equal(3, ulti.DamageLevel);
        Assert.Equal(1125f, ulti.DamagePricePower);
        Assert.Equal(3, ulti.SyncItem().props.damage);
        Assert.False(ulti.SyncItem().isLocked);

        // With no item, the values return to their defaults: 100 damage, 500 price, level 1.
        ulti.UpdateValues();
        Assert.Equal(new List<float> { 100f, 500f, 1f }, new List<float> { ulti.Damage, ulti.DamagePricePower, ulti.DamageLevel });
    }
}
