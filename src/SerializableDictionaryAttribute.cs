using UnityEngine;

/// <summary>
/// シリアライズ可能なディクショナリ用アトリビュート
/// </summary>
public class SerializableDictionaryAttribute : PropertyAttribute
{
}
