/*
 * Serializable pairing of a ZuMaBallType value with a Sprite, editable in the Inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class ZuMaBallTypeSprite
{
    public ZuMaBallType zuMaBallType;
    public Sprite sprite;
}
