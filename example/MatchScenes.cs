/*
 * Builds both match scenes from one method. Match lays out the shared services and managers, the
 * arena, the move spots, the HUD, the camera rig and the result pages. It then either fills
 * GameManager's two prefab lists with ten wrestlers per side, or, for the tutorial, places one
 * pair in the scene and wires TutorialManager to them. HUD buttons store a "Component.Method" and
 * an argument, which is how Host's press command finds and calls them. The tutorial reuses HUD and
 * booster objects built earlier in Match, so the building order inside Match matters.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The match scenes: INGame spawns its wrestlers from prefabs, Tutorial places two.</summary>
public static partial class Scenes
{
    static void InGame() => Match(false);

    static void Tutorial() => Match(true);

    /// <summary>An inspector field the script keeps private ([SerializeField]).</summary>
    static void Set(object target, string field, object value)
        => target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);

    /// <summary>
    /// The position is set after parenting, so it is a world position; the parents used here stay
    /// at the origin.
    /// </summary>
    static Transform Point(string name, GameObject parent, Vector3 position)
    {
        var point = Obj(name, parent);
        point.transform.position = position;
        return point.transform;
    }

    /// <summary>
    /// Names count from 1, and point i sits 0.1*i along x from start, so even the first point is
    /// offset. Four PlayerSignatureSpot points from (-0.5,0,0) land at x = -0.4, -0.3, -0.2 and
    /// -0.1.
    /// </summary>
    static Transform[] Points(string name, GameObject parent, int count, Vector3 start)
        => Enumerable.Range(1, count).Select(i => Point(name + i, parent, start + new Vector3(0.1f * i, 0, 0))).ToArray();

    static Image Bar(string name, GameObject parent, float fill)
    {
        var bar = Comp<Image>(name, parent);
        // A fill of 1 is a full bar; Show prints the fill only when it is below 1.
        bar.fillAmount = fill;
        return bar;
    }

    /// <summary>A wrestler as its prefab holds it: tagged, with its hips, animator, scripts and trails.</summary>
    static GameObject Wrestler(int index, bool player)
    {
        // Wrestler(1, false) gives "Opponent Blaze" tagged Opponent. Host's event and state
        // commands find wrestlers by this tag.
        var w = new GameObject((player ? "Player " : "Opponent ") + WrestlerNames[index]) { tag = player ? "Player" : "Opponent" };
        // The player stands at x = -1 turned 90 degrees (facing +x) and the opponent at x = +1
        // turned 270 degrees (facing -x), so the two face each other across the origin.
        w.transform.position = new Vector3(player ? -1 : 1, 0, 0);
        w.transform.rotation = Quaternion.Euler(0, player ? 90 : 270, 0);
        // The hips child carries its own side's tag and sits one unit above the wrestler's origin.
        Obj("Hips", w, tag: player ? "PlayerHip" : "OpponentHip").transform.localPosition = new Vector3(0, 1, 0);
        w.AddComponent<Animator>();
        w.AddComponent<AnimationController>();
        w.AddComponent<AnimationCalls>();
        w.AddComponent<NavmeshHandler>();
        var trails = w.AddComponent<TrailRenderController>();
        trails.trail_punch = Comp<TrailRenderer>("RightHandTrail", w);
        trails.trail_kick = Comp<TrailRenderer>("LeftFootTrail", w);
        // Both trails start disabled, so Show prints them as [off] until a script enables them.
        trails.trail_punch.enabled = trails.trail_kick.enabled = false;
        // Only the controllers differ between sides: the player gets PlayerController, which the
        // HUD fight buttons call, and the opponent gets its controller plus OpponentBehaviour.
        if (player)
        {
            w.AddComponent<PlayerController>();
        }
        else
        {
            w.AddComponent<OpponentController>();
            w.AddComponent<OpponentBehaviour>();
        }
        return w;
    }

    static void Match(bool tutorial)
    {
        // The match scenes get the same service and manager objects as the menu scene.
        Services();
        Managers();

        var arena = Obj("Arena");
        arena.AddComponent<MeshRenderer>();
        arena.AddComponent<BGTextureController>().BG_Textures = Blanks<Texture>("RingNight", "RingDay", "RingCage");

        var takeDowns = Obj("TakeDowns").AddComponent<TakeDownDictionary>();
        var spots = takeDowns.gameObject;
        // Each side gets four signature spots and four finisher spots, set back on z, plus ten pin
        // spots; each side mirrors the other on x.
        takeDowns.list_SignatureMove_Player = Points("PlayerSignatureSpot", spots, 4, new Vector3(-0.5f, 0, 0)).ToList();
        takeDowns.list_SignatureMove_Opponent = Points("OpponentSignatureSpot", spots, 4, new Vector3(0.5f, 0, 0)).ToList();
        takeDowns.list_FinisherMove_Player = Points("PlayerFinisherSpot", spots, 4, new Vector3(-0.5f, 0, 0.5f)).ToList();
        takeDowns.list_FinisherMove_Opponent = Points("OpponentFinisherSpot", spots, 4, new Vector3(0.5f, 0, 0.5f)).ToList();
        takeDowns.list_pinPosition_Player = Points("PlayerPinSpot", spots, 10, new Vector3(-0.3f, 0, 0)).ToList();
        takeDowns.list_pinPosition_Opponent = Points("OpponentPinSpot", spots, 10, new Vector3(0.3f, 0, 0)).ToList();
        takeDowns.mt_cornerJumpReceiver = Point("CornerJumpReceiver", spots, new Vector3(2, 0, 2));

        var hud = Obj("HUD");
        var gm = Obj("GameManager").AddComponent<GameManager>();
        // Health and stamina bars start full, finisher bars start empty.
        gm.mImg_PlayerHealthBar = Bar("PlayerHealth", hud, 1);
        gm.mImg_PlayerStaminaBar = Bar("PlayerStamina", hud, 1);
        gm.mImg_PlayerFinisherBar = Bar("PlayerFinisher", hud, 0);
        gm.mImg_OpponentHealthBar = Bar("OpponentHealth", hud, 1);
        gm.mImg_OpponentStaminaBar = Bar("OpponentStamina", hud, 1);
        gm.mImg_OpponentFinisherBar = Bar("OpponentFinisher", hud, 0);
        gm.mText_levelNumberDisplay = Label("LevelNumber", hud);
        gm.mText_pinCountDown = Label("PinCount", hud);
        gm.mtext_staminaLowIndicator = Label("LowStamina", hud, "LOW STAMINA");
        // The low-stamina text gets its own Animator and starts inactive, so Show leaves it out
        // until something activates it.
        gm.mtext_staminaLowIndicator.gameObject.AddComponent<Animator>();
        gm.mtext_staminaLowIndicator.gameObject.SetActive(false);
        // All fight buttons call the same method and differ only by argument, so "press
        // PlayerController.OnButtonInput kick" clicks KickRegion.
        const string fight = "PlayerController.OnButtonInput";
        Button("PunchRegion", hud, fight, "punch");
        Button("KickRegion", hud, fight, "kick");
        gm.mImg_btnGrapple = Button("GrappleButton", hud, fight, "grapple").GetComponent<Image>();
        // The corner-jump and pin buttons start inactive, so press can't reach them until they are
        // activated.
        gm.mImg_btnCornerJump = Button("CornerJumpButton", hud, fight, "cornerjump", false).GetComponent<Image>();
        gm.m_gBtnPin = Button("PinButton", hud, fight, "pin", false);
        gm.mImg_Counter = Button("CounterButton", hud, fight, "counter").GetComponent<Image>();
        // The counter region is a 300x200 rect with a BoxCollider2D but no Image, so Show prints
        // no size for it.
        gm.mrect_counterRegion = (RectTransform)Obj("CounterRegion", hud).transform;
        gm.mrect_counterRegion.sizeDelta = new Vector2(300, 200);
        gm.mrect_counterRegion.gameObject.AddComponent<BoxCollider2D>();
        // The pin bar panel starts inactive. TapScreen sits under it, so it fails Shown's
        // activeInHierarchy test until the panel is shown.
        gm.m_gPinBarPanel = Obj("PinBar", hud, false);
        gm.mImg_tapRegion = Comp<Image>("TapRegion", gm.m_gPinBarPanel);
        gm.mImg_pinPointer = Comp<Image>("PinPointer", gm.m_gPinBarPanel);
        gm.mtext_tapNow = Label("TapNow", gm.m_gPinBarPanel);
        Button("TapScreen", gm.m_gPinBarPanel, fight, "tap");

        var boosters = Obj("Boosters", hud).AddComponent<BoostersHandler>();
        // Both booster timers are set to 10. The health booster gets a count label but no timer
        // bar.
        boosters.mf_powerBoosterTime = 10;
        boosters.mf_staminaBoosterTimer = 10;
        var powerBtn = Button("PowerBooster", boosters.gameObject, "BoostersHandler.OnButtonInput", "powerbooster");
        var staminaBtn = Button("StaminaBooster", boosters.gameObject, "BoostersHandler.OnButtonInput", "staminabooster");
        var healthBtn = Button("HealthBooster", boosters.gameObject, "BoostersHandler.OnButtonInput", "healthbooster");
        // Each count label is named "Count" under its own button, so only the script's three
        // references tell them apart.
        boosters.mtext_powerBoosterCount = Label("Count", powerBtn);
        boosters.mtext_staminaBoosterCount = Label("Count", staminaBtn);
        boosters.mtext_healthBoosterCount = Label("Count", healthBtn);
        boosters.mImg_powerTimerDisplay = Bar("Timer", powerBtn, 0);
        boosters.mImg_staminaTimerDisplay = Bar("Timer", staminaBtn, 0);

        var texts = Obj("MoveTexts", hud).AddComponent<TXtController>();
        texts.mtext_moveName = Label("MoveName", texts.gameObject);
        texts.mtext_moveName.gameObject.SetActive(false);
        texts.mtext_result = Label("Result", texts.gameObject);
        texts.mtext_result.gameObject.SetActive(false);
        // Nine display names with "PIN" last, handed to TXtController as one array.
        texts.array_moveNames = new[] { "HIGH FLY JUMP", "THUNDER BOMB", "COBRA CLUTCH", "SPINEBUSTER", "SKYFALL SLAM", "FINAL VERDICT", "EARTHQUAKE DROP", "BACKBREAKER", "PIN" };

        var specials = Obj("SpecialMoves", hud).AddComponent<SpecialMovesHandler>();
        specials.mg_swipePanel = Obj("SwipePanel", specials.gameObject);
        specials.mtext_swipeDirection = Label("Direction", specials.mg_swipePanel);
        specials.mImg_swipeTimer = Bar("SwipeTimer", specials.mg_swipePanel, 1);
        // Each swipe button passes its direction word, so "press SpecialMovesHandler.OnButtonInput
        // left" clicks "Swipe left".
        foreach (string direction in new[] { "up", "down", "left", "right" })
            Button("Swipe " + direction, specials.mg_swipePanel, "SpecialMovesHandler.OnButtonInput", direction);

        Obj("CounterTicker").AddComponent<CounterTickerHandler>();

        var pivot = Obj("CameraPivot");
        var cameraObject = Obj("Main Camera", pivot, tag: "MainCamera");
        cameraObject.AddComponent<Camera>();
        var cameras = cameraObject.AddComponent<CameraHandler>();
        var points = Obj("CameraPoints");
        // These camera fields are private inspector fields, so they go through Set by their exact,
        // case-sensitive names. A wrong name makes GetField return null and SetValue throw. The
        // public fields are assigned directly.
        Set(cameras, "mt_camDefaultPosi", Point("Default", points, new Vector3(0, 3, -6)));
        Set(cameras, "mt_camScreenPosi", Point("Screen", points, new Vector3(0, 5, -8)));
        cameras.mt_playerPinCam = Point("PlayerPin", points, new Vector3(-2, 2, -3));
        cameras.mt_oppPinCam = Point("OpponentPin", points, new Vector3(2, 2, -3));
        cameras.mt_cornerJumpCam = Point("CornerJump", points, new Vector3(3, 3, -3));
        cameras.mt_winCamPosition = Point("Win", points, new Vector3(0, 2, -2));
        // Each side gets four signature camera points and three finisher camera points.
        Set(cameras, "list_playerFocusCamPosi_Signature", Points("PlayerSignature", points, 4, new Vector3(-2, 2, -4)).ToList());
        Set(cameras, "list_opponentFocusCamPosi_Signature", Points("OpponentSignature", points, 4, new Vector3(2, 2, -4)).ToList());
        Set(cameras, "list_playerFocusCamPosi_Finisher", Points("PlayerFinisher", points, 3, new Vector3(-2, 3, -4)).ToList());
        Set(cameras, "list_opponentFocusCamPosi_Finisher", Points("OpponentFinisher", points, 3, new Vector3(2, 3, -4)).ToList());
        cameras.mImg_blink = Comp<Image>("Blink", hud);
        // The blink overlay starts fully transparent, which Show prints as "alpha 0.00".
        cameras.mImg_blink.color = Color.clear;

        var ui = Obj("InGameUI").AddComponent<InGameUIManager>();
        // Every page button calls InGameUIManager.OnButtonClick with its lowercased name, for
        // example "Pause" passes "pause". Home, Retry and Close repeat on several pages with
        // identical wiring, and press reaches only the copy on the page that is active.
        GameObject PageButton(string name, GameObject page) => Button(name, page, "InGameUIManager.OnButtonClick", name.ToLowerInvariant());
        PageButton("Pause", hud);
        // All the result pages start inactive under the InGameUI object.
        ui.mg_levelCompletePage = Obj("LevelComplete", ui.gameObject, false);
        var win = ui.script_levelWinAnimation = ui.mg_levelCompletePage.AddComponent<LevelWinAnimationHandler>();
        win.obj_WellDone = Label("WellDone", ui.mg_levelCompletePage, "WELL DONE").gameObject;
        win.obj_LevelWin = Label("LevelWin", ui.mg_levelCompletePage, "LEVEL COMPLETE").gameObject;
        win.obj_Rewards = Obj("Rewards", ui.mg_levelCompletePage);
        win.txt_RewardsVal = Label("Value", win.obj_Rewards);
        // The 2x button pops in with the others once the reward is known.
        win.obj_2XReward = PageButton("2x", ui.mg_levelCompletePage);
        // The 2x button is both its own field and the first of the scaling buttons; its argument
        // is "2x".
        win.obj_ScalingButtons = new[] { win.obj_2XReward, PageButton("Home", ui.mg_levelCompletePage), PageButton("Retry", ui.mg_levelCompletePage) };
        ui.mg_levelFailPage = Obj("LevelFail", ui.gameObject, false);
        Label("Title", ui.mg_levelFailPage, "LEVEL FAILED");
        PageButton("Home", ui.mg_levelFailPage);
        PageButton("Retry", ui.mg_levelFailPage);
        ui.mg_resumeVideoPage = Obj("ResumeVideo", ui.gameObject, false);
        Label("Title", ui.mg_resumeVideoPage, "WATCH A VIDEO TO CONTINUE?");
        PageButton("WatchVideo", ui.mg_resumeVideoPage);
        PageButton("NoVideo", ui.mg_resumeVideoPage);
        ui.mg_pausePage = Obj("Pause", ui.gameObject, false);
        var pause = ui.script_pauseAnimation = ui.mg_pausePage.AddComponent<PauseAnimationHandler>();
        pause.obj_GamePaused = Label("GamePaused", ui.mg_pausePage, "GAME PAUSED").gameObject;
        pause.obj_ScalingButtons = new[] { PageButton("Resume", ui.mg_pausePage), PageButton("Home", ui.mg_pausePage) };
        ui.mg_ratePage = Obj("Rate", ui.gameObject, false);
        Label("Title", ui.mg_ratePage, "RATE US");
        PageButton("RateNow", ui.mg_ratePage);
        PageButton("Close", ui.mg_ratePage);
        ui.mg_sharePage = Obj("Share", ui.gameObject, false);
        Label("Title", ui.mg_sharePage, "SHARE");
        PageButton("Share", ui.mg_sharePage);
        PageButton("Close", ui.mg_sharePage);

        if (!tutorial)
        {
            // Ten prefabs per side are made through Engine.Build with true, in WrestlerNames
            // order, so index i is the same wrestler in both lists. The in-game scene returns here
            // and builds none of the tutorial objects.
            gm.pref_playerCharacters = Enumerable.Range(0, 10).Select(i => Engine.Build(() => Wrestler(i, true), true)).ToList();
            gm.pref_opponentCharacters = Enumerable.Range(0, 10).Select(i => Engine.Build(() => Wrestler(i, false), true)).ToList();
            return;
        }

        // The tutorial's two wrestlers stand in the scene; GameManager spawns none below stage 12.
        var player = Wrestler(0, true);
        // The tutorial pits index 0 (Titan) as the player against index 1 (Blaze) as the opponent.
        // Both are created directly in the scene instead of as prefabs.
        var opponent = Wrestler(1, false);
        var lessons = Obj("Tutorial").AddComponent<TutorialManager>();
        lessons.mg_Player = player;
        lessons.mg_Opponent = opponent;
        // The behaviour comes from the opponent just built, so TutorialManager drives that very
        // instance.
        lessons.script_opponentBehaviour = opponent.GetComponent<OpponentBehaviour>();
        lessons.mg_tutorialGroup = Obj("TutorialGroup", hud, false);
        lessons.mImg_InitialControls = Comp<Image>("InitialControls", lessons.mg_tutorialGroup);
        lessons.mcanvasgrp_rightPunch = Comp<CanvasGroup>("PunchPrompt", lessons.mg_tutorialGroup);
        lessons.mcanvasgrp_leftKick = Comp<CanvasGroup>("KickPrompt", lessons.mg_tutorialGroup);
        // The punch and kick prompts start at alpha 0, which Show prints as their alpha.
        lessons.mcanvasgrp_rightPunch.alpha = lessons.mcanvasgrp_leftKick.alpha = 0;
        // The tutorial panel starts inactive. Its Continue button calls
        // TutorialManager.ShowTutorial with "-1".
        lessons.mImg_TutorialPanel = Comp<Image>("TutorialPanel", lessons.mg_tutorialGroup, false);
        lessons.mtext_tutorial = Label("Text", lessons.mImg_TutorialPanel.gameObject);
        Button("Continue", lessons.mImg_TutorialPanel.gameObject, "TutorialManager.ShowTutorial", "-1");
        lessons.mImg_specialInstruction = Comp<Image>("Instruction", lessons.mg_tutorialGroup);
        lessons.mImg_specialInstruction.gameObject.SetActive(false);
        // Five lesson sprites in a fixed order, carrying only their names.
        lessons.msprite_arrayInstructions = Blanks<Sprite>("CounterLesson", "PinnedLesson", "SwipeLesson", "JumpLesson", "PinLesson");
        // These references reuse the grapple button, the booster buttons and the stamina bar built
        // earlier for GameManager and BoostersHandler.
        lessons.mImg_grappleBtn = gm.mImg_btnGrapple;
        lessons.mg_PowerBtn = powerBtn;
        lessons.mg_StaminBtn = staminaBtn;
        lessons.mg_HealthBtn = healthBtn;
        lessons.mg_staminaBar = gm.mImg_PlayerStaminaBar.gameObject;
    }
}
