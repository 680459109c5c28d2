/*
 * Drives an upgrade panel that shows either a cannon's stats or an ultimate power's stats, with
 * each row pairing a value label and a buy button. The Open methods first refresh the rows from
 * the given object. They then play the backdrop animation, show the sub-panel and the gold
 * display, and turn this panel's Image into a half-transparent click blocker. The Close methods
 * undo those steps. Each row refresh greys its button when the price exceeds the profile's gold,
 * then rewires the click to either the supplied upgrade action or, once the stat hits its limit,
 * the empty NoThing handler with a "MAX" caption.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class PanelUpgrade : MonoBehaviour {
    public GameObject CanonUpgrade;
    public Animation SpaceMotion;
    public GameObject PowerUpgrade;
    public GameObject PanelGold;
    public Button UpgradeDamage, UpgradeCritique, UpgradeChanceCritique, UpgradeCoolDown, UpgradeDamagePower, UpgradeTimePower;
    public Text ValueDamage, ValueCrituqe, ValueChanceCritique, ValueCoolDown, ValueDamgePower, ValueTimePower, Name;
    /// <summary>
    /// Labels are refreshed from the cannon before the sub-panel is shown.
    /// </summary>
    public void OpenCanon(Canon canon) {
        SetPanelCanon (canon);
        SpaceMotion.Play ("CloseStatic");
        CanonUpgrade.SetActive (true);
        PanelGold.SetActive (true);
        // A zero-duration fade sets alpha to 0.5 at once, and with raycastTarget on, the dimmed
        // Image catches clicks meant for UI behind it.
        transform.GetComponent<Image> ().DOFade (0.5f, 0f);
        transform.GetComponent<Image> ().raycastTarget = true;
        PanelSetting.Instance.PlaySoundFX (3);
    }
    public void OpenPower(UltiPower power) {
        SetPanelPower (power);
        SpaceMotion.Play ("CloseStatic");
        PowerUpgrade.SetActive (true);
        PanelGold.SetActive (true);
        transform.GetComponent<Image> ().DOFade (0.5f, 0f);
        transform.GetComponent<Image> ().raycastTarget = true;
        PanelSetting.Instance.PlaySoundFX (3);
    }
    public void CloseCanon() {
        SpaceMotion.Play ("OpenStatic");
        CanonUpgrade.SetActive (false);
        PanelGold.SetActive (false);
        // Alpha 0 and raycastTarget off make the backdrop invisible and let clicks pass through
        // again.
        transform.GetComponent<Image> ().DOFade (0f, 0f);
        transform.GetComponent<Image> ().raycastTarget = false;
        PanelSetting.Instance.PlaySoundFX (2);
    }
    public void ClosePower() {
        SpaceMotion.Play ("OpenStatic");
        PanelGold.SetActive (false);
        PowerUpgrade.SetActive (false);
        transform.GetComponent<Image> ().DOFade (0f, 0f);
        transform.GetComponent<Image> ().raycastTarget = false;
        PanelSetting.Instance.PlaySoundFX (2);
    }
    public void SetPanelPower(UltiPower power) {
        
        // Only the damage row is refreshed here, and its limit comes from the feature named
        // exactly "Damage", which must be in the list.
        Feature damagePowerFeature = power.FeaturePower.MyFeatures.Find (f => f.Name == "Damage");
        SetDamagePower (power.UpGradeDamage, power.Damage, damagePowerFeature.MaxValue, power);
    }
    public void SetDamagePower(UnityEngine.Events.UnityAction action, float Damage, float maxValue, UltiPower power){
        ValueDamgePower.text = KMBhelper.KMBMaker (Damage);
        // A price strictly above gold triggers FadeOn, while equal gold counts as affordable and
        // gets FadeOff.
        if (power.DamagePricePower > GameManager.Instance.MyPlayerProfile.Gold)
            UpgradeDamagePower.GetComponent<ItemUpgrade> ().FadeOn ();
        else
            UpgradeDamagePower.GetComponent<ItemUpgrade> ().FadeOff ();
        // Clearing first keeps repeated refreshes from stacking handlers, so one click runs the
        // upgrade once.
        UpgradeDamagePower.onClick.RemoveAllListeners ();
        // Reaching the limit swaps in the empty NoThing handler and shows "MAX" on the button's
        // first child Text instead of the price.
        if (Damage >= maxValue){
            UpgradeDamagePower.onClick.AddListener (NoThing);
            UpgradeDamagePower.transform.GetChild (0).GetComponent<Text> ().text = "MAX";
        }
        else{
            UpgradeDamagePower.transform.GetChild(0).GetComponent<Text>().text = KMBhelper.KMBMaker(power.DamagePricePower);
            UpgradeDamagePower.onClick.AddListener (action);
        }

    }
    public void SetTimePower(UnityEngine.Events.UnityAction action, float time, float maxValue, UltiPower power){
        // Shows the multiplier, so a time of 2 gives "= X2".
        ValueTimePower.text = "= X" + time;
        UpgradeTimePower.onClick.RemoveAllListeners ();
        if (time >= maxValue){
            UpgradeTimePower.onClick.AddListener (NoThing);
            UpgradeTimePower.transform.GetChild (0).GetComponent<Text> ().text = "MAX";
        }
        else{
            // The button caption is power.TimePower rounded to the nearest whole number, so 2.6
            // shows "3".
            UpgradeTimePower.transform.GetChild (0).GetComponent<Text> ().text = Mathf.Round(power.TimePower).ToString();
            UpgradeTimePower.onClick.AddListener (action);
        }
    }
    /// <summary>
    /// Damage has no limit check, while the other three rows look up their limits by feature name
    /// in the cannon's feature list.
    /// </summary>
    public void SetPanelCanon(Canon canon) {

        SetDamage (canon.UpGradeDamage, canon.Damage,canon);

        Feature critiqueFeature = canon.FeatureCanon.MyFeatures.Find (f => f.Name == "CriticalDamage");
        SetCritique (canon.UpGradeCritique, canon.Critique,critiqueFeature.MaxValue,canon);

        Feature chanceCritiqueFeature = canon.FeatureCanon.MyFeatures.Find (f =>f.Name == "CriticalChance");
        SetChanceCritique (canon.UpGradeChanceCritique, canon.ChanceCritique, chanceCritiqueFeature.MaxValue, canon);

        Feature cooldownFeature = canon.FeatureCanon.MyFeatures.Find (f => f.Name == "Cooldown");
        SetCoolDown (canon.UpGradeCoolDown,canon.CoolDownTimer,cooldownFeature.MaxValue,canon);

    }
    public void SetName(string name){
        Name.text = name;
    }

    /// <summary>
    /// Unlike the other rows, damage is never capped, so the action is always installed and the
    /// price always shown.
    /// </summary>
    public void SetDamage(UnityEngine.Events.UnityAction action,float damage,Canon canon){
        if (canon.DamagePrice > GameManager.Instance.MyPlayerProfile.Gold)
            UpgradeDamage.GetComponent<ItemUpgrade> ().FadeOn ();
        else
            UpgradeDamage.GetComponent<ItemUpgrade> ().FadeOff ();
        ValueDamage.text = KMBhelper.KMBMaker(damage);
        UpgradeDamage.onClick.RemoveAllListeners ();
        UpgradeDamage.onClick.AddListener (action);
        UpgradeDamage.transform.GetChild(0).GetComponent<Text> ().text =  KMBhelper.KMBMaker(canon.DamagePrice) ;

    }
    public void SetCritique(UnityEngine.Events.UnityAction action,float critique, float maxValue, Canon canon){
        ValueCrituqe.text = "X" + KMBhelper.KMBMaker(critique);
        if (canon.CritiquePrice > GameManager.Instance.MyPlayerProfile.Gold)
            UpgradeCritique.GetComponent<ItemUpgrade> ().FadeOn ();
        else
            UpgradeCritique.GetComponent<ItemUpgrade> ().FadeOff ();
        // At the limit, MaxCritique does its own listener clearing, which is why
        // RemoveAllListeners sits only in the else branch.
        if (critique >= maxValue){
            MaxCritique ();
        }
            
        else{
            UpgradeCritique.transform.GetChild (0).GetComponent<Text> ().text = KMBhelper.KMBMaker(canon.CritiquePrice);
            UpgradeCritique.onClick.RemoveAllListeners ();
            UpgradeCritique.onClick.AddListener (action);
        }
    }
    public void SetChanceCritique(UnityEngine.Events.UnityAction action ,float chanceCritique, float maxValue, Canon canon){
        ValueChanceCritique.text = KMBhelper.KMBMaker(chanceCritique) + "%";
        if (canon.ChanceCritiquePrice > GameManager.Instance.MyPlayerProfile.Gold)
            UpgradeChanceCritique.GetComponent<ItemUpgrade> ().FadeOn ();
        else
            UpgradeChanceCritique.GetComponent<ItemUpgrade> ().FadeOff ();
        if (chanceCritique >= maxValue){
            MaxChance ();
        }
        else {
            UpgradeChanceCritique.transform.GetChild (0).GetComponent<Text> ().text = KMBhelper.KMBMaker(canon.ChanceCritiquePrice);
            UpgradeChanceCritique.onClick.RemoveAllListeners ();
            UpgradeChanceCritique.onClick.AddListener (action);
        }
    }
    public void SetCoolDown(UnityEngine.Events.UnityAction action,float coolDown, float maxValue, Canon canon){
        ValueCoolDown.text = KMBhelper.KMBMaker(coolDown) + "s";
        if (canon.CoolDownTimerPrice > GameManager.Instance.MyPlayerProfile.Gold)
            UpgradeCoolDown.GetComponent<ItemUpgrade> ().FadeOn ();
        else
            UpgradeCoolDown.GetComponent<ItemUpgrade> ().FadeOff ();
        // Cooldown improves downward, so maxValue acts as a floor: with maxValue 0.5, a cooldown
        // of 0.5 or less shows MAX while 0.8 stays purchasable.
        if (coolDown <= maxValue){
            MaxCooldown ();
        }
            
        else {
            UpgradeCoolDown.transform.GetChild (0).GetComponent<Text> ().text = KMBhelper.KMBMaker(canon.CoolDownTimerPrice);
            UpgradeCoolDown.onClick.RemoveAllListeners ();
            UpgradeCoolDown.onClick.AddListener (action);
        }
    }
    /// <summary>
    /// Cap handler that drops the upgrade action so further clicks do nothing and replaces the
    /// price caption with "MAX".
    /// </summary>
    public void MaxCritique(){
        UpgradeCritique.onClick.RemoveAllListeners ();
        UpgradeCritique.onClick.AddListener (NoThing);
        UpgradeCritique.transform.GetChild (0).GetComponent<Text> ().text = "MAX";
    }
    public void MaxChance() {
        UpgradeChanceCritique.onClick.RemoveAllListeners ();
        UpgradeChanceCritique.onClick.AddListener (NoThing);
        UpgradeChanceCritique.transform.GetChild (0).GetComponent<Text> ().text = "MAX";
    }
    public void MaxCooldown() {
        UpgradeCoolDown.onClick.RemoveAllListeners ();
        UpgradeCoolDown.onClick.AddListener (NoThing);
        UpgradeCoolDown.transform.GetChild (0).GetComponent<Text> ().text = "MAX";
    }
    /// <summary>
    /// Empty handler kept on capped buttons so they stay clickable without any effect.
    /// </summary>
    public void NoThing(){
        
    }
    


}
