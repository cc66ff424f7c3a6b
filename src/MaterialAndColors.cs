using System;
using UnityEngine;

/*
 * A material tinted in the final view (BuildMode4) and the colours it moves to.
 */
[Serializable]
public class MaterialAndColors
{
    public Material material;
    public Color mainColor;
    public Color specularColor;
}
