/*
 * Names closed Dictionary types, one for each key and value pair, marked Serializable and adding
 * no members of their own.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Utility.SerializableDictionary
{
    // Dictionaries that the inspector fills (fields marked [SerializableDictionary]).

    [Serializable]
    public class StringSpriteDictionary : Dictionary<string, Sprite>
    {
    }

    [Serializable]
    public class StringStageIconDictionary : Dictionary<string, ScriptableObjectData.StageIcon>
    {
    }

    [Serializable]
    public class BingoCellStateGameObjectDictionary : Dictionary<Bingo.BingoCell.State, GameObject>
    {
    }

    /// <summary>
    /// HomeScene gives StageManager an empty instance of this, keyed by int.
    /// </summary>
    [Serializable]
    public class IntStageDictionary : Dictionary<int, Home.Stage>
    {
    }
}
