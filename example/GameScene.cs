/*
 * Builds the whole scene from code: each object is created by name, registered in Objects, given
 * its components and wired to the others, so Get and the command line can later reach any of them
 * by that name. Make creates and registers an object. Add puts a component on the object already
 * registered under a name, or makes that object first, which is how several components come to
 * share one object. Build clears the registry and the bar timers before rebuilding. Frame advances
 * every playing charge bar from its clip time, then hands the frame to Host.
 */
using System.Collections.Generic;
using System.Linq;
using SciFiArsenal;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

// The game's scene as Unity would load it: every component with its inspector values and links.
// Art and sounds are blank placeholders.
public static class GameScene
{
    /// <summary>
    /// Maps each name to the object Build made for it. A second Make with a name already present
    /// replaces the entry, so the earlier object can no longer be found here.
    /// </summary>
    public static Dictionary<string, GameObject> Objects = new Dictionary<string, GameObject>();
    /// <summary>
    /// Holds the clip seconds each charge bar has run since its animation last started playing;
    /// Frame resets an entry to 0 whenever that bar is not playing.
    /// </summary>
    static readonly Dictionary<BarCharge, float> barTimes = new Dictionary<BarCharge, float>();

    /// <summary>
    /// Throws KeyNotFoundException for an unregistered name; a registered object without a T gives
    /// null, as GetComponent does.
    /// </summary>
    public static T Get<T>(string name) { return Objects[name].GetComponent<T>(); }

