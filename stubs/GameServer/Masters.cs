// The game server stand-in's masters: a few stages on the map (stage 4 a gate), items with prices,
// one 3x3 bingo sheet with its missions, and the gold products. Each has a serial number; a client
// that sends the current one gets NOT_UPDATE_MASTER (700) and no data.
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Server
    {
        public const int NotUpdateMaster = 700;
        public const int StageSerialNo = 1;
        public const int ItemSerialNo = 1;
        public const int BingoSerialNo = 1;
        public const int ProductSerialNo = 1;
        public const int GateStage = 4;
        public const int StageCount = 6;

        /// <summary>Gold price of each item id.</summary>
        public static readonly int[] ItemPrices = { 0, 30, 50, 80 };

        /// <summary>Bingo sheet 1: mission type and value per cell (type 25: stage challenges, 27: clears).</summary>
        public static readonly int[][] BingoMissions =
        {
            new[] { 0, 0 }, new[] { 25, 1 }, new[] { 27, 1 },
            new[] { 25, 2 }, new[] { 27, 2 }, new[] { 25, 3 },
            new[] { 27, 3 }, new[] { 25, 5 }, new[] { 27, 5 },
        };

        private static JsonObject Master(int serialNo, int clientSerialNo, string name, JsonArray data)
        {
            return serialNo == clientSerialNo
                ? Answer(NotUpdateMaster)
                : Answer(0, new JsonObject { ["serialNo"] = serialNo, [name] = data });
        }

        private static JsonObject Position(float x, float y)
        {
            return new JsonObject { ["x"] = x, ["y"] = y, ["z"] = 0 };
        }

        [Api("stage")]
        private JsonObject StageMaster(User user, JsonObject request)
        {
            JsonArray stages = new JsonArray();
            for (int id = 1; id <= StageCount; id++)
            {
                stages.Add(new JsonObject
                {
                    ["id"] = id,
                    ["name"] = "Stage " + id,
                    ["type"] = id == GateStage ? 1 : 0,
                    ["lock"] = id == GateStage ? 3 : 0,
                    ["position"] = Position(0, id * 300),
                    ["route"] = new JsonArray(Position(0, id * 300 - 150)),
                    ["evaluateType"] = 0,
                    ["grade2"] = 1000 * id,
                    ["grade3"] = 2000 * id,
                    ["clearConditions"] = "Clear " + (50 + id * 5) + "% of the area",
                });
            }
            return Master(StageSerialNo, (int?)request["serialNo"] ?? 0, "stage", stages);
        }

        [Api("item")]
        private JsonObject ItemMaster(User user, JsonObject request)
        {
            JsonArray items = new JsonArray();
            for (int id = 1; id < ItemPrices.Length; id++)
            {
                items.Add(new JsonObject
                {
                    ["id"] = id, ["name"] = "Item " + id, ["desc"] = "Helps in the stage", ["gold"] = ItemPrices[id], ["count"] = 3, ["disp"] = 1,
                });
            }
            return Master(ItemSerialNo, (int?)request["serialNo"] ?? 0, "item", items);
        }

        [Api("bingo")]
        private JsonObject BingoMaster(User user, JsonObject request)
        {
            JsonArray missions = new JsonArray(BingoMissions.Select((m, i) => (JsonNode)new JsonObject
            {
                ["no"] = i + 1, ["type"] = m[0], ["id"] = m[1], ["val"] = 1,
            }).ToArray());
            JsonArray sheets = new JsonArray(new JsonObject { ["id"] = 1, ["name"] = "Sheet 1", ["type"] = 1, ["mission"] = missions });
            return Master(BingoSerialNo, (int?)request["serialNo"] ?? 0, "bingo", sheets);
        }

        [Api("product")]
        private JsonObject ProductMaster(User user, JsonObject request)
        {
            JsonArray products = new JsonArray(
                new JsonObject { ["id"] = "gold_100", ["gold"] = 100, ["free"] = 0, ["price"] = 120 },
                new JsonObject { ["id"] = "gold_500", ["gold"] = 500, ["free"] = 50, ["price"] = 480 });
            return Master(ProductSerialNo, (int?)request["serialNo"] ?? 0, "product", products);
        }
    }
}
