/*
 * Keeps the shoe model in step with GlobalVariables.currentShoe: each Set*OnModel call stores the
 * new part on the current shoe, then ShowPart switches off the meshes last shown for that slot and
 * switches on those MeshNames builds. When an existing part is replaced by a different one,
 * AccessoriesMenager is asked to deal with the accessories of the old part. RefreshScrollHolder
 * rebuilds the BuildMode2 button list from the catalogue and marks the part in use. Awake must run
 * before Start and before any Set*OnModel call, because Start and ShowPart rely on the loaded
 * data, rootOfShoe and materialMenagerScript.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/*
 * Puts the chosen parts on the shoe model and lists the parts of a category in BuildMode2. The
 * part meshes under RotationHolder/Shoes are named <objectName><heel>Back<part> (back shoe and
 * back sole), <objectName><heel>SideRight|SideLeft<front middleName> (sides of the back shoe),
 * <objectName><heel>Front<part> (front shoe, front sole), <objectName><heel><part> (a boot) and
 * <objectName>Platform<heel><part> (a platform). Awake loads the game's data.
 */
public class ModelMenager : MonoBehaviour
{
    /// <summary>
    /// Setting this to true makes the next RefreshScrollHolder rebuild the list even for the same
    /// design and category; each rebuild sets it back to false.
    /// </summary>
    public bool refresh;
    /// <summary>
    /// The category RefreshScrollHolder lists: "backShoes", "frontShoes", "backSoles" or
    /// "frontSoles"; any other value gives an empty list.
    /// </summary>
    public string partOfShoe { get; set; }
    /// <summary>
    /// Vertical offset per heel name; Awake fills in only HighHeels (no shift) and MediumHeels
    /// (0.25 down).
    /// </summary>
    public Dictionary<string, Vector3> translateByYForHeights;

    private RotationOfModel rotationOfModelScript;
    private AccessoriesMenager accessoriesMenagerScript;
    private MaterialMenager materialMenagerScript;
    private Transform rootOfShoe;
    /// <summary>
    /// Slot name ("backShoe", "frontShoe", "backSole", "frontSole") mapped to the mesh objects
    /// currently switched on for it, so a part change can switch off exactly those.
    /// </summary>
    private Dictionary<string, List<GameObject>> shownParts = new Dictionary<string, List<GameObject>>();
    /// <summary>
    /// The Shoe object the shown meshes belong to; a different object here means a new design has
    /// been loaded.
    /// </summary>
    private Shoe shownShoe;
    /// <summary>
    /// The design and category the scroll list was last built for; RefreshScrollHolder compares
    /// them by reference and by value to skip a rebuild.
    /// </summary>
    private Shoe listedShoe;
    private string listedPart;

    void Awake()
    {
        // Done in Awake so that the catalogue and an empty current shoe exist before any Start
        // runs.
        Parser.LoadAll();
        refresh = true;
        translateByYForHeights = new Dictionary<string, Vector3>();
        translateByYForHeights.Add("HighHeels", new Vector3(0, 0, 0));
        translateByYForHeights.Add("MediumHeels", new Vector3(0, -0.25f, 0));
    }

    void Start()
    {
        // Reads the purchases and writes the balance into UiCanvasMainMenu, so that canvas must
        // exist in the scene.
        SaveMenager.Load();
        Transform rotationHolder = GameObject.Find("ShoeStandScene").transform.Find("RotationHolder");
        rotationOfModelScript = rotationHolder.GetComponent<RotationOfModel>();
        rootOfShoe = rotationHolder.Find("Shoes");
        accessoriesMenagerScript = gameObject.GetComponent<AccessoriesMenager>();
        materialMenagerScript = gameObject.GetComponent<MaterialMenager>();
        materialMenagerScript.SetMaterialRec(rootOfShoe.gameObject);
        materialMenagerScript.SetMaterialRecToDecorations(rotationHolder.Find("Decorations").gameObject);
    }

    public void ResetCameraPosition()
    {
        accessoriesMenagerScript.ResetPositionsOfCenters();
        accessoriesMenagerScript.Zoom(false);
        accessoriesMenagerScript.SetModelFocus(false);
    }

    public void DisableRotationOfModel(bool rotationAllowed)
    {
        // Passed straight through: true lets the shoe turn, false stops it, in the sense
        // RotationOfModel gives the flag.
        rotationOfModelScript.disableRotationOfModel = rotationAllowed;
    }

    public void SetBackShoeOnModel(BackShoe bShoe)
    {
        BackShoe old = GlobalVariables.currentShoe.backShoe;
        GlobalVariables.currentShoe.backShoe = bShoe;
        ShowPart("backShoe", MeshNames(bShoe, GlobalVariables.currentShoe));
        // Accessories are handled only when a part is replaced by a different one; the first part
        // put on, or the same part again, leaves them as they are.
        if (old != null && old != bShoe)
        {
            accessoriesMenagerScript.RemoveAccessoriesForBShoe(old, bShoe, GlobalVariables.currentShoe.frontShoe);
        }
    }

