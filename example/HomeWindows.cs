// The host's part of Home's windows: lives, messages, news, gates, gold and birth, options. Each
// builder makes a window's objects with their serialized fields, and wires its buttons, toggles,
// sliders and fields to the handlers the scene file would; rows and sub-windows that the scripts
// instantiate are prefabs.
using System.Collections.Generic;
using Gold;
using Home;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Gold.BirthWindow: the year and month fields (their ended edits wired), then their
        /// confirmation. Built on root when given (the game's prefab of it).
        /// </summary>
        public static GameObject BirthWindow(Transform parent, GameObject root = null)
        {
            root = root ?? Node("BirthWindow", parent, false);
            GameObject input = Node("Input", root.transform);
            GameObject confirm = Node("Confirm", root.transform);
            Button ok = Button("OK", input);
            InputField year = Add<InputField>(Node("Year", input.transform));
            InputField month = Add<InputField>(Node("Month", input.transform));
            global::Gold.BirthWindow window = Add<global::Gold.BirthWindow>(root, "inputField_", input, "conformField_", confirm, "inputOKButton_", ok,
                "inputYearText_", year, "inputMonthText_", month, "conformYearText_", Label("Year", confirm), "conformMonthText_", Label("Month", confirm));
            year.onEndEdit.AddListener(window.OnYearEditEnd);
            month.onEndEdit.AddListener(window.OnMonthEditEnd);
            ok.onClick.AddListener(window.OnPushInputOK);
            Button("OK", confirm).onClick.AddListener(window.OnPushConformOK);
            Button("Cancel", confirm).onClick.AddListener(window.OnPushConformCancel);
            Button("Close", root).onClick.AddListener(window.Close);
            return root;
        }

        /// <summary>
        /// Home.StageLockWindow: the gate's time left, the friends who helped, the friend selector,
        /// and the buy and bought windows (prefabs it instantiates).
        /// </summary>
        public static GameObject LockStageWindow(Transform parent)
        {
            GameObject root = Node("LockStageWindow", parent, false);
            GameObject buy = Host.Prefab("StageLockBuyWindow");
            StageLockBuyWindow buyWindow = Add<StageLockBuyWindow>(buy, "goldNum_", Label("Gold", buy));
            Button("Buy", buy).onClick.AddListener(buyWindow.OnPushBuy);
            Button("Close", buy).onClick.AddListener(buyWindow.Close);
            GameObject bought = Host.Prefab("StageLockBuyCompleteWindow");
            Button("OK", bought).onClick.AddListener(Add<StageLockBuyCompleteWindow>(bought).OnPushOK);
            List<RawImage> helpers = new List<RawImage>();
            for (int i = 0; i < 3; i++) helpers.Add(Add<RawImage>(Node("Helper" + i, root.transform)));
            StageLockWindow window = Add<StageLockWindow>(root, "gateUnlockTimeText_", Label("UnlockTime", root), "collaborators_", helpers,
                "friendSelectorPrefab_", LifeSelector(null), "windowRoot_", root, "lockStageBuyWindow_", buy,
                "lockStageBuyCompleteWindow_", bought, "goldCount_", Label("Gold", root));
            Button("FriendRequest", root).onClick.AddListener(window.OnPushFriendRequest);
            Button("Buy", root).onClick.AddListener(window.OnPushBuy);
            Button("Close", root).onClick.AddListener(window.Close);
            return root;
        }

        /// <summary>
        /// Home.LifeRequestWindow: its own friend selector, under its frame, over a fading mask.
        /// The window closes when the mask has faded: the selector's close, which closes the window
        /// again, then waits on the hidden mask.
        /// </summary>
        public static GameObject FriendRequestWindow(Transform parent)
        {
            GameObject root = Node("FriendRequestWindow", parent, false);
            GameObject mask = Node("Mask", root.transform);
            Add<Image>(mask);
            Add<LifeRequestWindow>(root, "transformTween_", Add<UITween.TweenScale>(Node("Frame", root.transform)), "maskTween_", Add<UITween.TweenColor>(mask),
                "lifeSelectorObject_", LifeSelector(null));
            return root;
        }

        /// <summary>
        /// Home.OptionWindow: the volume sliders, the push setting, the pages, the event history,
        /// the contact id, and the credit and copyright windows, which it hides. Title and Home
        /// each have one.
        /// </summary>
        public static GameObject OptionWindow(Transform parent)
        {
            GameObject root = Node("OptionWindow", parent, false);
            Button push = Button("PushSetting", root);
            Slider bgm = Add<Slider>(Node("Bgm", root.transform));
            Slider se = Add<Slider>(Node("Se", root.transform));
            GameObject copyrightWindow = Node("CopyrightWindow", root.transform);
            Copyright copyright = Add<Copyright>(copyrightWindow, "smartBeat_", Label("SmartBeat", copyrightWindow));
            global::Home.OptionWindow window = Add<global::Home.OptionWindow>(root, "bgmSlider_", bgm, "seSlider_", se,
                "pushSetting_", push, "pushSettingActionObject_", Node("On", push.transform), "pushSettingDeactiveObject_", Node("Off", push.transform),
                "contacktID_", Label("ContactID", root), "credit_", Add<WindowBase>(Node("CreditWindow", root.transform)), "copyright_", copyright,
                "eventHistory_", Node("EventHistory", root.transform, false));
            bgm.onValueChanged.AddListener(value => window.OnChangedBGM());
            se.onValueChanged.AddListener(value => window.OnChangedSE());
            push.onClick.AddListener(window.OnChangedPushToggle);
            Button("Event", root).onClick.AddListener(window.OnPushEvent);
            Button("BuyInfo", root).onClick.AddListener(window.OnBuyInfo);
            Button("Term", root).onClick.AddListener(window.OnPushTerm);
            Button("Help", root).onClick.AddListener(window.OnPushHelp);
            Button("Contact", root).onClick.AddListener(window.OnPushContact);
            Button("Copyright", root).onClick.AddListener(window.OnPushCopyright);
            Button("Credit", root).onClick.AddListener(window.OnPushCredit);
            Button("Logout", root).onClick.AddListener(window.OnPushLogout);
            Button("Close", root).onClick.AddListener(window.Close);
            return root;
        }

        /// <summary>
        /// Gold.BuyGoldWindow: a row per product (a prefab), the purchase's failed and success
        /// windows, the purchase limit and the history (paid and free gold). Built on root when
        /// given (the game's prefab of it).
        /// </summary>
        public static GameObject BuyGoldWindow(Transform parent, GameObject root = null)
        {
            root = root ?? Node("BuyGoldWindow", parent, false);
            GameObject row = Host.Prefab("GoldContents");
            Button buy = Button("Buy", row);
            GoldContents product = Add<GoldContents>(row, "button_", buy, "coinNumsText_", Format("Gold", row, "{0}"),
                "yenText_", Format("Yen", row, "{0}円"), "freeGoldText_", Format("FreeGold", row, "+{0}"));
            buy.onClick.AddListener(product.OnPushBuy);
            GameObject failed = Node("FailedWindow", root.transform);
            GameObject success = Node("SuccessWindow", root.transform);
            GameObject limit = Node("PurchaseLimitWindow", root.transform);
            GameObject history = Node("PurchaseHistoryWindow", root.transform);
            PurchaseLimitWindow limitWindow = Add<PurchaseLimitWindow>(limit, "birth_", Label("Birth", limit), "purchaseThisMonth_", Label("ThisMonth", limit));
            PurchaseHistoryWindow historyWindow = Add<PurchaseHistoryWindow>(history, "goldNum_", Label("Paid", history), "freeGoldNum_", Label("Free", history));
            global::Gold.BuyGoldWindow window = Add<global::Gold.BuyGoldWindow>(root, "scrollContentsRoot_", Node("Products", root.transform).transform, "contentPrefab_", row,
                "failedWindow_", Add<WindowBase>(failed), "successWindow_", Add<WindowBase>(success),
                "purchaseLimitWindow_", limitWindow, "purchaseHistoryWindow_", historyWindow);
            Button("OK", failed).onClick.AddListener(window.OnPushFailedWindowOK);
            Button("OK", success).onClick.AddListener(window.OnPushSuccessWindowOK);
            Button("Close", limit).onClick.AddListener(limitWindow.Close);
            Button("Close", history).onClick.AddListener(historyWindow.Close);
            Button("History", root).onClick.AddListener(window.OnPushHistory);
            Button("PurchaseLimit", root).onClick.AddListener(window.OnPushPurchesLimit);
            Button("SettlementLaw", root).onClick.AddListener(window.OnPushSettlementLaw);
            Button("TradeLaw", root).onClick.AddListener(window.OnPushTradeLaw);
            Button("Close", root).onClick.AddListener(window.Close);
            return root;
        }

        /// <summary>
        /// Home.LifeNoticeWindow: asking friends for lives (its selector, a prefab), and buying
        /// full lives at 0 lives (Home.LifeBuyWindow, then the bought window).
        /// </summary>
        public static GameObject LifeNoticeWindow(Transform parent)
        {
            GameObject root = Node("LifeNoticeWindow", parent, false);
            GameObject buy = Node("LifeBuyWindow", root.transform);
            LifeBuyWindow buyWindow = Add<LifeBuyWindow>(buy, "goldNum_", Label("Gold", buy));
            Button("Buy", buy).onClick.AddListener(buyWindow.OnPushBuy);
            Button("Close", buy).onClick.AddListener(buyWindow.Close);
            GameObject bought = Node("LifeBuyCompleteWindow", root.transform);
            Button("OK", bought).onClick.AddListener(Add<WindowBase>(bought).Close);
            Button buyVisible = Button("BuyVisible", root);
            global::Home.LifeNoticeWindow window = Add<global::Home.LifeNoticeWindow>(root, "lifeBuyVisibleButton_", buyVisible.gameObject, "lifeBuyWindow_", buyWindow,
                "lifeBuyCompleteWindow_", bought.GetComponent<WindowBase>(), "windowRoot_", root.transform, "selector_", LifeSelector(null),
                "goldNum_", Label("Gold", root));
            buyVisible.onClick.AddListener(window.OnPushBuyWindowVisible);
            Button("LifeRequest", root).onClick.AddListener(window.OnPushLifeRequest);
            Button("Close", root).onClick.AddListener(window.Close);
            return root;
        }

        /// <summary>
        /// Home.InformationWindow, shown after login to a Facebook player: the invite, or sending
        /// lives to friends (its selector); and its queue of notices.
        /// </summary>
        public static GameObject InformationWindow(Transform parent)
        {
            GameObject root = Node("InformationWindow", parent, false);
            GameObject notice = Node("Notice", root.transform);
            InformationMessage message = Add<InformationMessage>(notice, "tweenScale_", Add<UITween.TweenScale>(notice),
                "messageText_", Label("Text", notice), "headerText_", Label("Header", notice));
            Button("OK", notice).onClick.AddListener(message.OnPushOK);
            global::Home.InformationWindow window = Add<global::Home.InformationWindow>(root, "lifeSend_", LifeSelector(root.transform), "informationMessage_", message);
            Button("OK", root).onClick.AddListener(window.OnPushOK);
            return root;
        }

        /// <summary>The notice that the player is now signed in with Facebook.</summary>
        public static GameObject FacebookConnectWindow(Transform parent)
        {
            GameObject root = Node("FacebookConnectWindow", parent, false);
            Button("OK", root).onClick.AddListener(Add<WindowBase>(root).Close);
            return root;
        }

        /// <summary>The notice that the stages end here for now.</summary>
        public static GameObject StageEndWindow(Transform parent)
        {
            GameObject root = Node("StageEndWindow", parent, false);
            Button("OK", root).onClick.AddListener(Add<WindowBase>(root).Close);
            return root;
        }

        /// <summary>
        /// Home.MessageListWindow: the tab of messages (Home.MessageListController, its rows a
        /// prefab) and the tab of news (Home.InformationListController, the same), their toggles
        /// one group, with the in-app web page (tagged "WebView") that news, options and the shop
        /// open.
        /// </summary>
        public static GameObject MessageListWindow(Transform parent)
        {
            WebView(parent);
            GameObject root = Node("MessageListWindow", parent, false);

            GameObject messages = Node("Messages", root.transform);
            GameObject row = Host.Prefab("MessageContent");
            Toggle check = Add<Toggle>(Node("Check", row.transform));
            MessageContent content = Add<MessageContent>(row, "friendIcon_", Add<RawImage>(Node("Friend", row.transform)), "checkbox_", check,
                "text_", Label("Text", row), "giftIcon_", Add<Image>(Node("Gift", row.transform)), "expire_", Label("Expire", row));
            check.onValueChanged.AddListener(content.OnPushValueChange);
            check.onValueChanged.AddListener(on => content.OnPushToggleSE());
            Utility.SerializableDictionary.StringSpriteDictionary icons = new Utility.SerializableDictionary.StringSpriteDictionary();
            foreach (string gift in new[] { "Request", "Present", "GateRequest", "Gate" }) icons[gift] = new Sprite();
            Toggle all = Add<Toggle>(Node("AllSelect", messages.transform));
            MessageListController messageList = Add<MessageListController>(messages, "contents_", Node("Contents", messages.transform).transform,
                "messageContentPrefab_", row, "badgeText_", Label("Badge", messages), "noMessageText_", Node("NoMessage", messages.transform),
                "giftIcons_", icons, "allSelectToggle_", all);
            all.onValueChanged.AddListener(messageList.AllSelect);
            Button("Receive", messages).onClick.AddListener(messageList.Send);

            GameObject news = Node("News", root.transform);
            GameObject newsRow = Host.Prefab("InformationContent");
            InformationContent item = Add<InformationContent>(newsRow, "friendIcon_", Add<RawImage>(Node("Icon", newsRow.transform)),
                "text_", Label("Title", newsRow), "limit_", Label("Limit", newsRow));
            Button("Detail", newsRow).onClick.AddListener(item.OnPushDetail);
            InformationListController newsList = Add<InformationListController>(news, "contents_", Node("Contents", news.transform).transform,
                "informationContent_", newsRow, "badgeText_", Label("Badge", news));

            Toggle messageTab = Add<Toggle>(Node("MessageTab", root.transform));
            Toggle newsTab = Add<Toggle>(Node("NewsTab", root.transform));
            messageTab.group = newsTab.group = Add<ToggleGroup>(root);
            global::Home.MessageListWindow window = Add<global::Home.MessageListWindow>(root, "messageToggle_", messageTab, "informationToggle_", newsTab,
                "messageList_", messageList, "informationList_", newsList);
            messageTab.onValueChanged.AddListener(messages.SetActive);
            messageTab.onValueChanged.AddListener(on => window.OnPushMessageTab());
            newsTab.onValueChanged.AddListener(news.SetActive);
            newsTab.onValueChanged.AddListener(on => window.OnPushInformationTab());
            Button("Close", root).onClick.AddListener(window.Close);
            return root;
        }

        /// <summary>
        /// Home.LifeSelector, the friend picker (sending or asking for lives, calling friends to a
        /// gate): a prefab when parent is null. Its rows (Home.RequestContents) are a prefab.
        /// </summary>
        private static GameObject LifeSelector(Transform parent)
        {
            GameObject root = parent == null ? Host.Prefab("LifeSelector") : Node("LifeSelector", parent);
            GameObject row = Host.Prefab("RequestContents");
            Toggle tick = Add<Toggle>(Node("Toggle", row.transform));
            RequestContents friend = Add<RequestContents>(row, "userName_", Label("Name", row), "image_", Add<RawImage>(Node("Picture", row.transform)), "toggle_", tick);
            tick.onValueChanged.AddListener(friend.OnChangedValue);
            tick.onValueChanged.AddListener(on => friend.OnPushToggleSE());
            Button send = Button("Send", root);
            Toggle all = Add<Toggle>(Node("AllSelect", root.transform));
            global::Home.LifeSelector selector = Add<global::Home.LifeSelector>(root, "friendListContentsRoot_", Node("Friends", root.transform), "requestContentsPrefab_", row,
                "headerText_", Label("Header", root), "sendButton_", send, "allSelect_", all);
            send.onClick.AddListener(selector.OnPushSend);
            all.onValueChanged.AddListener(selector.AllSelect);
            Button("Close", root).onClick.AddListener(selector.Close);
            return root;
        }

        /// <summary>
        /// Utility.WebView, the in-app page: found by its tag, its page shown over the game. Built
        /// on root when given (the game's prefab of it).
        /// </summary>
        private static GameObject WebView(Transform parent, GameObject root = null)
        {
            root = root ?? Node("WebView", parent);
            root.tag = "WebView";
            GameObject page = Node("Page", root.transform, false);
            Button("Close", page).onClick.AddListener(Add<Utility.WebView>(root, "title_", Label("Title", page), "body_", Label("Body", page), "page_", page).OnPushClose);
            return root;
        }

        /// <summary>A text whose content the script fills in as a format.</summary>
        private static Text Format(string name, GameObject parent, string format)
        {
            Text text = Label(name, parent);
            text.text = format;
            return text;
        }
    }
}
