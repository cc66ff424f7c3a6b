using System.Collections.Generic;
using UnityEngine;

/*
 * A material of the catalogue and, stored on the Shoe, the material of one part (materialName)
 * with its colour pair (idOfCombination, reverseColorsComb swaps the two colours, oneColor uses
 * the first only), its textures, shininess (-1 = none) and tiling.
 */
public class SubstanceMaterial
{
    public int id;
    public int price;
    public string materialName;
    public string groupName;
    public float shininess = -1;
    public float diffuseTextureTileX = 1;
    public float diffuseTextureTileY = 1;
    public int idOfCombination;
    public bool oneColor;
    public bool reverseColorsComb;
    public int idOfDiffuseTexture;
    public int idOfNormalTexture;

    public SubstanceMaterial Copy()
    {
        return (SubstanceMaterial)MemberwiseClone();
    }

    public void SetProcedularMaterial(ProceduralMaterial procedularMaterial, int size)
    {
        Paint(procedularMaterial);
    }

    /// <summary>
    /// Paints the material with this one's textures, shininess, tiling and colour pair, and
    /// returns the pair in the order it was painted.
    /// </summary>
    public List<Color> Paint(Material mat)
    {
        List<Color> colors = new List<Color>();
        MaterialColorCombination comb = GlobalVariables.listOfColorCombinations.Find(c => c.id == idOfCombination);
        if (comb != null)
        {
            foreach (int colorId in comb.colorCobinationIds)
            {
                MaterialColor col = GlobalVariables.listOfColors.Find(c => c.id == colorId);
                if (col != null)
                {
                    colors.Add(col.color);
                }
            }
        }
        if (reverseColorsComb)
        {
            colors.Reverse();
        }
        if (colors.Count == 2)
        {
            mat.SetColor("_Color1", colors[0]);
            mat.SetColor("_Color2", oneColor ? colors[0] : colors[1]);
        }
        mat.SetTexture("_MainTex", oneColor ? null : Resources.Load("Textures/diffuse_" + idOfDiffuseTexture) as Texture2D);
        mat.SetTexture("_BumpMap", Resources.Load("Textures/normal_" + idOfNormalTexture) as Texture2D);
        if (shininess >= 0)
        {
            mat.SetFloat("_Shininess", shininess);
        }
        mat.mainTextureScale = new Vector2(diffuseTextureTileX, diffuseTextureTileY);
        mat.SetTextureScale("_BumpMap", new Vector2(diffuseTextureTileX, diffuseTextureTileY));
        return colors;
    }
}
