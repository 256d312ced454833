// The host's part of loading the Home scene: the camera, the map (backgrounds and their
// decorations, clouds, stages and their routes, the player's character), the tutorial pages, the
// header icons (each opens its window) and the window controller, with the windows built in
// HomeWindows.cs and StageScenes.cs.
using System.Collections.Generic;
using Home;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// The Home scene. Home's script comes last, as Unity's script order has it: its Start
        /// opens the stages that the stage manager's Start makes.
        /// </summary>
        public static void Home()
        {
            // The root is made with false, the flag the grade icons later take to stay hidden, so
            // everything under it stays inactive until the last line turns it on, and no Awake or
            // Start runs before every field below is filled.
            GameObject root = Node("HomeRoot", null, false);
            GameObject camera = Node("MainCamera", root.transform);
            camera.tag = "MainCamera";
            // An orthographic size is half the view's height, so with size 568 at y 568 the view
            // spans y 0 to 1136 and its bottom edge sits at 0.
            camera.transform.position = new Vector3(0, 568, -10);
            Add<Camera>(camera).orthographicSize = 568;

            GameObject scroll = Node("MapScroll", root.transform);
            GameObject content = Node("Content", scroll.transform);
            Add<ScrollRect>(scroll).content = content.GetComponent<RectTransform>();
            GameObject mapRoot = Node("MapRoot", content.transform);
            // The name and value pairs after the object give the fields of the added component;
            // here the scroll control gets MapRoot's RectTransform, the node that holds the whole
            // map.
            MapScrollControl mapScroll = Add<MapScrollControl>(scroll, "contentsRootRectTransform_", mapRoot.GetComponent<RectTransform>());

            GameObject windows = Node("Windows", root.transform);
            // The Windows node gets a 0.2 second tween from 1 to 0.
            Add<UITween.TweenValue>(windows, "duration_", 0.2f, "from_", 1f, "to_", 0f);
            GameObject header = Node("Header", root.transform);
            GameObject bingoIcon = Node("BingoIcon", header.transform);
            Add<BingoIcon>(bingoIcon, "badge_", Node("Badge", bingoIcon.transform));
            Node("EventSystem", root.transform).tag = "EventSystem";
            // The BingoIcon is added to bingoIcon above because BingoWindow is handed it through
            // GetComponent here. The header is listed as the object turned off while a window is
            // open.
            WindowController windowController = Add<WindowController>(windows,
                "stageWindow_", StageSelectWindow(windows.transform),
                "birthWindow_", BirthWindow(windows.transform),
                "lockStageWindow_", LockStageWindow(windows.transform),
                "friendRequestWindow_", FriendRequestWindow(windows.transform),
                "optionWindow_", OptionWindow(windows.transform),
                "buyGoldWindow_", BuyGoldWindow(windows.transform),
                "lifeNoticeWindow_", LifeNoticeWindow(windows.transform),
                "informationWindow_", InformationWindow(windows.transform),
                "facbookConnectNotificationWindow_", FacebookConnectWindow(windows.transform),
                "stageEndWindow_", StageEndWindow(windows.transform),
                "messageListWindow_", MessageListWindow(windows.transform),
                "bingoWindow_", BingoWindow(windows.transform, bingoIcon.GetComponent<BingoIcon>()),
                "windowOpenDisableObject_", new[] { header });

            // The stage manager starts with an empty IntStageDictionary, keyed by int, and gets
            // the window controller built above and the stage prefab from StagePrefab.
            StageManager stageManager = Add<StageManager>(Node("Stages", mapRoot.transform),
                "windowController_", windowController, "stagePrefab_", StagePrefab(),
                "stages_", new Utility.SerializableDictionary.IntStageDictionary(), "stageClearMass_", Node("ClearMass", mapRoot.transform));

            GameObject characters = Node("Characters", mapRoot.transform);
            // The player's Icon is made under Characters beside Player, not under it.
            Character player = Add<Character>(Node("Player", characters.transform), "iconImage_", Add<RawImage>(Node("Icon", characters.transform)));
            GameObject friendPrefab = Host.Prefab("Friend");
            // The friend prefab carries its own Character and icon, so each copy the character
            // manager makes from it is complete.
            Add<Character>(friendPrefab, "iconImage_", Add<RawImage>(Node("Icon", friendPrefab.transform)));
            // Friends are offset 40 units to the left and to the right of the place they are set
            // at.
            CharacterManager characterManager = Add<CharacterManager>(characters, "player_", player, "mapScrollControl_", mapScroll,
                "characterPrefab_", friendPrefab, "friendsPlacePositionDiff_", new[] { new Vector2(-40, 0), new Vector2(40, 0) });

            GameObject completeMap = Node("CompleteMap", mapRoot.transform);
            // The finished map's tween lasts 0.5 seconds.
            Add<UITween.TweenValue>(completeMap, "duration_", 0.5f);
            GameObject border = Node("BorderLine", mapRoot.transform);
            GameObject mapPrefab = Host.Prefab("Map");
            Add<MapBG>(mapPrefab);
            // Backgrounds, Decorations and the complete map are separate nodes under MapRoot, so
            // they scroll together with the stages and characters.
            MapBGManager mapManager = Add<MapBGManager>(Node("Maps", mapRoot.transform),
                "mapPrefab_", mapPrefab, "mapDecorationPrefab_", Host.Prefab("MapDecoration"),
                "mapRoot_", Node("Backgrounds", mapRoot.transform), "completeMapRoot_", completeMap,
                "decorationRoot_", Node("Decorations", mapRoot.transform), "completeMapImage_", Node("CompleteImage", completeMap.transform).GetComponent<RectTransform>(),
                "borderLine_", Add<BorderLine>(border, "visibleLine_", Node("Line", border.transform)));
            // The tree prefab is only built here and nothing is kept, because the decoration is
            // found by its Resources path.
            MapObjectPrefab();
            GameObject cloud = Node("Cloud", mapRoot.transform);
            Add<MeshRenderer>(cloud);
            // The cloud's MeshRenderer is added before Cloud, and Cloud is given a new Material.
            Add<Cloud>(cloud, "material_", new Material());

            GameObject tutorial = Node("TutorialMap", root.transform);
            TutorialMap tutorialMap = Add<TutorialMap>(tutorial, "pages_", new[] { Node("Page1", tutorial.transform), Node("Page2", tutorial.transform) });
            // A Button on the whole tutorial node turns any tap on it into a call to
            // OnTouchScreen.
            Add<Button>(tutorial).onClick.AddListener(tutorialMap.OnTouchScreen);

            GameObject lifeIcon = Node("LifeIcon", header.transform);
            // The life, gold and message-count labels are parented to the header or the badge, not
            // to their icons. The list of objects hidden at full lives starts empty.
            Add<LifeIcon>(lifeIcon, "lifeNums_", Label("Lives", header), "recoveryTime_", Label("Recovery", header),
                "lifeMaxDeactiveObjects_", new List<GameObject>());
            GameObject goldIcon = Node("GoldIcon", header.transform);
            Add<GoldIcon>(goldIcon, "goldNum_", Label("Gold", header));
            GameObject messageIcon = Node("MessageIcon", header.transform);
            GameObject messageBadge = Node("Badge", messageIcon.transform);
            Add<MessageUI>(messageIcon, "badge_", messageBadge, "messageCount_", Label("MessageCount", messageBadge));

            // Home is added last and gets every manager built above, as its Start relies on them.
            global::Home.Home home = Add<global::Home.Home>(Node("Home", root.transform), "stageManager_", stageManager, "characterManager_", characterManager,
                "windowController_", windowController, "mapManager_", mapManager, "mapScrollControl_", mapScroll,
                "touchGuard_", Node("TouchGuard", root.transform), "tutorialMap_", tutorialMap);
            // Each header icon gets Home's handler first and then the window controller's, so both
            // run on one tap.
            Add<Button>(bingoIcon).onClick.AddListener(home.OnPushBingoIcon);
            // This is the Button added on the line above.
            bingoIcon.GetComponent<Button>().onClick.AddListener(windowController.ShowBingoWindow);
            Button lifeButton = Add<Button>(lifeIcon);
            lifeButton.onClick.AddListener(home.OnPushLifeIcon);
            lifeButton.onClick.AddListener(windowController.ShowLifeWindow);
            Button goldButton = Add<Button>(goldIcon);
            goldButton.onClick.AddListener(home.OnPushGoldIcon);
            goldButton.onClick.AddListener(windowController.ShowGoldWindowBirthCheck);
            Button messageButton = Add<Button>(messageIcon);
            messageButton.onClick.AddListener(home.OnPushMessageIdon);
            messageButton.onClick.AddListener(windowController.ShowMessageListWindow);
            Button option = Button("OptionButton", header);
            option.onClick.AddListener(home.OnPushOption);
            option.onClick.AddListener(windowController.ShowOptionWindow);
            // The friend request button only opens its window and has no Home handler.
            Button("FriendRequestButton", header).onClick.AddListener(windowController.ShowFriendRequestWindow);
            // The path must match the hierarchy StageSelectWindow builds; if a name differs, Find
            // returns null and GetComponent throws a NullReferenceException.
            windows.transform.Find("StageWindow/Tween/PlayButton").GetComponent<Button>().onClick.AddListener(home.OnButtonGamePlay);
            // Activation comes last, once every listener is attached.
            root.SetActive(true);
        }

        /// <summary>
        /// The map's decoration (Home.MapObject) that MapDecoration.json places by its type, a
        /// prefab under Resources ("MapObject/Tree"): it pops when the cleared area reaches it,
        /// and its picture shows only while in the camera's view (Home.AutoVisible).
        /// </summary>
        private static void MapObjectPrefab()
        {
            GameObject tree = Host.Prefab("MapObject/Tree");
            Add<UITween.TweenScale>(tree);
            // The 102 is passed to soundType_ as given.
            Add<MapObject>(tree, "soundType_", 102);
            // The camera tag matches the one set on the main camera in Home. The picture is the
            // only object that AutoVisible toggles.
            Add<AutoVisible>(tree, "cameraTag_", "MainCamera", "objects", new List<GameObject> { Add<Image>(Node("Picture", tree.transform)).gameObject });
        }

        /// <summary>A stage on the map: its name, its icon in each state (tapped to open the stage) with its grade hidden, and its route line.</summary>
        private static GameObject StagePrefab()
        {
            GameObject stage = Host.Prefab("Stage");
            GameObject icon = Node("Icon", stage.transform);
            // Open is created before StageIcon is added so that the Find on the next line can
            // reach it.
            Add<Image>(Node("Open", icon.transform));
            StageIcon stageIcon = Add<StageIcon>(icon, "open_", icon.transform.Find("Open").gameObject, "close_", Node("Close", icon.transform),
                "hideLock_", Node("HideLock", icon.transform), "lock_", Node("Lock", icon.transform), "unlock_", Node("Unlock", icon.transform),
                "stop_", Node("Stop", icon.transform), "cleard_", Node("Cleared", icon.transform));
            // The grade icons are grouped in a nested GradeIcon and set directly, each made
            // inactive.
            Host.SetField(stageIcon, "gradeIcon_", new StageIcon.GradeIcon
            {
                grade1_ = Node("Grade1", icon.transform, false), grade2_ = Node("Grade2", icon.transform, false), grade3_ = Node("Grade3", icon.transform, false),
            });
            GameObject line = Host.Prefab("MapLine");
            Add<MapLine>(line, "closeLine_", Node("Close", line.transform), "openLine_", Node("Open", line.transform));
            // The MapLine prefab is handed to the stage, and lineRoot_ is the node its lines go
            // under.
            Stage script = Add<Stage>(stage, "stageText_", Label("Name", stage), "icon_", stageIcon, "lineRoot_", Node("Lines", stage.transform),
                "mapLinePrefab_", line, "stageIconData_", StageIcons());
            // The listener is attached on the prefab itself, so every stage copied from it opens
            // its own stage when tapped.
            Add<Button>(icon).onClick.AddListener(script.OnPushOpenStage);
            return stage;
        }
    }
}
