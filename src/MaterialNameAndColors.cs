using UnityEngine;

/*
 * The colours a tinted material had before the final view, kept to put them back.
 */
public class MaterialNameAndColors
{
    public string material;
    public Color mainColor;
    public Color specularColor;
}
