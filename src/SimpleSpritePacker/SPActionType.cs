/*
 * Serializable enum for a sprite add or remove action; Sprite_Add is 0.
 */
using System;

namespace SimpleSpritePacker
{
    [Serializable]
    public enum SPActionType
    {
        Sprite_Add,
        Sprite_Remove,
    }
}
