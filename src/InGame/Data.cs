/*
 * Maps a nested JSON stage description to typed objects and back, using the Boomlagoon JSON
 * library. Data holds a list of Stage records, and each Stage holds an optional Setting and Map
 * plus lists of Enemy, Block, Tree and Wind entries. Every class follows one pattern: a static
 * Parse checks the JSONObject key by key, stores each value that is present and raises a matching
 * Output flag, and ToJsonObject writes back only the keys whose flag is set. Setters and Add
 * methods raise the same flags, so an object built in code serializes the same way as a parsed
 * one. Parsing recurses downward from Data.Parse through Stage.Parse into each child type's Parse.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

namespace InGame {
  /// <summary>
  /// Root of the tree: a list of stages plus a flag recording whether a "stage" key should be
  /// written.
  /// </summary>
  public class Data {
    /// <summary>
    /// True once "stage" was read as an array or a stage was added; this lets an empty list still
    /// be written as "stage": [] after a round trip, while an untouched Data writes {}.
    /// </summary>
    private bool stageOutput_;
    /// <summary>
    /// Initialized here so the list is never null, even when the JSON has no "stage" key.
    /// </summary>
    private System.Collections.Generic.List<Data.Stage> stage_ = new System.Collections.Generic.List<Data.Stage>();

    /// <summary>
    /// Leaves stageOutput_ false, so a new Data serializes to an empty object until a stage is
    /// added.
    /// </summary>
    public Data() {
    }

    /// <summary>
    /// The text is handed to the library parser, and the resulting object goes through the
    /// JSONObject overload below.
    /// </summary>
    public static Data Parse(string jsonText) {
      return Parse(Boomlagoon.JSON.JSONObject.Parse(jsonText));
    }

    public static Data Parse(Boomlagoon.JSON.JSONObject jsonObject) {
      // Starts from an empty Data, so a JSON object without a stage key still yields a usable
      // instance with an empty list.
      var self = new Data();
      // A missing key leaves the list empty and the flag false, so ToJsonObject later omits the
      // key entirely.
      if (jsonObject.ContainsKey("stage")) {
        var array = jsonObject.GetArray("stage");
        // If GetArray yields null, the key is handled as though absent: nothing is added and
        // stageOutput_ stays false.
        if (array != null) {
          for (var i = 0; i < array.Length; i++) {
            var value = array[i];
            // Each element is read through its Obj view and parsed recursively; the element order
            // in the JSON array becomes the list order.
            self.stage_.Add(Data.Stage.Parse(value.Obj));
          }
          // Set after the loop and also for a zero-length array, so {"stage": []} serializes back
          // as {"stage": []} rather than {}.
          self.stageOutput_ = true;
        }
      }

      return self;
    }

    /// <summary>
    /// Builds a fresh JSONObject on each call; nested stages are serialized recursively, so the
    /// result reflects the state of every child at call time.
    /// </summary>
    public Boomlagoon.JSON.JSONObject ToJsonObject() {
      var jsonObject = new Boomlagoon.JSON.JSONObject();
      if (stageOutput_) {
        var stageArray = new Boomlagoon.JSON.JSONArray();
        foreach (var stageValue in stage_) {
          stageArray.Add(stageValue.ToJsonObject());
        }
        jsonObject.Add("stage", stageArray);
      }

      return jsonObject;
    }

    /// <summary>
    /// This method raises the flag. Appending to the list returned by GetStage_ does not, so on a
    /// Data parsed without a "stage" key those items would be left out of ToJsonObject.
    /// </summary>
    public void AddStage_(Data.Stage value) {
      stageOutput_ = true;
      stage_.Add(value);
    }

    /// <summary>
    /// Returns the live list, not a copy: changes made through it are seen by ToJsonObject, subject
    /// to the flag rule above.
    /// </summary>
    public System.Collections.Generic.List<Data.Stage> GetStage_() {
      return stage_;
    }

    /// <summary>
    /// One stage: a scalar id, optional Setting and Map sub-objects, and four entity lists, each
    /// guarded by its own Output flag.
    /// </summary>
    public class Stage {
      /// <summary>
      /// Defaults to 0 when "id" is absent; idOutput_ tells that default apart from an explicit
      /// "id": 0.
      /// </summary>
      private int id_;
      private bool idOutput_;
      /// <summary>
      /// Null until parsed or set; settingOutput_, not a null check, decides whether it is written.
      /// </summary>
      private Data.Stage.Setting setting_;
      private bool settingOutput_;
      private Data.Stage.Map map_;
      private bool mapOutput_;
      /// <summary>
      /// The entity lists are initialized here, so they are empty rather than null when their keys
      /// are missing.
      /// </summary>
      private System.Collections.Generic.List<Data.Stage.Enemy> enemy_ = new System.Collections.Generic.List<Data.Stage.Enemy>();
      private bool enemyOutput_;
      private System.Collections.Generic.List<Data.Stage.Block> block_ = new System.Collections.Generic.List<Data.Stage.Block>();
      private bool blockOutput_;
      private System.Collections.Generic.List<Data.Stage.Tree> tree_ = new System.Collections.Generic.List<Data.Stage.Tree>();
      private bool treeOutput_;
      private System.Collections.Generic.List<Data.Stage.Wind> wind_ = new System.Collections.Generic.List<Data.Stage.Wind>();
      private bool windOutput_;

      /// <summary>
      /// Leaves every flag false, so a new Stage serializes to {} until something is set or added.
      /// </summary>
      public Stage() {
      }

      public static Data.Stage Parse(string jsonText) {
        return Parse(Boomlagoon.JSON.JSONObject.Parse(jsonText));
      }

      /// <summary>
      /// Starts from a default Stage and copies in only the keys that are present; absent keys keep
      /// their defaults (0, null or an empty list) with their flags false.
      /// </summary>
      public static Data.Stage Parse(Boomlagoon.JSON.JSONObject jsonObject) {
        var self = new Data.Stage();
        if (jsonObject.ContainsKey("id")) {
          // The cast truncates toward zero, so an id written as 3.9 in the JSON is stored as 3 and
          // written back as 3.
          self.id_ = (int)jsonObject.GetValue("id").Number;
          self.idOutput_ = true;
        }
        if (jsonObject.ContainsKey("setting")) {
          // GetObject hands the nested object to Setting.Parse, which parses it with the same
          // per-key rules.
          self.setting_ = Data.Stage.Setting.Parse(jsonObject.GetObject("setting"));
          self.settingOutput_ = true;
        }
        if (jsonObject.ContainsKey("map")) {
          self.map_ = Data.Stage.Map.Parse(jsonObject.GetObject("map"));
          self.mapOutput_ = true;
        }
        // The four list keys below follow the same rule as Data.Parse: a null array leaves the
        // list empty and its flag false, while an empty array sets the flag.
        if (jsonObject.ContainsKey("enemy")) {
          var array = jsonObject.GetArray("enemy");
          if (array != null) {
            for (var i = 0; i < array.Length; i++) {
              var value = array[i];
              self.enemy_.Add(Data.Stage.Enemy.Parse(value.Obj));
            }
            self.enemyOutput_ = true;
          }
        }
        if (jsonObject.ContainsKey("block")) {
          var array = jsonObject.GetArray("block");
          if (array != null) {
            for (var i = 0; i < array.Length; i++) {
              var value = array[i];
              self.block_.Add(Data.Stage.Block.Parse(value.Obj));
            }
            self.blockOutput_ = true;
          }
        }
        if (jsonObject.ContainsKey("tree")) {
          var array = jsonObject.GetArray("tree");
          if (array != null) {
            for (var i = 0; i < array.Length; i++) {
              var value = array[i];
              self.tree_.Add(Data.Stage.Tree.Parse(value.Obj));
            }
            self.treeOutput_ = true;
          }
        }
        if (jsonObject.ContainsKey("wind")) {
          var array = jsonObject.GetArray("wind");
          if (array != null) {
            for (var i = 0; i < array.Length; i++) {
              var value = array[i];
              self.wind_.Add(Data.Stage.Wind.Parse(value.Obj));
            }
            self.windOutput_ = true;
          }
        }

        return self;
      }

      /// <summary>
      /// Keys are emitted in this fixed order, whatever the order in the source JSON: id, setting,
      /// map, enemy, block, tree, wind.
      /// </summary>
      public Boomlagoon.JSON.JSONObject ToJsonObject() {
        var jsonObject = new Boomlagoon.JSON.JSONObject();
        if (idOutput_) {
          jsonObject.Add("id", id_);
        }
        // setting_ is dereferenced whenever settingOutput_ is set, so SetSetting_ needs a non-null
        // value if the stage will be serialized; the same holds for map below.
        if (settingOutput_) {
          jsonObject.Add("setting", setting_.ToJsonObject());
        }
        if (mapOutput_) {
          jsonObject.Add("map", map_.ToJsonObject());
        }
        if (enemyOutput_) {
          var enemyArray = new Boomlagoon.JSON.JSONArray();
          foreach (var enemyValue in enemy_) {
            enemyArray.Add(enemyValue.ToJsonObject());
          }
          jsonObject.Add("enemy", enemyArray);
        }
        if (blockOutput_) {
          var blockArray = new Boomlagoon.JSON.JSONArray();
          foreach (var blockValue in block_) {
            blockArray.Add(blockValue.ToJsonObject());
          }
          jsonObject.Add("block", blockArray);
        }
        if (treeOutput_) {
          var treeArray = new Boomlagoon.JSON.JSONArray();
          foreach (var treeValue in tree_) {
            treeArray.Add(treeValue.ToJsonObject());
          }
          jsonObject.Add("tree", treeArray);
        }
        if (windOutput_) {
          var windArray = new Boomlagoon.JSON.JSONArray();
          foreach (var windValue in wind_) {
            windArray.Add(windValue.ToJsonObject());
          }
          jsonObject.Add("wind", windArray);
        }

        return jsonObject;
      }

      /// <summary>
      /// Setting any value, 0 included, marks the key for output, so SetId_(0) yields "id": 0 while
      /// an untouched stage omits "id".
      /// </summary>
      public void SetId_(int value) {
        idOutput_ = true;
        id_ = value;
      }

      public int GetId_() {
        return id_;
      }

      /// <summary>
      /// Stores the reference itself, so later changes to that Setting object show up in this
      /// stage's output.
      /// </summary>
      public void SetSetting_(Data.Stage.Setting value) {
        settingOutput_ = true;
        setting_ = value;
      }

      /// <summary>
      /// Returns null when no "setting" was parsed and SetSetting_ was never called.
      /// </summary>
      public Data.Stage.Setting GetSetting_() {
        return setting_;
      }

      public void SetMap_(Data.Stage.Map value) {
        mapOutput_ = true;
        map_ = value;
      }

      /// <summary>
      /// Returns null when no "map" was parsed and SetMap_ was never called.
      /// </summary>
      public Data.Stage.Map GetMap_() {
        return map_;
      }

      /// <summary>
      /// Like Data.AddStage_, this raises the flag, so enemies added to a stage parsed without an
      /// "enemy" key still get written out; the Add methods for blocks, trees and winds work the
      /// same way.
      /// </summary>
      public void AddEnemy_(Data.Stage.Enemy value) {
        enemyOutput_ = true;
        enemy_.Add(value);
      }

      /// <summary>
      /// Live list; items appended to it directly are serialized only if enemyOutput_ is already
      /// true.
      /// </summary>
      public System.Collections.Generic.List<Data.Stage.Enemy> GetEnemy_() {
        return enemy_;
      }

      public void AddBlock_(Data.Stage.Block value) {
        blockOutput_ = true;
        block_.Add(value);
      }

      public System.Collections.Generic.List<Data.Stage.Block> GetBlock_() {
        return block_;
      }

      public void AddTree_(Data.Stage.Tree value) {
        treeOutput_ = true;
        tree_.Add(value);
      }

      public System.Collections.Generic.List<Data.Stage.Tree> GetTree_() {
        return tree_;
      }

      public void AddWind_(Data.Stage.Wind value) {
        windOutput_ = true;
        wind_.Add(value);
      }

      public System.Collections.Generic.List<Data.Stage.Wind> GetWind_() {
        return wind_;
      }

      /// <summary>
      /// Stage rules and ranking values; all nine fields are independent optional keys, and the
      /// code makes no checks between them.
      /// </summary>
      public class Setting {
        private string clearRule_;
        private bool clearRuleOutput_;
        private string endRule_;
        private bool endRuleOutput_;
        /// <summary>
        /// Parsed from the JSON number into a float, so precision narrows on read; an area of 0.1
        /// is kept as the nearest float and written back from that.
        /// </summary>
        private float area_;
        private bool areaOutput_;
        private int time_;
        private bool timeOutput_;
        private int count_;
        private bool countOutput_;
        private string rankType_;
        private bool rankTypeOutput_;
        /// <summary>
        /// rank1 to rank3 are read as integers, and the casts in Parse truncate any fractional
        /// input toward zero.
        /// </summary>
        private int rank1_;
        private bool rank1Output_;
        private int rank2_;
        private bool rank2Output_;
        private int rank3_;
        private bool rank3Output_;

        public Setting() {
        }

        public static Data.Stage.Setting Parse(string jsonText) {
          return Parse(Boomlagoon.JSON.JSONObject.Parse(jsonText));
        }

        /// <summary>
        /// Each of the nine keys is tested with ContainsKey before it is read; a missing key leaves
        /// the field at 0 or null with its flag false, so ToJsonObject omits it.
        /// </summary>
        public static Data.Stage.Setting Parse(Boomlagoon.JSON.JSONObject jsonObject) {
          var self = new Data.Stage.Setting();
          if (jsonObject.ContainsKey("clearRule")) {
            // Str is read whenever the key is present, and the flag is set whatever Str returns
            // for that value.
            self.clearRule_ = jsonObject.GetValue("clearRule").Str;
            self.clearRuleOutput_ = true;
          }
          if (jsonObject.ContainsKey("endRule")) {
            self.endRule_ = jsonObject.GetValue("endRule").Str;
            self.endRuleOutput_ = true;
          }
          if (jsonObject.ContainsKey("area")) {
            self.area_ = (float)jsonObject.GetValue("area").Number;
            self.areaOutput_ = true;
          }
          if (jsonObject.ContainsKey("time")) {
            // time is truncated toward zero, so 12.5 becomes 12; Wind's time, by contrast, is kept
            // as a float.
            self.time_ = (int)jsonObject.GetValue("time").Number;
            self.timeOutput_ = true;
          }
          if (jsonObject.ContainsKey("count")) {
            self.count_ = (int)jsonObject.GetValue("count").Number;
            self.countOutput_ = true;
          }
          if (jsonObject.ContainsKey("rankType")) {
            self.rankType_ = jsonObject.GetValue("rankType").Str;
            self.rankTypeOutput_ = true;
          }
          if (jsonObject.ContainsKey("rank1")) {
            self.rank1_ = (int)jsonObject.GetValue("rank1").Number;
            self.rank1Output_ = true;
          }
          if (jsonObject.ContainsKey("rank2")) {
            self.rank2_ = (int)jsonObject.GetValue("rank2").Number;
            self.rank2Output_ = true;
          }
          if (jsonObject.ContainsKey("rank3")) {
            self.rank3_ = (int)jsonObject.GetValue("rank3").Number;
            self.rank3Output_ = true;
          }

          return self;
        }

        /// <summary>
        /// Fields are written back with their in-memory types, so an int such as time goes out as a
        /// whole number even when the source held a fraction.
        /// </summary>
        public Boomlagoon.JSON.JSONObject ToJsonObject() {
          var jsonObject = new Boomlagoon.JSON.JSONObject();
          if (clearRuleOutput_) {
            jsonObject.Add("clearRule", clearRule_);
          }
          if (endRuleOutput_) {
            jsonObject.Add("endRule", endRule_);
          }
          if (areaOutput_) {
            jsonObject.Add("area", area_);
          }
          if (timeOutput_) {
            jsonObject.Add("time", time_);
          }
          if (countOutput_) {
            jsonObject.Add("count", count_);
          }
          if (rankTypeOutput_) {
            jsonObject.Add("rankType", rankType_);
          }
          if (rank1Output_) {
            jsonObject.Add("rank1", rank1_);
          }
          if (rank2Output_) {
            jsonObject.Add("rank2", rank2_);
          }
          if (rank3Output_) {
            jsonObject.Add("rank3", rank3_);
          }

          return jsonObject;
        }

        /// <summary>
        /// Raising the flag with the value keeps objects built through setters serializing the same
        /// as parsed ones; the flag is raised for any value passed, null included.
        /// </summary>
        public void SetClearRule_(string value) {
          clearRuleOutput_ = true;
          clearRule_ = value;
        }

        public string GetClearRule_() {
          return clearRule_;
        }

        public void SetEndRule_(string value) {
          endRuleOutput_ = true;
          endRule_ = value;
        }

        public string GetEndRule_() {
          return endRule_;
        }

        public void SetArea_(float value) {
          areaOutput_ = true;
          area_ = value;
        }

        public float GetArea_() {
          return area_;
        }

        public void SetTime_(int value) {
          timeOutput_ = true;
          time_ = value;
        }

        public int GetTime_() {
          return time_;
        }

        public void SetCount_(int value) {
          countOutput_ = true;
          count_ = value;
        }

        public int GetCount_() {
          return count_;
        }

        public void SetRankType_(string value) {
          rankTypeOutput_ = true;
          rankType_ = value;
        }

        public string GetRankType_() {
          return rankType_;
        }

        public void SetRank1_(int value) {
          rank1Output_ = true;
          rank1_ = value;
        }

        public int GetRank1_() {
          return rank1_;
        }

        public void SetRank2_(int value) {
          rank2Output_ = true;
          rank2_ = value;
        }

        public int GetRank2_() {
          return rank2_;
        }

        public void SetRank3_(int value) {
          rank3Output_ = true;
          rank3_ = value;
        }

        public int GetRank3_() {
          return rank3_;
        }
      }

      /// <summary>
      /// Map fields: two integers and two floats, each with its own presence flag.
      /// </summary>
      public class Map {
        private int frame_;
        private bool frameOutput_;
        private int bg_;
        private bool bgOutput_;
        private float size_;
        private bool sizeOutput_;
        private float area_;
        private bool areaOutput_;

        public Map() {
        }

        public static Data.Stage.Map Parse(string jsonText) {
          return Parse(Boomlagoon.JSON.JSONObject.Parse(jsonText));
        }

        /// <summary>
        /// Same per-key pattern: only the keys present are copied, and the rest stay 0 with their
        /// flags false.
        /// </summary>
        public static Data.Stage.Map Parse(Boomlagoon.JSON.JSONObject jsonObject) {
          var self = new Data.Stage.Map();
          if (jsonObject.ContainsKey("frame")) {
            // Truncated toward zero by the cast, so 2.7 is stored as 2.
            self.frame_ = (int)jsonObject.GetValue("frame").Number;
            self.frameOutput_ = true;
          }
          if (jsonObject.ContainsKey("bg")) {
            self.bg_ = (int)jsonObject.GetValue("bg").Number;
            self.bgOutput_ = true;
          }
          if (jsonObject.ContainsKey("size")) {
            // size and area are narrowed from the JSON number to float.
            self.size_ = (float)jsonObject.GetValue("size").Number;
            self.sizeOutput_ = true;
          }
          if (jsonObject.ContainsKey("area")) {
            self.area_ = (float)jsonObject.GetValue("area").Number;
            self.areaOutput_ = true;
          }

          return self;
        }

        /// <summary>
        /// Writes frame, bg, size and area in that order, each only when its flag is set; a Map
        /// parsed from {} serializes to {}.
        /// </summary>
        public Boomlagoon.JSON.JSONObject ToJsonObject() {
          var jsonObject = new Boomlagoon.JSON.JSONObject();
          if (frameOutput_) {
            jsonObject.Add("frame", frame_);
          }
          if (bgOutput_) {
            jsonObject.Add("bg", bg_);
          }
          if (sizeOutput_) {
            jsonObject.Add("size", size_);
          }
          if (areaOutput_) {
            jsonObject.Add("area", area_);
          }

          return jsonObject;
        }

        /// <summary>
        /// Setters only ever raise a flag; nothing in these classes clears one once it is set.
        /// </summary>
        public void SetFrame_(int value) {
          frameOutput_ = true;
          frame_ = value;
        }

        public int GetFrame_() {
          return frame_;
        }

        public void SetBg_(int value) {
          bgOutput_ = true;
          bg_ = value;
        }

        public int GetBg_() {
          return bg_;
        }

        public void SetSize_(float value) {
          sizeOutput_ = true;
          size_ = value;
        }

        public float GetSize_() {
          return size_;
        }

        public void SetArea_(float value) {
          areaOutput_ = true;
          area_ = value;
        }

        public float GetArea_() {
          return area_;
        }
      }

      /// <summary>
      /// Enemy entry with position, size, motion and hit values plus a string rand; parsing and
      /// writing follow the same per-key flag pattern as Setting.
      /// </summary>
      public class Enemy {
        private int type_;
        private bool typeOutput_;
        private float pos_x_;
        private bool pos_xOutput_;
        private float pos_y_;
        private bool pos_yOutput_;
        private float size_;
        private bool sizeOutput_;
        private float speed_;
        private bool speedOutput_;
        private int hp_;
        private bool hpOutput_;
        private int ret_;
        private bool retOutput_;
        private int dir_;
        private bool dirOutput_;
        private string rand_;
        private bool randOutput_;

        public Enemy() {
        }

        public static Data.Stage.Enemy Parse(string jsonText) {
          return Parse(Boomlagoon.JSON.JSONObject.Parse(jsonText));
        }

        public static Data.Stage.Enemy Parse(Boomlagoon.JSON.JSONObject jsonObject) {
          var self = new Data.Stage.Enemy();
          if (jsonObject.ContainsKey("type")) {
            // The integer fields type, hp, ret and dir are truncated toward zero by their casts;
            // the float fields keep fractions up to float precision.
            self.type_ = (int)jsonObject.GetValue("type").Number;
            self.typeOutput_ = true;
          }
          if (jsonObject.ContainsKey("pos_x")) {
            self.pos_x_ = (float)jsonObject.GetValue("pos_x").Number;
            self.pos_xOutput_ = true;
          }
          if (jsonObject.ContainsKey("pos_y")) {
            self.pos_y_ = (float)jsonObject.GetValue("pos_y").Number;
            self.pos_yOutput_ = true;
          }
          if (jsonObject.ContainsKey("size")) {
            self.size_ = (float)jsonObject.GetValue("size").Number;
            self.sizeOutput_ = true;
          }
          if (jsonObject.ContainsKey("speed")) {
            self.speed_ = (float)jsonObject.GetValue("speed").Number;
            self.speedOutput_ = true;
          }
          if (jsonObject.ContainsKey("hp")) {
            self.hp_ = (int)jsonObject.GetValue("hp").Number;
            self.hpOutput_ = true;
          }
          if (jsonObject.ContainsKey("ret")) {
            self.ret_ = (int)jsonObject.GetValue("ret").Number;
            self.retOutput_ = true;
          }
          if (jsonObject.ContainsKey("dir")) {
            self.dir_ = (int)jsonObject.GetValue("dir").Number;
            self.dirOutput_ = true;
          }
          if (jsonObject.ContainsKey("rand")) {
            // rand is the only string field of Enemy and is stored as Str returns it.
            self.rand_ = jsonObject.GetValue("rand").Str;
            self.randOutput_ = true;
          }

          return self;
        }

        /// <summary>
        /// Emits keys in declaration order: type, pos_x, pos_y, size, speed, hp, ret, dir, rand.
        /// </summary>
        public Boomlagoon.JSON.JSONObject ToJsonObject() {
          var jsonObject = new Boomlagoon.JSON.JSONObject();
          if (typeOutput_) {
            jsonObject.Add("type", type_);
          }
          if (pos_xOutput_) {
            jsonObject.Add("pos_x", pos_x_);
          }
          if (pos_yOutput_) {
            jsonObject.Add("pos_y", pos_y_);
          }
          if (sizeOutput_) {
            jsonObject.Add("size", size_);
          }
          if (speedOutput_) {
            jsonObject.Add("speed", speed_);
          }
          if (hpOutput_) {
            jsonObject.Add("hp", hp_);
          }
          if (retOutput_) {
            jsonObject.Add("ret", ret_);
          }
          if (dirOutput_) {
            jsonObject.Add("dir", dir_);
          }
          if (randOutput_) {
            jsonObject.Add("rand", rand_);
          }

          return jsonObject;
        }

        /// <summary>
        /// The trailing underscore keeps GetType_ distinct from object.GetType, so the two do not
        /// collide.
        /// </summary>
        public void SetType_(int value) {
          typeOutput_ = true;
          type_ = value;
        }

        public int GetType_() {
          return type_;
        }

        public void SetPos_x_(float value) {
          pos_xOutput_ = true;
          pos_x_ = value;
        }

        public float GetPos_x_() {
          return pos_x_;
        }

        public void SetPos_y_(float value) {
          pos_yOutput_ = true;
          pos_y_ = value;
        }

        public float GetPos_y_() {
          return pos_y_;
        }

        public void SetSize_(float value) {
          sizeOutput_ = true;
          size_ = value;
        }

        public float GetSize_() {
          return size_;
        }

        public void SetSpeed_(float value) {
          speedOutput_ = true;
          speed_ = value;
        }

        public float GetSpeed_() {
          return speed_;
        }

        public void SetHp_(int value) {
          hpOutput_ = true;
          hp_ = value;
        }

        public int GetHp_() {
          return hp_;
        }

        public void SetRet_(int value) {
          retOutput_ = true;
          ret_ = value;
        }

        public int GetRet_() {
          return ret_;
        }

        public void SetDir_(int value) {
          dirOutput_ = true;
          dir_ = value;
        }

        public int GetDir_() {
          return dir_;
        }

        public void SetRand_(string value) {
          randOutput_ = true;
          rand_ = value;
        }

        public string GetRand_() {
          return rand_;
        }
      }

      /// <summary>
      /// Block and Tree have the same five keys and the same parse and write code, so their JSON
      /// shapes stay identical only while both are edited together.
      /// </summary>
      public class Block {
        private int type_;
        private bool typeOutput_;
        private float pos_x_;
        private bool pos_xOutput_;
        private float pos_y_;
        private bool pos_yOutput_;
        private float size_;
        private bool sizeOutput_;
        /// <summary>
        /// rot is kept as a float, so fractional values survive a round trip up to float precision.
        /// </summary>
        private float rot_;
        private bool rotOutput_;

        public Block() {
        }

        public static Data.Stage.Block Parse(string jsonText) {

          return Parse(Boomlagoon.JSON.JSONObject.Parse(jsonText));
        }

        /// <summary>
        /// Reads type, pos_x, pos_y, size and rot when present; type is truncated toward zero and
        /// the rest are narrowed to float.
        /// </summary>
        public static Data.Stage.Block Parse(Boomlagoon.JSON.JSONObject jsonObject) {
          var self = new Data.Stage.Block();
          if (jsonObject.ContainsKey("type")) {
            self.type_ = (int)jsonObject.GetValue("type").Number;
            self.typeOutput_ = true;
          }
          if (jsonObject.ContainsKey("pos_x")) {
            self.pos_x_ = (float)jsonObject.GetValue("pos_x").Number;
            self.pos_xOutput_ = true;
          }
          if (jsonObject.ContainsKey("pos_y")) {
            self.pos_y_ = (float)jsonObject.GetValue("pos_y").Number;
            self.pos_yOutput_ = true;
          }
          if (jsonObject.ContainsKey("size")) {
            self.size_ = (float)jsonObject.GetValue("size").Number;
            self.sizeOutput_ = true;
          }
          if (jsonObject.ContainsKey("rot")) {
            self.rot_ = (float)jsonObject.GetValue("rot").Number;
            self.rotOutput_ = true;
          }

          return self;
        }

        /// <summary>
        /// Writes type, pos_x, pos_y, size and rot in that order, each only when flagged.
        /// </summary>
        public Boomlagoon.JSON.JSONObject ToJsonObject() {
          var jsonObject = new Boomlagoon.JSON.JSONObject();
          if (typeOutput_) {
            jsonObject.Add("type", type_);
          }
          if (pos_xOutput_) {
            jsonObject.Add("pos_x", pos_x_);
          }
          if (pos_yOutput_) {
            jsonObject.Add("pos_y", pos_y_);
          }
          if (sizeOutput_) {
            jsonObject.Add("size", size_);
          }
          if (rotOutput_) {
            jsonObject.Add("rot", rot_);
          }

          return jsonObject;
        }

        public void SetType_(int value) {
          typeOutput_ = true;
          type_ = value;
        }

        public int GetType_() {
          return type_;
        }

        public void SetPos_x_(float value) {
          pos_xOutput_ = true;
          pos_x_ = value;
        }

        public float GetPos_x_() {
          return pos_x_;
        }

        public void SetPos_y_(float value) {
          pos_yOutput_ = true;
          pos_y_ = value;
        }

        public float GetPos_y_() {
          return pos_y_;
        }

        public void SetSize_(float value) {
          sizeOutput_ = true;
          size_ = value;
        }

        public float GetSize_() {
          return size_;
        }

        /// <summary>
        /// Raises rotOutput_ for any value, so SetRot_(0) writes "rot": 0.
        /// </summary>
        public void SetRot_(float value) {
          rotOutput_ = true;
          rot_ = value;
        }

        public float GetRot_() {
          return rot_;
        }
      }

      /// <summary>
      /// Tree entry with the same fields and the same flag handling as Block.
      /// </summary>
      public class Tree {
        private int type_;
        private bool typeOutput_;
        private float pos_x_;
        private bool pos_xOutput_;
        private float pos_y_;
        private bool pos_yOutput_;
        private float size_;
        private bool sizeOutput_;
        private float rot_;
        private bool rotOutput_;

        public Tree() {
        }

        public static Data.Stage.Tree Parse(string jsonText) {
          return Parse(Boomlagoon.JSON.JSONObject.Parse(jsonText));
        }

        /// <summary>
        /// A Tree parsed from {"type": 2} keeps only typeOutput_ true and serializes back as
        /// {"type": 2}.
        /// </summary>
        public static Data.Stage.Tree Parse(Boomlagoon.JSON.JSONObject jsonObject) {
          var self = new Data.Stage.Tree();
          if (jsonObject.ContainsKey("type")) {
            self.type_ = (int)jsonObject.GetValue("type").Number;
            self.typeOutput_ = true;
          }
          if (jsonObject.ContainsKey("pos_x")) {
            self.pos_x_ = (float)jsonObject.GetValue("pos_x").Number;
            self.pos_xOutput_ = true;
          }
          if (jsonObject.ContainsKey("pos_y")) {
            self.pos_y_ = (float)jsonObject.GetValue("pos_y").Number;
            self.pos_yOutput_ = true;
          }
          if (jsonObject.ContainsKey("size")) {
            self.size_ = (float)jsonObject.GetValue("size").Number;
            self.sizeOutput_ = true;
          }
          if (jsonObject.ContainsKey("rot")) {
            self.rot_ = (float)jsonObject.GetValue("rot").Number;
            self.rotOutput_ = true;
          }

          return self;
        }

        /// <summary>
        /// Writes type, pos_x, pos_y, size and rot in that order, each only when flagged.
        /// </summary>
        public Boomlagoon.JSON.JSONObject ToJsonObject() {
          var jsonObject = new Boomlagoon.JSON.JSONObject();
          if (typeOutput_) {
            jsonObject.Add("type", type_);
          }
          if (pos_xOutput_) {
            jsonObject.Add("pos_x", pos_x_);
          }
          if (pos_yOutput_) {
            jsonObject.Add("pos_y", pos_y_);
          }
          if (sizeOutput_) {
            jsonObject.Add("size", size_);
          }
          if (rotOutput_) {
            jsonObject.Add("rot", rot_);
          }

          return jsonObject;
        }

        public void SetType_(int value) {
          typeOutput_ = true;
          type_ = value;
        }

        public int GetType_() {
          return type_;
        }

        public void SetPos_x_(float value) {
          pos_xOutput_ = true;
          pos_x_ = value;
        }

        public float GetPos_x_() {
          return pos_x_;
        }

        public void SetPos_y_(float value) {
          pos_yOutput_ = true;
          pos_y_ = value;
        }

        public float GetPos_y_() {
          return pos_y_;
        }

        public void SetSize_(float value) {
          sizeOutput_ = true;
          size_ = value;
        }

        public float GetSize_() {
          return size_;
        }

        public void SetRot_(float value) {
          rotOutput_ = true;
          rot_ = value;
        }

        public float GetRot_() {
          return rot_;
        }
      }

      /// <summary>
      /// Wind entry with five optional float values; it also exposes presence checks for grav_x and
      /// mag.
      /// </summary>
      public class Wind {
        private float grav_x_;
        private bool grav_xOutput_;
        private float grav_y_;
        private bool grav_yOutput_;
        private float mag_;
        private bool magOutput_;
        private float ang_;
        private bool angOutput_;
        /// <summary>
        /// time here is a float, so a value such as 1.5 is kept, unlike Setting's integer time.
        /// </summary>
        private float time_;
        private bool timeOutput_;

        public Wind() {
        }

        public static Data.Stage.Wind Parse(string jsonText) {
          return Parse(Boomlagoon.JSON.JSONObject.Parse(jsonText));
        }

        /// <summary>
        /// All five keys are read as floats narrowed from the JSON number; any missing key stays at
        /// 0 with its flag false.
        /// </summary>
        public static Data.Stage.Wind Parse(Boomlagoon.JSON.JSONObject jsonObject) {
          var self = new Data.Stage.Wind();
          if (jsonObject.ContainsKey("grav_x")) {
            self.grav_x_ = (float)jsonObject.GetValue("grav_x").Number;
            self.grav_xOutput_ = true;
          }
          if (jsonObject.ContainsKey("grav_y")) {
            self.grav_y_ = (float)jsonObject.GetValue("grav_y").Number;
            self.grav_yOutput_ = true;
          }
          if (jsonObject.ContainsKey("mag")) {
            self.mag_ = (float)jsonObject.GetValue("mag").Number;
            self.magOutput_ = true;
          }
          if (jsonObject.ContainsKey("ang")) {
            self.ang_ = (float)jsonObject.GetValue("ang").Number;
            self.angOutput_ = true;
          }
          if (jsonObject.ContainsKey("time")) {
            self.time_ = (float)jsonObject.GetValue("time").Number;
            self.timeOutput_ = true;
          }

          return self;
        }

        /// <summary>
        /// Writes grav_x, grav_y, mag, ang and time in that order, each only when flagged.
        /// </summary>
        public Boomlagoon.JSON.JSONObject ToJsonObject() {
          var jsonObject = new Boomlagoon.JSON.JSONObject();
          if (grav_xOutput_) {
            jsonObject.Add("grav_x", grav_x_);
          }
          if (grav_yOutput_) {
            jsonObject.Add("grav_y", grav_y_);
          }
          if (magOutput_) {
            jsonObject.Add("mag", mag_);
          }
          if (angOutput_) {
            jsonObject.Add("ang", ang_);
          }
          if (timeOutput_) {
            jsonObject.Add("time", time_);
          }

          return jsonObject;
        }

        public void SetGrav_x_(float value) {
          grav_xOutput_ = true;
          grav_x_ = value;
        }

        public float GetGrav_x_() {
          return grav_x_;
        }

        /// <summary>
        /// Returns the presence flag, so callers can tell an absent grav_x from one explicitly set
        /// to 0; GetGrav_x_ returns 0 in both cases.
        /// </summary>
        public bool CheckGrav_x_() {
          return grav_xOutput_;
        }

        public void SetGrav_y_(float value) {
          grav_yOutput_ = true;
          grav_y_ = value;
        }

        public float GetGrav_y_() {
          return grav_y_;
        }

        public void SetMag_(float value) {
          magOutput_ = true;
          mag_ = value;
        }

        public float GetMag_() {
          return mag_;
        }

        /// <summary>
        /// The same presence test for mag: true after parsing a "mag" key or calling SetMag_, false
        /// otherwise.
        /// </summary>
        public bool CheckMag_() {
          return magOutput_;
        }

        public void SetAng_(float value) {
          angOutput_ = true;
          ang_ = value;
        }

        public float GetAng_() {
          return ang_;
        }

        /// <summary>
        /// Raises timeOutput_ for any value, so SetTime_(0) writes "time": 0.
        /// </summary>
        public void SetTime_(float value) {
          timeOutput_ = true;
          time_ = value;
        }

        public float GetTime_() {
          return time_;
        }
      }
    }
  }
}
