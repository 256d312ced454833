/*
 * Asset that holds, for each stage type string, a map icon sprite and a stage select window icon
 * sprite; each getter reads one of the two from the entry for that type.
 */
using UnityEngine;

namespace ScriptableObjectData
{
	public class StageIconData : ScriptableObject {

		[SerializableDictionaryAttribute]
		[SerializeField]
		private Utility.SerializableDictionary.StringStageIconDictionary stageTypeIcons_ = null;

		public Sprite GetMapIcon(string type)
		{
			return stageTypeIcons_[type].mapIcon_;
		}
		
		public Sprite GetStageSelectWindowIcon(string type)
		{
			return stageTypeIcons_[type].stageSelectWindowIcon_;
		}
	}
}
