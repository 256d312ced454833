// The game server stand-in's answers to the jobs of Home's windows: lives (life/buy, life/send,
// life/request), messages (message/read), news (information/read), gates (gate/request,
// gate/open), gold (user/goldDetail, user/birth, deposit/android/start and commit), invites
// (user/invite) and the push setting (user/push), each from the state of the session's user.
using System;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>Gold that a full set of lives costs, and that opening a gate costs.</summary>
        public const int LifeFullPrice = 90;
        public const int GateKeyPrice = 90;
        /// <summary>Friends it takes to open a gate, as many as the gate window shows.</summary>
        public const int GateHelpers = 3;
        /// <summary>The month's purchase limit reached; a purchase already credited.</summary>
        public const int PurchaseLimit = 115;
        public const int AlreadyCommitted = 116;
        /// <summary>A request that the user's state does not allow (lives left, a message gone...).</summary>
        public const int Refused = 120;

        /// <summary>Message types, as the client's message list reads them.</summary>
        public const int ItemGift = 1, LifePresent = 2, LifeAsked = 3, GateAsked = 4, GateOpened = 5;

        /// <summary>Full lives for gold, only when none is left.</summary>
        [Api("life/buy")]
        private JsonObject LifeBuy(User user, JsonObject request)
        {
            if (user.Lives(Now) > 0) return Answer(Refused);
            if (!user.Spend(LifeFullPrice)) return Answer(GoldShort);
            user.RecoveryTime = Now;
            return Answer(0, new JsonObject { ["life"] = Life(user) });
        }

        /// <summary>A life to each friend named, as a message to read.</summary>
        [Api("life/send")]
        private JsonObject LifeSend(User user, JsonObject request)
        {
            return ToFriends(user, request, new Message { Type = LifePresent, Gift = GiftKind.Life, Count = 1, Text = "<" + user.FacebookId + "> sent you a life." });
        }

        /// <summary>Asks each friend named for a life; reading the message sends one back.</summary>
        [Api("life/request")]
        private JsonObject LifeRequest(User user, JsonObject request)
        {
            return ToFriends(user, request, new Message { Type = LifeAsked, Text = "<" + user.FacebookId + "> asks you for a life." });
        }

        /// <summary>Asks each friend named to open the gate the player has reached.</summary>
        [Api("gate/request")]
        private JsonObject GateRequest(User user, JsonObject request)
        {
            int stage = user.Deepest + 1;
            if (stage != GateStage || GateOf(user, stage).Open) return Answer(Refused);
            return ToFriends(user, request, new Message { Type = GateAsked, Stage = stage, Text = "<" + user.FacebookId + "> asks you to open a gate." });
        }

        /// <summary>Opens the gate the player has reached, for gold.</summary>
        [Api("gate/open")]
        private JsonObject GateOpen(User user, JsonObject request)
        {
            int stage = user.Deepest + 1;
            if (stage != GateStage || GateOf(user, stage).Open) return Answer(Refused);
            if (!user.Spend(GateKeyPrice)) return Answer(GoldShort);
            OpenGate(user, stage);
            return Answer(0);
        }

        /// <summary>
        /// Reads a message once: its gift is added (a life or an item: the gifts that the answer
        /// carries); a friend's request is answered (a life sent back, a hand at their gate); a gate
        /// opened shows the next stage.
        /// </summary>
        [Api("message/read")]
        private JsonObject MessageRead(User user, JsonObject request)
        {
            int id = (int?)request["id"] ?? 0;
            Message message = user.Messages.FirstOrDefault(m => m.Id == id && !m.Read && m.Expire >= Now);
            if (message == null) return Answer(Refused);
            message.Read = true;
            JsonObject answer = new JsonObject();
            if (message.Gift == GiftKind.Life) user.AddLives(Now, message.Count);
            else if (message.Gift == GiftKind.Item)
            {
                int count;
                user.Items.TryGetValue(message.Item, out count);
                user.Items[message.Item] = count + message.Count;
                answer["item"] = new JsonObject { ["id"] = message.Item, ["count"] = message.Count };
            }
            User friend = FindFacebookUser(message.From);
            if (friend != null && message.Type == LifeAsked)
            {
                Send(friend, new Message { From = user.FacebookId, Type = LifePresent, Gift = GiftKind.Life, Count = 1, Text = "<" + user.FacebookId + "> sent you a life." });
            }
            else if (friend != null && message.Type == GateAsked && friend.Deepest + 1 == message.Stage && !GateOf(friend, message.Stage).Open
                && !GateOf(friend, message.Stage).Helpers.Contains(user.FacebookId))
            {
                GateOf(friend, message.Stage).Helpers.Add(user.FacebookId);
                if (GateOf(friend, message.Stage).Helpers.Count >= GateHelpers) OpenGate(friend, message.Stage);
                Send(friend, new Message { From = user.FacebookId, Type = GateOpened, Stage = message.Stage, Text = "<" + user.FacebookId + "> helped with your gate." });
            }
            if (message.Type == GateOpened) answer["stage"] = user.Deepest + 1;
            answer["life"] = Life(user);
            return Answer(0, answer);
        }

        [Api("information/read")]
        private JsonObject InformationRead(User user, JsonObject request)
        {
            News news = user.News.FirstOrDefault(n => n.Id == ((int?)request["id"] ?? 0));
            if (news == null) return Answer(Refused);
            user.ReadNews.Add(news.Id);
            return Answer(0, new JsonObject
            {
                ["information"] = new JsonObject
                {
                    ["id"] = news.Id, ["categoryId"] = "1", ["categoryName"] = "News", ["title"] = news.Title, ["body"] = news.Body, ["start"] = 0, ["end"] = 0,
                },
            });
        }

        /// <summary>How many friends the player invited.</summary>
        [Api("user/invite")]
        private JsonObject Invite(User user, JsonObject request)
        {
            user.Invites += (int?)request["invite"] ?? 0;
            return Answer(0);
        }

        [Api("user/goldDetail")]
        private JsonObject GoldDetail(User user, JsonObject request)
        {
            return Answer(0, new JsonObject { ["paid"] = user.PaidGold, ["free"] = user.FreeGold });
        }

        /// <summary>The year and month of birth ("yyyy-MM"), registered once; they set the purchase limit.</summary>
        [Api("user/birth")]
        private JsonObject Birth(User user, JsonObject request)
        {
            string birth = (string)request["birth"] ?? string.Empty;
            DateTime date;
            if (user.Birth.Length > 0 || !DateTime.TryParseExact(birth, "yyyy-MM", null, System.Globalization.DateTimeStyles.None, out date)) return Answer(Refused);
            user.Birth = birth;
            return Answer(0);
        }

        [Api("user/push")]
        private JsonObject Push(User user, JsonObject request)
        {
            user.RegistrationId = (string)request["androidRegistrationId"] ?? string.Empty;
            return Answer(0);
        }

        /// <summary>
        /// A purchase begins: a bridge transaction for the product, unless the month's purchases
        /// would pass the limit of the player's age.
        /// </summary>
        [Api("deposit/android/start")]
        private JsonObject DepositStart(User user, JsonObject request)
        {
            JsonNode product = Product((string)request["productId"]);
            if (product == null) return Answer(Refused);
            if (PastLimit(user, product)) return Answer(PurchaseLimit);
            string id = Guid.NewGuid().ToString("N");
            user.Deposits[id] = (string)product["id"];
            return Answer(0, new JsonObject { ["bridgeTransId"] = id });
        }

        /// <summary>
        /// Credits the gold of a purchase once per bridge transaction, and only for one that the
        /// billing service reports as paid: purchase state 0, and its signature over the data; one
        /// that would now pass the month's limit waits.
        /// </summary>
        [Api("deposit/android/commit")]
        private JsonObject DepositCommit(User user, JsonObject request)
        {
            string id = (string)request["bridgeTransId"] ?? string.Empty;
            string productId;
            if (!user.Deposits.TryGetValue(id, out productId)) return Answer(Refused);
            if (productId == null) return Answer(AlreadyCommitted);
            JsonObject purchase;
            string data;
            try
            {
                data = Encoding.UTF8.GetString(Convert.FromBase64String((string)request["purchaseData"] ?? string.Empty));
                purchase = JsonNode.Parse(data) as JsonObject;
            }
            catch (Exception e) when (e is FormatException || e is JsonException)
            {
                return Answer(Refused);
            }
            if (purchase == null || (string)purchase["productId"] != productId || (int?)purchase["purchaseState"] != 0
                || (string)request["dataSignature"] != Prime31.GoogleIAB.Sign(data))
            {
                return Answer(Refused);
            }
            JsonNode product = Product(productId);
            if (PastLimit(user, product)) return Answer(PurchaseLimit);
            user.Deposits[id] = null;
            user.PaidGold += (int)product["gold"];
            user.FreeGold += (int)product["free"];
            user.ChargeMoneyThisMonth += (int)product["price"];
            user.ChargeMoneyTotal += (int)product["price"];
            return Answer(0);
        }

        /// <summary>
        /// Whether the product would take the month's purchases past the limit of the player's age
        /// (under 16: 5000 yen, under 20: 30000 yen).
        /// </summary>
        private static bool PastLimit(User user, JsonNode product)
        {
            int age = user.Birth.Length == 0 ? 0 : (int)((DateTime.UtcNow - DateTime.ParseExact(user.Birth, "yyyy-MM", null)).TotalDays / 365.25);
            int limit = age < 16 ? 5000 : age < 20 ? 30000 : int.MaxValue;
            return user.ChargeMoneyThisMonth + (int)product["price"] > limit;
        }

        /// <summary>The product of the product master with that id, or null.</summary>
        private JsonNode Product(string id)
        {
            return ((JsonArray)ProductMaster(null, new JsonObject())["product"]).FirstOrDefault(p => (string)p["id"] == id);
        }

        /// <summary>A copy of the message to each friend named in sendId who plays, from the player.</summary>
        private JsonObject ToFriends(User user, JsonObject request, Message message)
        {
            if (user.FacebookId == 0) return Answer(Refused);
            foreach (JsonNode id in (JsonArray)request["sendId"] ?? new JsonArray())
            {
                User friend = FindFacebookUser((long)id);
                if (friend != null)
                {
                    Send(friend, new Message { From = user.FacebookId, Type = message.Type, Gift = message.Gift, Count = message.Count, Stage = message.Stage, Text = message.Text });
                }
            }
            return Answer(0);
        }

        /// <summary>Adds a message to the user's, for a week.</summary>
        private static void Send(User user, Message message)
        {
            message.Id = user.Messages.Count + 1;
            message.Time = Now;
            message.Expire = Now + 7 * 86400;
            user.Messages.Add(message);
        }

        /// <summary>The gate is open and passed: the player goes on to the stage after it.</summary>
        private static void OpenGate(User user, int stage)
        {
            GateOf(user, stage).Open = true;
            if (!user.Stages.ContainsKey(stage)) user.Stages[stage] = new[] { 0, 0 };
        }
    }
}
