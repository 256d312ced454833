/*
 * Returns a persistent identifier, creating and saving a new hyphenated GUID when none is stored
 * yet.
 */
using UnityEngine;
using System;

namespace beans
{
	public static class UUID {
		public static string GetUUID()
		{
			if (string.IsNullOrEmpty (Utility.PlayerPrefsWrapper.UUID)) 
			{
				Utility.PlayerPrefsWrapper.UUID = Guid.NewGuid ().ToString ("D");
			}
			return Utility.PlayerPrefsWrapper.UUID;
		}
	}
}
