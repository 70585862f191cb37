/*
 * Registers the four scenes in build order and supplies the helpers every scene builder uses. Obj
 * creates and parents a GameObject, and Comp, Label and Button put a component on it. Button also
 * stores the "Component.Method" and argument that Host's press command looks up. Menu lays out
 * thirteen pages indexed by their position in pageNames, and WrestlerPages then fills pages 6 to 9
 * with the wrestler choices, the buy handler and the level buttons. WrestlerNames is shared by
 * every scene, so index i means the same wrestler throughout.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's scenes, built as the editor would lay them out: GameObjects with the game's
/// components and their inspector fields. Art is blank placeholders.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// The order of the calls sets the build index: Loading is 0, Menu 1, Tutorial 2 and INGame 3.
    /// Host's Launch opens index 0.
    /// </summary>
    public static void Register()
    {
        Engine.Scenes.Add(("Loading", Loading));
        Engine.Scenes.Add(("Menu", Menu));
        Engine.Scenes.Add(("Tutorial", Tutorial));
        Engine.Scenes.Add(("INGame", InGame));
    }

    /// <summary>
    /// The object is parented first, then tagged, and deactivated last. SetActive(false) clears
    /// only this object's own flag, so children made under it later are active themselves but not
    /// in the hierarchy. A null tag leaves the default tag.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        if (tag != null) go.tag = tag;
        if (!active) go.SetActive(false);
        return go;
    }

    static T Comp<T>(string name, GameObject parent = null, bool active = true) where T : Component
        => Obj(name, parent, active).AddComponent<T>();

    /// <summary>
    /// The text defaults to empty, and Show leaves empty Text out.
    /// </summary>
    static Text Label(string name, GameObject parent, string text = "")
    {
        var label = Comp<Text>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>A button with its image, wired as the inspector's On Click () to "Component.Method" and its argument.</summary>
    static GameObject Button(string name, GameObject parent, string onClick = null, string argument = null, bool active = true)
    {
        var go = Obj(name, parent, active);
        // The Image is what Shown checks and Show reports; disabling it hides the button from
        // press.
        go.AddComponent<Image>();
        var button = go.AddComponent<Button>();
        button.onClickMethod = onClick;
        button.onClickArgument = argument;
        return go;
    }

    /// <summary>A menu button: UIHandler.OnButtonClick with its name.</summary>
    static GameObject MenuButton(string name, GameObject parent, string argument) => Button(name, parent, "UIHandler.OnButtonClick", argument);

    /// <summary>
    /// Object here is UnityEngine.Object. The new() constraint creates an empty asset that carries
    /// only its name, which Show can print, for example as "sprite SoundOn".
    /// </summary>
    static T Blank<T>(string name) where T : Object, new() => new T { name = name };

    /// <summary>
    /// The names keep their order, so element k is the k-th name.
    /// </summary>
    static T[] Blanks<T>(params string[] names) where T : Object, new() => names.Select(Blank<T>).ToArray();

    static void Services()
    {
        // The ad, sign-in and social services live across scenes; a later copy removes itself.
        var services = Obj("Services");
        services.AddComponent<AdsManager>();
        services.AddComponent<PlayGameServicesHandler>();
        services.AddComponent<FacebookHandler>();
    }

    static void Managers()
    {
        var managers = Obj("Managers");
        managers.AddComponent<MyAdsManager>().PopUpType = MyAdsManager.PopUpTypes.Design;
        managers.AddComponent<Purchaser>();
        managers.AddComponent<AchievementUnlockHandler>();
        var sounds = managers.AddComponent<SoundsHandler>();
        // Music and effects play through two separate AudioSources, each on its own child object.
        sounds.maudio_bgSource = Comp<AudioSource>("Music", managers);
        sounds.maudio_effectSource = Comp<AudioSource>("Effects", managers);
        // The clip arrays are named in order: four music tracks, six effects and three pin counts.
        sounds.mclip_bgSounds = Blanks<AudioClip>("MenuMusic", "CareerMusic", "LevelSelectionMusic", "GamePlayMusic");
        sounds.mclip_effectSounds = Blanks<AudioClip>("Punch", "Slam", "CrowdCheer", "CrowdSad", "Death", "PinCount");
        sounds.mclip_pinCounts = Blanks<AudioClip>("Count1", "Count2", "Count3");
    }

    static void Loading()
    {
        // The loading scene gets only the services and the loading handler, with no managers.
        Services();
        Obj("LoadingScreen").AddComponent<LoadingHandler>();
    }

    /// <summary>
    /// Index i picks the same wrestler for the menu prefabs, the match wrestlers, the career names
    /// and the selection details. The price and video tables hold ten entries to match.
    /// </summary>
    static readonly string[] WrestlerNames = { "Titan", "Blaze", "Viper", "Hammer", "Storm", "Rhino", "Cobra", "Falcon", "Brute", "Ghost" };

    static void Menu()
    {
        Services();
        Managers();
        var ui = Obj("UI");
        var uiHandler = ui.AddComponent<UIHandler>();
        uiHandler.TweenoutDelay = 0.5f;
        string[] pageNames = { "Title", "Settings", "Store", "Coins", "FreeCoins", "Mode", "QuickMatch", "Career", "LevelSelection", "CareerChoice", "Credits", "Rate", "RateNow" };
        var pages = new GameObject[pageNames.Length];
        for (int i = 0; i < pages.Length; i++)
        {
            // Page i is named "Page{i} {name}", for example "Page6 QuickMatch", and gets PageID i.
            // Only page 0 starts active, and every other page gets a BackButton wired to "back".
            pages[i] = Obj("Page" + i + " " + pageNames[i], ui, i == 0);
            pages[i].AddComponent<PageAnimHandler>().PageID = i;
            if (i > 0) MenuButton("BackButton", pages[i], "back");
        }
        uiHandler.UI_Pages = pages;

        // Title page 0 with the intro.
        var title = Obj("TitleLogo", pages[0]);
        var titleAnim = title.AddComponent<TitleAnimationHandler>();
        titleAnim.mImg_sTitle = Comp<Image>("S", title);
        titleAnim.mImg_wreTitle = Comp<Image>("Wre", title);
        titleAnim.mImg_tlingTitle = Comp<Image>("Tling", title);
        titleAnim.mImg_worldManiaTitle = Comp<Image>("WorldMania", title);
        // Wre sits at the left and Tling at the right at height 200, S is centred between them,
        // and WorldMania sits below at height 120.
        titleAnim.mImg_wreTitle.rectTransform.anchoredPosition = new Vector2(-120, 200);
        titleAnim.mImg_tlingTitle.rectTransform.anchoredPosition = new Vector2(120, 200);
        titleAnim.mImg_sTitle.rectTransform.anchoredPosition = new Vector2(0, 200);
        titleAnim.mImg_worldManiaTitle.rectTransform.anchoredPosition = new Vector2(0, 120);
        titleAnim.mpartSys_wre = Comp<ParticleSystem>("WreSparks", title);
        titleAnim.mpartSys_tling = Comp<ParticleSystem>("TlingSparks", title);
        titleAnim.mpartSys_worldMania = Comp<ParticleSystem>("WorldManiaSparks", title);
        MenuButton("PlayButton", pages[0], "play");
        foreach (string page in new[] { "settings", "store", "coins", "freecoins", "more", "leaderboard", "achievements" })
            MenuButton(char.ToUpperInvariant(page[0]) + page.Substring(1) + "Button", pages[0], page);
        uiHandler.mImage_btRate = MenuButton("RateButton", pages[0], "rate").GetComponent<Image>();
        uiHandler._soundBtn = MenuButton("SoundButton", pages[0], "sound").GetComponent<Image>();
        uiHandler._SoundOn = Blank<Sprite>("SoundOn");
        uiHandler._SoundOff = Blank<Sprite>("SoundOff");
        // CoinsStatus sits on the title page's coin label object.
        Label("Coins", pages[0]).gameObject.AddComponent<CoinsStatus>();

        // Settings, store, coin packs and free coins.
        uiHandler.mtext_signIn = Label("Label", MenuButton("SignIn", pages[1], "signin"));
        MenuButton("CreditsButton", pages[1], "credits");
        MenuButton("PromoButton", pages[1], "promo");
        var store = pages[2];
        // Each store label is a child named "Label" of its button. UIHandler keeps the Text, and
        // the button itself stays reachable as the label's parent.
        uiHandler.mtext_unlockAllLevels = Label("Label", MenuButton("UnlockAllLevels", store, "unlockalllevels"));
        uiHandler.mtext_unlockAllWrestlers = Label("Label", MenuButton("UnlockAllWrestlers", store, "unlockallwrestlers"));
        uiHandler.mtext_unlockAll = Label("Label", MenuButton("UnlockAll", store, "unlockall"));
        uiHandler.mtext_pack1 = Label("Label", MenuButton("Pack1", pages[3], "p1"));
        uiHandler.mtext_pack2 = Label("Label", MenuButton("Pack2", pages[3], "p2"));
        uiHandler.mtext_pack3 = Label("Label", MenuButton("Pack3", pages[3], "p3"));
        uiHandler.mtext_pack4 = Label("Label", MenuButton("Pack4", pages[3], "p4"));
        uiHandler.mtext_pack5 = Label("Label", MenuButton("Pack5", pages[3], "p5"));
        var coinCount = Label("Coins", pages[3]);
        // UpdateCoinCount is handed the Text on its own object.
        coinCount.gameObject.AddComponent<UpdateCoinCount>()._CoinText = coinCount;
        MenuButton("WatchVideo", pages[4], "watchvideo");
        // Only FbLike is wired, to MyAdsManager.Call_FBLike with no argument. The other buttons in
        // these pairs have no onClick, so press can't click them.
        uiHandler.mg_fbLikeCoin = new[] { Button("FbLike", pages[4], "MyAdsManager.Call_FBLike"), Button("FbLikeCoin", pages[4]) };
        uiHandler.mg_InstaFollowCoin = new[] { Button("InstaFollow", pages[4]), Button("InstaFollowCoin", pages[4]) };
        uiHandler.mg_youtubeSubCoin = new[] { Button("YoutubeSubscribe", pages[4]), Button("YoutubeSubscribeCoin", pages[4]) };
        uiHandler.mg_twtFollowCoin = new[] { Button("TwitterFollow", pages[4]), Button("TwitterFollowCoin", pages[4]) };

        var checks = ui.AddComponent<InAppButtonChecksForRemoval>();
        // Each label's parent is the button it was created under, so these arrays hold the three
        // store buttons themselves.
        checks.mg_unlockAllLevelsBtns = new[] { uiHandler.mtext_unlockAllLevels.transform.parent.gameObject };
        checks.mg_unlockAllWrestlersBtns = new[] { uiHandler.mtext_unlockAllWrestlers.transform.parent.gameObject };
        checks.mg_unlockAllBtns = new[] { uiHandler.mtext_unlockAll.transform.parent.gameObject };

        // Popups over the title page.
        uiHandler.Go_DiscountPage = Obj("DiscountPopUp", ui, false);
        uiHandler.Go_DiscountPage.AddComponent<InGamePopUpAnimation>();
        uiHandler.mtext_discount = Label("Message", uiHandler.Go_DiscountPage);
        uiHandler.mtext_actualPrice = Label("ActualPrice", uiHandler.Go_DiscountPage);
        uiHandler.mtext_discountPrice = Label("DiscountPrice", uiHandler.Go_DiscountPage);
        MenuButton("Yes", uiHandler.Go_DiscountPage, "yesdiscount");
        MenuButton("No", uiHandler.Go_DiscountPage, "nodiscount");
        // Like the discount popup, the welcome popup starts inactive on the UI object.
        uiHandler.Go_WelcomePopUp = Obj("WelcomePopUp", ui, false);
        uiHandler.Go_WelcomePopUp.AddComponent<InGamePopUpAnimation>();
        var welcomeEffect = uiHandler.Go_WelcomePopUp.AddComponent<MenuPopupAnimationEffect>();
        welcomeEffect.go_BGpanel = Obj("Background", uiHandler.Go_WelcomePopUp);
        welcomeEffect.PouUpobjects = new[] { Label("Welcome", uiHandler.Go_WelcomePopUp, "Welcome to the ring!").gameObject };
        MenuButton("Ok", uiHandler.Go_WelcomePopUp, "welcome");

        // Mode, career and rating pages.
        MenuButton("QuickButton", pages[5], "quick");
        // The argument is spelled "carrer", and press must type it the same way.
        MenuButton("CareerButton", pages[5], "carrer");
        MenuButton("LevelsButton", pages[7], "ls");
        MenuButton("HomeButton", pages[7], "home");
        // Page 11 asks for a rating and page 12 follows up; "notrated" is wired on both pages.
        MenuButton("RateNowButton", pages[11], "ratenow");
        MenuButton("LaterButton", pages[11], "notrated");
        MenuButton("RatedButton", pages[12], "rated");
        MenuButton("NotRatedButton", pages[12], "notrated");

        WrestlerPages(ui, uiHandler, pages);
    }

    /// <summary>The quick-match choice (page 6), career (7), levels (8) and career choice (9), with the wrestlers on a stage.</summary>
    static void WrestlerPages(GameObject ui, UIHandler uiHandler, GameObject[] pages)
    {
        var stage = Obj("Stage");
        var playerSpawn = Obj("PlayerSpawnPos", stage);
        playerSpawn.transform.localPosition = new Vector3(-2, 0, 0);
        var aiSpawn = Obj("AISpawnPos", stage);
        aiSpawn.transform.localPosition = new Vector3(2, 0, 0);
        // The AI spawn is turned 180 degrees and sits four units from the player spawn. The career
        // spawn stays at the stage origin.
        aiSpawn.transform.rotation = Quaternion.Euler(0, 180, 0);
        var careerSpawn = Obj("CareerPlayerPos", stage);

        // Each of the ten prefabs is an object named "Wrestler{i} {name}" holding only an
        // Animator, made through Engine.Build with true like the match prefabs.
        var prefabs = WrestlerNames.Select((n, i) => Engine.Build(() =>
        {
            var w = new GameObject("Wrestler" + i + " " + n);
            w.AddComponent<Animator>();
            return w;
        }, true)).ToList();
        var generation = Obj("CharacterGeneration").AddComponent<CharectorGeneration>();
        // Each ToList makes a separate list of the same ten prefabs, so reordering one list leaves
        // the others unchanged.
        generation.PlayerChar = prefabs.ToList();
        generation.OpponentChar = prefabs.ToList();
        generation.PlayerChar_Carrer = prefabs.ToList();

        var foreGround = Obj("ForeGround").AddComponent<ForeGroundUIHandler>();
        foreGround.mcanvasGroup_charPanel = Comp<CanvasGroup>("CharPanel", foreGround.gameObject);

        var career = ui.AddComponent<WrestlerCareerDetails>();
        career.mtext_playerName = Label("WrestlerName", pages[7]);
        career.mtext_signatureName = Label("SignatureName", pages[7]);
        career.mtext_finisherName = Label("FinisherName", pages[7]);
        career.array_playerNames = WrestlerNames.ToArray();
        career.array_signatureNames = new[] { "Thunder Bomb", "Cobra Clutch", "Spinebuster" };
        career.array_finisherNames = new[] { "Skyfall Slam", "Final Verdict", "Earthquake Drop" };
        career.mg_playerPosi = careerSpawn;

        var buy = ui.AddComponent<CharacterBuyHandler>();
        var quick = pages[6];
        buy.mg_BuyWatchBtn = Obj("BuyWatch", quick);
        buy.mg_playBtn = MenuButton("PlayButton", quick, "upgrade");
        // The buy and video buttons call CharSelectionHandler with "buy_wrestler" and
        // "video_wrestler" rather than calling the buy handler. The share button has no argument.
        buy.mg_buyCharacterBtn = Button("BuyButton", buy.mg_BuyWatchBtn, "CharSelectionHandler.onButtonClick", "buy_wrestler");
        buy.mg_fbShareBtn = Button("ShareButton", buy.mg_BuyWatchBtn, "CharacterBuyHandler.UnlockShare");
        buy.mg_watchVideo = Button("VideoButton", buy.mg_BuyWatchBtn, "CharSelectionHandler.onButtonClick", "video_wrestler");
        buy.mtext_charPrice = Label("Price", buy.mg_buyCharacterBtn);
        buy.mtext_videoCount = Label("VideosNeeded", buy.mg_watchVideo);
        // Both tables are indexed by wrestler: the first three cost 0, and only the first needs
        // zero videos. Index 3 (Hammer), for example, costs 1500 with a video count of 3.
        buy.mi_arrayPriceOfWrestler = new[] { 0, 0, 0, 1500, 2500, 3500, 5000, 6500, 8000, 10000 };
        buy.mi_arrayWatchVideoCount = new[] { 0, 3, 3, 3, 3, 3, 3, 3, 3, 3 };

        // Both choices are CharSelectionHandlers, and press calls the first active, enabled one.
        // So when only one of pages 6 and 9 is open, the click reaches that page's handler.
        var quickChoice = Selection("QuickSelection", pages[6], playerSpawn, aiSpawn, buy);
        quickChoice.mtOpponentName = Label("OpponentName", pages[6]);
        quickChoice.AI_PrevBtn = Button("OpponentPrev", pages[6], "CharSelectionHandler.AI_SelectionPrev");
        quickChoice.AI_NxtBtn = Button("OpponentNext", pages[6], "CharSelectionHandler.AI_SelectionNext");
        quickChoice.Selection_Buttons = new List<GameObject> { quickChoice.AI_PrevBtn, quickChoice.AI_NxtBtn, quickChoice.Player_PrevBtn, quickChoice.Player_NxtBtn };
        quickChoice.script_aiDetailsAnimation = DetailsPanel("OpponentDetails", pages[6], eSide.Right);

        // The career choice shows no opponent picker, so its AI buttons stay empty.
        var careerChoice = Selection("CareerSelection", pages[9], careerSpawn, aiSpawn, buy);
        // The BackButton made in Menu's page loop is found by name among page 9's direct children;
        // First throws if none is there.
        careerChoice.Selection_Buttons = new List<GameObject> { pages[9].transform.Cast<Transform>().First(t => t.name == "BackButton").gameObject, careerChoice.Player_PrevBtn, careerChoice.Player_NxtBtn };
        MenuButton("ConfirmButton", pages[9], "upgrade");

        var levels = pages[8].AddComponent<LevelSelectionHandler>();
        // Fifteen level buttons, each passing its number as text, "1" to "15".
        levels.mbtn_levels = Enumerable.Range(1, 15).Select(i => Button("Level" + i, pages[8], "LevelSelectionHandler.OnLevelButtonClick", i.ToString()).GetComponent<Button>()).ToArray();
    }

    /// <summary>A wrestler choice on its page: the player's side, as both the quick and the career choice have it.</summary>
    static CharSelectionHandler Selection(string name, GameObject page, GameObject playerSpawn, GameObject aiSpawn, CharacterBuyHandler buy)
    {
        var selection = Obj(name, page).AddComponent<CharSelectionHandler>();
        selection.PlayerSpawnPos = playerSpawn;
        selection.AI_SpawnPos = aiSpawn;
        // There is one details entry per name, in WrestlerNames order, for the player and for the
        // opponent.
        selection.Player_Details = WrestlerNames.Select(n => new CharSelectionHandler.PlayerDetails { Name = n }).ToArray();
        selection.Opponent_Details = WrestlerNames.Select(n => new CharSelectionHandler.OpponentDetails { Name = n }).ToArray();
        selection.mtPlayerName = Label("PlayerName", page);
        // The arrow buttons have no argument, so press names only the method.
        selection.Player_PrevBtn = Button("PlayerPrev", page, "CharSelectionHandler.PlayerSelectionPrev");
        selection.Player_NxtBtn = Button("PlayerNext", page, "CharSelectionHandler.PlayerSelectionNext");
        selection.script_characterBuyHandler = buy;
        // The player's details panel is on the left side, the opponent's panel made in
        // WrestlerPages on the right.
        selection.script_playerDetailsAnimation = DetailsPanel("PlayerDetails", page, eSide.Left);
        return selection;
    }

    static PlayerDetailsAnimation DetailsPanel(string name, GameObject page, eSide side)
    {
        var panel = Obj(name, page).AddComponent<PlayerDetailsAnimation>();
        panel.mside = side;
        panel.Nameboard = Obj("Nameboard", panel.gameObject);
        panel.RightBoard = Obj("Statsboard", panel.gameObject);
        panel.PouUpobjects = new[] { panel.Nameboard, panel.RightBoard };
        // Each array holds one x value per pop-up object, so both hold two entries to match
        // Nameboard and Statsboard.
        panel.XLeftValArray = new[] { -250f, -250f };
        panel.XRightValArray = new[] { 250f, 250f };
        return panel;
    }
}
