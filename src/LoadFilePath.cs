/*
 * Collects the names and paths of downloaded and saved files. Master files and the read-marker
 * file live under Application.temporaryCachePath. Bingo progress lives under
 * Application.persistentDataPath, with the file chosen by login state. ResourcesFilePath returns
 * paths relative to the Resources folder for bundled masters and map objects.
 */
using System;
using System.IO;
using UnityEngine;
using Utility;

/// <summary>ダウンロード系のロードパス</summary>
public static class LoadFilePath
{
    #region ファイル名
    /// <summary>ステージマスタの名前</summary>
    public const string stageMasterFileName_ = "StageMaster";
    /// <summary>アイテムマスタの名前</summary>
    public const string itemMasterFileName_ = "ItemMaster";
    /// <summary>ビンゴマスタの名前</summary>
    public const string bingoMasterFileName_ = "BingoMaster";
    /// <summary>商品マスタの名前</summary>
    public const string productMasterFileName_ = "ProductMaster";
    /// <summary>
    /// BingoMissionFilePath switches between this name and the next one. This keeps separate
    /// progress files for the logged-in and logged-out states.
    /// </summary>
    public const string bingoMissionDataFileNameFB_ = "BingoMissionFileFB";
    public const string bingoMissionDataFileName_ = "BingoMissionFile";

    /// <summary>読んだ(Newマーク）情報を保存するファイル名</summary>
    public const string infoReadDataFileName_ = "InfoSave";
    #endregion ファイル名

    #region ファイルのパス
    /// <summary>ステージマスタのパス</summary>
    public static string StageMasterFilePath
    {
        // Each getter rebuilds the path on every access. Path.Combine inserts the platform's
        // directory separator.
        get { return Path.Combine(Application.temporaryCachePath, stageMasterFileName_); }
    }
    /// <summary>アイテムマスタのパス</summary>
    public static string ItemMasterFilePath
    {
        get { return Path.Combine(Application.temporaryCachePath, itemMasterFileName_); }
    }
    /// <summary>ビンゴマスタのパス</summary>
    public static string BingoMasterFilePath
    {
        get { return Path.Combine(Application.temporaryCachePath, bingoMasterFileName_); }
    }
    /// <summary>商品マスタのパス</summary>
    public static string ProductMasterFilePath
    {
        get { return Path.Combine(Application.temporaryCachePath, productMasterFileName_); }
    }
    /// <summary>ビンゴの進行状況のパス</summary>
    public static string BingoMissionFilePath
    {
        get {
            // The login state is checked on every access. Logging in or out therefore changes
            // which progress file later reads and writes use.
            if (SingletonMonobehaviour<FacebookController>.Instance.IsLogin()) {
                return Path.Combine(Application.persistentDataPath, bingoMissionDataFileNameFB_);
            }

            return Path.Combine(Application.persistentDataPath, bingoMissionDataFileName_);
        }
    }

    /// <summary>使うアイテムの画像ファイルパス</summary>
    public static string ItemImagePath(int itemID)
    {
        // No directory root or extension is added. For example, itemID 12 gives the relative path
        // "ItemImage/t_ItemIcon12".
        string path = String.Format("ItemImage/t_ItemIcon{0}", itemID);
        return path;
    }

    /// <summary>読んだ(Newマーク）情報を保存するファイル名のパス</summary>
    public static string InfoReadDataFilePath
    {
        // The read-marker file sits in the temporary cache, next to the masters, not in persistent
        // storage.
        get { return Path.Combine(Application.temporaryCachePath, infoReadDataFileName_); }
    }
    #endregion ファイルのパス
}
//==============================================================================
/// <summary>ダウンロード系のResourcesロードパス</summary>
public static class ResourcesFilePath
{
    /// <summary>マップマスター</summary>
    public static string MapMasterPath
    {
        // These are forward-slash paths without file extensions, relative to the Resources folder.
        get { return "LocalMaster/MapMaster"; }
    }

    public static string MapDecorationMasterPath
    {
        get { return "LocalMaster/MapDecoration"; }
    }


    /// <summary>新インゲームマスター</summary>
    public static string InGameStageMasterPath
    {
        get { return "LocalMaster/InGameData"; }
    }

    /// <summary>マップオブジェクトの名前</summary>
    /// <param name="type">マップオブジェクトの名前</param>
    public static string MapObjectPath(string type)
    {
        // type is inserted as given, so "Tree" gives "MapObject/Tree", and a null type gives
        // "MapObject/".
        string path = String.Format("MapObject/{0}", type);
        return path;
    }
}
