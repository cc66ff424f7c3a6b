/*
 * Backs one card's material thumbnail: it shows a material's preview textures, price badge and
 * selection marker, and handles taps. SetSaveItem binds a material by id and sets up the badge.
 * ClickOnMe applies the material when it is free, owned or unlocked; otherwise the first tap opens
 * the buy badge and the second tries the purchase, then the click is repeated to apply the
 * material, and finally the selection markers on all sibling cards are refreshed.
 */
using UnityEngine;
using System.Linq;

using System;

public class SubstanceItem : MonoBehaviour
{
    public SubstanceMaterial currentSubstanceMaterial;
    MaterialMenager materialMenagerScript;
    SubstanceCardsManager substanceCardsManagerScript;
    AudioMenager audioMenagerScript;
    // Use this for initialization
    void Start()
    {


        audioMenagerScript = GameObject.Find("ShoeStandScene").transform.Find("HolderCamera").Find("SceneCamera").GetComponent<AudioMenager>();
        substanceCardsManagerScript = GameObject.Find("SCROLLSUBSTANCE").transform.Find("ScrollHolder").GetComponent<SubstanceCardsManager>();


        materialMenagerScript = GameObject.Find("ShoeStandScene").transform.Find("HolderCamera").Find("SceneCamera").gameObject.GetComponent<MaterialMenager>();

    }
    /// <summary>
    /// Hides this whole thumbnail object.
    /// </summary>
    public void Bought()
    {
        Debug.Log(gameObject.name);
        gameObject.SetActive(false);
    }

    public void ClickOnMe()
    {
        audioMenagerScript.PlayAudioClip("Button");
        Debug.Log(gameObject.name);
        Debug.Log(transform.parent.name);

        
        //closing opened badge
		foreach (Transform t in transform.parent.parent) 
		{
			if(t.name != "COLLIDER" && t.name != transform.parent.name && t.Find("ThumbTexture").Find("BuyBackground").gameObject.activeSelf)
			{
				t.Find("ThumbTexture").Find("BuyBackground").gameObject.GetComponent<Animation>().Play("BuyClosed");
			}
		}

        if (currentSubstanceMaterial.price == 0 || SaveMenager.purchasedMaterials.Contains(currentSubstanceMaterial.id) || GlobalVariables.unlockAll)
        {
            materialMenagerScript.SetMaterial(currentSubstanceMaterial, false);
        }
        else if (!transform.Find("BuyBackground").gameObject.activeSelf)
        {
			transform.Find("BuyBackground").gameObject.SetActive(true);
			transform.Find("BuyBackground").gameObject.GetComponent<Animation>().Play("BuyOpen");
        }
        else if (transform.Find("BuyBackground").gameObject.activeSelf && SaveMenager.BuyItem(currentSubstanceMaterial.id,currentSubstanceMaterial.price,"mat"))
        {
			transform.Find("BuyBackground").gameObject.GetComponent<Animation>().Play("BuyClosed");
			transform.Find("Price").gameObject.SetActive(false);
            SaveMenager.purchasedMaterials.Add(currentSubstanceMaterial.id);

            // Now that the id is recorded as purchased, this call takes the first branch and
            // applies the material.
            ClickOnMe();
        }


        // Marks, through each card's first ThumbTexture child, the card whose material matches the
        // shoe's current part material.
        foreach (Transform card in transform.parent.parent)
        {
            if (card.name != "COLLIDER")
            {
                SubstanceItem cardItem = card.Find("ThumbTexture").gameObject.GetComponent<SubstanceItem>();
                if (cardItem.currentSubstanceMaterial.id == GlobalVariables.currentShoe.ReturnMaterial(GlobalVariables.currentShoe.currentMaterialName).id)
                {
                    card.Find("ThumbTexture").GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled = true;
                }
                else
                {
                    card.Find("ThumbTexture").GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Edits this card's own copy of its material, so cards made from one prefab keep their own
    /// textures. One-colour materials get no main texture; the same tiling goes to both the main
    /// and bump maps, and a missing resource leaves a null texture.
    /// </summary>
    public void SetMaterial(int index)
    {
        Material mat = gameObject.GetComponent<Renderer>().material;
        SubstanceMaterial n = GlobalVariables.dicOfAllMaterials[index];
        if (!n.oneColor)
        {
            Texture2D diffuse = Resources.Load("Textures/thumb_diffuse_" + n.idOfDiffuseTexture) as Texture2D;
            mat.SetTexture("_MainTex", diffuse);
        }
        else
        {
            mat.mainTexture = null;
        }
        Debug.Log("Textures/thumb_normal_" + index);
        Texture2D normal = Resources.Load("Textures/thumb_normal_" + n.idOfNormalTexture) as Texture2D;
        mat.SetTexture("_BumpMap", normal);
        mat.SetFloat("_Shininess", n.shininess);
        mat.mainTextureScale = new Vector2(n.diffuseTextureTileX, n.diffuseTextureTileY);
        mat.SetTextureScale("_BumpMap", new Vector2(n.diffuseTextureTileX, n.diffuseTextureTileY));
    }

    public void SetSaveItem(int index)
    {

        // Fetches both managers here as well, so this does not depend on Start having run.
        materialMenagerScript = GameObject.Find("ShoeStandScene").transform.Find("HolderCamera").Find("SceneCamera").gameObject.GetComponent<MaterialMenager>();
        substanceCardsManagerScript = GameObject.Find("SCROLLSUBSTANCE").transform.Find("ScrollHolder").GetComponent<SubstanceCardsManager>();

        string currentGroupName = materialMenagerScript.groupName;
        // The last material with a matching id wins; if none matches, the previous material is
        // kept.
        foreach (SubstanceMaterial n in GlobalVariables.listOfAllMaterials)
        {
            if (n.id == index)
            {
                currentSubstanceMaterial = n;
            }
        }
        SetMaterial(index);
        // Free, purchased or unlocked materials hide the price; otherwise Price shows the amount.
        // PriceIOS and the buy badge are hidden in both cases.
        if (currentSubstanceMaterial.price == 0 || SaveMenager.purchasedMaterials.Contains(index) || GlobalVariables.unlockAll)
        {
			transform.Find("Price").gameObject.SetActive(false);
			transform.Find("PriceIOS").gameObject.SetActive(false);
            transform.Find("BuyBackground").gameObject.SetActive(false);
        }
        else
        {
			transform.Find("Price").gameObject.SetActive(true);
			transform.Find("PriceIOS").gameObject.SetActive(false);
			transform.Find("Price").Find("amount").GetComponent<TextMesh>().text = currentSubstanceMaterial.price.ToString();
			transform.Find("BuyBackground").gameObject.SetActive(false);
        }
        // The first child's renderer is the marker, shown only when this is the part's current
        // material.
        if (index != GlobalVariables.currentShoe.ReturnMaterial(GlobalVariables.currentShoe.currentMaterialName).id)
        {
            transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled = false;
        }
        else
        {
            transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled = true;
        }

    }


    /// <summary>
    /// Shows Selected0 only when this card's material is the current part's material.
    /// </summary>
    public void RefreshSelection()
    {
        if (currentSubstanceMaterial.id == GlobalVariables.currentShoe.ReturnMaterial(GlobalVariables.currentShoe.currentMaterialName).id)
        {
            transform.Find("Selected0").GetComponent<Renderer>().enabled = true;
        }
        else
        {
            transform.Find("Selected0").GetComponent<Renderer>().enabled = false;
        }
    }



}
