// The game server stand-in's answers to the login sequence: user/login, user/facebook,
// stage/friend, gate/info, user/gold, message/list and information/list.
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>Seconds a gate takes to open by itself.</summary>
        public const long GateWait = 3 * 86400;

        [Api("user/login")]
        private JsonObject Login(User user, JsonObject request)
        {
            user.RegistrationId = (string)request["androidRegistrationId"] ?? string.Empty;
            return Answer(0, new JsonObject
            {
                ["life"] = Life(user),
                ["stage"] = new JsonArray(user.Stages.Select(s => (JsonNode)new JsonObject { ["id"] = s.Key, ["score"] = s.Value[0], ["grade"] = s.Value[1] }).ToArray()),
                ["item"] = new JsonArray(user.Items.Select(i => (JsonNode)new JsonObject { ["count"] = i.Value, ["id"] = i.Key }).ToArray()),
                ["birth"] = user.Birth,
                ["tagName"] = "user" + user.Id,
                ["smartBeat"] = 0,
            });
        }

        /// <summary>
        /// Signs the player in with Facebook. The sign-in stand-in's tokens carry the user id
        /// ("fb-&lt;id&gt;-..."), which stands for Facebook's own check of the token.
        /// </summary>
        [Api("user/facebook")]
        private JsonObject FacebookValidation(User user, JsonObject request)
        {
            string[] token = ((string)request["accessToken"] ?? string.Empty).Split('-');
            long id;
            if (token.Length < 3 || token[0] != "fb" || !long.TryParse(token[1], out id))
            {
                return Answer(201);
            }
            user.FacebookId = id;
            return Answer(0);
        }

        /// <summary>The stage each friend named has reached (their deepest clear plus one).</summary>
        [Api("stage/friend")]
        private JsonObject FriendStage(User user, JsonObject request)
        {
            JsonArray friends = new JsonArray();
            foreach (JsonNode id in (JsonArray)request["facebookIds"] ?? new JsonArray())
            {
                User friend = FindFacebookUser((long)id);
                if (friend != null) friends.Add(new JsonObject { ["facebookId"] = friend.FacebookId, ["stageId"] = friend.Deepest + 1 });
            }
            return Answer(0, new JsonObject { ["friend"] = friends });
        }

        /// <summary>The gate at the player's next stage: when it opens by itself (0: open), and who opened it.</summary>
        [Api("gate/info")]
        private JsonObject GateInfo(User user, JsonObject request)
        {
            int stage = user.Deepest + 1;
            Gate gate = GateOf(user, stage);
            if (stage == GateStage && gate.Unlock <= Now) OpenGate(user, stage);
            return Answer(0, new JsonObject
            {
                ["facebookId"] = new JsonArray(gate.Helpers.Select(h => (JsonNode)h).ToArray()),
                ["stage"] = stage,
                ["unlock"] = gate.Open ? 0 : gate.Unlock,
            });
        }

        [Api("user/gold")]
        private JsonObject UserGold(User user, JsonObject request)
        {
            return Answer(0, new JsonObject
            {
                ["gold"] = user.Gold, ["chargeMoneyTotal"] = user.ChargeMoneyTotal, ["chargeMoneyThisMonth"] = user.ChargeMoneyThisMonth,
            });
        }

        /// <summary>The messages not read yet and not expired.</summary>
        [Api("message/list")]
        private JsonObject MessageList(User user, JsonObject request)
        {
            JsonArray messages = new JsonArray();
            foreach (Message m in user.Messages.Where(m => !m.Read && m.Expire >= Now))
            {
                messages.Add(new JsonObject
                {
                    ["id"] = m.Id, ["from"] = m.From, ["text"] = m.Text, ["type"] = m.Type, ["item"] = m.Item, ["time"] = m.Time, ["expire"] = m.Expire,
                });
            }
            return Answer(0, new JsonObject { ["message"] = messages });
        }

        [Api("information/list")]
        private JsonObject InformationList(User user, JsonObject request)
        {
            JsonArray news = new JsonArray();
            foreach (News n in user.News)
            {
                news.Add(new JsonObject { ["id"] = n.Id, ["categoryId"] = 1, ["categoryName"] = "News", ["title"] = n.Title, ["start"] = 0, ["end"] = 0 });
            }
            return Answer(0, new JsonObject { ["information"] = news });
        }

        private static JsonObject Life(User user)
        {
            return new JsonObject { ["max"] = User.LifeMax, ["recoveryTime"] = user.RecoveryTime > Now ? user.RecoveryTime : 0, ["interval"] = User.LifeInterval };
        }

        private User FindFacebookUser(long facebookId)
        {
            return facebookId == 0 ? null : users_.Values.FirstOrDefault(u => u.FacebookId == facebookId);
        }

        /// <summary>The gate's state, started when the player first reaches it.</summary>
        private static Gate GateOf(User user, int stage)
        {
            Gate gate;
            if (!user.Gates.TryGetValue(stage, out gate))
            {
                gate = new Gate { Unlock = Now + GateWait };
                user.Gates[stage] = gate;
            }
            return gate;
        }
    }
}
