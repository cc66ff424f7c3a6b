/*
 * Drives the per-part material and color editing of a shoe model. It keeps eight shared Win
 * materials, one per shoe part. SetMaterialAllPlatforms maps renderer materials onto them by name,
 * and they are pushed to GlobalVariables.currentShoe. Color pairs are MaterialColorCombination
 * entries that point at MaterialColor ids in GlobalVariables lists: Start seeds the default ids,
 * the save methods reuse an id for an exact match or allocate max plus one, and Parser writes the
 * lists to XML. Selecting a part through SetProcedularMaterial sets a target turn, which
 * LateUpdate plays out on rotationHolder and then briefly brightens that part's material, while
 * the material and color scroll lists are reopened and highlighted to match.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

using ArabicSupport;
using System;


/// <summary>
/// Its methods look up scene objects such as ShoeStandScene, SCROLLSUBSTANCE and UiCanvasMainMenu
/// by name with GameObject.Find each time they run, so those objects must exist in the loaded
/// scene.
/// </summary>
public class MaterialMenager : MonoBehaviour
{
    private static Dictionary<string, int> materialKeys;

    private static Dictionary<string, int> partKeys;
    private static Dictionary<string, int> resourceKeys;

    public GameObject rootOfShoe;
    public GameObject rootOfDecorations;

    /// <summary>
    /// Shared materials for the eight shoe parts. SetMaterialAllPlatforms puts them onto renderers,
    /// ReturnMaterialWin picks one by part name, and the save and color methods read their shader
    /// properties.
    /// </summary>
    public Material accessoryWinMat;
    public Material heelWinMat;
    public Material insideWinMat;
    public Material inSoleWinMat;
    public Material metalWinMat;
    public Material outlineWinMat;
    public Material outsideWinMat;
    public Material soleWinMat;

    /// <summary>
    /// When true, ResetMaterials also resets accessories and pushes all eight Win materials to the
    /// shoe. Start, SetProcedularMaterial and the lighter ResetMaterials path set it to true.
    /// </summary>
    public bool firstBake;

    /// <summary>
    /// Part material that LateUpdate flashes once the turn ends; set in SetProcedularMaterial.
    /// </summary>
    private Material materialForAnimationWin;
    /// <summary>
    /// True while idle. SetProcedularMaterial clears it to start a turn and flash, and it ignores
    /// new selections until LateUpdate sets it again.
    /// </summary>
    private bool materialAnimated;
    /// <summary>
    /// Counted in frames, not seconds, because LateUpdate adds one to timer per frame.
    /// </summary>
    private float durationFadeIn;
    private float timer;
    public GameObject rotationHolder;
    /// <summary>
    /// Degrees still to turn rotationHolder about its local Y axis. The sign picks the direction,
    /// and LateUpdate stops turning once the value is within 4 of zero.
    /// </summary>
    private float angle;
    /// <summary>
    /// Default part colors. Start overwrites any inspector values and registers them as color ids
    /// -1 to -8.
    /// </summary>
    public Color resetAccessoryColor;
    public Color resetHeelClor;
    public Color resetInsideColor;
    public Color resetInSoleColor;
    public Color resetMetalColor;
    public Color resetOutlineColor;
    public Color resetOutsideColor;
    public Color resetSoleColor;
    /// <summary>
    /// LateUpdate only animates while this group is fully visible, with alpha exactly 1.
    /// </summary>
    public CanvasGroup scrollHolder;
    /// <summary>
    /// Material group last opened in the substance scroll. RefreshMaterialScrollHolder reopens the
    /// scroll only when the requested group differs, so clearing this forces a reopen.
    /// </summary>
    public string groupName;
    public bool avtivatedScrollHolder;

    public AccessoriesMenager accessoriesMenagerScript;
    public SubstanceCardsManager substanceCardMenagerScript;
    public bool refresh;
    public bool bumpedSpecular;

    public List<int> materialsWithOneColor;
    private bool oneColorPrev;

    /// <summary>
    /// Resolves the accessories and substance-card managers by scene path, fills the default colors
    /// and registers them in the global color tables. Dictionary.Add throws on a repeated key, so
    /// these default ids can be added to the dictionaries only once.
    /// </summary>
    void Start()
    {

        firstBake = true;
        bumpedSpecular = false;
        timer = 0;
        materialAnimated = true;
        durationFadeIn = 5;

        // A missing object on this path makes Find return null, and the chained call then throws.
        GameObject mainCamera = GameObject.Find("ShoeStandScene").transform.Find("HolderCamera").Find("SceneCamera").gameObject;
        accessoriesMenagerScript = mainCamera.GetComponent<AccessoriesMenager>();

        substanceCardMenagerScript = GameObject.Find("SCROLLSUBSTANCE").transform.Find("ScrollHolder").GetComponent<SubstanceCardsManager>();

        refresh = true;

        // Each default is set one channel at a time. The same values feed both the list and the
        // dictionary below.
        resetAccessoryColor.r = 0.007843138f;
        resetAccessoryColor.g = 0.6039216f;
        resetAccessoryColor.b = 0.84705883f;
        resetAccessoryColor.a = 1f;

        resetHeelClor.r = 0.0f;
        resetHeelClor.g = 0.44313726f;
        resetHeelClor.b = 0.5882353f;
        resetHeelClor.a = 1f;

        resetInsideColor.r = 0.0f;
        resetInsideColor.g = 0.44313726f;
        resetInsideColor.b = 0.5882353f;
        resetInsideColor.a = 1f;

        resetInSoleColor.r = 0.3137255f;
        resetInSoleColor.g = 0.59607846f;
        resetInSoleColor.b = 0.7921569f;
        resetInSoleColor.a = 1f;

        resetMetalColor.r = 0.6627451f;
        resetMetalColor.g = 0.6627451f;
        resetMetalColor.b = 0.6627451f;
        resetMetalColor.a = 1f;

        resetOutlineColor.r = 0.007843138f;
        resetOutlineColor.g = 0.6039216f;
        resetOutlineColor.b = 0.84705883f;
        resetOutlineColor.a = 1f;

        resetOutsideColor.r = 0.3764706f;
        resetOutsideColor.g = 0.9254902f;
        resetOutsideColor.b = 1f;
        resetOutsideColor.a = 1f;

        resetSoleColor.r = 0;
        resetSoleColor.g = 0.52156866f;
        resetSoleColor.b = 0.9137255f;
        resetSoleColor.a = 1f;

        // Default colors use negative ids. GetMaxIdForColor scans from -1 and adds one to the
        // highest id, so with only these in the list the first saved color gets id 0.
        GlobalVariables.listOfColors.Add(new MaterialColor(-1, resetAccessoryColor));
        GlobalVariables.listOfColors.Add(new MaterialColor(-2, resetHeelClor));
        GlobalVariables.listOfColors.Add(new MaterialColor(-3, resetInsideColor));
        GlobalVariables.listOfColors.Add(new MaterialColor(-4, resetInSoleColor));
        GlobalVariables.listOfColors.Add(new MaterialColor(-5, resetMetalColor));
        GlobalVariables.listOfColors.Add(new MaterialColor(-6, resetOutlineColor));
        GlobalVariables.listOfColors.Add(new MaterialColor(-7, resetOutsideColor));
        GlobalVariables.listOfColors.Add(new MaterialColor(-8, resetSoleColor));

        // These are separate MaterialColor objects from the list entries, so ReplaceColor, which
        // edits the list, leaves them unchanged.
        GlobalVariables.dicOfColors.Add(-1, new MaterialColor(-1, resetAccessoryColor));
        GlobalVariables.dicOfColors.Add(-2, new MaterialColor(-2, resetHeelClor));
        GlobalVariables.dicOfColors.Add(-3, new MaterialColor(-3, resetInsideColor));
        GlobalVariables.dicOfColors.Add(-4, new MaterialColor(-4, resetInSoleColor));
        GlobalVariables.dicOfColors.Add(-5, new MaterialColor(-5, resetMetalColor));
        GlobalVariables.dicOfColors.Add(-6, new MaterialColor(-6, resetOutlineColor));
        GlobalVariables.dicOfColors.Add(-7, new MaterialColor(-7, resetOutsideColor));
        GlobalVariables.dicOfColors.Add(-8, new MaterialColor(-8, resetSoleColor));

        // Each combination pairs two color ids, and a pair with equal ids is the one-color form.
        // Ids -1 to -8 pair each default color with itself, and -9 pairs the Inside color (-3)
        // with the Sole color (-8).
        GlobalVariables.dicOfColorCombinations.Add(-1, new MaterialColorCombination(-1, new List<int> { -1, -1 }));
        GlobalVariables.dicOfColorCombinations.Add(-2, new MaterialColorCombination(-2, new List<int> { -2, -2 }));
        GlobalVariables.dicOfColorCombinations.Add(-3, new MaterialColorCombination(-3, new List<int> { -3, -3 }));
        GlobalVariables.dicOfColorCombinations.Add(-4, new MaterialColorCombination(-4, new List<int> { -4, -4 }));
        GlobalVariables.dicOfColorCombinations.Add(-5, new MaterialColorCombination(-5, new List<int> { -5, -5 }));
        GlobalVariables.dicOfColorCombinations.Add(-6, new MaterialColorCombination(-6, new List<int> { -6, -6 }));
        GlobalVariables.dicOfColorCombinations.Add(-7, new MaterialColorCombination(-7, new List<int> { -7, -7 }));
        GlobalVariables.dicOfColorCombinations.Add(-8, new MaterialColorCombination(-8, new List<int> { -8, -8 }));
        GlobalVariables.dicOfColorCombinations.Add(-9, new MaterialColorCombination(-9, new List<int> { -3, -8 }));

        // The list gets its own objects for the same nine combinations. The save and refresh
        // methods read the list, while ReplaceColor looks combinations up in the dictionary.
        GlobalVariables.listOfColorCombinations.Add(new MaterialColorCombination(-1, new List<int> { -1, -1 }));
        GlobalVariables.listOfColorCombinations.Add(new MaterialColorCombination(-2, new List<int> { -2, -2 }));
        GlobalVariables.listOfColorCombinations.Add(new MaterialColorCombination(-3, new List<int> { -3, -3 }));
        GlobalVariables.listOfColorCombinations.Add(new MaterialColorCombination(-4, new List<int> { -4, -4 }));
        GlobalVariables.listOfColorCombinations.Add(new MaterialColorCombination(-5, new List<int> { -5, -5 }));
        GlobalVariables.listOfColorCombinations.Add(new MaterialColorCombination(-6, new List<int> { -6, -6 }));
        GlobalVariables.listOfColorCombinations.Add(new MaterialColorCombination(-7, new List<int> { -7, -7 }));
        GlobalVariables.listOfColorCombinations.Add(new MaterialColorCombination(-8, new List<int> { -8, -8 }));
        GlobalVariables.listOfColorCombinations.Add(new MaterialColorCombination(-9, new List<int> { -3, -8 }));
    }

    /// <summary>
    /// Plays the part-selection animation that SetProcedularMaterial sets up. It first turns
    /// rotationHolder by the pending angle, then brightens materialForAnimationWin for a few
    /// frames.
    /// </summary>
    void LateUpdate()
    {
        if (!materialAnimated && scrollHolder.alpha == 1)
        {
            // 300 degrees per second; at 60 frames per second that is 5 degrees a frame.
            float speed = Time.deltaTime * 300;
            // The turn stops within 4 degrees of zero rather than exactly at zero. A small
            // leftover angle goes straight to the brighten step.
            if (angle > 4 || angle < -4)
            {
                if (angle > 0)
                {
                    rotationHolder.transform.Rotate(new Vector3(0, 1, 0), speed, Space.Self);
                    // Clamping to 0 keeps angle from changing sign. The rotation itself is not
                    // pulled back, so a long frame can turn a little past the target, e.g. angle 6
                    // with an 8-degree step.
                    angle -= speed;
                    if (angle < 0)
                    {
                        angle = 0;
                    }
                }
                else
                {

                    rotationHolder.transform.Rotate(new Vector3(0, 1, 0), -speed, Space.Self);
                    angle += speed;
                    if (angle > 0)
                    {
                        angle = 0;
                    }

                }
            }
            else
            {
                // A timer of 0 marks the first frame of the flash. On the frames with timer 0 to
                // 5, _brighten_up stays at 10. When timer reaches 6 it exceeds durationFadeIn of
                // 5, the value returns to 0 and the animation ends.
                if (timer == 0)
                {
                    materialForAnimationWin.SetFloat("_brighten_up", 10f);
                }



                if (timer > durationFadeIn)
                {
                    timer = 0;
                    materialForAnimationWin.SetFloat("_brighten_up", 0f);
                    materialAnimated = true;

                }

                // The increment also runs on the finishing frame, leaving timer at 1.
                // SetProcedularMaterial resets it to 0 before the next flash.
                timer++;
            }
        }

    }

    /// <summary>
    /// Walks the whole hierarchy under parent depth first and remaps materials on every child with
    /// a MeshRenderer, except children named Selected. Those children are still descended into, so
    /// their own children are remapped.
    /// </summary>
    public void SetMaterialRecToDecorations(GameObject parent)
    {
        if (parent != null)
        {
            foreach (Transform child in parent.transform)
            {
                GameObject childGO = child.gameObject;
                MeshRenderer meshRenderer = childGO.GetComponent<MeshRenderer>();

                if (meshRenderer != null && child.name != "Selected")
                {
                    SetMaterialAllPlatforms(childGO);
                }
                SetMaterialRecToDecorations(childGO);
            }
        }
    }

    /// <summary>
    /// Rebuilds the renderer's shared material array by name. A slot whose material carries a part
    /// name, in short or Shoe...Material form, gets that part's Win material, and any other slot
    /// keeps its own material. The result is assigned through sharedMaterials, so remapped
    /// renderers share the Win material objects and later property edits on them show on all of
    /// them.
    /// </summary>
    public void SetMaterialAllPlatforms(GameObject model)
    {
        Debug.Log(model.name);
        if (model.GetComponent<Renderer>() != null)
        {
            List<Material> materialsOld = new List<Material>();

            Material[] oldMaterials = new Material[model.GetComponent<Renderer>().sharedMaterials.Length];
            foreach (var item in oldMaterials)
            {
                if (item != null)
                {
                    materialsOld.Add(item);
                }

            }

            for (int i = 0; i < model.GetComponent<Renderer>().sharedMaterials.Length; i++)
            {

                // Matching uses the exact, case-sensitive material name. A renamed material, or an
                // instanced one with an (Instance) suffix, falls to the default case and is kept.
                switch (model.GetComponent<Renderer>().sharedMaterials[i].name)
                {

                    case "Inside":
                        materialsOld.Add(insideWinMat);
                        break;
                    case "Heel":
                        materialsOld.Add(heelWinMat);
                        break;
                    case "Accessory":
                        materialsOld.Add(accessoryWinMat);
                        break;
                    case "InSole":
                        materialsOld.Add(inSoleWinMat);
                        break;
                    case "Metal":
                        materialsOld.Add(metalWinMat);
                        break;
                    case "Outside":
                        materialsOld.Add(outsideWinMat);
                        break;
                    case "Sole":
                        materialsOld.Add(soleWinMat);
                        break;
                    case "Outline":
                        materialsOld.Add(outlineWinMat);
                        break;
                    case "ShoeInsideMaterial":
                        materialsOld.Add(insideWinMat);
                        break;
                    case "ShoeHeelMaterial":
                        materialsOld.Add(heelWinMat);
                        break;
                    case "ShoeAccessoryMaterial":
                        materialsOld.Add(accessoryWinMat);
                        break;
                    case "ShoeInSoleMaterial":
                        materialsOld.Add(inSoleWinMat);
                        break;
                    case "ShoeMetalPartsMaterial":
                        materialsOld.Add(metalWinMat);
                        break;
                    case "ShoeOutsideMaterial":
                        materialsOld.Add(outsideWinMat);
                        break;
                    case "ShoeSoleMaterial":
                        materialsOld.Add(soleWinMat);
                        break;
                    case "ShoeOutlineMaterial":
                        materialsOld.Add(outlineWinMat);
                        break;
                    default:
                        materialsOld.Add(model.GetComponent<Renderer>().sharedMaterials[i]);
                        break;
                }
            }

            // The order of the material slots is kept, so submesh i still receives the material at
            // index i.
            if (materialsOld.Count != 0)
            {
                Material[] materialsNew = new Material[materialsOld.Count];
                int index = 0;
                foreach (var item in materialsOld)
                {
                    materialsNew[index] = item;
                    index++;
                }

                model.GetComponent<Renderer>().sharedMaterials = materialsNew;
            }
        }
    }

    /// <summary>
    /// Saves the current edit of one part's Win material as a new catalog material. The price text
    /// must parse as an int; otherwise nothing is saved and only an error is logged.
    /// </summary>
    public void SaveChangedMaterial()
    {
        String price = GameObject.Find("MatPrice").transform.Find("Text").GetComponent<Text>().text;

        int priceInt;
        if (price != string.Empty && System.Int32.TryParse(price, out priceInt))
        {
            SubstanceMaterial material = new SubstanceMaterial();
            // The new material id is one more than the highest existing id.
            int maxId = GetMaxIdForMat();

            // type selects the Win material and must be one of the eight short part names.
            // ReturnMaterialWin returns null for any other name, and the HasProperty call below
            // would then throw.
            String type = GameObject.Find("TypeOfShoe").GetComponent<Text>().text;
            // This local shadows the groupName field, which is reached as this.groupName further
            // down.
            String groupName = GameObject.Find("GroupName").GetComponent<Text>().text;

            Material matWin = ReturnMaterialWin(type);



            Color winSpecularCol = Color.white;

            // The specular color is added as a MaterialColor only when its exact RGBA value has no
            // id yet. For a match, GetMaxIdForColor returns the existing id, and the listed check
            // then skips both the add and the XML write.
            if (matWin.HasProperty("_SpecColor"))
            {
                winSpecularCol = matWin.GetColor("_SpecColor");
                int id = GetMaxIdForColor(winSpecularCol);
                MaterialColor colColor = new MaterialColor();
                colColor.color = winSpecularCol;
                colColor.id = id;
                bool alreadyListed = false;
                foreach (var item in GlobalVariables.listOfColors)
                {
                    if (item.id == colColor.id)
                    {
                        alreadyListed = true;
                    }
                }
                if (!alreadyListed)
                {
                    GlobalVariables.listOfColors.Add(colColor);
                    Parser.SaveColorsXML("SavedColors");
                }

            }


            // -1 stands for a shader without _Shininess.
            float shininess = -1;
            bool hasShinines = true;
            if (matWin.HasProperty("_Shininess"))
            {
                shininess = matWin.GetFloat("_Shininess");
            }
            else
            {
                hasShinines = false;
            }
            int diffuseTilesX = matWin.GetInt("DiffuseTilesX");
            int diffuseTilesY = matWin.GetInt("DiffuseTilesY");

            material.id = maxId;
            material.price = priceInt;
            material.materialName = type;
            material.groupName = groupName;
            if (hasShinines)
            {
                material.shininess = shininess;
            }
            else
            {
                material.shininess = -1;
            }

            // Tiling is stored from the material's main texture scale.
            material.diffuseTextureTileX = matWin.mainTextureScale.x;
            material.diffuseTextureTileY = matWin.mainTextureScale.y;

            // The new material keeps the color combination the current part already uses.
            material.idOfCombination = GlobalVariables.currentShoe.ReturnMaterial(GlobalVariables.currentShoe.currentMaterialName).idOfCombination;
            GlobalVariables.listOfAllMaterials.Add(material);
            Parser.SaveMaterialXML("SavedMaterials");
            // Clearing the field makes the next refresh calls see a group change.
            // UpdateMaterialsForPreview then finds an empty group and does nothing, and the
            // following call reopens the scroll for the saved material's group, unless that group
            // is empty too.
            this.groupName = string.Empty;
            UpdateMaterialsForPreview(material.idOfCombination);
            RefreshMaterialScrollHolder(material.groupName);
            Debug.Log("SAVED MATERIAL AND COLOR ID = " + material.id);

        }
        else
        {
            Debug.Log("SAVEING ERROR");
        }

    }

    /// <summary>
    /// Saves the two shader colors of the current part's Win material as a color combination,
    /// priced from the ColPrice text. An unparsable price logs an error and saves nothing.
    /// </summary>
    public void SaveColorCombination()
    {
        String priceColor = GameObject.Find("ColPrice").transform.Find("Text").GetComponent<Text>().text;

        int priceColorInt;

        if (priceColor != string.Empty && System.Int32.TryParse(priceColor, out priceColorInt))
        {
            Debug.Log("AAAA");

            Material curMat;
            MenuManager menuManagerScript = GameObject.Find("UiCanvasMainMenu").GetComponent<MenuManager>();
            // Here the part comes from MenuManager.typeOfShoe, not from
            // currentShoe.currentMaterialName as in ReplaceColor.
            curMat = ReturnMaterialWin(menuManagerScript.typeOfShoe.ToString());
            Color color1 = curMat.GetColor("_Color1");
            Color color2 = curMat.GetColor("_Color2");

            // Each color reuses the id of an identical stored color or gets a new one. For
            // example, if the highest color id is 7 and both colors are new, color1 gets 8 and is
            // added, so color2 then gets 9.
            int id1 = GetMaxIdForColor(color1);
            MaterialColor maxColor = new MaterialColor(color1);
            maxColor.id = id1;
            bool alreadyListed = false;
            foreach (var item in GlobalVariables.listOfColors)
            {
                if (item.id == maxColor.id)
                {
                    alreadyListed = true;

                }
            }
            if (!alreadyListed)
            {
                GlobalVariables.listOfColors.Add(maxColor);
            }

            List<int> ids = new List<int>();
            // Equal colors produce the pair [id1, id1], the one-color form that
            // RefreshColorScrollHolder lists only in one-color mode.
            if (color1 != color2)
            {
                int id2 = GetMaxIdForColor(color2);
                MaterialColor maxColor2 = new MaterialColor(color2);
                maxColor2.id = id2;
                alreadyListed = false;
                foreach (var item in GlobalVariables.listOfColors)
                {
                    if (item.id == maxColor2.id)
                    {
                        alreadyListed = true;

                    }
                }
                if (!alreadyListed)
                {
                    GlobalVariables.listOfColors.Add(maxColor2);
                }

                ids.Add(id1);
                ids.Add(id2);
            }
            else
            {

                ids.Add(id1);
                ids.Add(id1);
            }
            MaterialColorCombination tempMatCombin = new MaterialColorCombination(ids);
            // Pairs are matched in order, so [8, 9] and [9, 8] are different combinations.
            int maxIdForColCombin = GetMaxIdForColorComb(tempMatCombin);

            tempMatCombin.id = maxIdForColCombin;
            // If the pair already exists, this price stays on the temporary object and is not
            // written to the listed entry.
            tempMatCombin.price = priceColorInt;

            bool combinationListed = false;
            foreach (var item in GlobalVariables.listOfColorCombinations)
            {
                if (item.id == tempMatCombin.id)
                {
                    combinationListed = true;
                }
            }

            if (!combinationListed)
            {
                GlobalVariables.listOfColorCombinations.Add(tempMatCombin);
            }

            // The XML is written whether or not anything was added. dicOfColors and
            // dicOfColorCombinations are not updated here.
            Parser.SaveColorsXML("SavedColors");
            Debug.Log("SAVED COLOR : ID = " + tempMatCombin.id);
        }
        else
        {
            Debug.Log("SAVEING ERROR");
        }
    }

    /// <summary>
    /// Overwrites the stored colors of the current part's combination with the current shader
    /// colors of its Win material, then saves, rebuilds the color buttons and highlights the
    /// combination. Entries are changed in place in listOfColors and matched by id, so the ids
    /// themselves stay the same.
    /// </summary>
    public void ReplaceColor()
    {
        String selectedMaterial = GlobalVariables.currentShoe.currentMaterialName;
        SubstanceMaterial selectedSub = GlobalVariables.currentShoe.ReturnMaterial(selectedMaterial);
        // The combination id must be a key of dicOfColorCombinations, or the indexer throws
        // KeyNotFoundException.
        MaterialColorCombination tempComb = GlobalVariables.dicOfColorCombinations[selectedSub.idOfCombination];


        Material mat = ReturnMaterialWin(selectedMaterial);
        Debug.Log("ONE COLOR " + selectedSub.oneColor);
        // A one-color material takes _Color1 for both ids; otherwise the first id takes _Color1
        // and the second _Color2. With combination [3, 3] in one-color mode, color 3 matches both
        // checks and gets _Color1 both times.
        if (selectedSub.oneColor)
        {
            for (int i = 0; i < GlobalVariables.listOfColors.Count; i++)
            {

                if (GlobalVariables.listOfColors[i].id == tempComb.colorCobinationIds[0])
                {
                    GlobalVariables.listOfColors[i].color = mat.GetColor("_Color1");
                }
                if (GlobalVariables.listOfColors[i].id == tempComb.colorCobinationIds[1])
                {
                    GlobalVariables.listOfColors[i].color = mat.GetColor("_Color1");
                }
            }
        }
        else
        {
            for (int i = 0; i < GlobalVariables.listOfColors.Count; i++)
            {

                if (GlobalVariables.listOfColors[i].id == tempComb.colorCobinationIds[0])
                {
                    GlobalVariables.listOfColors[i].color = mat.GetColor("_Color1");
                }
                if (GlobalVariables.listOfColors[i].id == tempComb.colorCobinationIds[1])
                {
                    GlobalVariables.listOfColors[i].color = mat.GetColor("_Color2");
                }
            }
        }
        Parser.SaveColorsXML("SavedColors");
        RefreshColorScrollHolder(selectedSub.oneColor);
        SelectColorInScrollHolder(selectedMaterial);
    }

    /// <summary>
    /// The same depth-first walk as SetMaterialRecToDecorations, but children named Selected are
    /// not skipped.
    /// </summary>
    public void SetMaterialRec(GameObject parent)
    {
        if (parent != null)
        {
            foreach (Transform child in parent.transform)
            {
                GameObject childGO = child.gameObject;
                MeshRenderer meshRenderer = childGO.GetComponent<MeshRenderer>();

                if (meshRenderer != null)
                {
                    SetMaterialAllPlatforms(childGO);
                }
                SetMaterialRec(childGO);
            }
        }
    }

    /// <summary>
    /// Returns the next free material id. For example, ids 0, 3 and 5 give 6, and an empty list
    /// gives 0.
    /// </summary>
    public int GetMaxIdForMat()
    {
        int max = -1;

        foreach (SubstanceMaterial item in GlobalVariables.listOfAllMaterials)
        {
            if (max < item.id)
            {
                max = item.id;
            }
        }
        max++;
        return max;
    }

    /// <summary>
    /// Returns the id of a stored color equal in all four channels, or one more than the highest
    /// stored id when none matches. The comparison is exact float equality, so a color that differs
    /// only slightly gets a new id. If several stored colors match, the last one in list order
    /// wins. With only the defaults stored, resetSoleColor returns -8 and an unmatched color gets
    /// 0.
    /// </summary>
    public int GetMaxIdForColor(Color color)
    {
        int id = -1;
        bool found = false;
        foreach (MaterialColor item in GlobalVariables.listOfColors)
        {
            if (color.r == item.color.r && color.g == item.color.g && color.b == item.color.b && color.a == item.color.a)
            {
                id = item.id;
                found = true;
            }
        }
        if (!found)
        {
            foreach (MaterialColor item in GlobalVariables.listOfColors)
            {
                if (id < item.id)
                {
                    id = item.id;
                }
            }
            id++;
        }
        return id;
    }

    /// <summary>
    /// Looks up a combination by its ordered id pair and returns its id, or else allocates one more
    /// than the highest combination id. -1 also serves as the not-found marker, so a match on
    /// combination -1, the pair [-1, -1], counts as no match and gets a new id. With combinations
    /// -9 to 4 stored, an unmatched pair gets 5.
    /// </summary>
    public int GetMaxIdForColorComb(MaterialColorCombination colorComb)
    {
        int id = -1;
        foreach (var item in GlobalVariables.listOfColorCombinations)
        {
            if ((colorComb.colorCobinationIds[0] == item.colorCobinationIds[0]) && (colorComb.colorCobinationIds[1] == item.colorCobinationIds[1]))
            {
                id = item.id;
            }
        }
        if (id == -1)
        {
            foreach (MaterialColorCombination item in GlobalVariables.listOfColorCombinations)
            {
                if (id < item.id)
                {
                    id = item.id;
                }
            }
            id++;
        }
        return id;
    }

    /// <summary>
    /// Maps a part name to its Win material. Names are case-sensitive and only the eight short
    /// names match. Anything else, including the Shoe...Material names that SetMaterialAllPlatforms
    /// accepts, returns null.
    /// </summary>
    public Material ReturnMaterialWin(String typeOfMaterial)
    {
        Material mat = null;
        switch (typeOfMaterial)
        {


            case "Inside":
                mat = insideWinMat;
                break;
            case "Heel":
                mat = heelWinMat;
                break;
            case "Accessory":
                mat = accessoryWinMat;
                break;
            case "Metal":
                mat = metalWinMat;
                break;
            case "Outside":
                mat = outsideWinMat;
                break;
            case "Sole":
                mat = soleWinMat;
                break;
            case "Outline":
                mat = outlineWinMat;
                break;
            case "InSole":
                mat = inSoleWinMat;
                break;
        }

        return mat;
    }



    /// <summary>
    /// Selects a part and starts the LateUpdate turn and flash. It also opens the material group
    /// for the part, rebuilds the color buttons for its one-color or two-color mode and highlights
    /// its combination. It does nothing while an earlier selection is still animating.
    /// </summary>
    public void SetProcedularMaterial(String materialName)
    {
        // Set first, so the next ResetMaterials takes the full reset path.
        firstBake = true;
        //SOLE OR HEEEL, 0 ALLWAYS, 180 OTHERWISE
        if (materialAnimated)
        {
            materialForAnimationWin = ReturnMaterialWin(materialName);
            float currentAngle = rotationHolder.transform.eulerAngles.y;
            // op is the whole-degree Y angle, plus 180 for parts other than Sole and Heel, so it
            // spans 0 to 539. The three cases give a signed turn of at most 180 whose size is the
            // distance from op to 50 around the circle. For example, Sole at y 10 gives angle 40,
            // Sole at y 100 gives -50, Outside at y 100 (op 280) gives 130, and Inside at y 300
            // (op 480) gives -70.
            int op = Mathf.FloorToInt(currentAngle);
            if (!(materialName == "Sole" || materialName == "Heel"))
            {
                op += 180;
            }
            if (op > 50 && op < 230)
            {
                angle = (op) - 50;
                angle *= -1;
            }
            if (op <= 50)
            {
                angle = 50 - op;
            }
            if (op >= 230)
            {
                angle = (360 - op) + 50;
            }
            // With timer at 0, LateUpdate switches the brighten value on at the start of the
            // flash. Clearing materialAnimated starts the animation on the next LateUpdate where
            // scrollHolder is fully visible.
            timer = 0;
            materialAnimated = false;
            // This is read before currentMaterialName changes, but with the new part name, so it
            // is the material of the part being selected.
            SubstanceMaterial tempMat = GlobalVariables.currentShoe.ReturnMaterial(materialName);

            // Metal and Sole have their own groups; every other part opens OtherParts.
            if (materialName == "Metal")
            {

                RefreshMaterialScrollHolder("Metal");
            }
            else if (materialName == "Sole")
            {
                RefreshMaterialScrollHolder("Sole");
            }
            else
            {
                RefreshMaterialScrollHolder("OtherParts");
            }

            GlobalVariables.currentShoe.currentMaterialName = materialName;

            substanceCardMenagerScript.RefreshSelection();

            Debug.Log("AAAAAAAAAAAAAAAAAAAAQQQQQQQQQQQQQQQQQQQQ  " + tempMat.oneColor);
            // The color buttons are rebuilt in this part's one-color or two-color mode before its
            // combination is highlighted.
            RefreshColorScrollHolder(tempMat.oneColor);

            if (GlobalVariables.currentShoe.currentMaterialName != null)
            {
                SelectColorInScrollHolder(materialName);
            }
            else
            {
                SelectColorInScrollHolder(string.Empty);
            }
        }
    }

    /// <summary>
    /// Reopens the substance scroll only when the group changes, so repeated calls for the same
    /// group do nothing. Callers force a reopen by clearing groupName first, as
    /// UpdateMaterialsForPreview and SaveChangedMaterial do. If the card manager is null, the
    /// scroll is still activated.
    /// </summary>
    public void RefreshMaterialScrollHolder(String groupName)
    {
        if (this.groupName != groupName)
        {
            this.groupName = groupName;
            ActivateSCROLLSUBSTANCE(true);
            if (substanceCardMenagerScript != null)
            {
                substanceCardMenagerScript.StartOpenCategory();
            }

        }
    }

    /// <summary>
    /// Rebuilds the color buttons under the Scroll object from listOfColorCombinations by cloning
    /// the child named ColorButton. Only combinations with id 0 or more are listed, so the defaults
    /// from Start never appear. One-color mode lists equal pairs and two-color mode lists unequal
    /// ones.
    /// </summary>
    public void RefreshColorScrollHolder(bool oneColor)
    {
        GameObject uiCanvas = GameObject.Find("UiCanvasMainMenu");
        GameObject scrollHolderInner = uiCanvas.transform.Find("BuildMode3").Find("SCROLLholder").Find("ScrollMesh2").Find("Scroll").gameObject;
        GameObject buttonColorPrefab = scrollHolderInner.transform.Find("ColorButton").gameObject;
        foreach (Transform child in scrollHolderInner.transform)
        {
            if (child.name != "ColorButton" && child.name != "Image")
            {
                // The template and the Image child are kept. Destroy takes effect at the end of
                // the frame, so a search of these children later in the same frame still meets the
                // old buttons.
                Destroy(child.gameObject);
            }
        }
        int index = 1;
        foreach (var item in GlobalVariables.listOfColorCombinations)
        {
            if (item.id > -1)
            {
                if (oneColor)
                {
                    if (item.colorCobinationIds[0] == item.colorCobinationIds[1])
                    {
                        GameObject instance = (GameObject)Instantiate(buttonColorPrefab, scrollHolderInner.transform.position, scrollHolderInner.transform.rotation);
                        instance.SetActive(true);
                        // SetParent keeps world scale by default, so the local scale is reset to 1
                        // afterwards.
                        instance.transform.SetParent(scrollHolderInner.transform);
                        instance.GetComponent<ScrollItem>().SetColor(item);
                        instance.transform.Find("Id").GetChild(0).GetComponent<Text>().text = item.id.ToString();
                        // Buttons are named DiffuseColor_ plus the combination id, e.g.
                        // DiffuseColor_12.
                        instance.name = "DiffuseColor_" + item.id.ToString();
                        instance.transform.localScale = new Vector3(1, 1, 1);
                    }
                }
                else
                {
                    if (item.colorCobinationIds[0] != item.colorCobinationIds[1])
                    {

                        GameObject instance = (GameObject)Instantiate(buttonColorPrefab, scrollHolderInner.transform.position, scrollHolderInner.transform.rotation);
                        instance.SetActive(true);
                        instance.transform.SetParent(scrollHolderInner.transform);
                        instance.GetComponent<ScrollItem>().SetColor(item);
                        instance.transform.Find("Id").GetChild(0).GetComponent<Text>().text = item.id.ToString();
                        instance.name = "DiffuseColor_" + item.id.ToString();
                        instance.transform.localScale = new Vector3(1, 1, 1);

                    }
                }
            }
        }
    }

    /// <summary>
    /// Highlights the color button whose combination matches a part's material, where an empty name
    /// means the current part. Each child it checks must carry a ScrollItem and a Selected child
    /// with an Image.
    /// </summary>
    public void SelectColorInScrollHolder(String newMaterialName)
    {
        int newId;

        if (newMaterialName != string.Empty)
        {
            newId = GlobalVariables.currentShoe.ReturnMaterial(newMaterialName).idOfCombination;
        }
        else
        {
            newId = GlobalVariables.currentShoe.ReturnMaterial(GlobalVariables.currentShoe.currentMaterialName).idOfCombination;
        }



        GameObject uiCanvas = GameObject.Find("UiCanvasMainMenu");


        GameObject scrollHolderInner = uiCanvas.transform.Find("BuildMode3").Find("SCROLLholder").Find("ScrollMesh2").Find("Scroll").gameObject;

        foreach (Transform child in scrollHolderInner.transform)
        {
            // Skips the template, the Image child and any child whose name contains NATIVE.
            if (child.name != "ColorButton" && child.name != "Image" && (!child.name.Contains("NATIVE")))
            {

                if (newId == child.transform.GetComponent<ScrollItem>().currentColorCobination.id)
                {
                    if (newMaterialName != string.Empty)
                    {
                        if (GlobalVariables.currentShoe.ReturnMaterial(newMaterialName).idOfCombination == newId)
                        {
                            // When a part name is given, the button's color order is flipped to
                            // match the material's reverseColorsComb flag.
                            if (GlobalVariables.currentShoe.ReturnMaterial(newMaterialName).reverseColorsComb != child.GetComponent<ScrollItem>().isRotatedColors)
                            {
                                child.GetComponent<ScrollItem>().RotateColors();
                            }
                        }
                    }

                    // Non-matching buttons are cleared, so highlights left from an earlier part go
                    // away.
                    child.transform.Find("Selected").GetComponent<Image>().enabled = true;
                }
                else
                {
                    child.transform.Find("Selected").GetComponent<Image>().enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Shows or hides every child of the substance scroll holder. Hiding also clears groupName, so
    /// the next RefreshMaterialScrollHolder call reopens whatever group is asked for.
    /// </summary>
    public void ActivateSCROLLSUBSTANCE(bool activate)
    {
        if (!activate)
        {
            this.groupName = string.Empty;

        }
        avtivatedScrollHolder = activate;
        GameObject canvasSubstance = GameObject.Find("SCROLLSUBSTANCE");
        GameObject scrollHolder = canvasSubstance.transform.Find("ScrollHolder").gameObject;
        foreach (Transform child in scrollHolder.transform)
        {

            child.gameObject.SetActive(activate);
            // For every child except COLLIDER, whether showing or hiding, the Price object under
            // the first grandchild is hidden and PriceIOS is shown. Those children must have that
            // structure.
            if (child.name != "COLLIDER")
            {
                child.GetChild(0).Find("Price").gameObject.SetActive(false);
                child.GetChild(0).Find("PriceIOS").gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Puts every part back on the first catalog material of its kind, with its default combination
    /// id from Start: Accessory -1, Heel -2, Inside -3, InSole -4, Metal -5, Outline -6, Outside
    /// -7, Sole -8. The Metal, OtherParts and Sole lists must each hold an entry, or the [0] index
    /// throws.
    /// </summary>
    public void ResetMaterials()
    {
        // The full path also resets the accessory state, clears the shoe's references to original
        // models and pushes all eight Win materials. The other path only reassigns the materials
        // and then sets firstBake back to true.
        if (firstBake)
        {
            accessoriesMenagerScript.idOfAccessories = -1;
            accessoriesMenagerScript.playedTutorial = false;
            SubstanceMaterial mat;
            if (GlobalVariables.currentShoe != null)
            {
                GlobalVariables.currentShoe.refToOriginalModels.Clear();


                mat = GlobalVariables.listOfMaterialsForMetal[0];
                mat.idOfCombination = -5;
                mat.materialName = "Metal";

                GlobalVariables.currentShoe.SetMaterial(mat);


                // One material object serves the five other parts. Its name and combination id are
                // changed before each SetMaterial call.
                mat = GlobalVariables.listOfMaterialsForOtherParts[0];
                mat.idOfCombination = -1;
                mat.materialName = "Accessory";

                GlobalVariables.currentShoe.SetMaterial(mat);

                mat.idOfCombination = -3;
                mat.materialName = "Inside";

                GlobalVariables.currentShoe.SetMaterial(mat);

                mat.idOfCombination = -4;
                mat.materialName = "InSole";

                GlobalVariables.currentShoe.SetMaterial(mat);

                mat.idOfCombination = -2;
                mat.materialName = "Heel";

                GlobalVariables.currentShoe.SetMaterial(mat);

                mat.idOfCombination = -7;
                mat.materialName = "Outside";

                GlobalVariables.currentShoe.SetMaterial(mat);

                // Outline takes the same first Sole-list material as Sole.
                mat = GlobalVariables.listOfMaterialsForSole[0];

                mat.idOfCombination = -8;
                mat.materialName = "Sole";

                GlobalVariables.currentShoe.SetMaterial(mat);

                mat.idOfCombination = -6;
                mat.materialName = "Outline";

                GlobalVariables.currentShoe.SetMaterial(mat);

                UpdateMaterialsWinAndroid(string.Empty);

            }

        }
        else
        {


            if (GlobalVariables.currentShoe != null)
            {
                SubstanceMaterial mat = GlobalVariables.listOfMaterialsForMetal[0];
                mat.idOfCombination = -5;
                mat.materialName = "Metal";

                GlobalVariables.currentShoe.SetMaterial(mat);


                mat = GlobalVariables.listOfMaterialsForOtherParts[0];
                mat.idOfCombination = -1;
                mat.materialName = "Accessory";

                GlobalVariables.currentShoe.SetMaterial(mat);

                mat.idOfCombination = -3;
                mat.materialName = "Inside";

                GlobalVariables.currentShoe.SetMaterial(mat);

                mat.idOfCombination = -4;
                mat.materialName = "InSole";

                GlobalVariables.currentShoe.SetMaterial(mat);

                mat.idOfCombination = -2;
                mat.materialName = "Heel";

                GlobalVariables.currentShoe.SetMaterial(mat);

                mat.idOfCombination = -7;
                mat.materialName = "Outside";

                GlobalVariables.currentShoe.SetMaterial(mat);

                mat = GlobalVariables.listOfMaterialsForSole[0];

                mat.idOfCombination = -8;
                mat.materialName = "Sole";

                GlobalVariables.currentShoe.SetMaterial(mat);

                mat.idOfCombination = -6;
                mat.materialName = "Outline";

                GlobalVariables.currentShoe.SetMaterial(mat);


            }

            firstBake = true;
        }
    }

    /// <summary>
    /// Pushes Win materials to the current shoe. An empty name pushes all eight, a part name pushes
    /// that one, and any other name does nothing.
    /// </summary>
    public void UpdateMaterialsWinAndroid(String currentMat)
    {

        if (currentMat == string.Empty)
        {
            GlobalVariables.currentShoe.SetMaterialWinAndroid(accessoryWinMat, "Accessory");
            GlobalVariables.currentShoe.SetMaterialWinAndroid(heelWinMat, "Heel");
            GlobalVariables.currentShoe.SetMaterialWinAndroid(insideWinMat, "Inside");
            GlobalVariables.currentShoe.SetMaterialWinAndroid(inSoleWinMat, "InSole");
            GlobalVariables.currentShoe.SetMaterialWinAndroid(metalWinMat, "Metal");
            GlobalVariables.currentShoe.SetMaterialWinAndroid(outlineWinMat, "Outline");
            GlobalVariables.currentShoe.SetMaterialWinAndroid(outsideWinMat, "Outside");
            GlobalVariables.currentShoe.SetMaterialWinAndroid(soleWinMat, "Sole");
        }
        else
        {
            switch (currentMat)
            {
                case "Inside":
                    GlobalVariables.currentShoe.SetMaterialWinAndroid(insideWinMat, "Inside");
                    break;
                case "Heel":
                    GlobalVariables.currentShoe.SetMaterialWinAndroid(heelWinMat, "Heel");
                    break;
                case "Accessory":
                    GlobalVariables.currentShoe.SetMaterialWinAndroid(accessoryWinMat, "Accessory");
                    break;
                case "Metal":
                    GlobalVariables.currentShoe.SetMaterialWinAndroid(metalWinMat, "Metal");
                    break;
                case "Outside":
                    GlobalVariables.currentShoe.SetMaterialWinAndroid(outsideWinMat, "Outside");
                    break;
                case "Sole":
                    GlobalVariables.currentShoe.SetMaterialWinAndroid(soleWinMat, "Sole");
                    break;
                case "Outline":
                    GlobalVariables.currentShoe.SetMaterialWinAndroid(outlineWinMat, "Outline");
                    break;
                case "InSole":
                    GlobalVariables.currentShoe.SetMaterialWinAndroid(inSoleWinMat, "InSole");
                    break;
            }
        }
    }

    /// <summary>
    /// Applies a catalog material to the current part. When the user picks it (fromLoad false), it
    /// is renamed to the current part and given that part's present combination id, so changing
    /// material keeps the chosen colors. When loading, its stored name and combination are kept,
    /// but the Win update and the highlight still follow the current part name.
    /// </summary>
    public void SetMaterial(SubstanceMaterial material, bool fromLoad)
    {
        // The color buttons are rebuilt first, in the material's one-color or two-color mode.
        RefreshColorScrollHolder(material.oneColor);

        String typeOfMaterial = GlobalVariables.currentShoe.currentMaterialName;
        if (!fromLoad)
        {
            material.materialName = typeOfMaterial;
            material.idOfCombination = GlobalVariables.currentShoe.ReturnMaterial(typeOfMaterial).idOfCombination;
        }
        GlobalVariables.currentShoe.SetMaterial(material);

        // A Sole change also pushes the Outline Win material, before the Sole one.
        if (typeOfMaterial == "Sole")
        {
            UpdateMaterialsWinAndroid("Outline");
        }

        UpdateMaterialsWinAndroid(typeOfMaterial);
        SelectColorInScrollHolder(typeOfMaterial);
    }

    /// <summary>
    /// Forces the substance scroll to reopen for the current group by clearing groupName before the
    /// refresh. If groupName is already empty, the call does nothing.
    /// </summary>
    public void UpdateMaterialsForPreview(int colorComb)
    {
        String prevGroupName = groupName;
        groupName = string.Empty;
        RefreshMaterialScrollHolder(prevGroupName);

    }

    /// <summary>
    /// Assigns a combination to the current part's material, moves the highlight to it, reapplies
    /// the material and pushes its Win material. The highlight is taken from the current part's
    /// combination id, which is why the id is set before SelectColorInScrollHolder runs.
    /// </summary>
    public void ChangeColor(MaterialColorCombination matColorsComb)
    {
        String currentMat = GlobalVariables.currentShoe.currentMaterialName;
        SubstanceMaterial mat = GlobalVariables.currentShoe.ReturnMaterial(currentMat);
        GlobalVariables.currentShoe.ReturnMaterial(currentMat).idOfCombination = matColorsComb.id;
        SelectColorInScrollHolder(string.Empty);
        GlobalVariables.currentShoe.SetMaterial(mat);
        UpdateMaterialsWinAndroid(currentMat);

        // As in SetMaterial, a Sole change also pushes the Outline Win material, but here after
        // the Sole one.
        if (currentMat == "Sole")
        {
            UpdateMaterialsWinAndroid("Outline");
        }

    }

}
