/*
 * Runs one cannon: it fires projectiles whose damage comes from the charge value, a critical roll
 * and the current strike count, and it owns the lock state, the store purchase and four upgradable
 * stats (damage, critical chance, critical damage, cooldown). Each stat keeps a value, a price and
 * a level. The LevelUp methods apply the Feature rules from FeatureCanon, and the UpGrade methods
 * wrap them with the gold check, saving and button refresh. State persists in PlayerPrefs under
 * keys built from NameCanon. Server sync goes through SyncItem and UpdateValues, which reset to
 * the Init fields and replay level-ups.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using SciFiArsenal;
using DG.Tweening;


	
public class Canon : MonoBehaviour {
    [Header("Controler Params")]
    public GameObject Controler;
    public GameObject ControlerCoolDwon;
    public CercleCharge MyCercleCharge;
    /// <summary>
    /// Prefix for every PlayerPrefs key and the localization key for the store name, so each cannon
    /// needs its own value.
    /// </summary>
    public string NameCanon;
    public CanonStatu CanonStatu;
    /// <summary>
    /// Starting lock state that the parameterless UpdateValues restores.
    /// </summary>
    public CanonStatu CanonStatuInit;
    public int Prize;
    /// <summary>
    /// A free cannon loads as unlocked whatever is saved, and opens the upgrade panel directly.
    /// </summary>
    public bool FreeCanon;

    [Header("Store Params")]
    public Image LockedImage;

    public PanelBuy PanelBuy;
    public PanelPopup PanelPopup;
    public PanelUpgrade PanelUpgrade;
    public Animation PanelGold;

    [Header("Stat Params")]

    public float LevelDamage;
    public FeatureCanon FeatureCanon;
    public Color MyColor;
    /// <summary>
    /// Profile level needed before the buy panel opens; it is also the label shown while the cannon
    /// is locked.
    /// </summary>
    public int LevelUnlock;
    public Text NameStore;

    [Space]
    public int DamageLevel = 1;

    /// <summary>
    /// Each stat has a current value, an Init value restored by InitValues, and a Price that is the
    /// cost of the next level.
    /// </summary>
    public float Damage;
    public float DamageInit;
    public float DamagePrice;
    public float DamagePriceInit;

    [Space]
    public int ChanceCritiqueLevel = 1;

    /// <summary>
    /// Percent on the 0 to 100 scale rolled by DamageCritique.
    /// </summary>
    public float ChanceCritique;
    public float ChanceCritiqueInit;
    public float ChanceCritiquePrice;
    public float ChanceCritiquePriceInit;

    [Space]
    public int CritiqueLevel = 1;

    public float Critique;
    public float CritiqueInit;
    public float CritiquePrice;
    public float CritiquePriceInit;

    [Space]
    public int CoolDownLevel = 1;

    /// <summary>
    /// Seconds CercleCharge waits after a shot; upgrades lower it toward the Cooldown feature's
    /// MaxValue.
    /// </summary>
    public float CoolDownTimer;
    public float CoolDownTimerInit;
    public float CoolDownTimerPrice;
    public float CoolDownTimerPriceInit;


    [Header("Projectile Params")]
    public List<GameObject> Projectiles;
    public GameObject Projectile;
    public Transform PivotProjectile;
    public GameObject TargetProjectile;
    public float Speed;
    public Transform Target;

 
    public void Init()
    {
        MyCercleCharge.Init();
    }

    /// <summary>
    /// Damage is Damage times the charge value, times Critique on a critical roll, times the strike
    /// count. With Damage 100, value 0.9, Critique 2 and 3 strikes, that is 90, then 180, then 540.
    /// </summary>
    public void Fire(float value)
    {

        GameObject clone = Instantiate(Projectile, PivotProjectile.position, Quaternion.identity) as GameObject;
        // One index serves both the marker and the aim, so both point at the same child; Target
        // needs at least one child.
        int index = Random.Range(0, Target.childCount);
        GameObject Cible = Instantiate(TargetProjectile, Target.GetChild(index).position, Quaternion.identity) as GameObject;

        clone.transform.LookAt(Target.GetChild(index).position, Vector3.up);

        float damage = Damage * value;

        if (DamageCritique(value))
        {
            damage *= Critique;
            clone.GetComponent<SciFiProjectileScript>().DamageCritique = true;
        }

        clone.GetComponent<SciFiProjectileScript>().Damage = damage * GameManager.Instance.MyStrike.StrikeNbr;
        clone.GetComponent<SciFiProjectileScript>().MyColor = MyColor;
        clone.GetComponent<SciFiProjectileScript>().TargetProjectile = Cible;
        clone.GetComponent<Rigidbody>().AddForce(clone.transform.forward * Speed);
    }

    /// <summary>
    /// The int overload excludes the upper bound, so the roll is 0 to 100, and a critical needs a
    /// charge of at least 0.8. With ChanceCritique 20 and value 0.85, rolls 0 to 20 succeed, 21 of
    /// 101 outcomes; with value 0.7 the hit is never critical.
    /// </summary>
    public bool DamageCritique(float value)
    {
        float rand = Random.Range(0, 101);

        if (value < 0.8)
            return false;

        if (rand <= ChanceCritique)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Shows the controls, hides the lock image and registers the cannon in ActiveCanon; the
    /// Contains check keeps repeated calls from adding duplicates.
    /// </summary>
    public void Active()
    {
        Controler.SetActive(true);
        MyCercleCharge.Active();
        ControlerCoolDwon.SetActive(true);
        LockedImage.gameObject.SetActive(false);

        UpdateText();

        if (!GameManager.Instance.MyPlayer.ActiveCanon.Contains(this))
        {
            GameManager.Instance.MyPlayer.ActiveCanon.Add(this);
        }
    }

    /// <summary>
    /// Unlocked cannons show their localized name; any other state shows the localized word for
    /// level followed by LevelUnlock.
    /// </summary>
    public void UpdateText()
    {
     

        if (CanonStatu == CanonStatu.UnLocekd)
        {
            NameStore.text = LocalizationManager.instance.GetLocalizedValue(NameCanon);
            return;
        }

        NameStore.text = LocalizationManager.instance.GetLocalizedValue("level") + " " +  LevelUnlock;

    }

    public void DesActive()
    {
        Controler.SetActive(true);
        MyCercleCharge.DesActive();
        ControlerCoolDwon.SetActive(false);
        LockedImage.gameObject.SetActive(true);
        UpdateText();


        if (GameManager.Instance.MyPlayer.ActiveCanon.Contains(this))
        {
            GameManager.Instance.MyPlayer.ActiveCanon.Remove(this);
        }
    }

    /// <summary>
    /// Wraps by remainder once the level reaches the list size. With three prefabs, level 1 uses
    /// index 1, level 3 uses index 0 and level 4 uses index 1.
    /// </summary>
    public void SetProjectile()
    {
        if(DamageLevel < Projectiles.Count)
        {
            Projectile = Projectiles[DamageLevel];
        }
        else
        {
            Projectile = Projectiles[DamageLevel % Projectiles.Count]; 
        }

       
    }

    /// <summary>
    /// Below LevelUnlock only a popup opens; otherwise the buy panel gets Buy as its confirm
    /// callback.
    /// </summary>
    public void OpenPanelBuy()
    {
        if(GameManager.Instance.MyPlayerProfile.Level < LevelUnlock)
        {
            PanelPopup.Open("unlock in level" + LevelUnlock);
            return;
        }

        PanelBuy.Open(LocalizationManager.instance.GetLocalizedValue(NameCanon), Prize.ToString(), Buy);

    }

    /// <summary>
    /// Gold equal to Prize is enough; the panel closes before either outcome.
    /// </summary>
    public void Buy()
    {
        PanelBuy.Close();

        if (GameManager.Instance.MyPlayerProfile.Gold >= Prize)
        {
            GameManager.Instance.MyPlayerProfile.SetGold(GameManager.Instance.MyPlayerProfile.Gold - Prize);
            UnLocked();
            return;
        }

         PanelPopup.Open("Need Floos");


    }

    /// <summary>
    /// Writes the unlocked state and the current damage to PlayerPrefs at once, then activates.
    /// </summary>
    public void UnLocked()
    {
        CanonStatu = CanonStatu.UnLocekd;
        PlayerPrefs.SetInt(NameCanon, (int)CanonStatu);
        PlayerPrefs.SetFloat(NameCanon + "Damage", Damage);
        Active();
    }

    /// <summary>
    /// A locked cannon opens the buy panel only once its unlock level is reached; otherwise nothing
    /// happens.
    /// </summary>
    public void OpenPanelUpgrade()
    {
        if(FreeCanon)
        {
            PanelUpgrade.OpenCanon(this);
            PanelGold.Stop();
        }
        else if(CanonStatu == CanonStatu.UnLocekd)
        {
            PanelUpgrade.OpenCanon(this); 
        }
        else if(LevelUnlock <= GameManager.Instance.MyPlayerProfile.Level)
        {
            PanelBuy.Open(LocalizationManager.instance.GetLocalizedValue(NameCanon), Prize.ToString(), Buy);
        }
        
    }

    /// <summary>
    /// Order matters: the level rises before SetProjectile so the prefab matches the new level, and
    /// both happen before saving. Without enough gold, sound 4 and the gold animation play instead.
    /// </summary>
    public void UpGradeDamage()
    {
        if (GameManager.Instance.MyPlayerProfile.Gold >= DamagePrice)
        {
            ApiManager.Instance.synced = false;
            GameManager.Instance.MyPlayerProfile.SetGold(GameManager.Instance.MyPlayerProfile.Gold -  DamagePrice);
            LevelUpDamage(1); 
            SetProjectile();
            SaveDamage();
            UpdateItemUpgrade();

            PanelSetting.Instance.PlaySoundFX(1);
        }
        else
        {
           PanelSetting.Instance.PlaySoundFX(4);
            PanelGold.Play();
        }
    }

    /// <summary>
    /// Each level multiplies damage by 1 + Step and price by 1 + StepPrice. With Damage 10 and Step
    /// 0.1, two levels give 11, then 12.1. A lvl of zero or less changes nothing but still rewrites
    /// both labels. Needs a Feature named Damage.
    /// </summary>
    public void LevelUpDamage(int lvl)
    {
        Feature feature = FeatureCanon.MyFeatures.Find(f => f.Name == "Damage");

        for (int i = 0; i < lvl; i++)
        {
            Damage = Damage + Damage * feature.Step;
            DamagePrice = DamagePrice + DamagePrice * feature.StepPrice;
            DamageLevel++;
        }

        PanelUpgrade.ValueDamage.text = KMBhelper.KMBMaker(Damage);
        PanelUpgrade.UpgradeDamage.transform.GetChild(0).GetComponent<Text>().text = Mathf.Round(DamagePrice).ToString();
    }

    /// <summary>
    /// Gold is charged only while another full step fits below MaxValue. At the cap,
    /// LevelUpChanceCritique clamps and shows the max state, and the label, save and sound still
    /// run.
    /// </summary>
    public void UpGradeChanceCritique()
    {
        if (GameManager.Instance.MyPlayerProfile.Gold >= ChanceCritiquePrice)
        {
            Feature feature = FeatureCanon.MyFeatures.Find(f => f.Name == "CriticalChance");

            if (ChanceCritique + feature.Step < feature.MaxValue)
            {
                ApiManager.Instance.synced = false;
                GameManager.Instance.MyPlayerProfile.SetGold(GameManager.Instance.MyPlayerProfile.Gold - ChanceCritiquePrice);

            }


            LevelUpChanceCritique(1);
            PanelUpgrade.ValueChanceCritique.text = KMBhelper.KMBMaker(ChanceCritique) + "%";
            SaveChanceCritique();
            UpdateItemUpgrade();
            PanelSetting.Instance.PlaySoundFX(1);
        }
        else
        {
            PanelSetting.Instance.PlaySoundFX(4);
            PanelGold.Play();
        }
    }

    /// <summary>
    /// Adds Step while the result stays strictly below MaxValue; otherwise it clamps to MaxValue,
    /// calls MaxChance and stops. From 28 with Step 5 and MaxValue 30, 33 is not below 30, so the
    /// value becomes 30. The price label changes only while another step still fits.
    /// </summary>
    public void LevelUpChanceCritique(int lvl)
    {
        Feature feature = FeatureCanon.MyFeatures.Find(f => f.Name == "CriticalChance");

        for (int i = 0; i < lvl; i++)
        {
            if (ChanceCritique + feature.Step < feature.MaxValue)
            {
                ChanceCritique = ChanceCritique + feature.Step;
                ChanceCritiquePrice = ChanceCritiquePrice + ChanceCritiquePrice * feature.StepPrice;
                ChanceCritiqueLevel++;
            }
            else
            {
                ChanceCritique = feature.MaxValue;
                PanelUpgrade.MaxChance();
                break;

            }

        }

        if (ChanceCritique + feature.Step < feature.MaxValue)
        {
            PanelUpgrade.UpgradeChanceCritique.transform.GetChild(0).GetComponent<Text>().text = KMBhelper.KMBMaker(ChanceCritiquePrice);

        }



     
       

    }

    /// <summary>
    /// Same flow as the critical-chance upgrade, using the CriticalDamage feature and
    /// CritiquePrice.
    /// </summary>
    public void UpGradeCritique()
    {
       
        if (GameManager.Instance.MyPlayerProfile.Gold >= CritiquePrice)
        {

            Feature feature = FeatureCanon.MyFeatures.Find(f => f.Name == "CriticalDamage");

            if (Critique + feature.Step < feature.MaxValue)
            {
                ApiManager.Instance.synced = false;

                GameManager.Instance.MyPlayerProfile.SetGold(GameManager.Instance.MyPlayerProfile.Gold - CritiquePrice);

            }


            LevelUpCritique(1);
            PanelUpgrade.ValueCrituqe.text = "X" + KMBhelper.KMBMaker(Critique);
            SaveCritique();
            UpdateItemUpgrade();
            PanelSetting.Instance.PlaySoundFX(1);
        }

        else
        {
            PanelSetting.Instance.PlaySoundFX(4);
            PanelGold.Play();
        }
    }

    /// <summary>
    /// Same capped additive rule, calling MaxCritique at the cap: 1.8 with Step 0.5 and MaxValue 2
    /// becomes 2.
    /// </summary>
    public void LevelUpCritique(int lvl)
    {
        Feature feature = FeatureCanon.MyFeatures.Find(f => f.Name == "CriticalDamage");

        for (int i = 0; i < lvl; i++)
        {
            if (Critique + feature.Step < feature.MaxValue)
            {
                Critique = Critique + feature.Step;
                CritiquePrice = CritiquePrice + CritiquePrice * feature.StepPrice;
                CritiqueLevel++;
            }
            else
            {
                Critique = feature.MaxValue;
                PanelUpgrade.MaxCritique();
                break;

            }

        }

        if (Critique + feature.Step < feature.MaxValue)
        {
            PanelUpgrade.UpgradeCritique.transform.GetChild(0).GetComponent<Text>().text = KMBhelper.KMBMaker(CritiquePrice);

        }





     
    }

    /// <summary>
    /// Cooldown falls instead of rising, so MaxValue acts as a floor; gold is charged only while
    /// one more step stays above it.
    /// </summary>
    public void UpGradeCoolDown()
    {
        if (GameManager.Instance.MyPlayerProfile.Gold >= CoolDownTimerPrice)
        {

            Feature feature = FeatureCanon.MyFeatures.Find(f => f.Name == "Cooldown");

            if(CoolDownTimer - feature.Step > feature.MaxValue)
            {
                ApiManager.Instance.synced = false;

                GameManager.Instance.MyPlayerProfile.SetGold(GameManager.Instance.MyPlayerProfile.Gold - CoolDownTimerPrice);
            }
           

            LevelUpCoolDown(1);
            PanelUpgrade.ValueCoolDown.text = KMBhelper.KMBMaker(CoolDownTimer) + "s";
            SaveCoolDownTimer();
            UpdateItemUpgrade();
            PanelSetting.Instance.PlaySoundFX(1);
        }

        else
        {
            PanelSetting.Instance.PlaySoundFX(4);
            PanelGold.Play();
        }
    }

    /// <summary>
    /// From 3 s with Step 0.5 and floor 1, the value goes 2.5, 2, 1.5. The next result, 1, is not
    /// above 1, so it is set to 1, MaxCooldown runs and the loop stops.
    /// </summary>
    void LevelUpCoolDown(int lvl)
    {
        Feature feature = FeatureCanon.MyFeatures.Find(f => f.Name == "Cooldown");

        for (int i = 0; i < lvl; i++)
        {
            if (CoolDownTimer - feature.Step > feature.MaxValue)
            {
                CoolDownTimer = CoolDownTimer - feature.Step;
                CoolDownTimerPrice = CoolDownTimerPrice + CoolDownTimerPrice * feature.StepPrice;
                CoolDownLevel++;
            }
            else
            {
                CoolDownTimer = feature.MaxValue;
                PanelUpgrade.MaxCooldown();
                break;
            }
        }

        if (CoolDownTimer - feature.Step > feature.MaxValue)
        {
            PanelUpgrade.UpgradeCoolDown.transform.GetChild(0).GetComponent<Text>().text = KMBhelper.KMBMaker(CoolDownTimerPrice);

        }

        
    }

    /// <summary>
    /// Fades every upgrade button whose price exceeds current gold and unfades the rest; a price
    /// equal to gold counts as affordable.
    /// </summary>
    public void UpdateItemUpgrade()
    {

        if (CoolDownTimerPrice > GameManager.Instance.MyPlayerProfile.Gold)
        {
            PanelUpgrade.UpgradeCoolDown.GetComponent<ItemUpgrade>().FadeOn();
        }
        else
        {
            PanelUpgrade.UpgradeCoolDown.GetComponent<ItemUpgrade>().FadeOff();
        }

        if (CritiquePrice > GameManager.Instance.MyPlayerProfile.Gold)
        {
            PanelUpgrade.UpgradeCritique.GetComponent<ItemUpgrade>().FadeOn();
        }
        else
        {
            PanelUpgrade.UpgradeCritique.GetComponent<ItemUpgrade>().FadeOff();
        }

        if (ChanceCritiquePrice > GameManager.Instance.MyPlayerProfile.Gold)
        {
            PanelUpgrade.UpgradeChanceCritique.GetComponent<ItemUpgrade>().FadeOn();
        }
        else
        {
            PanelUpgrade.UpgradeChanceCritique.GetComponent<ItemUpgrade>().FadeOff();
        }

        if (DamagePrice > GameManager.Instance.MyPlayerProfile.Gold)
        {
            PanelUpgrade.UpgradeDamage.GetComponent<ItemUpgrade>().FadeOn();
        }
        else
        {
            PanelUpgrade.UpgradeDamage.GetComponent<ItemUpgrade>().FadeOff();
        }
    }





    public void SaveCoolDownTimer()
    {
        PlayerPrefs.SetFloat(NameCanon + "CoolDownTimer", CoolDownTimer);
        PlayerPrefs.SetFloat(NameCanon + "CoolDownTimerPrice", CoolDownTimerPrice);
        PlayerPrefs.SetInt(NameCanon + "CoolDownTimerLevel", CoolDownLevel);

    }

    /// <summary>
    /// Missing keys read as 0 for value and price but 1 for the level, since only the level passes
    /// a default.
    /// </summary>
    public void LoadCoolDownTimer()
    {
        CoolDownTimer = PlayerPrefs.GetFloat(NameCanon + "CoolDownTimer");
        CoolDownTimerPrice = PlayerPrefs.GetFloat(NameCanon + "CoolDownTimerPrice");
        CoolDownLevel = PlayerPrefs.GetInt(NameCanon + "CoolDownTimerLevel", 1);


    }

    public void SaveChanceCritique()
    {
        PlayerPrefs.SetFloat(NameCanon + "ChanceCritique", ChanceCritique);
        PlayerPrefs.SetFloat(NameCanon + "ChanceCritiquePrice", ChanceCritiquePrice);
        PlayerPrefs.SetInt(NameCanon + "ChanceCritiqueLevel", ChanceCritiqueLevel);

    }

    public void LoadChanceCritique()
    {
        ChanceCritique = PlayerPrefs.GetFloat(NameCanon + "ChanceCritique");
        ChanceCritiquePrice = PlayerPrefs.GetFloat(NameCanon + "ChanceCritiquePrice");
        ChanceCritiqueLevel = PlayerPrefs.GetInt(NameCanon + "ChanceCritiqueLevel" , 1);

    }

    public void SaveCritique()
    {
        PlayerPrefs.SetFloat(NameCanon + "Critique", Critique);
        PlayerPrefs.SetFloat(NameCanon + "CritiquePrice", CritiquePrice);
        PlayerPrefs.SetInt(NameCanon + "CritiqueLevel", CritiqueLevel);

    }

    public void LoadCritique()
    {
        Critique = PlayerPrefs.GetFloat(NameCanon + "Critique");
        CritiquePrice = PlayerPrefs.GetFloat(NameCanon + "CritiquePrice");
        CritiqueLevel = PlayerPrefs.GetInt(NameCanon + "CritiqueLevel" , 1);

    }

    /// <summary>
    /// LevelDamage is stored under the plain Level suffix.
    /// </summary>
    public void SaveDamage()
    {
        PlayerPrefs.SetFloat(NameCanon + "Damage", Damage);
        PlayerPrefs.SetFloat(NameCanon + "Level", LevelDamage);
        PlayerPrefs.SetFloat(NameCanon + "DamagePrice", DamagePrice);
        PlayerPrefs.SetInt(NameCanon + "DamageLevel", DamageLevel);
    }

    /// <summary>
    /// SetProjectile runs after loading so the prefab matches the restored level.
    /// </summary>
    public void LoadDamage()
    {
      
        Damage = PlayerPrefs.GetFloat(NameCanon + "Damage");
        LevelDamage  = PlayerPrefs.GetFloat(NameCanon + "Level");
        DamagePrice = PlayerPrefs.GetFloat(NameCanon + "DamagePrice");
        DamageLevel = PlayerPrefs.GetInt(NameCanon + "DamageLevel",1);
        SetProjectile();
   
    }


    public void SaveStatu()
    {
        PlayerPrefs.SetInt(NameCanon, (int)CanonStatu);
    }

    /// <summary>
    /// Non-free cannons cast their saved int back to CanonStatu; any state other than Locked
    /// activates.
    /// </summary>
    public void LoadStatu()
    {
        if (!FreeCanon)
        {
            CanonStatu = (CanonStatu)PlayerPrefs.GetInt(NameCanon);
        }
        else
        {
            CanonStatu = CanonStatu.UnLocekd;
        }

        if (CanonStatu != CanonStatu.Locked)
        {
            Active();
        }
        else
        {
            DesActive();
        }
    }

    public void Save()
    {
        SaveDamage();
        SaveStatu();
        SaveChanceCritique();
        SaveCritique();
        SaveCoolDownTimer();
    }

    /// <summary>
    /// Status loads first, so Active or DesActive runs before the stats are restored.
    /// </summary>
    public void Load()
    {
        LoadStatu();
        LoadDamage();
        LoadChanceCritique();
        LoadCritique();
        LoadCoolDownTimer();
    }

    /// <summary>
    /// Sends only the lock flag and the four levels; UpdateValues rebuilds values and prices from
    /// levels.
    /// </summary>
    public ItemName SyncItem()
    {
        ItemName item = new ItemName();

        item.isLocked = CanonStatu == CanonStatu.Locked;
        item.props.cooldown = CoolDownLevel;
        item.props.critical_chance = ChanceCritiqueLevel;
        item.props.critical_damage = CritiqueLevel;
        item.props.damage = DamageLevel;


        return item;
    }

    // update values after receive from server
    public void UpdateValues(Items item)
    {
        // Rebuilds from the Init values by replaying level minus one steps per stat, so a server
        // damage level of 4 gives three compound steps.
        CanonStatu =  item.isLocked ? CanonStatu.Locked: CanonStatu.UnLocekd;

        if (item.isLocked)
        {
            DesActive();
        }
        else
        {
            Active();
        }

        InitValues();

        // props are read by position: damage, critical damage, critical chance, cooldown.
        LevelUpDamage(item.props[0].level - 1);
        LevelUpCritique(item.props[1].level -1);
        LevelUpChanceCritique(item.props[2].level - 1);
        LevelUpCoolDown(item.props[3].level - 1);


    }

    /// <summary>
    /// Restores CanonStatuInit and the level-1 values without replaying any levels.
    /// </summary>
    public void UpdateValues()
    {
        CanonStatu = CanonStatuInit;

        if (CanonStatu == CanonStatu.Locked)
        {
            DesActive();
        }
        else
        {
            Active();
        }

        InitValues();
    }
    void InitValues()
    {
        // init valus
        Damage = DamageInit;
        Critique = CritiqueInit;
        ChanceCritique = ChanceCritiqueInit;
        CoolDownTimer = CoolDownTimerInit;
        DamageLevel = 1;
        CritiqueLevel = 1;
        ChanceCritiqueLevel = 1;
        CoolDownLevel = 1;

        DamagePrice = DamagePriceInit;
        CritiquePrice = CritiquePriceInit;
        ChanceCritiquePrice = ChanceCritiquePriceInit;
        CoolDownTimerPrice = CoolDownTimerPriceInit;
    }
}
