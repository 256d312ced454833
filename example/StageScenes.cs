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
        /// <summary>The stage select window (Home.StageSelectWindow) with its ranking, Play wired to OnPushPlay.</summary>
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
            Button("PlayButton", tween).onClick.AddListener(stageWindow.OnPushPlay);
            Button("CloseButton", tween).onClick.AddListener(stageWindow.Close);
            return window;
        }

        /// <summary>The friends ranking (Home.RankingWindow), with the rows for the player and for a friend.</summary>
        private static GameObject RankingPrefab()
        {
            GameObject ranking = Host.Prefab("Ranking");
            Add<RankingWindow>(ranking, "listContentRoot_", Node("Content", ranking.transform), "mineButton_", Button("MineButton", ranking),
                "rankingContentMinePrefab_", RankingRow("RankingMine"), "rankingContentPrefab_", RankingRow("RankingFriend"));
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
                cells[i] = Add<BingoCell>(cell, "no_", Label("No", cell), "animator_", Add<Animator>(cell), "bingoCellState_", states,
                    "normalFont_", new Font(), "hitFont_", new Font());
                Add<Button>(cell).onClick.AddListener(cells[i].OnPushCell);
            }
            BingoSheetContent content = Add<BingoSheetContent>(sheet, "cells_", cells, "missionText_", Label("MissionText", sheet));
            Button("CloseButton", sheet).onClick.AddListener(content.OnPushClose);
            return sheet;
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
        /// camera and UI canvas, and the prefabs of the stage's objects and windows. The stages'
        /// data (LocalMaster/InGameData.json) has no blocks or trees and frame/bg 0 (the first ones).
        /// </summary>
        private static GameObject InGameMainPrefab()
        {
            GameObject main = Host.Prefab("InGameMain");
            foreach (string top in new[] { "Circle", "Enemy", "Block", "Tree", "Effect", "BG", "Grass", "Frame" }) Node(top, main.transform);
            Add<Canvas>(Node("UICanvas", main.transform));
            Add<Camera>(Node("InGameCamera", main.transform));
            Add<InGameStageData>(main);
            GameObject frame = Host.Prefab("Frame");
            foreach (string side in new[] { "FrameR:4", "FrameL:-4", "FrameU:0:5", "FrameD:0:-5" })
            {
                string[] p = side.Split(':');
                Transform wall = Node(p[0], frame.transform).transform;
                wall.position = new Vector3(float.Parse(p[1]), p.Length > 2 ? float.Parse(p[2]) : 0, 0);
            }
            GameObject grass = Host.Prefab("Grass");
            Add<GrassObj01>(grass);
            Add<Animator>(Node("Grass01", grass.transform));
            GameObject wind = Host.Prefab("WindEffect");
            wind.AddComponent<ParticleSystem>();
            GameObject web = Host.Prefab("WebView");
            Add<Utility.WebView>(web, "title_", Label("Title", web), "body_", Label("Body", web));
            Add<InGameMain>(main, "prefabBGSprite1", Host.Prefab("BG"), "prefabFrameObj1", frame, "prefabFrameObj2", frame,
                "prefabEnemy", EnemyPrefab(), "prefabBaseTilt", Host.Prefab("BaseTilt"), "prefabClearEffect", Host.Prefab("ClearEffect"),
                "prefabGrass01", grass, "prefabGrass02", grass, "prefabGrass03", grass, "prefabGrass04", grass,
                "prefabGrass05", grass, "prefabGrass06", grass, "prefabGrass07", grass, "prefabGrass08", grass,
                "prefabUIHead", HeaderPrefab(), "prefabResultFaild", FailedResultPrefab(), "prefabWindEffect", wind, "prefabWebView", web,
                "prefabInGameItemUseWindow", ItemUseWindowPrefab(), "prefabProductBuyResultWindow", ItemBoughtWindowPrefab(),
                "prefabContinueWindow", ContinueWindowPrefab(), "prefabBuyGoldWindow", BuyGoldWindow(null, Host.Prefab("BuyGoldWindow")), "prefabBirthWindow", BirthWindow(null, Host.Prefab("BirthWindow")),
                "prefabInGameOptionWindow", OptionWindowPrefab(), "prefabInGameBeginTitle", BeginTitlePrefab(), "prefabTutorial", Host.Prefab("Tutorial"));
            return main;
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

        /// <summary>The item bought window (Item.ItemBuyCompleteWindow), OK wired to OnPushOK.</summary>
        private static GameObject ItemBoughtWindowPrefab()
        {
            GameObject window = Host.Prefab("ItemBuyCompleteWindow");
            Item.ItemBuyCompleteWindow bought = Add<Item.ItemBuyCompleteWindow>(window, "transformTween_", Add<UITween.TweenScale>(window),
                "headerText_", Label("Header", window), "itemIcon_", Add<Image>(Node("Icon", window.transform)),
                "itemName_", Label("Name", window), "itemCount_", Label("Count", window));
            Button("OKButton", window).onClick.AddListener(bought.OnPushOK);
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

        /// <summary>The in-game option window (beans.InGameOptionWindow).</summary>
        private static GameObject OptionWindowPrefab()
        {
            GameObject window = Host.Prefab("InGameOptionWindow");
            Add<Image>(At(window, "Tweener/Parent/InGameBeginTitle/Tween/Plate/StageTypeIcon"));
            Add<Text>(At(window, "Tweener/Parent/InGameBeginTitle/Tween/Plate/(Text)Goal"));
            Add<Text>(At(window, "Tweener/Parent/InGameBeginTitle/Tween/Plate/(text)StageLevel"));
            Add<InGameOptionWindow>(window, "transformTween_", Add<UITween.TweenScale>(window),
                "bgmSlider_", Add<Slider>(Node("Bgm", window.transform)), "seSlider_", Add<Slider>(Node("Se", window.transform)));
            return window;
        }

        /// <summary>
        /// The stage's begin title (beans.InGameBeginTitle) with its countdown, whose animation
        /// events call InGameCountDown.CountDownCall(3..0).
        /// </summary>
        private static GameObject BeginTitlePrefab()
        {
            GameObject title = Host.Prefab("InGameBeginTitle");
            Add<InGameCountDown>(At(title, "Tween/CountDown"));
            Add<Text>(At(title, "Tween/Plate/(Text)Goal"));
            Add<Text>(At(title, "Tween/Plate/(text)StageLevel"));
            Add<Image>(At(title, "Tween/Plate/StageTypeIcon"));
            Add<InGameBeginTitle>(title);
            return title;
        }

        /// <summary>The failed result (beans.GameResult_Faild_Window): retry (1) and close (2) buttons, with its ranking.</summary>
        private static GameObject FailedResultPrefab()
        {
            GameObject result = Host.Prefab("ResultFaild");
            Add<Text>(At(result, "Tweener/content/Header/(text)Level_num"));
            GameResult_Faild_Window failed = Add<GameResult_Faild_Window>(result, "prefabRanking", RankingPrefab());
            Add<Button>(At(result, "RetryButton")).onClick.AddListener(() => failed.OnButton(1));
            Add<Button>(At(result, "CloseButton")).onClick.AddListener(() => failed.OnButton(2));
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
