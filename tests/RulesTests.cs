/*
 * Checks the game's own rule classes directly or through Home: life recovery from a login answer,
 * the error message table, settings kept across a restart, bingo lines on the sheet, and the scale
 * tween. Inputs are built as JSON with the Boomlagoon types and passed to the same Parse methods
 * the game uses. Sheet turns a list of per-cell states into the sheet data the bingo window takes.
 */
using System.Collections.Generic;
using System.Linq;
using Bingo;
using Boomlagoon.JSON;
using UnityEngine;
using UnityEngine.UI;
using Utility;
using Xunit;
using static Example.Scenes;

namespace Game.Tests
{
    /// <summary>The rules that the jobs rest on, in the project's own classes.</summary>
    public class RulesTests : StandInTest
    {
        [Fact]
        public void LivesRecoverFromTheLoginAnswer()
        {
            // With max 5, interval 1800 and full recovery 4000 seconds away, 3 lives are missing
            // (4000 / 1800 rounded up), so 2 remain. The next life comes in 4000 - 2 × 1800 = 400
            // seconds, shown as 6:40.
            const long now = 1700000000;
            LifeCalculate calculate = new LifeCalculate();
            calculate.Initialize(Login.Response.Parse(
                "{\"status\":{\"code\":0},\"life\":{\"max\":5,\"recoveryTime\":" + (now + 4000) + ",\"interval\":1800}}").GetLife_());

            LifeData recovering = calculate.CalculateLife(now, 0f);
            Assert.Equal(2, recovering.currentLife_);
            Assert.Equal(400, recovering.lifeRecoveryInterval_);
            Assert.Equal("6:40", recovering.lifeRecocertyIntervalText_);

            // At the recovery time itself all 5 lives are back, and the total wait shows MAX.
            Assert.Equal(5, calculate.CalculateLife(now + 4000, 0f).currentLife_);
            Assert.Equal("MAX", calculate.CalculateLife(now + 4000, 0f).totalIntervalText_);
        }

        [Fact]
        public void ErrorMessagesComeFromTheCodeTable()
        {
            // Code 800 has its own entry in the table. Code 500 has none, so it falls back to a
            // general header with the code put into the message.
            beans.ErrorDialogMessage.Message known = beans.ErrorDialogMessage.GetMessage(APICommon.Status.Parse(JSONObject.Parse("{\"code\":800}")));
            Assert.Equal("メンテナンス中", known.header_);

            beans.ErrorDialogMessage.Message unknown = beans.ErrorDialogMessage.GetMessage(APICommon.Status.Parse(JSONObject.Parse("{\"code\":500}")));
            Assert.Equal("通信エラー", unknown.header_);
            Assert.Contains("エラー（500）", unknown.message_);
        }

        [Fact]
        public void SettingsSurviveARestart()
        {
            // On a new data root, Initialize reports a first boot.
            PlayerPrefsWrapper.Initialize();
            Assert.True(PlayerPrefsWrapper.FirstBoot);
            PlayerPrefsWrapper.FirstBoot = false;
            PlayerPrefsWrapper.BgmVolume = 0.25f;

            string dataRoot = Host.DataRoot;
            // Resetting the host but keeping the data root restarts with the stored files intact.
            // Notification was never set, yet it still reads true.
            Host.Reset();
            Host.DataRoot = dataRoot;
            PlayerPrefsWrapper.Initialize();

            Assert.False(PlayerPrefsWrapper.FirstBoot);
            Assert.Equal(0.25f, PlayerPrefsWrapper.BgmVolume);
            Assert.True(PlayerPrefsWrapper.Notification);
        }

        [Fact]
        public void BingoLinesAreFoundOnTheSheet()
        {
            // The 3x3 sheet of Home's bingo window, set up again with missions of its own.
            LoginToHome();
            // The message list open on Home is closed first so the bingo icon can be pressed.
            GameObject.Find("MessageListWindow").transform.Find("Close").GetComponent<Button>().onClick.Invoke();
            GameObject.Find("BingoIcon").GetComponent<Button>().onClick.Invoke();
            GameObject bingo = GameObject.Find("BingoWindow");
            // Waits until the window shows and no connection task is left, so the game's own sheet
            // setup is done before the test sets it up again.
            RunUntil(() => bingo.activeSelf && !beans.NetAPI.Instance.IsConnectionTask());
            BingoSheetContent sheet = bingo.GetComponentsInChildren<BingoSheetContent>().First();
            BingoCell[] cells = sheet.GetComponentsInChildren<BingoCell>();
            JSONArray missions = new JSONArray();
            // Nine missions, numbered 1 to 9, fill the 3x3 cells in order.
            for (int i = 0; i < 9; i++) missions.Add(new JSONObject { { "no", i + 1 }, { "type", 2 }, { "id", 0 }, { "val", 10 } });
            sheet.Setup(BingoMaster.Response.Bingo.Parse(new JSONObject { { "id", 7 }, { "type", 1 }, { "mission", missions } }), () => { }, position => { });

            // Saved: the top row cleared, and shown as a bingo line.
            List<int> saved = new List<int> { -1, -1, -1, 0, 0, 0, 0, 0, 0 };
            sheet.UpdateCellStatus(saved);
            sheet.UpdateLineStatus(Sheet(saved));
            // A -1 marks a cleared cell. Cells 0 to 2 are the top row, so the first cell shows the
            // bingo mark, and a line loaded as saved is not new.
            Assert.True(cells[0].transform.Find("Bingo").gameObject.activeSelf);
            Assert.False(sheet.IsNewBingoLines());

            // The server reports the left column done: its two new cells animate, then a new line.
            APICommon.BingoData server = Sheet(new List<int> { -1, -1, -1, -1, 0, 0, -1, 0, 0 });
            // Cells 3 and 6 turn to -1 here, completing column 0 (cells 0, 3 and 6). The animation
            // must finish before the line counts as new.
            sheet.UpdateCellStatus(server);
            Assert.False(sheet.IsAnimationEnd());
            RunUntil(() => sheet.IsAnimationEnd());
            Assert.True(sheet.IsNewBingoLines());

            // Rewarding column 0 (line 3: rows come first) leaves no new line.
            sheet.UpdateLineStatus(new List<BingoReward.Response.Reward> { BingoReward.Response.Reward.Parse(new JSONObject { { "line", 3 } }) });
            Assert.False(sheet.IsNewBingoLines());
        }

        private static APICommon.BingoData Sheet(List<int> mission)
        {
            JSONArray array = new JSONArray();
            foreach (int m in mission) array.Add(m);
            return APICommon.BingoData.Parse(new JSONObject { { "id", 7 }, { "mission", array } });
        }

        [Fact]
        public void TweenReachesItsEndAndCallsBack()
        {
            GameObject go = Node("Window", null);
            UITween.TweenScale tween = Add<UITween.TweenScale>(go, "duration_", 0.5f);
            int completed = 0;
            // Played with false, the scale jumps to zero at once and reaches one by the time the
            // callback runs. Played with true, it goes back to zero.
            tween.Play(false, () => completed++);
            Assert.Equal(Vector3.zero, go.transform.localScale);
            RunUntil(() => completed == 1, 5f);
            Assert.Equal(Vector3.one, go.transform.localScale);

            tween.Play(true, () => completed++);
            RunUntil(() => completed == 2, 5f);
            Assert.Equal(Vector3.zero, go.transform.localScale);
        }
    }
}
