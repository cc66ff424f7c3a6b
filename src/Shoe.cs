/*
 * Holds one design; the fields without XmlIgnore are what XmlSerializer writes and reads, and the
 * XmlIgnore fields are filled at run time. SetMaterial keeps at most one material per part name,
 * and SetMaterialWinAndroid paints a Unity material from it and passes the colours to the menu.
 * CopyRefsToLeftRight, ShowReferentOfOriginalModels and DeleteRefToRightLeft manage the final-view
 * copies; the copies are built once, swapped with the originals and destroyed when another design
 * is loaded.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

/*
 * The design on the model: type, heel, the four parts (catalogue objects, saved by id), the
 * material of each of the eight parts, the accessories of a loaded design and, at run time, the
 * placed accessory objects with the mesh each sits on. Also builds the left and right copies of
 * the model shown in the final view.
 */
public class Shoe
{
    public string typeOfShoes;
    public string heightOfHeels;
    /// <summary>
    /// Nullable so that a missing part is saved as absent; Parser resolves these ids to catalogue
    /// objects.
    /// </summary>
    public int? idOfBackShoe;
    public int? idOfFrontShoe;
    public int? idOfBackSole;
    public int? idOfFrontSole;
    public List<SubstanceMaterial> listOfMaterials = new List<SubstanceMaterial>();
    public List<Accessories> listOfAccessories = new List<Accessories>();

    [XmlIgnore] public BackShoe backShoe;
    [XmlIgnore] public FrontShoe frontShoe;
    [XmlIgnore] public BackSole backSole;
    [XmlIgnore] public FrontSole frontSole;
    /// <summary>
    /// Placed accessory object mapped to the name of the mesh it sits on.
    /// </summary>
    [XmlIgnore] public Dictionary<GameObject, string> accessories = new Dictionary<GameObject, string>();
    [XmlIgnore] public bool hasAccessoryMat;
    [XmlIgnore] public string currentMaterialName = "Outside";
    [XmlIgnore] public List<GameObject> refToOriginalModels = new List<GameObject>();

    private List<GameObject> refToLeftRight = new List<GameObject>();

    public SubstanceMaterial ReturnMaterial(string part)
    {
        // Null when the part has no material yet.
        return listOfMaterials.Find(m => m.materialName == part);
    }

    public void SetMaterial(SubstanceMaterial material)
    {
        // Removes any material with the same part name first, so repeated calls leave one entry
        // per part; a copy is stored, not the caller's object.
        listOfMaterials.RemoveAll(m => m.materialName == material.materialName);
        listOfMaterials.Add(material.Copy());
    }

    public void SetMaterialWinAndroid(Material mat, string part)
    {
        SubstanceMaterial material = ReturnMaterial(part);
        // Parts without a material, and scenes without the main canvas, leave the buttons
        // untouched.
        if (material != null)
        {
            List<Color> colors = material.Paint(mat);
            GameObject canvas = GameObject.Find("UiCanvasMainMenu");
            if (canvas != null)
            {
                canvas.GetComponent<MenuManager>().SetColorsToButtons(part, colors);
            }
        }
    }

    public void CopyRefsToLeftRight()
    {
        // Built only once per shoe; DeleteRefToRightLeft empties the list so the next call builds
        // again.
        if (refToLeftRight.Count == 0)
        {
            if (refToOriginalModels.Count == 0)
            {
                Transform rotationHolder = GameObject.Find("ShoeStandScene").transform.Find("RotationHolder");
                refToOriginalModels.Add(rotationHolder.Find("Shoes").gameObject);
                refToOriginalModels.Add(rotationHolder.Find("Decorations").Find("Created").gameObject);
            }
            foreach (GameObject original in refToOriginalModels)
            {
                // Each original gets two copies, Left at x −1.2 and Right at x +1.2; with Shoes
                // and Created that makes four.
                foreach (float side in new float[] { -1, 1 })
                {
                    GameObject copy = Object.Instantiate(original);
                    copy.name = original.name + (side < 0 ? "Left" : "Right");
                    copy.transform.SetParent(original.transform.parent);
                    copy.transform.localPosition = original.transform.localPosition + new Vector3(side * 1.2f, 0, 0);
                    // Colliders, inactive ones included, are switched off so only the originals
                    // can be hit.
                    foreach (Collider collider in copy.GetComponentsInChildren<Collider>(true))
                    {
                        collider.enabled = false;
                    }
                    refToLeftRight.Add(copy);
                }
            }
        }
    }

    public void ShowReferentOfOriginalModels(bool show)
    {
        // Originals that Unity has destroyed compare equal to null and are skipped; true shows the
        // originals and hides the copies, false the reverse.
        foreach (GameObject original in refToOriginalModels.Where(o => o != null))
        {
            original.SetActive(show);
        }
        foreach (GameObject copy in refToLeftRight)
        {
            copy.SetActive(!show);
        }
    }

    public void DeleteRefToRightLeft()
    {
        foreach (GameObject copy in refToLeftRight)
        {
            Object.Destroy(copy);
        }
        refToLeftRight.Clear();
    }
}
