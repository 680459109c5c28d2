/*
 * Damage, its price and its level move together through LevelUpDamage. UpdateValues() resets all
 * three to the Init values and level 1, and UpdateValues(Items) then replays the server's level
 * minus one steps. Save and Load keep the three under UltiDamage, UltiDamagePrice and
 * UltiDamageLevel.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The ultimate power: good shots charge it until it is Ready. Its damage is upgraded as a cannon's,
/// by the "Damage" feature's Step up to its MaxValue.
/// </summary>
public class UltiPower : MonoBehaviour
{
    public FeatureCanon FeaturePower;
    public PanelUpgrade PanelUpgrade;
    public Animation PanelGold;
    public Image ChargeImage;
    public float Charge;
    public bool Ready;

    public int DamageLevel = 1;
    public float Damage;
    public float DamageInit;
    public float DamagePricePower;
    public float DamagePricePowerInit;
    public float TimePower;

    public void AddCharge(float value)
    {
        // Charge is capped at 1, and Ready is set once it gets there; nothing here clears Ready.
        Charge = Mathf.Min(Charge + value, 1f);
        ChargeImage.fillAmount = Charge;
        if (Charge >= 1f)
        {
            Ready = true;
        }
    }

    public void UpGradeDamage()
    {
        // Gold is checked before the cap, so at the cap with enough gold nothing is paid, yet it
        // still saves, refreshes the panel and plays sound 1.
        if (GameManager.Instance.MyPlayerProfile.Gold >= DamagePricePower)
        {
            // At the cap nothing is paid; the panel then shows MAX.
            if (Damage < FeaturePower.MyFeatures.Find(f => f.Name == "Damage").MaxValue)
            {
                ApiManager.Instance.synced = false;
                GameManager.Instance.MyPlayerProfile.SetGold(GameManager.Instance.MyPlayerProfile.Gold - DamagePricePower);
                LevelUpDamage(1);
            }
            Save();
            PanelUpgrade.SetPanelPower(this);
            PanelSetting.Instance.PlaySoundFX(1);
        }
        else
        {
            PanelSetting.Instance.PlaySoundFX(4);
            PanelGold.Play();
        }
    }

    public void LevelUpDamage(int lvl)
    {
        Feature feature = FeaturePower.MyFeatures.Find(f => f.Name == "Damage");

        // Each pass adds Step up to MaxValue and raises the price by StepPrice: from 100 damage at
        // price 500, one level gives 150 at 750 and level 2; the fourth reaches 300, and any
        // further passes stop there.
        for (int i = 0; i < lvl && Damage < feature.MaxValue; i++)
        {
            Damage = Mathf.Min(Damage + feature.Step, feature.MaxValue);
            DamagePricePower = DamagePricePower + DamagePricePower * feature.StepPrice;
            DamageLevel++;
        }
    }

    public void Save()
    {
        PlayerPrefs.SetFloat("UltiDamage", Damage);
        PlayerPrefs.SetFloat("UltiDamagePrice", DamagePricePower);
        PlayerPrefs.SetInt("UltiDamageLevel", DamageLevel);
    }

    public void Load()
    {
        // Missing keys give 0 for damage and price, and 1 for the level.
        Damage = PlayerPrefs.GetFloat("UltiDamage");
        DamagePricePower = PlayerPrefs.GetFloat("UltiDamagePrice");
        DamageLevel = PlayerPrefs.GetInt("UltiDamageLevel", 1);
    }

    public ItemName SyncItem()
    {
        ItemName item = new ItemName();
        item.isLocked = false;
        item.props.damage = DamageLevel;
        return item;
    }

    // update values after receive from server
    public void UpdateValues(Items item)
    {
        UpdateValues();
        // A server level of 1 means no steps; level 3 gives two steps, so damage goes from 100 to
        // 200.
        LevelUpDamage(item.props[0].level - 1);
    }

    public void UpdateValues()
    {
        Damage = DamageInit;
        DamagePricePower = DamagePricePowerInit;
        DamageLevel = 1;
    }
}
