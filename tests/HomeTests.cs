using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using beans;
using GameServer;
using Home;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Home's windows, each job from its start, against the server stand-in, opened by pressing the
    /// header's icons and the map's stages. Where a job needs the player somewhere (lives spent,
    /// stages cleared, messages read on another device), the test puts the player's server state
    /// there before the login.
    /// </summary>
    public class HomeTests : StandInTest
    {
        [Fact]
        public void HomeStartShowsUnreadNewsAndLivesAndRefreshesMessagesOnResume()
        {
            // The other tests' numbers also bear out 1800 seconds a life and five at most. On that
            // basis, 2*1800+665 seconds to full means three lives missing, so 2 show, and 665
            // seconds, 11:05, to the next life. The pattern lets a few seconds pass before the
            // header is read.
            LoginToHome(false, user => user.RecoveryTime = Server.Now + 2 * 1800 + 665);

            GameObject window = GameObject.Find("MessageListWindow");
            Assert.True(window.transform.Find("News").gameObject.activeSelf);
            Assert.Equal("Welcome", Row(window, "News/Contents").Find("Title").GetComponent<Text>().text);
            Assert.Equal("2", Shown("Lives"));
            Assert.Matches(@"^11:0[0-5]$", Shown("Recovery"));
            // Three is the one message a new user has plus the two news items, as the message
            // test, left with only news, ends on 2.
            Assert.Equal("3", Shown("MessageCount"));

            Press(window, "Close");
            // Added on the server while the list window is closed, so only a refresh can bring it
            // into the client.
            Send(ServerUser(), new Message { Text = "Back soon" });
            // Going to the background and back is what makes Home fetch its messages again; no
            // login happens in between.
            Host.Pause(true);
            Host.Pause(false);
            // Two is the starting message and the new one; waiting for the mask too, then a frame,
            // lets the header take the new count before it is read.
            RunUntil(() => ConnectionData.Instance.MessageList.Count == 2 && !NetAPI.Instance.IsShowMask());
            Host.Frame();
            Assert.Equal("4", Shown("MessageCount"));
        }

        [Fact]
        public void GateOpensByItselfWhenItsTimeComes()
        {
            // Three cleared stages reach the gate before stage 4, which is set to unlock three
            // seconds of server time after now.
            LoginToHome(false, user => { ClearStages(user, 3); user.Gates[4] = new Gate { Unlock = Server.Now + 3 }; });
            // The client has taken the gate's wait from the login; after this the test presses
            // only the list window's Close.
            Assert.True(ConnectionData.Instance.GateUnlockTime > 0);
            Press(GameObject.Find("MessageListWindow"), "Close");

            // Nothing opens the gate by hand, so stage 4 on the server shows the client asked for
            // it once the time ran out.
            RunUntil(() => ConnectionData.Instance.DeepestStageID == 5);
            Assert.True(ServerUser().Stages.ContainsKey(4));
        }

        [Fact]
        public void LifeBuyFillsLivesForGoldAtZeroLives()
        {
            // Five full recoveries away means zero lives, so the buy button shows.
            LoginToHome(false, user => user.RecoveryTime = Server.Now + 5 * 1800);
            Press(GameObject.Find("MessageListWindow"), "Close");
            GameObject notice = OpenLifeWindow();

            Press(notice, "BuyVisible");
            Press(notice, "LifeBuyWindow/Buy");
            RunUntil(() => notice.transform.Find("LifeBuyCompleteWindow").gameObject.activeSelf);
            Host.Frame();
            // The player starts with 100 gold, all free as the history window shows, so 10 left
            // means the refill cost 90.
            Assert.Equal("5", Shown("Lives"));
            Assert.Equal("10", Shown("Gold"));
            // With lives full there is nothing to buy, so the buy button hides.
            Assert.False(notice.transform.Find("BuyVisible").gameObject.activeSelf);
        }

        [Fact]
        public void LifeRecoveredWhileTheBuyWindowIsOpenIsNotBought()
        {
            // 7206 seconds round up to five lives of 1800, so zero lives at login, and one comes
            // back after 6 seconds while the buy window stays open.
            LoginToHome(false, user => user.RecoveryTime = Server.Now + 4 * 1800 + 6);
            Press(GameObject.Find("MessageListWindow"), "Close");
            GameObject notice = OpenLifeWindow();
            Press(notice, "BuyVisible");

            RunUntil(() => Shown("Lives") == "1");
            // Pressed with one life back, the buy is refused: the dialog's header says lives
            // remain, the window closes, and gold stays at the starting 100.
            Press(notice, "LifeBuyWindow/Buy");
            Assert.Equal("ライフが残っています", DialogText("Header"));
            PressDialogButton();
            Assert.False(notice.transform.Find("LifeBuyWindow").gameObject.activeSelf);
            Assert.Equal(100, ServerUser().Gold);
        }

        [Fact]
        public void FriendsGetALifeARequestAndAGateCall()
        {
            LoginToHome(true);
            // The first login made a Facebook user whose id becomes the friend of the player who
            // logs in next.
            long friendId = FacebookController.Instance.UserID;
            // Kept so that its inbox can be read after ServerUser has moved on to the second
            // player.
            User friend = ServerUser();
            // Another data root is another install, and with a new Facebook user it becomes
            // another player.
            Restart(Path.Combine(Host.DataRoot, "player"));
            Facebook.Unity.FB.NewUser();
            Facebook.Unity.FB.AddFriend(friendId.ToString(), "Friend");
            // Nine others plus the first player make ten friends; Friend is the one every selector
            // below ticks.
            for (int i = 1; i < 10; i++) Facebook.Unity.FB.AddFriend((900 + i).ToString(), "Other " + i);
            // Clearing stages 1 to 3 brings stage 4's gate within reach for the gate call below.
            LoginToHome(true, user => { ClearStages(user, 3); user.Messages.ForEach(m => m.Read = true); user.News.Clear(); });
            long playerId = FacebookController.Instance.UserID;

            // Ten friends or more: after login the information window sends lives.
            GameObject information = GameObject.Find("InformationWindow");
            SendToFriend(information.transform.Find("LifeSelector"));
            RunUntil(() => !information.activeSelf);

            GameObject notice = OpenLifeWindow();
            Press(notice, "LifeRequest");
            SendToFriend(notice.transform.Find("LifeSelector(Clone)"));
            Press(notice, "Close");
            Press(GameObject.Find("Header"), "FriendRequestButton");
            GameObject request = GameObject.Find("FriendRequestWindow");
            SendToFriend(request.transform.Find("Frame/LifeSelector(Clone)"));
            // Opened again, it shows its friends again.
            RunUntil(() => !request.activeSelf);
            Press(GameObject.Find("Header"), "FriendRequestButton");
            Press(request, "Frame/LifeSelector(Clone)/Close");

            // After three cleared stages, stage 4 is the gate, whose window lets the player call
            // friends to open it.
            GameObject gate = OpenStage(4, "LockStageWindow");
            Press(gate, "FriendRequest");
            SendToFriend(gate.transform.Find("LifeSelector(Clone)"));
            Press(gate, "Close");

            // The friend's row in stage 1's ranking.
            GameObject stage = OpenStage(1, "StageWindow");
            Transform row = null;
            // The ranking fills in after the stage window opens, so the row is looked up again on
            // every check.
            RunUntil(() => (row = stage.GetComponentsInChildren<Transform>().FirstOrDefault(t => t.name == "RankingFriend(Clone)")) != null);
            Assert.Equal("Friend", row.Find("Name").GetComponent<Text>().text);
            Press(row.gameObject, "LifeSend");

            // The friend had one message at its start, and five were sent here; the reopened
            // request window sent nothing.
            RunUntil(() => friend.Messages.Count == 6);
            // In order: lives from the information window (2), the life request (3), the request
            // window (3), the gate call carrying its stage (4 4), and the life from the ranking
            // (2).
            Assert.Equal(new[] { "2 0", "3 0", "3 0", "4 4", "2 0" }, friend.Messages.Skip(1).Select(m => m.Type + " " + m.Stage).ToArray());
            Assert.All(friend.Messages.Skip(1), m => Assert.Equal(playerId, m.From));
        }

        [Fact]
        public void MessagesAreReadOneThenAllWithTheirGifts()
        {
            LoginToHome(false, user =>
            {
                // Two full recoveries away leaves 3 of the 5 lives.
                user.RecoveryTime = Server.Now + 2 * 1800;
                // With the one message a new user has, these two get ids 2 and 3, so three rows
                // show.
                Send(user, new Message { Type = 2, Text = "A life", Gift = GiftKind.Life, Count = 1 });
                Send(user, new Message { Type = 1, Text = "Two of item 2", Gift = GiftKind.Item, Item = 2, Count = 2 });
            });
            GameObject window = GameObject.Find("MessageListWindow");
            window.transform.Find("MessageTab").GetComponent<Toggle>().isOn = true;
            Assert.Equal(3, window.transform.Find("Messages/Contents").childCount);

            // The first row is the starting message, whose gift is one of item 1, as the item
            // count below shows.
            Row(window, "Messages/Contents").Find("Check").GetComponent<Toggle>().isOn = true;
            Press(window, "Messages/Receive");
            // One of the three is gone; the mask must be gone too, and a frame must pass, before
            // the list is redrawn.
            RunUntil(() => ConnectionData.Instance.MessageList.Count == 2 && !NetAPI.Instance.IsShowMask());
            Host.Frame();
            Assert.Equal(1, ConnectionData.Instance.ItemCount(1));
            Assert.Equal(2, window.transform.Find("Messages/Contents").childCount);

            window.transform.Find("Messages/AllSelect").GetComponent<Toggle>().isOn = true;
            Press(window, "Messages/Receive");
            RunUntil(() => ConnectionData.Instance.MessageList.Count == 0 && !NetAPI.Instance.IsShowMask());
            Host.Frame();
            // Three lives plus the one from the gift.
            Assert.Equal(4, ConnectionData.Instance.GetLifeStatus().currentLife_);
            // The client holds what the server gave: the gifts that the answers carry.
            Assert.Equal(2, ConnectionData.Instance.ItemCount(2));
            Assert.Equal(2, ServerUser().Items[2]);
            Assert.Equal(ServerUser().Gold, ConnectionData.Instance.GoldCount);
            Assert.True(window.transform.Find("Messages/NoMessage").gameObject.activeSelf);
            // Only the two unread news items are left in the header's count.
            Assert.Equal("2", Shown("MessageCount"));
        }

        [Fact]
        public void NewsIsReadInTheWebViewAndRemembered()
        {
            LoginToHome();
            GameObject window = GameObject.Find("MessageListWindow");
            // The first news row is news item 1, titled Welcome.
            Press(Row(window, "News/Contents").gameObject, "Detail");
            GameObject web = GameObject.FindWithTag("WebView");
            RunUntil(() => web.transform.Find("Page").gameObject.activeSelf);
            Assert.Equal("Welcome", web.transform.Find("Page/Title").GetComponent<Text>().text);
            Assert.Equal("<p>Thank you for playing.</p>", web.transform.Find("Page/Body").GetComponent<Text>().text);
            InformationListController news = window.transform.Find("News").GetComponent<InformationListController>();
            // The list controller treats the web view as open until Page/Close is pressed.
            Assert.True(news.IsShowView);
            Press(web, "Page/Close");
            Assert.False(news.IsShowView);
            // Reading the item is recorded on the server as well as in the client.
            Assert.Contains(1, ServerUser().ReadNews);
            // The notification count covers both messages and news; one news item is still unread.
            Assert.Equal(1, ConnectionData.Instance.GetNotificationCount - ConnectionData.Instance.GetMessageCount);
            Press(Row(window, "News/Contents").gameObject, "Detail");
            // Opening it again shows the page at once, with no wait.
            Assert.True(web.transform.Find("Page").gameObject.activeSelf);

            // Started again, with the other news item gone, the app has the first as read from its
            // file: the messages show instead.
            Restart(Host.DataRoot);
            // Removing the second news item leaves only the one already read, so the window opens
            // on the messages tab.
            LoginToHome(false, user => user.News.RemoveAt(1));
            // The read flag is in the local data that the restart loaded from the same data root.
            Assert.True(LocalData.LocalData.Instance.InformationReadData.IsRead(1));
            Assert.True(GameObject.Find("MessageListWindow").transform.Find("Messages").gameObject.activeSelf);
        }

        [Fact]
        public void MapStageIconsShowTheGradeOfClearedStagesOnly()
        {
            LoginToHome(false, user => user.Stages[1] = new[] { 1000, 2 });
            // Stage 1 cleared with grade 2, stage 2 open, stage 3 closed.
            string[][] shown = new[] { 1, 2, 3 }.Select(id => MapStage(id).transform.Find("Icon").GetComponentsInChildren<Transform>()
                .Select(t => t.name).Where(n => n.StartsWith("Grade")).ToArray()).ToArray();
            // Grade 2 shows both marks, Grade1 and Grade2; an open stage that is not yet cleared
            // shows none, just like a closed one.
            Assert.Equal(new[] { new[] { "Grade1", "Grade2" }, new string[0], new string[0] }, shown);
        }

        [Fact]
        public void GateOpensWithGoldAndTheMapGoesOn()
        {
            LoginToHome(false, user => ClearStages(user, 3));
            Press(GameObject.Find("MessageListWindow"), "Close");
            // There is no decoration yet: only opening the next area adds one.
            Assert.Empty(GameObject.Find("Decorations").GetComponentsInChildren<MapObject>());
            GameObject gate = OpenStage(4, "LockStageWindow");
            Host.Frame();
            // With no wait set on the server, the gate shows three days; if a second goes by
            // before the frame, it shows 2 days 23 hours 59 minutes.
            Assert.Matches("^(2日23時間59分|3日0時間0分)$", gate.transform.Find("UnlockTime").GetComponent<Text>().text);

            Press(gate, "Buy");
            Press(gate, "StageLockBuyWindow(Clone)/Buy");
            GameObject bought = gate.transform.Find("StageLockBuyCompleteWindow(Clone)").gameObject;
            RunUntil(() => bought.activeSelf);
            // From the starting 100 gold, the gate cost 90.
            Assert.Equal(10, ConnectionData.Instance.GoldCount);
            // Sent now, before OK, so the refetch that follows the opening brings it: two messages
            // with the starting one.
            Send(ServerUser(), new Message { Text = "Welcome to area 2" });
            Press(bought, "OK");
            Assert.False(gate.activeSelf);

            // With no window left, Home opens the next area, its tree growing as the cleared part
            // reaches it, then fetches messages and news again.
            RunUntil(() => ConnectionData.Instance.DeepestStageID == 5 && ConnectionData.Instance.MessageList.Count == 2);
            Assert.True(ServerUser().Stages.ContainsKey(4));
            // Exactly one decoration, under MapDecoration1.
            Assert.Equal("MapDecoration1", GameObject.Find("Decorations").GetComponentsInChildren<MapObject>().Single().transform.parent.name);
        }

        [Fact]
        public void GoldWindowRegistersTheBirthShowsTheDetailAndBuys()
        {
            LoginToHome();
            Press(GameObject.Find("MessageListWindow"), "Close");
            Press(GameObject.Find("Header"), "GoldIcon");
            GameObject birth = GameObject.Find("BirthWindow");
            birth.transform.Find("Input/Year").GetComponent<InputField>().Type("2000");
            // A year alone leaves OK disabled; a month is needed too.
            Assert.False(birth.transform.Find("Input/OK").GetComponent<Button>().interactable);
            birth.transform.Find("Input/Month").GetComponent<InputField>().Type("7");
            Press(birth, "Input/OK");
            Assert.Equal("7", birth.transform.Find("Confirm/Month").GetComponent<Text>().text);
            Press(birth, "Confirm/OK");
            GameObject shop = null;
            RunUntil(() => (shop = GameObject.Find("BuyGoldWindow")) != null);
            // Year and month are stored as year-month, with the month padded to two digits.
            Assert.Equal("2000-07", ServerUser().Birth);
            Assert.True(ConnectionData.Instance.IsBirthRegisted);

            Press(shop, "History");
            RunUntil(() => shop.transform.Find("PurchaseHistoryWindow").gameObject.activeSelf);
            // The 100 gold a new player has are all free gold.
            Assert.Equal("100個", shop.transform.Find("PurchaseHistoryWindow/Free").GetComponent<Text>().text);
            Press(shop, "PurchaseHistoryWindow/Close");

            Transform product = Row(shop, "Products");
            Assert.Equal("120円", product.Find("Yen").GetComponent<Text>().text);
            Prime31.GoogleIAB.ApproveNextPurchase();
            Press(product.gameObject, "Buy");
            RunUntil(() => shop.transform.Find("SuccessWindow").gameObject.activeSelf);
            Press(shop, "SuccessWindow/OK");
            // 100 free gold and the 100 bought.
            RunUntil(() => ConnectionData.Instance.GoldCount == 200);
            Assert.Equal(100, ServerUser().PaidGold);
            // Once committed, the purchase is neither pending in the observer nor saved under its
            // product's key.
            Assert.Empty(Gold.PurchaseObserver.Instance.Purchases);
            Assert.False(PlayerPrefs.HasKey("gold_100"));
            Assert.False(NetAPI.Instance.IsShowMask());
        }

        [Fact]
        public void PurchaseNotCommittedBeforeTheAppEndedIsKeptUntilTheServerCreditsIt()
        {
            // Under 16: 5000 yen a month.
            LoginToHome(false, user => { user.Birth = (DateTime.Now.Year - 10) + "-01"; user.ChargeMoneyThisMonth = 4000; });
            Press(GameObject.Find("MessageListWindow"), "Close");
            Press(GameObject.Find("Header"), "GoldIcon");
            GameObject shop = null;
            RunUntil(() => (shop = GameObject.Find("BuyGoldWindow")) != null);
            Prime31.GoogleIAB.ApproveNextPurchase();
            // GetChild(1) is the second product; the first is the 120 yen one.
            Press(shop.transform.Find("Products").GetChild(1).gameObject, "Buy");
            // Paid at the store but not yet committed when the app is restarted below.
            RunUntil(() => Gold.PurchaseObserver.Instance.Purchases.Count == 1);

            // Meanwhile bought elsewhere, the month's purchases leave it no room: the server does
            // not credit it at the next start, and it waits for the next month.
            Restart(Host.DataRoot);
            // 4800 plus the pending 480 yen would be 5280, over the 5000 allowed, so the purchase
            // is not credited.
            LoginToHome(false, user => user.ChargeMoneyThisMonth = 4800);
            Assert.Equal("ジェム購入エラー", DialogText("Header"));
            PressDialogButton();
            RunUntil(() => (shop = GameObject.Find("BuyGoldWindow")) != null);
            // The observer's list empties, yet the purchase is not lost: it is credited below
            // without a new buy.
            RunUntil(() => Gold.PurchaseObserver.Instance.Purchases.Count == 0 && !NetAPI.Instance.IsShowMask());
            Assert.Equal(100, ServerUser().Gold);
            Press(shop, "Close");
            // Changed on the server while the app runs; opening the shop again retries the
            // purchase.
            ServerUser().ChargeMoneyThisMonth = 0;
            Press(GameObject.Find("Header"), "GoldIcon");
            RunUntil(() => (shop = GameObject.Find("BuyGoldWindow")) != null);
            RunUntil(() => shop.transform.Find("SuccessWindow").gameObject.activeSelf);
            Press(shop, "SuccessWindow/OK");
            // 650 is the starting 100 plus what the second product gives, and the month's charge
            // is that product's 480 yen.
            RunUntil(() => ConnectionData.Instance.GoldCount == 650);
            Assert.Equal(480, ServerUser().ChargeMoneyThisMonth);
        }

        [Fact]
        public void PurchaseWhoseIdIsLostIsDroppedAndThoseAfterItAreCommitted()
        {
            // A registered birth lets the gold icon open the shop straight away, with no birth
            // window.
            LoginToHome(false, user => user.Birth = "1990-01");
            Press(GameObject.Find("MessageListWindow"), "Close");
            Press(GameObject.Find("Header"), "GoldIcon");
            GameObject shop = null;
            RunUntil(() => (shop = GameObject.Find("BuyGoldWindow")) != null);
            Prime31.GoogleIAB.ApproveNextPurchase();
            Press(Row(shop, "Products").gameObject, "Buy");
            RunUntil(() => Gold.PurchaseObserver.Instance.Purchases.Count == 1);
            try
            {
                // Installed anew before it was committed, the app has lost the purchase's id: the
                // purchase is dropped, and the one bought next is committed.
                Restart(Path.Combine(Host.DataRoot, "installed again"));
                LoginToHome(false, user => user.Birth = "1990-01");
                PressDialogButton();
                RunUntil(() => (shop = GameObject.Find("BuyGoldWindow")) != null);
                RunUntil(() => Gold.PurchaseObserver.Instance.Purchases.Count == 0 && !NetAPI.Instance.IsShowMask());
                Prime31.GoogleIAB.ApproveNextPurchase();
                // The second product is bought and committed in the new install while the first
                // purchase stays dropped.
                Press(shop.transform.Find("Products").GetChild(1).gameObject, "Buy");
                RunUntil(() => shop.transform.Find("SuccessWindow").gameObject.activeSelf);
                Press(shop, "SuccessWindow/OK");

                // At the next start, one left uncommitted waits behind the dropped one.
                Prime31.GoogleIAB.ApproveNextPurchase();
                Press(shop.transform.Find("Products").GetChild(1).gameObject, "Buy");
                RunUntil(() => Gold.PurchaseObserver.Instance.Purchases.Count == 1);
                // Restarted with this purchase paid but not committed.
                Restart(Host.DataRoot);
                LoginToHome();
                PressDialogButton();
                RunUntil(() => (shop = GameObject.Find("BuyGoldWindow")) != null);
                RunUntil(() => shop.transform.Find("SuccessWindow").gameObject.activeSelf);
                Assert.Equal(1000, ServerUser().PaidGold);
            }
            finally
            {
                // The store forgets what the test left owned.
                Prime31.GoogleIAB.consumeProduct("gold_100");
                Prime31.GoogleIAB.consumeProduct("gold_500");
            }
        }

        [Fact]
        public void OptionsKeepAndApplyVolumesAndSwitchPush()
        {
            LoginToHome();
            Press(GameObject.Find("MessageListWindow"), "Close");
            Press(GameObject.Find("Header"), "OptionButton");
            GameObject options = GameObject.Find("OptionWindow");
            // The header fades out from fully shown under an open window, and back in once it closes.
            Text gold = GameObject.Find("Header").transform.Find("Gold").GetComponent<Text>();
            Assert.Equal(1f, gold.color.a);
            // Fully shown right after the window opens, then faded out completely.
            RunUntil(() => gold.color.a == 0f);
            // A new install starts at full BGM volume.
            Assert.Equal(1f, options.transform.Find("Bgm").GetComponent<Slider>().value);

            options.transform.Find("Bgm").GetComponent<Slider>().value = 0.3f;
            options.transform.Find("Se").GetComponent<Slider>().value = 0.6f;
            Assert.Equal(0.3f, Utility.PlayerPrefsWrapper.BgmVolume);
            Assert.Equal(0.6f, Utility.PlayerPrefsWrapper.SeVolume);
            // The volume is applied to the map's BGM that is playing, not only stored.
            Assert.Equal(0.3f, SdLibAPI.SdSoundSystem_SoundCtrl_GetVolume(Playing(Sound.SoundFileId.BGM_Map)));

            // The token the push plug-in gave at the title was sent at login.
            string token = ServerUser().RegistrationId;
            Assert.Equal(NativePluginManager.Instance.DeviceToken, token);
            // The token is not empty, so clearing it below is a real change.
            Assert.NotEmpty(token);
            Press(options, "PushSetting");
            RunUntil(() => !Utility.PlayerPrefsWrapper.Notification);
            // Switching push off clears the id on the server; switching it back on sends the same
            // token again.
            Assert.Equal(string.Empty, ServerUser().RegistrationId);
            Assert.True(options.transform.Find("PushSetting/Off").gameObject.activeSelf);
            Press(options, "PushSetting");
            RunUntil(() => Utility.PlayerPrefsWrapper.Notification);
            Assert.Equal(token, ServerUser().RegistrationId);
            Press(options, "Close");
            RunUntil(() => gold.color.a == 1f);
        }

        [Fact]
        public void GuestInvitingFromTheRankingIsAskedToSignInAndMayCancel()
        {
            LoginToHome();
            Press(GameObject.Find("MessageListWindow"), "Close");
            GameObject stage = OpenStage(1, "StageWindow");
            GameObject warning = GameObject.Find("FacebookController").transform.Find("ConnectWarning").gameObject;
            // Done twice, to show that a cancelled warning can be shown again.
            for (int i = 0; i < 2; i++)
            {
                Press(stage, "Tween/Ranking(Clone)/FriendInviteButton");
                Assert.True(warning.activeSelf);
                Press(warning, "Cancel");
                Assert.False(warning.activeSelf);
            }
            // Cancelling never signed the guest in.
            Assert.False(FacebookController.Instance.IsLogin());
        }

        [Fact]
        public void FacebookPlayerWithFewFriendsInvitesThemAfterLogin()
        {
            Facebook.Unity.FB.AddFriend("801", "One");
            // Two friends, fewer than ten, so the information window invites them instead of
            // sending lives.
            Facebook.Unity.FB.AddFriend("802", "Two");
            LoginToHome(true, user => { user.Messages.ForEach(m => m.Read = true); user.News.Clear(); });
            // Both friends were invited.
            RunUntil(() => ServerUser().Invites == 2 && !NetAPI.Instance.IsShowMask());

            // Back from the invite dialog, the window closes.
            Host.Pause(true);
            Host.Pause(false);
            Assert.Null(GameObject.Find("InformationWindow"));
        }

        [Fact]
        public void NotEnoughGoldForLivesOrAGateOpensTheShopInstead()
        {
            // No lives and 50 free gold, less than the 90 a refill or a gate costs in the other
            // tests, with stage 4's gate within reach.
            LoginToHome(false, user => { ClearStages(user, 3); user.RecoveryTime = Server.Now + 5 * 1800; user.FreeGold = 50; });
            Press(GameObject.Find("MessageListWindow"), "Close");
            GameObject notice = OpenLifeWindow();
            Press(notice, "BuyVisible");
            Press(notice, "LifeBuyWindow/Buy");
            // Short of gold, the shop opens instead; its first step is the birth window, since no
            // birth is registered.
            RunUntil(() => GameObject.Find("BirthWindow") != null);
            Assert.False(notice.activeSelf);
            Assert.Equal(0, ConnectionData.Instance.GetLifeStatus().currentLife_);
            Press(GameObject.Find("BirthWindow"), "Close");

            GameObject gate = OpenStage(4, "LockStageWindow");
            Press(gate, "Buy");
            Press(gate, "StageLockBuyWindow(Clone)/Buy");
            RunUntil(() => GameObject.Find("BirthWindow") != null);
            Assert.False(gate.activeSelf);
            // The gate stays closed and the 50 gold stay untouched.
            Assert.False(ServerUser().Gates[4].Open);
            Assert.Equal(50, ServerUser().Gold);
        }

        [Fact]
        public void MessageReadElsewhereGivesNoSecondGift()
        {
            LoginToHome();
            GameObject window = GameObject.Find("MessageListWindow");
            window.transform.Find("MessageTab").GetComponent<Toggle>().isOn = true;
            // Read on the server after login, as another device would have done.
            ServerUser().Messages[0].Read = true;

            Row(window, "Messages/Contents").Find("Check").GetComponent<Toggle>().isOn = true;
            Press(window, "Messages/Receive");
            RunUntil(() => ErrorDialog.activeSelf);
            // The server answers with error 120.
            Assert.Contains("エラー（120）", DialogText("Message"));
            PressDialogButton();
            Host.Frame();
            // The message was not read here: it stays.
            Assert.Equal(1, window.transform.Find("Messages/Contents").childCount);
            Assert.Single(ConnectionData.Instance.MessageList);
            Assert.Equal(0, ConnectionData.Instance.ItemCount(1));
            Assert.Empty(ServerUser().Items);
            // The error leaves no mask over the screen.
            Assert.False(NetAPI.Instance.IsShowMask());
        }

        [Fact]
        public void PurchaseLeftUnpaidCreditsNothing()
        {
            LoginToHome(false, user => user.Birth = "1990-01");
            Press(GameObject.Find("MessageListWindow"), "Close");
            Press(GameObject.Find("Header"), "GoldIcon");
            GameObject shop = null;
            RunUntil(() => (shop = GameObject.Find("BuyGoldWindow")) != null);
            Press(Row(shop, "Products").gameObject, "Buy");
            RunUntil(() => shop.transform.Find("FailedWindow").gameObject.activeSelf);
            Assert.False(NetAPI.Instance.IsShowMask());
            Assert.Empty(Gold.PurchaseObserver.Instance.Purchases);
            Assert.Equal(100, ServerUser().Gold);
            // Nothing was charged or credited.
            Assert.Equal(0, ServerUser().ChargeMoneyThisMonth);
        }

        /// <summary>Presses the header's life icon: the life window opens.</summary>
        private static GameObject OpenLifeWindow()
        {
            Press(GameObject.Find("Header"), "LifeIcon");
            return GameObject.Find("LifeNoticeWindow");
        }

        /// <summary>Taps the stage named so on the map and waits for the window it opens.</summary>
        private static GameObject OpenStage(int id, string window)
        {
            Press(MapStage(id), "Icon");
            GameObject opened = null;
            // The window may appear only after some frames, so it is looked for until it is found.
            RunUntil(() => (opened = GameObject.Find(window)) != null);
            return opened;
        }

        private static GameObject MapStage(int id)
        {
            // Stages are told apart by their Name text, Stage 1, Stage 2 and so on, and the stage
            // is that text's parent; First throws if no stage shows the name.
            return GameObject.Find("Stages").GetComponentsInChildren<Text>().First(t => t.name == "Name" && t.text == "Stage " + id).transform.parent.gameObject;
        }

        private static void ClearStages(User user, int count)
        {
            // Each gets score 1000 and grade 1, the same pair shape the map test sets for stage 1
            // with grade 2.
            for (int id = 1; id <= count; id++) user.Stages[id] = new[] { 1000, 1 };
        }

        /// <summary>A message from the game, as the server sends one.</summary>
        private static void Send(User user, Message message)
        {
            // Ids follow the list's length, so the first send to a new user, who has one message,
            // gets 2. Time adds the id so that later messages are newer, and each one expires a
            // day after now.
            message.Id = user.Messages.Count + 1;
            message.Time = Server.Now + message.Id;
            message.Expire = Server.Now + 86400;
            user.Messages.Add(message);
        }

        /// <summary>Ticks the friend named Friend in the selector and sends.</summary>
        private static void SendToFriend(Transform selector)
        {
            // Transform enumerates its children; First throws if no row is named Friend.
            Transform row = selector.Find("Friends").Cast<Transform>().First(r => r.Find("Name").GetComponent<Text>().text == "Friend");
            row.Find("Toggle").GetComponent<Toggle>().isOn = true;
            Press(selector.gameObject, "Send");
            // The selector hides once the send is done.
            RunUntil(() => !selector.gameObject.activeSelf);
        }

        private static Transform Row(GameObject window, string list)
        {
            // The first row of the list.
            return window.transform.Find(list).GetChild(0);
        }

        /// <summary>Presses a button that shows.</summary>
        private static void Press(GameObject root, string path)
        {
            Button button = root.transform.Find(path).GetComponent<Button>();
            // A hidden or inactive button fails the test instead of being clicked.
            Assert.True(button.gameObject.activeInHierarchy, path + " does not show");
            button.onClick.Invoke();
        }

        /// <summary>What the header shows in the text of that name.</summary>
        private static string Shown(string name)
        {
            // The first Text of that name anywhere under the header.
            return GameObject.Find("Header").GetComponentsInChildren<Text>().First(t => t.name == name).text;
        }

        /// <summary>The id of the sound playing from that file.</summary>
        private static int Playing(Sound.SoundFileId file)
        {
            // soundControlTbl is a non-public array on the sound manager, indexed by the file id.
            Array table = (Array)typeof(Sound.SoundManager).GetField("soundControlTbl", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Sound.SoundManager.Instance);
            object row = table.GetValue((int)file);
            // Each row's public soundID field holds the id of the sound playing from that file.
            return (int)row.GetType().GetField("soundID").GetValue(row);
        }
    }
}
