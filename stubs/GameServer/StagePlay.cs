// The game server stand-in's answers to the stage play: stage/start, stage/end, stage/continue,
// stage/score, item/buy, item/use and the bingo sheet (bingo/list, bingo/select, bingo/reward).
// stage/friend is answered in Login.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>No life left to start a stage.</summary>
        public const int NoLife = 103;
        /// <summary>Not enough gold.</summary>
        public const int GoldShort = 111;
        /// <summary>A request that names no stage session, item or sheet of the player's.</summary>
        public const int BadRequest = 400;
        /// <summary>Gold a continue costs (the price the continue window shows).</summary>
        public const int ContinuePrice = 90;

        /// <summary>Bingo mission types: start bingo, stage challenges, stage clears, Facebook friends.</summary>
        public const int MissionStart = 0, MissionChallenge = 25, MissionClear = 27, MissionFriends = 31;
        /// <summary>The value ("val") every mission of the bingo master has.</summary>
        public const int BingoMissionValue = 1;

        /// <summary>
        /// The reward of each line of a sheet, by line number: type (0 gold, 1 item: the two that the
        /// bingo complete window shows), id, value.
        /// </summary>
        public static readonly int[][] BingoLineRewards =
        {
            new[] { 0, 0, 10 }, new[] { 1, 1, 1 }, new[] { 0, 0, 20 }, new[] { 1, 2, 1 },
            new[] { 0, 0, 40 }, new[] { 1, 3, 1 }, new[] { 0, 0, 30 }, new[] { 0, 0, 50 },
        };

        /// <summary>Spends a life and hands out the stage session; 103 when no life is left.</summary>
        [Api("stage/start")]
        private JsonObject StageStart(User user, JsonObject request)
        {
            if (!user.SpendLife(Now))
            {
                return Answer(NoLife, new JsonObject { ["life"] = Life(user) });
            }
            user.SessionStage = (int?)request["stageId"] ?? 0;
            user.StageSession = Guid.NewGuid().ToString("N");
            AdvanceMissions(user, MissionChallenge, user.SessionStage, 1);
            return Answer(0, new JsonObject { ["life"] = Life(user), ["session"] = user.StageSession, ["ad"] = Ad(user) });
        }

        /// <summary>
        /// A clear of the session's stage: the best score and grade are kept, so the deepest stage
        /// and the next stage open with it, and the sheet's clear missions advance.
        /// </summary>
        [Api("stage/end")]
        private JsonObject StageEnd(User user, JsonObject request)
        {
            if (string.IsNullOrEmpty(user.StageSession) || (string)request["session"] != user.StageSession)
            {
                return Answer(BadRequest);
            }
            int stage = user.SessionStage;
            int[] best;
            if (!user.Stages.TryGetValue(stage, out best)) best = user.Stages[stage] = new int[2];
            best[0] = Math.Max(best[0], (int?)request["score"] ?? 0);
            best[1] = Math.Max(best[1], (int?)request["grade"] ?? 0);
            user.StageSession = string.Empty;
            AdvanceMissions(user, MissionClear, stage, 1);
            return Answer(0, new JsonObject { ["life"] = Life(user) });
        }

        /// <summary>
        /// A continue of the session's stage: by a video ad when the request names its ad count and
        /// the player has one left, else for gold; 111 when short.
        /// </summary>
        [Api("stage/continue")]
        private JsonObject StageContinue(User user, JsonObject request)
        {
            if (string.IsNullOrEmpty(user.StageSession) || (string)request["session"] != user.StageSession)
            {
                return Answer(BadRequest);
            }
            if ((int?)request["ad"] > 0 && user.Ads > 0)
            {
                user.Ads--;
            }
            else if (!user.Spend(ContinuePrice))
            {
                return Answer(GoldShort);
            }
            return Answer(0, new JsonObject { ["ad"] = Ad(user) });
        }

        /// <summary>The score of each friend named who has played the stage.</summary>
        [Api("stage/score")]
        private JsonObject StageScore(User user, JsonObject request)
        {
            int stage = (int?)request["stageId"] ?? 0;
            JsonArray friends = new JsonArray();
            foreach (JsonNode id in (JsonArray)request["facebookIds"] ?? new JsonArray())
            {
                User friend = FindFacebookUser((long)id);
                int[] best;
                if (friend != null && friend.Stages.TryGetValue(stage, out best))
                {
                    friends.Add(new JsonObject { ["facebookId"] = friend.FacebookId, ["score"] = best[0] });
                }
            }
            return Answer(0, new JsonObject { ["friend"] = friends });
        }

        /// <summary>Buys one pack of the item (its master count) for its price; 111 when short.</summary>
        [Api("item/buy")]
        private JsonObject ItemBuy(User user, JsonObject request)
        {
            int id = (int?)request["itemId"] ?? 0;
            if (id <= 0 || id >= ItemPrices.Length)
            {
                return Answer(BadRequest);
            }
            if (!user.Spend(ItemPrices[id]))
            {
                return Answer(GoldShort);
            }
            user.Items[id] = ItemCount(user, id) + ItemPackCount;
            return Answer(0, new JsonObject { ["item"] = Item(user, id) });
        }

        /// <summary>Uses one of the item; 111, with the count, when the player has none.</summary>
        [Api("item/use")]
        private JsonObject ItemUse(User user, JsonObject request)
        {
            int id = (int?)request["itemId"] ?? 0;
            if (ItemCount(user, id) <= 0)
            {
                return Answer(GoldShort, new JsonObject { ["item"] = Item(user, id) });
            }
            user.Items[id]--;
            return Answer(0, new JsonObject { ["item"] = Item(user, id) });
        }

        /// <summary>The player's sheets; the number of Facebook friends sent clears the friend missions.</summary>
        [Api("bingo/list")]
        private JsonObject BingoList(User user, JsonObject request)
        {
            AdvanceMissions(user, MissionFriends, 0, (int?)request["facebookFriend"] ?? 0);
            return BingoAnswer(user);
        }

        /// <summary>Makes the sheet the one the player challenges; its "start bingo" missions clear.</summary>
        [Api("bingo/select")]
        private JsonObject BingoSelect(User user, JsonObject request)
        {
            int id = (int?)request["bingoId"] ?? 0;
            if (id != 1) // the only sheet of the bingo master
            {
                return Answer(BadRequest);
            }
            user.SelectedSheet = id;
            if (!user.BingoMissions.ContainsKey(id)) user.BingoMissions[id] = new List<int>(new int[BingoMissions.Length]);
            AdvanceMissions(user, MissionStart, 0, 1);
            return BingoAnswer(user);
        }

        /// <summary>
        /// The rewards of the lines of the selected sheet whose missions are all cleared, each line
        /// once (rows, then columns, then the two diagonals).
        /// </summary>
        [Api("bingo/reward")]
        private JsonObject BingoReward(User user, JsonObject request)
        {
            JsonArray rewards = new JsonArray();
            List<int> missions;
            if (user.BingoMissions.TryGetValue(user.SelectedSheet, out missions))
            {
                List<int[]> lines = Lines((int)Math.Round(Math.Sqrt(missions.Count)));
                for (int line = 0; line < lines.Count; line++)
                {
                    if (lines[line].Any(cell => missions[cell] != -1) || !user.BingoRewarded.Add(user.SelectedSheet + ":" + line)) continue;
                    int[] reward = BingoLineRewards[line % BingoLineRewards.Length];
                    if (reward[0] == 0) user.FreeGold += reward[2];
                    else user.Items[reward[1]] = ItemCount(user, reward[1]) + reward[2];
                    rewards.Add(new JsonObject { ["line"] = line, ["type"] = reward[0], ["id"] = reward[1], ["val"] = reward[2] });
                }
            }
            return Answer(0, new JsonObject { ["reward"] = rewards });
        }

        /// <summary>The item count each purchase adds (the "count" of the item master).</summary>
        public const int ItemPackCount = 3;

        /// <summary>The video ads offered: type 1 while the player has some left, else none (0).</summary>
        private static JsonObject Ad(User user)
        {
            return new JsonObject { ["no"] = user.Ads > 0 ? 1 : 0, ["count"] = user.Ads };
        }

        private static int ItemCount(User user, int id)
        {
            int count;
            return user.Items.TryGetValue(id, out count) ? count : 0;
        }

        private static JsonObject Item(User user, int id)
        {
            return new JsonObject { ["id"] = id, ["count"] = ItemCount(user, id) };
        }

        /// <summary>
        /// Advances the selected sheet's missions of the type (for the stage id, 0 for any) by the
        /// amount; a mission whose value is reached is cleared (-1).
        /// </summary>
        private static void AdvanceMissions(User user, int type, int id, int amount)
        {
            List<int> missions;
            if (!user.BingoMissions.TryGetValue(user.SelectedSheet, out missions)) return;
            for (int cell = 0; cell < missions.Count && cell < BingoMissions.Length; cell++)
            {
                if (missions[cell] == -1 || BingoMissions[cell][0] != type || (id != 0 && BingoMissions[cell][1] != id)) continue;
                missions[cell] = type == MissionFriends ? Math.Max(missions[cell], amount) : missions[cell] + amount;
                if (missions[cell] >= BingoMissionValue) missions[cell] = -1;
            }
        }

        private static JsonObject BingoAnswer(User user)
        {
            JsonArray sheets = new JsonArray(user.BingoMissions.Select(s => (JsonNode)new JsonObject
            {
                ["id"] = s.Key, ["mission"] = new JsonArray(s.Value.Select(m => (JsonNode)m).ToArray()),
            }).ToArray());
            return Answer(0, new JsonObject { ["bingo"] = sheets, ["selectId"] = user.SelectedSheet });
        }

        /// <summary>A sheet's lines: the rows, then the columns, then the diagonals from the top left and the top right.</summary>
        private static List<int[]> Lines(int size)
        {
            List<int[]> lines = new List<int[]>();
            for (int row = 0; row < size; row++) lines.Add(Enumerable.Range(0, size).Select(i => row * size + i).ToArray());
            for (int column = 0; column < size; column++) lines.Add(Enumerable.Range(0, size).Select(i => i * size + column).ToArray());
            lines.Add(Enumerable.Range(0, size).Select(i => i * size + i).ToArray());
            lines.Add(Enumerable.Range(0, size).Select(i => i * size + size - 1 - i).ToArray());
            return lines;
        }
    }
}