    public void SetFrontShoeOnModel(FrontShoe fShoe, bool fromLoad)
    {
        FrontShoe old = GlobalVariables.currentShoe.frontShoe;
        GlobalVariables.currentShoe.frontShoe = fShoe;
        ShowPart("frontShoe", MeshNames(fShoe, GlobalVariables.currentShoe));
        // The side meshes of the back shoe are named after the front part's middleName, so the
        // back shoe is shown again with names that follow the new front.
        if (GlobalVariables.currentShoe.backShoe != null)
        {
            ShowPart("backShoe", MeshNames(GlobalVariables.currentShoe.backShoe, GlobalVariables.currentShoe));
        }
        if (old != null && old != fShoe)
        {
            accessoriesMenagerScript.RemoveAccessoriesForFShoe(old, fShoe, false);
        }
    }

    public void SetFrontShoeBootOnModel(FrontShoe fShoe)
    {
        FrontShoe old = GlobalVariables.currentShoe.frontShoe;
        GlobalVariables.currentShoe.frontShoe = fShoe;
        ShowPart("frontShoe", MeshNames(fShoe, GlobalVariables.currentShoe));
        // Unlike SetFrontShoeOnModel, the back shoe is not shown again here, and true is passed as
        // the boot flag.
        if (old != null && old != fShoe)
        {
            accessoriesMenagerScript.RemoveAccessoriesForFShoe(old, fShoe, true);
        }
    }

    public void SetBackSoleOnModel(BackSole bSole, bool pointy, bool fromLoad)
    {
        BackSole old = GlobalVariables.currentShoe.backSole;
        GlobalVariables.currentShoe.backSole = bSole;
        ShowPart("backSole", MeshNames(bSole, GlobalVariables.currentShoe));
        // Accessories are handled only when a different back sole replaces one and a front sole is
        // also on the shoe.
        if (old != null && old != bSole && GlobalVariables.currentShoe.frontSole != null)
        {
            accessoriesMenagerScript.RemoveAccessoriesForBSole(old, bSole, GlobalVariables.currentShoe.frontSole);
        }
    }

    public void SetFrontSoleOnModel(FrontSole fSole, bool pointy, bool fromLoad)
    {
        FrontSole old = GlobalVariables.currentShoe.frontSole;
        GlobalVariables.currentShoe.frontSole = fSole;
        ShowPart("frontSole", MeshNames(fSole, GlobalVariables.currentShoe));
        if (old != null && old != fSole && GlobalVariables.currentShoe.backSole != null)
        {
            accessoriesMenagerScript.RemoveAccessoriesForFSole(old, fSole, GlobalVariables.currentShoe.backSole);
        }
    }

    /// <summary>
    /// Lists the parts of the category partOfShoe that fit the shoe's type and heel, marking the
    /// one on the shoe; the list is built again only for another category, another design or
    /// after refresh is set.
    /// </summary>
    public void RefreshScrollHolder()
    {
        Shoe shoe = GlobalVariables.currentShoe;
        // Same Shoe object, same category and no refresh request mean the buttons already match,
        // so nothing is rebuilt.
        if (!refresh && listedShoe == shoe && listedPart == partOfShoe)
        {
            return;
        }
        Transform scroll = GameObject.Find("UiCanvasMainMenu").transform.Find("BuildMode2").Find("SCROLLholder").Find("ScrollMesh").Find("Scroll");
        GameObject template = scroll.Find("ModelButton").gameObject;
        // The template and any child whose name contains "NATIVE" are kept; Destroy takes effect
        // at the end of the frame, so removing children while looping over them is allowed.
        foreach (Transform child in scroll)
        {
            if (child.gameObject != template && !child.name.Contains("NATIVE"))
            {
                Destroy(child.gameObject);
            }
        }
        List<PartOfShoe> parts = new List<PartOfShoe>();
        PartOfShoe current = null;
        switch (partOfShoe)
        {
            case "backShoes":
                parts.AddRange(Catalogue(GlobalVariables.dicBackShoes, shoe.typeOfShoes));
                current = shoe.backShoe;
                break;
            case "frontShoes":
                parts.AddRange(Catalogue(GlobalVariables.dicFrontShoes, shoe.typeOfShoes));
                current = shoe.frontShoe;
                break;
            case "backSoles":
                parts.AddRange(GlobalVariables.listBackSoles);
                current = shoe.backSole;
                break;
            case "frontSoles":
                // Only HighHeels lists the regular front soles; any other heel value, null
                // included, lists the platforms.
                parts.AddRange(shoe.heightOfHeels == "HighHeels" ? GlobalVariables.listFrontSoles : GlobalVariables.listTypeOfPlatform);
                current = shoe.frontSole;
                break;
        }
        foreach (PartOfShoe part in parts)
        {
            GameObject button = Instantiate(template);
            button.SetActive(true);
            button.transform.SetParent(scroll);
            button.transform.localScale = new Vector3(1, 1, 1);
            ScrollItem item = button.GetComponent<ScrollItem>();
            // Parts come only from the four catalogue lists, so whatever is not a back shoe, front
            // shoe or back sole is cast to FrontSole.
            if (part is BackShoe)
            {
                item.SetBackShoe((BackShoe)part);
            }
            else if (part is FrontShoe)
            {
                item.SetFrontShoe((FrontShoe)part);
            }
            else if (part is BackSole)
            {
                item.SetBackSole((BackSole)part);
            }
            else
            {
                item.SetFrontSole((FrontSole)part);
            }
            // Compared by reference; this works because GetCurrentDesign puts the catalogue's own
            // part objects on a loaded shoe.
            button.transform.Find("Selected").GetComponent<Image>().enabled = part == current;
        }
        listedShoe = shoe;
        listedPart = partOfShoe;
        refresh = false;
    }

