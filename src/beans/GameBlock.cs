/*
 * Spawns a block's visual. SetType clamps the type into the prefab array, so 9 with five prefabs
 * becomes 4, then instantiates that prefab as a child.
 */
using UnityEngine;

namespace beans
{
	public class GameBlock : MonoBehaviour
	{

		[SerializeField]
		private GameObject[] prefabBlocks;
		private GameObject obj;

		public int type;

		public void SetType(int t)
		{
			type = t;
			if (type < 0)
				type = 0;
			if (type >= prefabBlocks.Length)
				type = prefabBlocks.Length - 1;
			GameObject p = prefabBlocks[type];
			obj = GameObject.Instantiate(p) as GameObject;
			obj.transform.SetParent(gameObject.transform, false);
		}
	}
}
