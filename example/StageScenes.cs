// The host's part of the stage play: the stage select window and the bingo window on Home, and
// the InGameScene with its InGameMain prefab and the windows that prefab instantiates (item use,
// item bought, continue, gold, birth, options, results), as Unity's scene loading would build them.
using beans;
using Bingo;
using Home;
using UnityEngine;
using UnityEngine.UI;
using SerializableDictionary = Utility.SerializableDictionary;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// The stage select window (Home.StageSelectWindow) with its ranking and the panel of the
        /// grades' conditions (Home.StageEvaluateWindow), Play wired to OnPushPlay.
        /// </summary>
        public static GameObject StageSelectWindow(Transform parent)
        {
            GameObject window = Node("StageWindow", parent, false);
            GameObject tween = Node("Tween", window.transform);
            GameObject icon = Node("StageTypeIcon", tween.transform);
            StageSelectWindow stageWindow = Add<StageSelectWindow>(window, "transformTween_", Add<UITween.TweenScale>(tween),
                "levelNum_", Label("Level", tween), "evaluate_", Label("Evaluate", tween), "stageConditions_", Label("Conditions", tween),
                "heightScore_", Label("HighScore", Node("HighScorePanel", tween.transform)), "rankingPrefab_", RankingPrefab(),
                "stageTypeIcon_", Add<Image>(icon), "stageIconData_", StageIcons(), "stageTypeIconTween_", Add<UITween.TweenScale>(icon));
            Host.SetField(stageWindow, "gradeIcon_", new StageIcon.GradeIcon
            {
                grade1_ = Node("Grade1", tween.transform), grade2_ = Node("Grade2", tween.transform), grade3_ = Node("Grade3", tween.transform),
            });
            GameObject evaluate = Node("EvaluateWindow", tween.transform);
            Add<StageEvaluateWindow>(evaluate, "grade1_", Label("Grade1", evaluate), "grade2_", Label("Grade2", evaluate), "grade3_", Label("Grade3", evaluate));
            Button("PlayButton", tween).onClick.AddListener(stageWindow.OnPushPlay);
            Button("CloseButton", tween).onClick.AddListener(stageWindow.Close);
            return window;
        }

        /// <summary>
        /// The friends ranking (Home.RankingWindow): its scrolled list (ScrollControl: a grid of rows,
        /// one below another, a row and a half in view), the rows for the player and for a friend
        /// (who is sent a life from it), and the top, mine and invite buttons. The mine button's
        /// listener stays when the window's Close clears the others.
        /// </summary>
        private static GameObject RankingPrefab()
        {
            GameObject ranking = Host.Prefab("Ranking");
            GameObject scroll = Node("Scroll", ranking.transform);
            scroll.GetComponent<RectTransform>().sizeDelta = new Vector2(560, 150);
            GameObject content = Node("Content", scroll.transform);
            content.GetComponent<RectTransform>().sizeDelta = new Vector2(560, 0);
            Add<ScrollRect>(scroll).content = content.GetComponent<RectTransform>();
            GridLayoutGroup grid = Add<GridLayoutGroup>(content);
            grid.cellSize = new Vector2(560, 100);
            grid.spacing = new Vector2(0, 10);
            ScrollControl scrollControl = Add<ScrollControl>(scroll, "gridLayoutGroup_", grid);
            GameObject friend = RankingRow("RankingFriend");
            Button("LifeSend", friend).onClick.AddListener(friend.GetComponent<RankingContent>().OnPushLifeSend);
            Button mine = Button("MineButton", ranking);
            RankingWindow window = Add<RankingWindow>(ranking, "listContentRoot_", content, "mineButton_", mine, "scrollControl_", scrollControl,
                "rankingContentMinePrefab_", RankingRow("RankingMine"), "rankingContentPrefab_", friend);
            mine.onClick.AddPersistentListener(window.OnPushMine);
            Button("TopButton", ranking).onClick.AddListener(window.OnPushTop);
            Button("FriendInviteButton", ranking).onClick.AddListener(window.OnPushFriendInvite);
            return ranking;
        }

        private static GameObject RankingRow(string name)
        {
            GameObject row = Host.Prefab(name);
            Add<RankingContent>(row, "score_", Label("Score", row), "name_", Label("Name", row), "rank_", Label("Rank", row),
                "picture_", Add<RawImage>(Node("Picture", row.transform)));
            return row;
        }

        /// <summary>The icons of each clear rule (the stage icon data asset).</summary>
        private static ScriptableObjectData.StageIconData StageIcons()
        {
            ScriptableObjectData.StageIconData icons = new ScriptableObjectData.StageIconData();
            SerializableDictionary.StringStageIconDictionary byRule = new SerializableDictionary.StringStageIconDictionary();
            foreach (string rule in new[] { "area", "enemy", "create" }) byRule[rule] = new ScriptableObjectData.StageIcon { mapIcon_ = new Sprite(), stageSelectWindowIcon_ = new Sprite() };
            Host.SetField(icons, "stageTypeIcons_", byRule);
            return icons;
        }

        /// <summary>
        /// The bingo window (Bingo.BingoWindow) and its 3x3 and 5x5 sheets: each cell's button, the
        /// sheets' close buttons, the select button, the arrows and the reward window's screen
        /// button wired as in the scene file. The Home header's bingo icon is given.
        /// </summary>
        public static GameObject BingoWindow(Transform parent, BingoIcon bingoIcon)
        {
            GameObject window = Node("BingoWindow", parent, false);
            GameObject tween = Node("Tween", window.transform);
            GameObject scroll = Node("SheetScroll", tween.transform);
            GameObject sheets = Node("Sheets", scroll.transform);
            Add<ScrollRect>(scroll).content = sheets.GetComponent<RectTransform>();
            Add<UIParts.PagingScrollViewController>(scroll);
            GameObject complete = Node("BingoCompleteWindow", tween.transform);
            GameObject prize = Node("Prize", complete.transform);
            BingoCompleteWindow completeWindow = Add<BingoCompleteWindow>(complete, "transformTween_", Add<UITween.TweenScale>(complete),
                "text_", Label("Text", prize), "prizeTween_", Add<UITween.TweenScale>(prize));
            Button("Screen", complete).onClick.AddListener(completeWindow.OnPushScreen);
            Button select = Button("SelectButton", tween);
            GameObject left = Node("AllowLeft", tween.transform), right = Node("AllowRight", tween.transform);
            BingoWindow bingo = Add<BingoWindow>(window, "transformTween_", Add<UITween.TweenScale>(tween),
                "sheetMatrix3Prefab_", BingoSheet(3), "sheetMatrix5Prefab_", BingoSheet(5), "sheetRoot_", sheets.transform,
                "scrollRect_", scroll.GetComponent<ScrollRect>(), "sheetSelectButton_", select, "cursol_", Node("Cursor", tween.transform),
                "bingoCompleteWindow_", completeWindow, "allowLeft_", left, "allowRight_", right, "bingoIcon_", bingoIcon);
            select.onClick.AddListener(bingo.OnPushSheetChallenge);
            Add<Button>(left).onClick.AddListener(bingo.OnPushAllowLeft);
            Add<Button>(right).onClick.AddListener(bingo.OnPushAllowRight);
            return window;
        }

        private static GameObject BingoSheet(int size)
        {
            GameObject sheet = Host.Prefab("Sheet" + size);
            BingoCell[] cells = new BingoCell[size * size];
            for (int i = 0; i < cells.Length; i++)
            {
                GameObject cell = Node("Cell" + i, sheet.transform);
                SerializableDictionary.BingoCellStateGameObjectDictionary states = new SerializableDictionary.BingoCellStateGameObjectDictionary();
                foreach (BingoCell.State state in System.Enum.GetValues(typeof(BingoCell.State))) states[state] = Node(state.ToString(), cell.transform);
                cells[i] = Add<BingoCell>(cell, "no_", Label("No", cell), "animator_", CellAnimator(cell), "bingoCellState_", states,
                    "normalFont_", new Font(), "hitFont_", new Font());
                Add<Button>(cell).onClick.AddListener(cells[i].OnPushCell);
            }
            BingoSheetContent content = Add<BingoSheetContent>(sheet, "cells_", cells, "missionText_", Label("MissionText", sheet));
            Button("CloseButton", sheet).onClick.AddListener(content.OnPushClose);
            return sheet;
        }

        /// <summary>A bingo cell's animator: its Hit and Bingo clips end by clearing the cell's animation flag.</summary>
        private static Animator CellAnimator(GameObject cell)
        {
            Animator animator = Add<Animator>(cell);
            Host.AnimatorState(animator, "Idle");
            Host.AnimatorState(animator, "Hit", (0.5f, "animation_", false));
            Host.AnimatorState(animator, "Bingo", (1f, "animation_", false));
            return animator;
        }

        /// <summary>The InGameScene: its script, which instantiates the InGameMain prefab.</summary>
        public static void InGame()
        {
            GameObject root = Node("InGameScene", null, false);
            Add<InGameScene>(root, "prefabInGameMain", InGameMainPrefab());
            root.SetActive(true);
        }

        /// <summary>
        /// The InGameMain prefab: the containers its script finds by name, the stage data, the
        /// camera (the main camera, which turns touches into the field's points) and UI canvas, and
        /// the prefabs of the stage's objects, effects and windows. The stages' data
        /// (LocalMaster/InGameData.json) has no blocks or trees and frame/bg 0 (the first ones): a
        /// field of 7 by 9 inside the frame's walls. The walls, circles and blocks have colliders on
        /// their layers, which the enemies' casts meet; an enemy has none, so its cast does not
        /// meet itself.
        /// </summary>
        private static GameObject InGameMainPrefab()
        {
            GameObject main = Host.Prefab("InGameMain");
            foreach (string top in new[] { "Circle", "Enemy", "Block", "Tree", "Effect", "BG", "Grass", "Frame" }) Node(top, main.transform);
            Add<Canvas>(Node("UICanvas", main.transform));
            Add<Camera>(Node("InGameCamera", main.transform)).gameObject.tag = "MainCamera";
            Add<InGameStageData>(main);
            GameObject frame = Host.Prefab("Frame");
            foreach (string side in new[] { "FrameR:4", "FrameL:-4", "FrameU:0:5", "FrameD:0:-5" })
            {
                string[] p = side.Split(':');
                Transform wall = Node(p[0], frame.transform).transform;
                wall.position = new Vector3(float.Parse(p[1]), p.Length > 2 ? float.Parse(p[2]) : 0, 0);
                wall.gameObject.layer = LayerMask.NameToLayer("Frame");
                wall.gameObject.AddComponent<BoxCollider2D>().size = p.Length > 2 ? new Vector2(9, 1) : new Vector2(1, 11);
            }
            GameObject grass = Host.Prefab("Grass");
            Add<GrassObj01>(grass);
            Add<Animator>(Node("Grass01", grass.transform));
            GameObject wind = Host.Prefab("WindEffect");
            wind.AddComponent<ParticleSystem>();
            Add<InGameMain>(main, "prefabBGSprite1", Host.Prefab("BG"), "prefabFrameObj1", frame, "prefabFrameObj2", frame,
                "prefabEnemy", EnemyPrefab(), "prefabBaseTilt", Host.Prefab("BaseTilt"), "prefabClearEffect", Host.Prefab("ClearEffect"),
                "prefabGrass01", grass, "prefabGrass02", grass, "prefabGrass03", grass, "prefabGrass04", grass,
                "prefabGrass05", grass, "prefabGrass06", grass, "prefabGrass07", grass, "prefabGrass08", grass,
                "prefabUIHead", HeaderPrefab(), "prefabResultFaild", FailedResultPrefab(), "prefabWindEffect", wind, "prefabWebView", WebView(null, Host.Prefab("WebView")),
                "prefabInGameItemUseWindow", ItemUseWindowPrefab(), "prefabProductBuyResultWindow", ItemBoughtWindowPrefab(),
                "prefabContinueWindow", ContinueWindowPrefab(), "prefabBuyGoldWindow", BuyGoldWindow(null, Host.Prefab("BuyGoldWindow")), "prefabBirthWindow", BirthWindow(null, Host.Prefab("BirthWindow")),
                "prefabInGameOptionWindow", OptionWindowPrefab(), "prefabInGameBeginTitle", BeginTitlePrefab(), "prefabTutorial", TutorialPrefab(),
                "prefabMyCircle", CirclePrefab("MyCircle"), "prefabCircle", CirclePrefab("Circle"), "prefabCalcCircle", Host.Prefab("CalcCircle"),
                "prefabBlock", BlockPrefab(), "prefabTree", TreePrefab(), "prefabResultClear", ClearResultPrefab(),
                "prefabMessageReady", Host.Prefab("MessageReady"), "prefabMessageStart", Host.Prefab("MessageStart"),
                "prefabMessageTimeup", Host.Prefab("MessageTimeup"), "prefabBarierEffect", Host.Prefab("BarierEffect"),
                "prefabHurryEffect", Host.Prefab("HurryEffect"), "prefabClearTreeScore", TreeScorePrefab());
            return main;
        }

        /// <summary>A circle (beans.GameCircle), held (MyCircle) or placed (Circle), with its bubble's animator and its effects.</summary>
        private static GameObject CirclePrefab(string name)
        {
            GameObject circle = Host.Prefab(name);
            circle.layer = LayerMask.NameToLayer(name);
            circle.AddComponent<CircleCollider2D>();
            Add<Animator>(At(circle, "Circle/bubble"));
            circle.AddComponent<Rigidbody2D>();
            Add<GameCircle>(circle, "prefabCircleDamage", Host.Prefab("CircleDamage"), "prefabCircleBroken", Host.Prefab("CircleBroken"));
            return circle;
        }

        /// <summary>A block (beans.GameBlock) with its one kind of rock.</summary>
        private static GameObject BlockPrefab()
        {
            GameObject block = Host.Prefab("Block");
            block.layer = LayerMask.NameToLayer("Block");
            block.AddComponent<BoxCollider2D>();
            Add<GameBlock>(block, "prefabBlocks", new[] { Host.Prefab("Rock") });
            return block;
        }

        /// <summary>A tree seed (beans.GameTree) with its one kind of tree, whose grown part has the animator.</summary>
        private static GameObject TreePrefab()
        {
            GameObject kind = Host.Prefab("Kunugi");
            Add<Animator>(Node("TreeGrown", kind.transform));
            GameObject tree = Host.Prefab("Tree");
            Add<GameTree>(tree, "prefabTrees", new[] { kind });
            return tree;
        }

        /// <summary>The score a cleared tree shows.</summary>
        private static GameObject TreeScorePrefab()
        {
            GameObject score = Host.Prefab("ClearTreeScore");
            Label("ClearTreeScore", score);
            return score;
        }

        /// <summary>The tutorial's pages, Phase1 to Phase12, each hidden until its step shows it.</summary>
        private static GameObject TutorialPrefab()
        {
            GameObject tutorial = Host.Prefab("Tutorial");
            for (int i = 1; i <= 12; i++) Label("Phase" + i, tutorial).gameObject.SetActive(false);
            return tutorial;
        }

        /// <summary>
        /// The clear result (beans.GameResult_Clear_Window): its stage, score and stars, with its
        /// ranking; Next (1), and Close, which closes the ranking and reports 2.
        /// </summary>
        private static GameObject ClearResultPrefab()
        {
            GameObject result = Host.Prefab("ResultClear");
            Add<Text>(At(result, "Tweener/content/Header/(text)Stage"));
            Add<Image>(At(result, "Tweener/content/StageType"));
            GameResult_Clear_Window clear = Add<GameResult_Clear_Window>(result, "objTextScore", TextNode(result, "Score"),
                "objStar1", Node("Star1", result.transform), "objStar2", Node("Star2", result.transform), "objStar3", Node("Star3", result.transform),
                "prefabRanking", RankingPrefab());
            Add<Button>(At(result, "NextButton")).onClick.AddListener(() => clear.OnButton(1));
            Button close = Add<Button>(At(result, "CloseButton"));
            close.onClick.AddListener(clear.OnClose);
            close.onClick.AddListener(() => clear.OnButton(2));
            return result;
        }

        /// <summary>An enemy (beans.GameEnemy) and its model, one for each of the 12 types.</summary>
        private static GameObject EnemyPrefab()
        {
            GameObject enemy = Host.Prefab("Enemy");
            Node("sp", enemy.transform);
            GameObject model = Host.Prefab("EnemyModel");
            Node("Shade", model.transform);
            GameObject goblin = Node("goblinModel", model.transform);
            Add<Animator>(goblin);
            Node("Hips", goblin.transform);
            Add<Animator>(Node("StopEffect", goblin.transform));
            GameObject hit = Node("HitEffect", goblin.transform);
            Add<UITween.TweenScale>(hit);
            Add<UITween.TweenColor>(hit);
            GameObject[] models = new GameObject[12];
            for (int i = 0; i < models.Length; i++) models[i] = model;
            Add<GameEnemy>(enemy, "spAnim", models);
            return enemy;
        }

        /// <summary>The in-game header (beans.UI_header): pause and item buttons wired to OnButton(1..4).</summary>
        private static GameObject HeaderPrefab()
        {
            GameObject head = Host.Prefab("UIHead");
            foreach (string path in new[] { "achievement/Parent/foreground", "achievement/Parent/Glade1/active", "achievement/Parent/Glade2/active",
                "achievement/Parent/Glade3/active", "Transparent/Time" }) Add<Image>(At(head, path));
            for (int i = 1; i <= 3; i++)
            {
                Add<Image>(At(head, "ButtonGroupe/(Button)Item" + i + "/ItemIcon" + i + "/CoolTime"));
                Add<Text>(At(head, "ButtonGroupe/(Button)Item" + i + "/badge/(text)ItemHas"));
            }
            GameObject chain = At(head, "Chain");
            Add<Text>(At(chain, "EffecCombo/(text)Combo"));
            Add<Animator>(At(chain, "EffecCombo"));
            UI_header header = Add<UI_header>(head, "objTextTime", TextNode(head, "Time"), "objTextScore", TextNode(head, "Score"),
                "objTextParcent", TextNode(head, "Percent"), "objFillCureent", Add<Image>(Node("Fill", head.transform)).gameObject, "objChain", chain);
            Add<Button>(At(head, "PauseButton")).onClick.AddListener(() => header.OnButton(1));
            for (int i = 1; i <= 3; i++)
            {
                int num = i + 1;
                Add<Button>(At(head, "ButtonGroupe/(Button)Item" + i)).onClick.AddListener(() => header.OnButton(num));
            }
            return head;
        }

        /// <summary>The item use window (beans.InGameItemUseWindow): cancel (1), use (11) and buy (12) buttons.</summary>
        private static GameObject ItemUseWindowPrefab()
        {
            GameObject window = Host.Prefab("ItemUseWindow");
            GameObject use = At(window, "UseItem"), toggle = At(window, "Toggle");
            foreach (string path in new[] { "(text)ItemName", "(text)ItemPlofile", "ItemHas/(text)Number" }) Add<Text>(At(use, path));
            Add<Image>(At(use, "ItemIcon"));
            Add<Text>(At(toggle, "(button)Buy/GoldIcon/(text)GoldPrice"));
            InGameItemUseWindow itemUse = Add<InGameItemUseWindow>(window, "transformTween_", Add<UITween.TweenScale>(window),
                "toggle", toggle, "UseItem", use, "textGold", TextNode(window, "Gold"));
            Add<Button>(At(window, "CancelButton")).onClick.AddListener(() => itemUse.OnButton(1));
            Add<Button>(At(toggle, "(button)Use")).onClick.AddListener(() => itemUse.OnButton(11));
            Add<Button>(At(toggle, "(button)Buy")).onClick.AddListener(() => itemUse.OnButton(12));
            return window;
        }

        /// <summary>The item bought window (Item.ItemBuyCompleteWindow), OK wired to OnPushOK; its clip's event calls GoldUpdate.</summary>
        private static GameObject ItemBoughtWindowPrefab()
        {
            GameObject window = Host.Prefab("ItemBuyCompleteWindow");
            Item.ItemBuyCompleteWindow bought = Add<Item.ItemBuyCompleteWindow>(window, "transformTween_", Add<UITween.TweenScale>(window),
                "headerText_", Label("Header", window), "itemIcon_", Add<Image>(Node("Icon", window.transform)),
                "itemName_", Label("Name", window), "itemCount_", Label("Count", window));
            Button("OKButton", window).onClick.AddListener(bought.OnPushOK);
            Host.AnimatorState(Add<Animator>(window), "Show", (0.3f, "GoldUpdate", null));
            return window;
        }

        /// <summary>
        /// The continue window (ContinueWindow) and its complete window: OK wired to OnPushOK, the
        /// close button to Close (no continue).
        /// </summary>
        private static GameObject ContinueWindowPrefab()
        {
            GameObject complete = Host.Prefab("ContinueCompleteWindow");
            ContinueCompleteWindow completeWindow = Add<ContinueCompleteWindow>(complete, "transformTween_", Add<UITween.TweenScale>(complete),
                "message_", Label("Message", complete));
            Button("OKButton", complete).onClick.AddListener(completeWindow.OnPushOK);
            GameObject window = Host.Prefab("ContinueWindow");
            SerializableDictionary.StringSpriteDictionary buttons = new SerializableDictionary.StringSpriteDictionary();
            buttons["time"] = new Sprite();
            buttons["count"] = new Sprite();
            ContinueWindow continueWindow = Add<ContinueWindow>(window, "transformTween_", Add<UITween.TweenScale>(window),
                "completeWindowPrefab_", complete, "windowRoot_", window.transform, "headerText_", Label("Header", window),
                "goldContinue_", Node("GoldContinue", window.transform), "moveContinue_", Node("MoveContinue", window.transform),
                "textInfo_", Label("Info", window), "restCount_", Label("RestCount", window), "goldPrice_", Label("GoldPrice", window),
                "stageTypeIcon_", Add<Image>(Node("StageTypeIcon", window.transform)), "buttonStageType_", Add<Image>(Node("ButtonType", window.transform)),
                "stageIconData_", StageIcons(), "buttonImages_", buttons, "recoverty_", Label("Recovery", window));
            Button("OKButton", window).onClick.AddListener(continueWindow.OnPushOK);
            Button("CloseButton", window).onClick.AddListener(continueWindow.Close);
            return window;
        }

        /// <summary>
        /// The in-game option window (beans.InGameOptionWindow): the volume sliders (1, 2), help (3),
        /// give up (4), resume (5) and close (6).
        /// </summary>
        private static GameObject OptionWindowPrefab()
        {
            GameObject window = Host.Prefab("InGameOptionWindow");
            Add<Image>(At(window, "Tweener/Parent/InGameBeginTitle/Tween/Plate/StageTypeIcon"));
            Add<Text>(At(window, "Tweener/Parent/InGameBeginTitle/Tween/Plate/(Text)Goal"));
            Add<Text>(At(window, "Tweener/Parent/InGameBeginTitle/Tween/Plate/(text)StageLevel"));
            Slider bgm = Add<Slider>(Node("Bgm", window.transform)), se = Add<Slider>(Node("Se", window.transform));
            InGameOptionWindow option = Add<InGameOptionWindow>(window, "transformTween_", Add<UITween.TweenScale>(window), "bgmSlider_", bgm, "seSlider_", se);
            bgm.onValueChanged.AddListener(value => option.OnButton(1));
            se.onValueChanged.AddListener(value => option.OnButton(2));
            // A drag of the stand-in's slider is one change, so the finger lifts with it.
            se.onValueChanged.AddListener(value => option.OnButtonUp(2));
            string[] buttons = { "HelpButton", "GiveUpButton", "ResumeButton", "CloseButton" };
            for (int i = 0; i < buttons.Length; i++)
            {
                int num = i + 3;
                Button(buttons[i], window).onClick.AddListener(() => option.OnButton(num));
            }
            return window;
        }

        /// <summary>
        /// The stage's begin title (beans.InGameBeginTitle) with its countdown, whose clip's
        /// events call InGameCountDown.CountDownCall with 3, 2, 1 and 0, a second apart.
        /// </summary>
        private static GameObject BeginTitlePrefab()
        {
            GameObject title = Host.Prefab("InGameBeginTitle");
            GameObject countDown = At(title, "Tween/CountDown");
            Add<InGameCountDown>(countDown);
            Host.AnimatorState(Add<Animator>(countDown), "CountDown", (0f, "CountDownCall", 3), (1f, "CountDownCall", 2), (2f, "CountDownCall", 1), (3f, "CountDownCall", 0));
            Add<Text>(At(title, "Tween/Plate/(Text)Goal"));
            Add<Text>(At(title, "Tween/Plate/(text)StageLevel"));
            Add<Image>(At(title, "Tween/Plate/StageTypeIcon"));
            Add<InGameBeginTitle>(title);
            return title;
        }

        /// <summary>The failed result (beans.GameResult_Faild_Window): retry (1), and close, which closes the ranking and reports 2.</summary>
        private static GameObject FailedResultPrefab()
        {
            GameObject result = Host.Prefab("ResultFaild");
            Add<Text>(At(result, "Tweener/content/Header/(text)Level_num"));
            GameResult_Faild_Window failed = Add<GameResult_Faild_Window>(result, "prefabRanking", RankingPrefab());
            Add<Button>(At(result, "RetryButton")).onClick.AddListener(() => failed.OnButton(1));
            Button close = Add<Button>(At(result, "CloseButton"));
            close.onClick.AddListener(failed.OnClose);
            close.onClick.AddListener(() => failed.OnButton(2));
            return result;
        }

        /// <summary>The GameObject at the path under root, made with the missing nodes on the way.</summary>
        private static GameObject At(GameObject root, string path)
        {
            Transform node = root.transform;
            foreach (string name in path.Split('/'))
            {
                Transform child = node.Find(name);
                node = child != null ? child : Node(name, node).transform;
            }
            return node.gameObject;
        }

        /// <summary>A GameObject with a Text, for the scripts that hold the object.</summary>
        private static GameObject TextNode(GameObject parent, string name)
        {
            return Label(name, parent).gameObject;
        }
    }
}