    static IEnumerable<T> Catalogue<T>(Dictionary<string, List<T>> dic, string typeOfShoes)
    {
        List<T> list;
        // The null check matters because TryGetValue throws on a null key; an unknown type gives
        // an empty list.
        return typeOfShoes != null && dic.TryGetValue(typeOfShoes, out list) ? list : new List<T>();
    }

    /// <summary>
    /// Names of the meshes that show a part on a shoe of the given type and heel (the sides of a
    /// back shoe follow the shoe's front part).
    /// </summary>
    public static List<string> MeshNames(PartOfShoe part, Shoe shoe)
    {
        // Example: a back shoe with objectName "S1", listPart {"Top"} and middleRight, on a
        // HighHeels shoe whose front middleName is "M", gives "S1HighHeelsBackTop" and
        // "S1HighHeelsSideRightM".
        string heel = shoe.heightOfHeels;
        if (part is BackShoe)
        {
            BackShoe bShoe = (BackShoe)part;
            List<string> names = bShoe.listPart.Select(p => bShoe.objectName + heel + "Back" + p).ToList();
            // Without a front part there is no middleName, so the side meshes are left out until a
            // front part is set.
            if (shoe.frontShoe != null && bShoe.middleRight)
            {
                names.Add(bShoe.objectName + heel + "SideRight" + shoe.frontShoe.middleName);
            }
            if (shoe.frontShoe != null && bShoe.middleLeft)
            {
                names.Add(bShoe.objectName + heel + "SideLeft" + shoe.frontShoe.middleName);
            }
            return names;
        }
        if (part is FrontShoe)
        {
            FrontShoe fShoe = (FrontShoe)part;
            // For boots the listPart meshes carry no "Front", e.g. "B1MediumHeelsShaft", while
            // listPartMiddle meshes still do.
            string boot = shoe.typeOfShoes == "boots" ? "" : "Front";
            return fShoe.listPart.Select(p => fShoe.objectName + heel + boot + p)
                .Concat(fShoe.listPartMiddle.Select(p => fShoe.objectName + heel + "Front" + p)).ToList();
        }
        if (part is FrontSole && ((FrontSole)part).isPlatform)
        {
            // Platforms put "Platform" before the heel, e.g. "P1PlatformMediumHeelsBase".
            return part.listPart.Select(p => part.objectName + "Platform" + heel + p).ToList();
        }
        string side = part is BackSole ? "Back" : "Front";
        return part.listPart.Select(p => part.objectName + heel + side + p).ToList();
    }

    /// <summary>
    /// Shows the meshes of one part in place of those shown for it before; a newly loaded design
    /// first hides everything and gets its materials painted.
    /// </summary>
    void ShowPart(string slot, IEnumerable<string> meshNames)
    {
        // A different Shoe object means a new design: every slot's meshes are switched off and
        // forgotten, and the materials are painted again.
        if (shownShoe != GlobalVariables.currentShoe)
        {
            foreach (List<GameObject> meshes in shownParts.Values)
            {
                ShowMeshes(meshes, false);
            }
            shownParts.Clear();
            shownShoe = GlobalVariables.currentShoe;
            materialMenagerScript.UpdateMaterialsWinAndroid(string.Empty);
        }
        if (shownParts.ContainsKey(slot))
        {
            // Old meshes are switched off before the new ones are switched on, so a mesh shared by
            // both ends up visible.
            ShowMeshes(shownParts[slot], false);
        }
        // Includes inactive objects; names with no matching object are dropped, and for a repeated
        // name the first object in hierarchy order is used.
        Transform[] all = rootOfShoe.gameObject.GetComponentsInChildren<Transform>(true);
        List<GameObject> shown = meshNames.Select(n => all.FirstOrDefault(t => t.name == n)).Where(t => t != null).Select(t => t.gameObject).ToList();
        ShowMeshes(shown, true);
        shownParts[slot] = shown;
    }

    static void ShowMeshes(List<GameObject> meshes, bool show)
    {
        foreach (GameObject mesh in meshes)
        {
            // Each mesh needs both a Renderer and a Collider; switching the collider off too keeps
            // hidden meshes from being hit by raycasts.
            mesh.GetComponent<Renderer>().enabled = show;
            mesh.GetComponent<Collider>().enabled = show;
        }
    }
}
