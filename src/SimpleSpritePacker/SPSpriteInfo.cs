using UnityEngine;

namespace SimpleSpritePacker
{
	[System.Serializable]
	public class SPSpriteInfo : System.IComparable<SPSpriteInfo>
	{
		public Object source;
		public Sprite targetSprite;

		/// <summary>
		/// Prefers the target sprite's name, then the source's, else empty.
		/// </summary>
		public string name
		{
			get
			{
				if (targetSprite != null)
					return targetSprite.name;
				if (source != null)
					return source.name;
				return string.Empty;
			}
		}

		public Vector2 sizeForComparison
		{
			get
			{
				// A source that is neither Texture2D nor Sprite gives zero, even if a target
				// sprite exists.
				if (source != null)
				{
					//for tp source, we refer to unity's own texture object
					if (source is Texture2D)
						return new Vector2((source as Texture2D).width, (source as Texture2D).height);
					//for png source we use rect for calculation
					if (source is Sprite)
					{
						return (source as Sprite).rect.size;
					}
				}
				else if (targetSprite != null)
				{
					//for generated final sprite without user source interference
					//refer to the final sprite area
					return targetSprite.rect.size;
				}
				return Vector2.zero;
			}
		}

		//let name compare to determine order
		public int CompareTo (SPSpriteInfo other)
		{
			// Culture-sensitive name order; other must not be null.
			return name.CompareTo (other.name);
		}
	}
}
