/*
 * A serializable record of a pending sprite add or remove, with its source object and sprite info.
 */
using UnityEngine;

namespace SimpleSpritePacker
{
	[System.Serializable]
	public class SPAction
	{
		public enum ActionType
		{
			Sprite_Add,
			Sprite_Remove,
		}

		public ActionType actionType;
		public Object resource;
		public SPSpriteInfo spriteInfo;
	}
}