    /// <summary>
    /// A null parent leaves the object at the root; active false creates it already inactive, as
    /// for Complete, Loading and the upgrade sub-panels.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent;
        g.SetActive(active);
        return Objects[name] = g;
    }

    /// <summary>
    /// When the name is already registered, the component goes on that object and parent is
    /// ignored; for example, Add&lt;Image&gt;("PanelUpgrade") lands beside the PanelUpgrade
    /// component.
    /// </summary>
    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return (Objects.ContainsKey(name) ? Objects[name] : Make(name, parent)).AddComponent<T>();
    }

    static Text Label(string name, Transform parent, string text = "", string key = null)
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        // The LocalizedText goes on the same object as the Text, since Add finds that object by
        // the name just registered.
        if (key != null) Add<LocalizedText>(name).key = key;
        return label;
    }

    // A panel's first child holds what it shows; Panel.Start hides it.
    static T Panel<T>(string name) where T : Panel
    {
        T panel = Add<T>(name);
        // Made straight after the panel, so it is child 0, the index Build reads through
        // GetChild(0) to place labels inside it.
        Make(name + "Content", panel.transform);
        return panel;
    }

    static Button UpgradeButton(string name, GameObject parent)
    {
        // Button, Image and ItemUpgrade share one object because ItemUpgrade fades the Image it
        // finds on its own object; the price label is a child.
        Button button = Add<Button>(name, parent.transform);
        Add<Image>(name);
        Add<ItemUpgrade>(name);
        Label(name + "Price", button.transform);
        return button;
    }

    public static void Build(string serverUri, string adsGameId)
    {
        // Cleared first so that a second Build starts with no stale names or bar timers.
        Objects.Clear();
        barTimes.Clear();
        Color gold = new Color(1f, 0.8f, 0f), grey = new Color(0.5f, 0.5f, 0.5f);

        PanelSetting setting = Panel<PanelSetting>("PanelSetting");
        Transform settings = setting.transform.GetChild(0);
        setting.MyAudio = Add<AudioSource>("PanelSetting");
        setting.AudioMixer = new AudioMixer { name = "Mixer" };
        // Indexes 1, 2 and 4 here hold Upgrade, Close and NoGold, the numbers callers pass to
        // PlaySoundFX after an upgrade, on closing a popup with sound and when gold is short.
        setting.Clips = new[] { "Coins", "Upgrade", "Close", "Open", "NoGold" }.Select(n => new AudioClip { name = n }).ToArray();
        setting.SoundBtn = Make("SoundKnob", settings).transform;
        setting.vibrationBtn = Make("VibrationKnob", settings).transform;
        setting.On = Label("SoundOn", settings, "On");
        setting.Off = Label("SoundOff", settings, "Off");
        setting.vibeOn = Label("VibeOn", settings, "On");
        setting.vibeOff = Label("VibeOff", settings, "Off");
        setting.ColorText = new[] { gold, grey };
        setting.Anim = setting.GetComponent<Animation>();
        // The Facebook switch sits inside the settings content, with its knob as a child that
        // SwitchButton slides to x 98 or -98.
        setting.Fb = Add<SwitchButton>("FbSwitch", settings);
        setting.Fb.Knob = Make("FbKnob", setting.Fb.transform).transform;
        // Beside the content, so that they start and take their language at once.
        Label("SettingsTitle", setting.transform, "", "Settings");
        Label("SoundLabel", setting.transform, "", "Sound");
        Label("VibrationLabel", setting.transform, "", "Vibration");

        LocalizationManager localization = Add<LocalizationManager>("LocalizationManager");
        // The order follows the Language enum (EN, JP, FR, CN, AR), and TextName pairs with
        // FilesNames by index, so both arrays must change together.
        localization.FilesNames = new[] { "en", "jp", "fr", "cn", "ar" };
        localization.TextName = new[] { "English", "日本語", "Français", "中文", "العربية" };
        localization.Files = new List<TextAsset>();
        localization.Texts = new List<LocalizedText>();

        Transform hint = Make("Hint").transform;
        Add<ClickFalse>("HintBubble", hint);
        Make("Complete", hint, false);

        GameManager manager = Add<GameManager>("GameManager");
        manager.MyStrike = Add<Strike>("Strike");
        manager.MyPlayer = Add<Player>("Player");
        manager.MyPlayer.ActiveCanon = new List<Canon>();
        manager.MyPlayerProfile = Add<PlayerProfile>("PlayerProfile");
        // The label lives under PlayerProfile and shows 0 until SetGold rewrites it.
        manager.MyPlayerProfile.GoldTxt = Label("Gold", manager.MyPlayerProfile.transform, "0");
        manager.PanelGameOver = Add<PanelGameOver>("PanelGameOver");
        manager.PanelGameOver.DoubleBtn = Make("DoubleBtn", manager.PanelGameOver.transform);

        PanelBuy buy = Panel<PanelBuy>("PanelBuy");
        // The labels and the button go under the content child, so they are hidden with it.
        buy.NameTxt = Label("BuyName", buy.transform.GetChild(0));
        buy.PriceTxt = Label("BuyPrice", buy.transform.GetChild(0));
        buy.BuyBtn = Add<Button>("BuyBtn", buy.transform.GetChild(0));
        PanelPopup popup = Panel<PanelPopup>("PanelPopup");
        popup.MessageTxt = Label("PopupMessage", popup.transform.GetChild(0));

        PanelUpgrade upgrade = Add<PanelUpgrade>("PanelUpgrade");
        Add<Image>("PanelUpgrade").color = new Color(0, 0, 0, 0);
        upgrade.SpaceMotion = Add<Animation>("PanelUpgrade");
        // The cannon view, the power view and the gold warning all start inactive.
        upgrade.CanonUpgrade = Make("CanonUpgrade", upgrade.transform, false);
        upgrade.PowerUpgrade = Make("PowerUpgrade", upgrade.transform, false);
        upgrade.PanelGold = Make("PanelGold", upgrade.transform, false);
        // A single gold-warning animation is shared by all four cannons and the ulti; UltiPower
        // plays it when gold is short.
        Animation panelGold = Add<Animation>("PanelGold");
        // Four buttons go under the cannon view and two under the power view, each built by
        // UpgradeButton with its own price label.
        upgrade.UpgradeDamage = UpgradeButton("UpgradeDamage", upgrade.CanonUpgrade);
        upgrade.UpgradeCritique = UpgradeButton("UpgradeCritique", upgrade.CanonUpgrade);
        upgrade.UpgradeChanceCritique = UpgradeButton("UpgradeChanceCritique", upgrade.CanonUpgrade);
        upgrade.UpgradeCoolDown = UpgradeButton("UpgradeCoolDown", upgrade.CanonUpgrade);
        upgrade.UpgradeDamagePower = UpgradeButton("UpgradeDamagePower", upgrade.PowerUpgrade);
        upgrade.UpgradeTimePower = UpgradeButton("UpgradeTimePower", upgrade.PowerUpgrade);
        upgrade.ValueDamage = Label("ValueDamage", upgrade.CanonUpgrade.transform);
        upgrade.ValueCrituqe = Label("ValueCritique", upgrade.CanonUpgrade.transform);
        upgrade.ValueChanceCritique = Label("ValueChanceCritique", upgrade.CanonUpgrade.transform);
        upgrade.ValueCoolDown = Label("ValueCoolDown", upgrade.CanonUpgrade.transform);
        upgrade.ValueDamgePower = Label("ValueDamagePower", upgrade.PowerUpgrade.transform);
        upgrade.ValueTimePower = Label("ValueTimePower", upgrade.PowerUpgrade.transform);
        upgrade.Name = Label("UpgradeName", upgrade.transform);

        Transform target = Make("Target").transform;
        // Places three aim points at x = i*4-4, that is -4, 0 and 4, all at height 2 and z 30.
        for (int i = 0; i < 3; i++) Make("Point" + i, target).transform.position = new Vector3(i * 4 - 4, 2, 30);
        // A single projectile object serves every cannon, set below as both Projectile and the
        // sole entry of Projectiles.
        GameObject projectile = Host.Asset(Make("Projectile"));
        projectile.AddComponent<Rigidbody>();
        projectile.AddComponent<SciFiProjectileScript>();
        GameObject marker = Host.Asset(Make("TargetMarker"));
        marker.AddComponent<DestroyObject>();

        Canon[] canons = new Canon[4];
        // i runs from 1 to 4 to give the names Canon1 to Canon4, while the array index is i-1.
        for (int i = 1; i <= 4; i++)
        {
            Canon canon = canons[i - 1] = Add<Canon>("Canon" + i);
            canon.NameCanon = "Canon" + i;
            // Only Canon1 starts free and unlocked; the price is (i-1)*1000, so 0, 1000, 2000 and
            // 3000, and LevelUnlock equals i.
            canon.FreeCanon = i == 1;
            canon.CanonStatuInit = i == 1 ? CanonStatu.UnLocekd : CanonStatu.Locked;
            canon.LevelUnlock = i;
            canon.Prize = (i - 1) * 1000;
            // Controler holds the charge dial and the bar, and CoolDown holds the cooldown bar;
            // both are children of the cannon.
            canon.Controler = Make("Controler" + i, canon.transform);
            canon.ControlerCoolDwon = Make("CoolDown" + i, canon.transform);
            canon.LockedImage = Add<Image>("Locked" + i, canon.transform);
            canon.NameStore = Label("NameStore" + i, canon.transform);
            canon.PanelBuy = buy;
            canon.PanelPopup = popup;
            canon.PanelUpgrade = upgrade;
            canon.PanelGold = panelGold;
            canon.FeatureCanon = Add<FeatureCanon>("Canon" + i);
            canon.FeatureCanon.MyFeatures = new List<Feature>
            {
                new Feature { Name = "Damage", Step = 0.1f, StepPrice = 0.2f },
                new Feature { Name = "CriticalDamage", Step = 0.5f, StepPrice = 0.2f, MaxValue = 5f },
                new Feature { Name = "CriticalChance", Step = 5f, StepPrice = 0.2f, MaxValue = 50f },
                new Feature { Name = "Cooldown", Step = 0.5f, StepPrice = 0.2f, MaxValue = 1f },
            };
            // Green falls as 1/i: Canon1 gets (1, 1, 0), Canon2 (1, 0.5, 0) and Canon4 (1, 0.25,
            // 0).
            canon.MyColor = new Color(1f, 1f / i, 0f);
            // Damage and every price scale with i, so Canon3 gets damage 30 and prices 300, 450,
            // 600 and 750, while critique, critical chance and cooldown start the same for all.
            canon.DamageInit = 10 * i;
            canon.DamagePriceInit = 100 * i;
            canon.CritiqueInit = 2f;
            canon.CritiquePriceInit = 150 * i;
            canon.ChanceCritiqueInit = 10f;
            canon.ChanceCritiquePriceInit = 200 * i;
            canon.CoolDownTimerInit = 3f;
            canon.CoolDownTimerPriceInit = 250 * i;
            canon.Projectiles = new List<GameObject> { projectile };
            canon.Projectile = projectile;
            canon.PivotProjectile = Make("Pivot" + i, canon.transform).transform;
            canon.TargetProjectile = marker;
            canon.Target = target;
            canon.Speed = 1000f;

            // The dial sits under Controler; its needle is a child whose Animation and Image share
            // one object, and the dial carries its own Animation and Image.
            CercleCharge cercle = canon.MyCercleCharge = Add<CercleCharge>("Cercle" + i, canon.Controler.transform);
            cercle.MyCanon = canon;
            cercle.MyAnim = Add<Animation>("Needle" + i, cercle.transform);
            cercle.NeedleTransform = cercle.MyAnim.transform;
            cercle.NeedleImg = Add<Image>("Needle" + i);
            cercle.MotionName = "Needle";
            cercle.Speed = 1f;
            cercle.MaxAngle = 60f;
            cercle.CercleMotion = Add<Animation>("Cercle" + i);
            cercle.CercleImg = Add<Image>("Cercle" + i);
            cercle.CoolDwonAnim = Add<Animation>("CoolDown" + i);
            cercle.Mask = Add<Image>("Mask" + i, cercle.transform);
            cercle.BarCooldwn = Make("CoolDownBar" + i, canon.ControlerCoolDwon.transform).transform;
            cercle.MessageTxt = Label("Message" + i, cercle.transform);
            cercle.MessageMotion = Add<Animation>("Message" + i);
            cercle.MessageColor = new[] { gold, new Color(1f, 0.5f, 0f), new Color(0f, 1f, 0f) };

            // The bar is the dial's sibling under Controler, and each points at the other through
            // MyBarCharge and MyCercle.
            BarCharge bar = cercle.MyBarCharge = Add<BarCharge>("Bar" + i, canon.Controler.transform);
            bar.MyCercle = cercle;
            bar.MyAnim = Add<Animation>("Bar" + i);
            bar.MotionName = "Bar";
            bar.Speed = 1f;
            bar.BarTransform = Add<Image>("BarFill" + i, bar.transform);
            bar.MaxHeight = 300f;
        }

        UltiPower ulti = manager.MyPlayer.MyUltiPower = Add<UltiPower>("Ulti");
        ulti.FeaturePower = Add<FeatureCanon>("Ulti");
        // Starting from DamageInit 100, each step adds 50 up to 300, so four upgrades reach the
        // cap.
        ulti.FeaturePower.MyFeatures = new List<Feature> { new Feature { Name = "Damage", Step = 50f, StepPrice = 0.5f, MaxValue = 300f } };
        ulti.PanelUpgrade = upgrade;
        ulti.PanelGold = panelGold;
        ulti.ChargeImage = Add<Image>("UltiCharge", ulti.transform);
        ulti.ChargeImage.fillAmount = 0f;
        ulti.DamageInit = 100f;
        ulti.DamagePricePowerInit = 500f;
        ulti.TimePower = 5f;
        Add<Button>("UltiBtn", ulti.transform).onClick.AddListener(() => upgrade.OpenPower(ulti));

        TitleController title = Add<TitleController>("TitleController");
        title.TitleAnim = Add<Animation>("TitleController");
        title.MessagePanel = Panel<MessagePopUp>("MessagePopUp");
        // Each popup's label goes under its content child, which GetChild(0) finds because Panel
        // made it first.
        title.MessagePanel.message = Label("Message", title.MessagePanel.transform.GetChild(0));
        title.OfflinePanel = Panel<OfflinePopUp>("OfflinePopUp");
        title.OfflinePanel.reward = Label("OfflineReward", title.OfflinePanel.transform.GetChild(0));
        title.RewardPanel = Panel<RewardPopUp>("RewardPopUp");
        title.RewardPanel.reward = Label("DailyReward", title.RewardPanel.transform.GetChild(0));
        title.UpdateVersionPanel = Panel<Panel>("UpdatePanel");

        // Built after the panels, so that they have started and closed before it opens one.
        SaveManager save = Add<SaveManager>("SaveManager");
        save.Canons = canons;
        save.Ulti = ulti;
        TutoManager tuto = Add<TutoManager>("TutoManager");
        Step04 step = Add<Step04>("Step04", tuto.transform);
        step.StepAnim = Add<Animation>("Step04");
        step.UltiHint = Make("UltiHint", step.transform, false);
        // Step 4 watches Canon1's bar, and Step04 counts as done once that bar's fill reaches 1.
        step.Bar = canons[0].MyCercleCharge.MyBarCharge;
        // Steps 1 to 3 are not in this part, so the tutorial starts at step 4.
        tuto.Steps = new List<MonoBehaviour> { null, null, null, step };
        // Index 3 is the step in the list above, so CurrentStep returns it; one NextStep makes the
        // index 4, equal to Steps.Count, which ends the tutorial.
        tuto.IndexCurrentStep = 3;

        // A single inactive loading screen sits at the root, shared by the ads and API managers.
        GameObject loading = Make("Loading", null, false);
        Add<Image>("LoadingImage", loading.transform);

        OfflineEarning offline = Add<OfflineEarning>("OfflineEarning");
        offline.rewardButton = Add<Button>("RewardBtn", offline.transform);
        Add<Image>("RewardBtn");
        offline.timeToreward = Label("RewardTime", offline.rewardButton.transform);
        offline.DailyNotifs = Make("DailyNotifs", offline.transform);
        offline.DalyRewordColor = gold;

        AdsManager ads = Add<AdsManager>("AdsManager");
        ads.gameIdAndroid = adsGameId;
        ads.Loading = loading;
        Add<BannerAds>("BannerAds");

        ApiManager api = Add<ApiManager>("ApiManager");
        api.Uri = serverUri;
        api.getInfos = "/player/infos";
        api.postRegister = "/player/register";
        api.NameTxt = Label("PlayerName", api.transform);
        api.NameInput = Add<InputField>("NameInput", api.transform);
        // The API manager gets the same four cannons and ulti that SaveManager saves.
        api.canon1 = canons[0];
        api.canon2 = canons[1];
        api.canon3 = canons[2];
        api.canon4 = canons[3];
        api.ulti = ulti;
        api.Loading = loading;
        Add<CheckInternet>("CheckInternet");

        FacebookManager facebook = Add<FacebookManager>("FacebookManager");
        facebook.FbButton = Make("FbButton", facebook.transform).transform;
        Label("FbLabel", facebook.FbButton, "", "LoginFb");
    }

    // One frame. The charge bar's clip fills the bar and empties it again while it plays; the
    // tutorial's clip fills it up and holds it full.
    public static void Frame(float deltaTime)
    {
        foreach (BarCharge bar in Object.FindObjectsOfType<BarCharge>())
        {
            // A bar that is not playing has its time reset to 0, so its next play starts from an
            // empty bar.
            if (!bar.MyAnim.isPlaying) barTimes[bar] = 0f;
            else
            {
                // Time advances by deltaTime times the clip's speed; a bar seen for the first time
                // starts from 0 through GetValueOrDefault.
                float t = barTimes[bar] = barTimes.GetValueOrDefault(bar) + deltaTime * bar.MyAnim[bar.MotionName].speed;
                // The tutorial clip fills the bar in one clip second and holds it full; any other
                // clip follows 1-|t mod 2 - 1|, so t = 0, 0.5, 1, 1.5 and 2 give 0, 0.5, 1, 0.5
                // and 0, a two-second fill-and-empty cycle.
                bar.BarTransform.fillAmount = bar.MyAnim.clip == "TutoBarCharge" ? Mathf.Min(t, 1f) : 1f - System.Math.Abs(t % 2f - 1f);
            }
        }
        Host.Frame(deltaTime);
    }
}
