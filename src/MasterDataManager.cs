/*
 * Holds the game's master data tables in one lazily created instance and keeps the server-provided
 * tables in step with a cached copy on disk. For the stage, item, bingo and product tables, a Load
 * method parses the cached JSON file and sends its serial number in a request that is invoked by
 * name on NetAPI. When the reply arrives, the handler either rebuilds the dictionary from the
 * cache or saves the new response to the file and rebuilds from that. The map, decoration and
 * in-game stage tables come instead from bundled Resources text and carry no serial number. Each
 * dictionary stays null until its loader or Update method has run.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Reflection;
using Utility;
using Goods;

public class MasterDataManager
{
    private static MasterDataManager instance_ = null;

    /// <summary>
    /// The instance is created on the first read of this property and the same one is returned
    /// afterwards.
    /// </summary>
    public static MasterDataManager Instance
    {
        get
        {
            if (instance_ == null)
            {
                instance_ = new MasterDataManager();
            }
            return instance_;
        }
    }

    //----------------------------------------------------------------------
    // マスターデータ

    // Stage
    public struct MasterData<Key, Value>
    {
        /// <summary>
        /// This is the serial number of the response the table was last built from, and it is 0
        /// while data is still null. The Load methods send the cached file's serial, not this one.
        /// </summary>
        public int serialNo;
        public Dictionary<Key, Value> data;
    }
    /// <summary>
    /// This is kept as a field, not a property, so the Update methods can assign serialNo and data
    /// on the struct in place. Through a property they would change a copy.
    /// </summary>
    private MasterData<int, StageMaster.Response.Stage> stageData_;

    public int StageSerialNo { get { return stageData_.serialNo; } }
    public Dictionary<int, StageMaster.Response.Stage> StageData { get { return stageData_.data; } }

    //---------------------------------------------

    // 装備
    private MasterData<int, ItemMaster.ItemMasterWrapper> itemData_;

    public int ItemSerialNo { get { return itemData_.serialNo; } }
    /// <summary>
    /// Items are handed out wrapped in ItemMasterWrapper, built from each raw item in
    /// UpdateItemMaster.
    /// </summary>
    public Dictionary<int, ItemMaster.ItemMasterWrapper> ItemData { get { return itemData_.data; } }

    //-----------------------

    // ビンゴ
    private MasterData<int, BingoMaster.Response.Bingo> bingoData_;

    public int BingoSerialNo { get { return bingoData_.serialNo; } }
    public Dictionary<int, BingoMaster.Response.Bingo> BingoData { get { return bingoData_.data; } }

    //-----------------------

    // ゴールドショップ
    private MasterData<string, ProductMaster.Response.Product> productData_;

    public int ProductSerialNo { get { return productData_.serialNo; } }
    /// <summary>
    /// Unlike the other server tables, products are keyed by a string ID.
    /// </summary>
    public Dictionary<string, ProductMaster.Response.Product> ProductData { get { return productData_.data; } }

    //-----------------------

    // ローカルマスター データ
    private Dictionary<int, MapMaster.Data.Bg> localMapData_;
    /// <summary>
    /// Decorations are grouped by map ID, one list per map, in file order.
    /// </summary>
    private Dictionary<int, List<MapDecorator.Data.Decoration>> localDecorationData_;
    private Dictionary<int, InGame.Data.Stage> localInGameStageData_;

    public Dictionary<int, MapMaster.Data.Bg> MapData { get { return localMapData_; } }
    public Dictionary<int, List<MapDecorator.Data.Decoration>> MapDecorationData { get { return localDecorationData_; } }
    public Dictionary<int, InGame.Data.Stage> InGameStageData { get { return localInGameStageData_; } }

    //----------------------------------------------------------------------

    /// <summary>
    /// ステージマスターを読み込む
    /// </summary>
    public void LoadStageMaster(Action callback, Action<beans.NetAPI.Status> finallyEvent, bool mask, bool dialog)
    {
        // A missing, empty or unparsable cache file gives null here, so the request carries serial
        // 0.
        var localMaster = LoadLocalMaster<StageMaster.Response>(LoadFilePath.StageMasterFilePath);
        int serialNo = 0;
        if (localMaster != null)
        {
            serialNo = localMaster.GetSerialNo_();
        }

        // The lambda builds the request, then the NetAPI method named here is called with the
        // reply handler. callback only runs inside that handler, after the table has been rebuilt.
        DownloadMaster<StageMaster.Request, StageMaster.Response>("RunStageMasterAPI", ()=>
        {
            var request = new StageMaster.Request();
            request.SetSerialNo_(serialNo);

            return request;
        }, 
        (response) =>
        {
            // NOT_UPDATE_MASTER means the cached serial is current, so the table is rebuilt from
            // the local copy. Any other status is treated as new data and written over the cache
            // file first, so the next load sends the new serial.
            if (response.GetStatus_().GetCode_() == (int)beans.NetAPI.ERROR.NOT_UPDATE_MASTER)
            {
                UpdateStageMaster(localMaster);
            }
            else
            {
                Writer.Create(LoadFilePath.StageMasterFilePath, response.ToJsonObject().ToString());
                UpdateStageMaster(response);
            }

            // This is reached from both branches, so StageData is populated by the time callback
            // fires.
            callback();
        }, mask, dialog, finallyEvent);
    }

    /// <summary>
    /// 装備マスターを読み込む
    /// </summary>
    public void LoadItemMaster(Action callback, Action<beans.NetAPI.Status> finallyEvent, bool mask, bool dialog)
    {
        var localMaster = LoadLocalMaster<ItemMaster.Response>(LoadFilePath.ItemMasterFilePath);
        int serialNo = 0;
        if (localMaster != null)
        {
            serialNo = localMaster.GetSerialNo_();
        }

        // This follows the same cache-then-download flow as LoadStageMaster, with the item file
        // and API.
        DownloadMaster<ItemMaster.Request, ItemMaster.Response>("RunItemMasterAPI", () =>
        {
            var request = new ItemMaster.Request();
            request.SetSerialNo_(serialNo);

            return request;
        },
        (response) =>
        {
            if (response.GetStatus_().GetCode_() == (int)beans.NetAPI.ERROR.NOT_UPDATE_MASTER)
            {
                UpdateItemMaster(localMaster);
            }
            else
            {
                Writer.Create(LoadFilePath.ItemMasterFilePath, response.ToJsonObject().ToString());
                UpdateItemMaster(response);
            }

            callback();
        }, mask, dialog, finallyEvent);
    }

    /// <summary>
    /// ビンゴマスターをロード
    /// </summary>
    public void LoadBingoMaster(Action callback, Action<beans.NetAPI.Status> finallyEvent, bool mask, bool dialog)
    {
        var localMaster = LoadLocalMaster<BingoMaster.Response>(LoadFilePath.BingoMasterFilePath);
        int serialNo = 0;
        if (localMaster != null)
        {
            serialNo = localMaster.GetSerialNo_();
        }

        // This follows the same cache-then-download flow as LoadStageMaster, with the bingo file
        // and API.
        DownloadMaster<BingoMaster.Request, BingoMaster.Response>("RunBingoMasterAPI", () =>
        {
            var request = new BingoMaster.Request();
            request.SetSerialNo_(serialNo);

            return request;
        },
        (response) =>
        {
            if (response.GetStatus_().GetCode_() == (int)beans.NetAPI.ERROR.NOT_UPDATE_MASTER)
            {
                UpdateBingoMaster(localMaster);
            }
            else
            {
                Writer.Create(LoadFilePath.BingoMasterFilePath, response.ToJsonObject().ToString());
                UpdateBingoMaster(response);
            }

            callback();
        }, mask, dialog, finallyEvent);
    }

    /// <summary>
    /// 商品マスターをロード
    /// </summary>
    public void LoadProductMaster(Action callback, Action<beans.NetAPI.Status> finallyEvent, bool mask, bool dialog)
    {
        var localMaster = LoadLocalMaster<ProductMaster.Response>(LoadFilePath.ProductMasterFilePath);
        int serialNo = 0;
        if(localMaster != null)
        {
            serialNo = localMaster.GetSerialNo_();
        }

        DownloadMaster<ProductMaster.Request, ProductMaster.Response>("RunProductMasterAPI", () =>
        {
            var request = new ProductMaster.Request();
            request.SetSerialNo_(serialNo);
            // Unlike the other loads, the request also carries an OS type, set here to the Android
            // constant.
            request.SetOs_(ProductMaster.Request.OS_TYPE_ANDROID);

            return request;
        },
        (response) => 
        {
            // Here the choice rests on IsProductMasterUpdate rather than on NOT_UPDATE_MASTER.
            // Only status code 0 counts as new data, and every other code rebuilds from the cached
            // copy.
            if (!IsProductMasterUpdate(response))
            {
                // 最新
                UpdateProductMaster(localMaster);
            }
            else
            {
                // 更新
                Writer.Create(LoadFilePath.ProductMasterFilePath, response.ToJsonObject().ToString());
                UpdateProductMaster(response);
            }

            callback();
       }, mask, dialog, finallyEvent);
    }

    /// <summary>
    /// クライアント主導で管理しているマスターデータを読み込む
    /// </summary>
    public void LoadLocalMaster()
    {
        // ローカルマップマスター
        
        var text = Resources.Load<TextAsset>(ResourcesFilePath.MapMasterPath).text;
        // Each local table is a TextAsset under Resources, parsed by its own data class. Nothing
        // is written to disk or checked against a serial.
        var mapData = MapMaster.Data.Parse(text);

        // The table is rebuilt from scratch on every call, so calling again replaces it. Map IDs
        // must be unique, because Add throws on a repeat.
        localMapData_ = new Dictionary<int, MapMaster.Data.Bg>();
        foreach (var bg in mapData.GetBg_())
        {
            localMapData_.Add(bg.GetId_(), bg);
        }
        
        // ローカルマップ装飾マスター

        text = Resources.Load<TextAsset>(ResourcesFilePath.MapDecorationMasterPath).text;
        var decorationData = MapDecorator.Data.Parse(text);

        localDecorationData_ = new Dictionary<int, List<MapDecorator.Data.Decoration>>();
        foreach (var decoration in decorationData.GetDecoration_())
        {
            // The first decoration seen for a map creates its list, and later ones append to it.
            // For example, decorations for maps 1, 2, 1 give map 1 two entries and map 2 one.
            if (!localDecorationData_.ContainsKey(decoration.GetMapId_()))
            {
                localDecorationData_.Add(decoration.GetMapId_(), new List<MapDecorator.Data.Decoration>());
            }

            localDecorationData_[decoration.GetMapId_()].Add(decoration);
        }

        // ローカルインゲームステージマスター
        text = Resources.Load<TextAsset>(ResourcesFilePath.InGameStageMasterPath).text;
        var stageData = InGame.Data.Parse(text);

        localInGameStageData_ = new Dictionary<int, InGame.Data.Stage>();
        foreach(var stage in stageData.GetStage_())
        {
            // Stage IDs must be unique here, because Add throws on a repeat.
            localInGameStageData_.Add(stage.GetId_(), stage);
        }
    }

    /// <summary>
    /// 商品マスターに更新があるか
    /// </summary>  
    public bool IsProductMasterUpdate(ProductMaster.Response response)
    {
        // A status code of 0 means the reply holds a new product table.
        return 0 == response.GetStatus_().GetCode_();
    }

    /// <summary>
    /// JSON文字列を指定データ型に変換する
    /// </summary>
    private T LoadLocalMaster<T>(string filePath) where T : class
    {
        string text = Reader.ReadText(filePath);
        T localMaster = null;

        // Null or empty text means there is no cached master, so null is returned without parsing.
        if (!string.IsNullOrEmpty(text))
        {
            try
            {
                // T must expose a public static Parse(string), found by reflection and invoked
                // with a null target. Any exception, including one raised because no such method
                // exists, is swallowed and leaves null.
                var method = typeof(T).GetMethod("Parse", new Type[] { typeof(string) });
                localMaster = method.Invoke(null, new object[] { text }) as T;
            }
            catch (Exception)
            {
            }
        }

        return localMaster;
    }

    /// <summary>
    /// 指定したマスターデータをダウンロード
    /// </summary>
    private void DownloadMaster<Request, Response>(string runApiMethodName, Func<Request> createRequest,
                                        Action<Response> callback, 
                                        bool mask, bool dialog, Action<beans.NetAPI.Status> finallyEvent)
    {
        var request = createRequest();
        // The method is looked up by name on NetAPI, so it must be public and take request,
        // callback, mask, dialog and finallyEvent in exactly this order.
        var apiMethod = typeof(beans.NetAPI).GetMethod(runApiMethodName);
        apiMethod.Invoke(beans.NetAPI.Instance, new object[] { request, callback, mask, dialog, finallyEvent });
    }

    /// <summary>
    /// ステージマスターを更新する
    /// </summary>
    public void UpdateStageMaster(StageMaster.Response response)
    {
        // The old dictionary is replaced rather than cleared, so a reference taken earlier from
        // StageData keeps the previous table. IDs must be unique, because Add throws on a repeat.
        stageData_.serialNo = response.GetSerialNo_();
        stageData_.data = new Dictionary<int, StageMaster.Response.Stage>();

        foreach (var stage in response.GetStage_())
        {
            stageData_.data.Add(stage.GetId_(), stage);
        }
    }

    /// <summary>
    /// 装備マスターを更新
    /// </summary>
    public void UpdateItemMaster(ItemMaster.Response response)
    {
        itemData_.serialNo = response.GetSerialNo_();
        itemData_.data = new Dictionary<int, ItemMaster.ItemMasterWrapper>();

        foreach (var item in response.GetItem_())
        {
            // Each raw item is wrapped once here, and ItemData hands out these wrappers.
            itemData_.data.Add(item.GetId_(), new ItemMaster.ItemMasterWrapper(item));
        }
    }

    /// <summary>
    /// ビンゴマスターを更新
    /// </summary>
    public void UpdateBingoMaster(BingoMaster.Response response)
    {
        bingoData_.serialNo = response.GetSerialNo_();
        bingoData_.data = new Dictionary<int, BingoMaster.Response.Bingo>();

        foreach (var item in response.GetBingo_())
        {
            bingoData_.data.Add(item.GetId_(), item);
        }
    }

    /// <summary>
    /// 商品マスターを更新
    /// </summary>
    public void UpdateProductMaster(ProductMaster.Response response)
    {
        productData_.serialNo = response.GetSerialNo_();
        productData_.data = new Dictionary<string, ProductMaster.Response.Product>();

        foreach (var product in response.GetProduct_())
        {
            // Product IDs are strings, and a repeated ID makes Add throw.
            productData_.data.Add(product.GetId_(), product);
        }
    }
}
