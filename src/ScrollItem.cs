/*
 * A UI list entry that holds one catalogue item (a shoe part, a material, a colour combination, an
 * accessory or a saved design) and turns clicks on it into calls on the scene's model, material
 * and accessory managers. Awake finds those managers by fixed scene paths, and one of the Set
 * methods then stores the item and fills in the entry's price, thumbnail or colour widgets. Each
 * click handler checks whether Price or PriceIOS is showing to choose between opening the Buy
 * panel and applying the item. onBuyClick records a purchase through SaveMenager and then replays
 * the matching click. onClickLoad rebuilds a saved design from GlobalVariables.currentShoe, and
 * DeleteSavedItem removes it from disk and from the shared list.
 */
using System.Collections.Generic;
using System.IO;             //Path
using System;               //DateTime, Exception                                                  

using UnityEngine;       // use for unity API 
using UnityEngine.UI;   //UI

public class ScrollItem : MonoBehaviour {
	//ModelMenager script
	private ModelMenager modelMenagerScript;
	//MaterialMenager script
	private MaterialMenager materialMenagerScript;
	//AccessoriesMenager script
    private AccessoriesMenager accessoriesMenagerScript;
	//menuManageScript
	private MenuManager menuManagerScript;
	//for rotated swiots color
	public bool isRotatedColors;
    //scrolled prefab
	public BackShoe currentBackShoe;                
    public FrontShoe currentFrontShoe;
	public FrontSole currentFrontSole;
    public BackSole currentBackSole;
    public SaveItem saveItem;                       //store data of item that is in scrollView
    public SubstanceMaterial currentMaterial;
    public MaterialColorCombination currentColorCobination;
    public Accessories currentAccessories;

    /// <summary>
    /// Set from the part's id in SetImageAndTextToButton; for saved-design entries the part is
    /// null, so it keeps its default.
    /// </summary>
    public int ID;

	// Use this for initialization
	public void Awake () {
		// RotateColors flips this flag and onSwitchColorClick compares against it, so every entry
		// starts in the unrotated state.
		isRotatedColors = false;
		// GameObject.Find and Transform.Find return null when a name is absent, so a missing
		// object anywhere in this chain throws here.
		GameObject sceneCamera = GameObject.Find("ShoeStandScene").transform.Find("HolderCamera").Find("SceneCamera").gameObject;
		modelMenagerScript = sceneCamera.GetComponent<ModelMenager> ();
		materialMenagerScript = sceneCamera.GetComponent<MaterialMenager> ();
        accessoriesMenagerScript = sceneCamera.GetComponent<AccessoriesMenager>();
		menuManagerScript = GameObject.Find("UiCanvasMainMenu").GetComponent<MenuManager>();
	}

    public void SetSaveItem( SaveItem sItem )
    {
		saveItem = sItem;
        // SetImageAndTextToButton with a null part later overwrites this same label, using the
        // short date plus long time format.
        this.transform.Find("Panel").Find("Panel").Find("Date").Find("Date").GetComponent<Text>().text = sItem.date.ToString("dd.MM.yyyy HH:mm:ss");
    }
	public void SetColor(MaterialColorCombination colorComb)
	{
		currentColorCobination = colorComb;

		// The item counts as owned when it is free, already bought, or unlock-all is set; only
		// then is the swap Switch shown. PriceIOS is hidden in both branches.
		if (colorComb.price == 0 || SaveMenager.purchasedColors.Contains (colorComb.id) || GlobalVariables.unlockAll) {
			transform.Find ("colors").Find ("Group").Find ("Switch").gameObject.SetActive (true);
			transform.Find ("Price").gameObject.SetActive (false);
			transform.Find ("PriceIOS").gameObject.SetActive (false);
		} else {
			transform.Find ("colors").Find ("Group").Find ("Switch").gameObject.SetActive (false);
			transform.Find ("Price").gameObject.SetActive (true);
			transform.Find ("PriceIOS").gameObject.SetActive (false);
			Text txtPrice = transform.Find ("Price").Find ("Text").GetComponent<Text> ();
			txtPrice.text = colorComb.price.ToString ();
		}
		// Equal ids would swap to the same pair, so the Switch is hidden even for owned
		// combinations; the list must hold at least two ids.
		if (colorComb.colorCobinationIds [0] == colorComb.colorCobinationIds [1]) {
			transform.Find ("colors").Find ("Group").Find ("Switch").gameObject.SetActive (false);
		}

		Image c1 = transform.Find ("colors").Find ("Group").Find ("Rotation").Find ("Color_1").GetComponent<Image> ();   
		Image c2 = transform.Find ("colors").Find ("Group").Find ("Rotation").Find ("Color_2").GetComponent<Image> ();   
		List<int> cCombination = new List<int> ();
		foreach (int id in colorComb.colorCobinationIds) {
			cCombination.Add (id);
		}
		List<Color> listColors = new List<Color> ();
		// Each id is matched against every entry in GlobalVariables.listOfColors, so an id with no
		// match adds nothing and a repeated match adds an extra colour.
		foreach (int id in cCombination) {
			foreach (MaterialColor col in GlobalVariables.listOfColors) {
				if (col.id == id) {
					listColors.Add (col.color);			
				}
			}
		}
		// Both swatches are painted only when exactly two colours resolved; for example, if one id
		// has no match, Count is 1 and both swatches keep their previous colours.
		if (listColors.Count == 2) {
			c1.color = listColors [0];
			c2.color = listColors [1];
		}
	}
    public void SetAccessories(Accessories aces)                           //set Accesories value
	{
		currentAccessories = aces;
		// Uses the same ownership rule as SetColor, but checks it against the purchased
		// accessories.
		if (aces.price == 0 || SaveMenager.purchasedAccessories.Contains (aces.id) || GlobalVariables.unlockAll) {
			transform.Find ("Price").gameObject.SetActive (false);
			transform.Find ("PriceIOS").gameObject.SetActive (false);
		} else {
			transform.Find ("Price").gameObject.SetActive (true);
			transform.Find ("PriceIOS").gameObject.SetActive (false);
			Text txtPrice = transform.Find ("Price").Find ("Text").GetComponent<Text> ();
			txtPrice.text = aces.price.ToString ();
		}
	}

    /// <summary>
    /// Builds a Resources path from the current shoe and from which sole field is set; for example,
    /// with currentBackSole set, "HighHeels" and part id 7 the path is
    /// "Screens/SOLES/HighHeels/BACK/7". A null part marks a saved-design entry.
    /// </summary>
    public void SetImageAndTextToButton(PartOfShoe part )
     {
		if(part != null)
			ID = part.id;          
		string typeOfShoe = GlobalVariables.currentShoe.typeOfShoes;
		string heel = GlobalVariables.currentShoe.heightOfHeels;
		string path = string.Empty;

        // The sole check comes first, so sole entries use the SOLES folders whatever the shoe
        // type; that is why the sole setters store their field before calling here.
        if(currentBackSole != null || currentFrontSole != null)
        {
            if (heel == "HighHeels")
            {
                if(currentBackSole != null)
                    path =  "Screens/SOLES/" + heel + "/BACK/";
                else
                    path = "Screens/SOLES/" + heel + "/FRONT/";
            }
            else
            {
                path = "Screens/SOLES/" + heel + "/";
            }
        }
        else if (typeOfShoe == "boots")
        {
            path = "Screens/BOOTS/" + heel + "/";
        }
        else if (typeOfShoe == "regular")
        {
            path = "Screens/REGULAR/" + heel + "/";
        }
        else
        {
            // Any type other than "boots" or "regular" falls through to the SANDALS folder.
            path = "Screens/SANDALS/" + heel + "/";
        }
		if (part != null)
			path += part.id;
		Texture2D t = Resources.Load<Texture2D> (path); 

        if (part != null)
        {
			gameObject.name = "Button_" + part.id.ToString();
			// The owned test here uses purchasedModels. In the other branch the price text is
			// filled in, but the Price object's active state is left as it is.
			if (part.price == 0 || SaveMenager.purchasedModels.Contains(part.id) || GlobalVariables.unlockAll)
            {
				transform.Find ("Price").gameObject.SetActive (false);
				transform.Find ("PriceIOS").gameObject.SetActive (false);
			}
            else
            {
					Text txtPrice = transform.Find ("Price").Find ("Text").GetComponent<Text> ();
					txtPrice.text = part.price.ToString ();
					transform.Find ("PriceIOS").gameObject.SetActive (false);
			}
        }
        else
        {
			// Saved-design entries are named from indexName and show the save date beside the
			// thumbnail.
			gameObject.name = "Button_" + saveItem.indexName.ToString();
			Text txt = transform.Find("Panel").Find("Panel").Find("Date").Find("Date").GetComponent<Text>();  //referenca za text komponentu 
			txt.text = saveItem.date.ToShortDateString() + "    " + saveItem.date.ToLongTimeString();
        }
		//promeni teksturu na selekcionisanom
		if (t != null)
        {
			Image im = null;
			int offsetX = 0;
			// Model buttons show the whole texture on their own Image, so the offset stays 0.
			if (part != null)  //f-ja se poziva iz AssetLoadera
			{
				im = gameObject.GetComponent<Image>();
			} 
			else  //poziva se iz LoadAndDelete
			{
				// Cuts a centred square for the screenshot; for example, a 1920x1080 texture gives
				// offsetX 420 and a 1080x1080 rect starting there.
				offsetX = (t.width - t.height) / 2;
				im = transform.Find("Panel").Find("Panel1").Find("ScreenShot").Find("Image").GetComponent<Image>();
			}
			Sprite sprite = Sprite.Create(t, new Rect(offsetX, 0, t.height, t.height), new Vector2(0, 0));
			im.sprite = sprite;
        }

    }

	/// <summary>
	/// Each part setter stores the part in its own field before building the button, because both
	/// the path choice and onClick branch on which field is non-null.
	/// </summary>
	public void SetBackShoe(BackShoe bShoe)
	{
		currentBackShoe = bShoe;
		SetImageAndTextToButton(bShoe);
	}

    public void SetBackSole(BackSole bSole)
    {
        currentBackSole = bSole;
        SetImageAndTextToButton(bSole);
    }

    public void SetFrontShoe(FrontShoe fShoe)
	{
		currentFrontShoe = fShoe;
		SetImageAndTextToButton(fShoe);
	}

    public void SetFrontSole(FrontSole fSole)
    {
        currentFrontSole = fSole;
        SetImageAndTextToButton(fSole);
    }

    /// <summary>
    /// Applies the material stored by SetMaterial(mat), so that overload must run first to set
    /// currentMaterial.
    /// </summary>
    public void SetMaterial( )
    {
		materialMenagerScript.SetMaterial (currentMaterial, false);
    }

	public void SetMaterial(SubstanceMaterial mat)
	{
		currentMaterial = mat;
	}
	public void onClickLoad()
	{
		materialMenagerScript.firstBake = true;
		
		// Everything below reads GlobalVariables.currentShoe, which is filled from this entry's
		// saveItem, so this call must come first.
		Parser.GetCurrentDesign(this.saveItem);  //deserijalizacija i inicijalizacija model menadzera

		// Looks up the heel height in a dictionary, which throws KeyNotFoundException if the
		// height is not a key.
		Vector3 translation = modelMenagerScript.translateByYForHeights[GlobalVariables.currentShoe.heightOfHeels];
		GameObject.Find("ShoeStandScene").transform.Find("RotationHolder").Find("Shoes").transform.localPosition = translation;

		// The sole calls in both branches read currentShoe.frontShoe.pointy, so they need
		// frontShoe to be set even though frontShoe is null-checked separately.
		if (GlobalVariables.currentShoe.typeOfShoes == "boots")
        {
			if (GlobalVariables.currentShoe.frontShoe != null)
            {
				modelMenagerScript.SetFrontShoeBootOnModel(GlobalVariables.currentShoe.frontShoe);
			}
			
			if (GlobalVariables.currentShoe.backSole != null)
            {
				modelMenagerScript.SetBackSoleOnModel(GlobalVariables.currentShoe.backSole, GlobalVariables.currentShoe.frontShoe.pointy, false);  //metoda se koristi i pri promeni modela iz menija
			}
			if (GlobalVariables.currentShoe.heightOfHeels == "HighHeels" && GlobalVariables.currentShoe.frontSole != null)
            {
				modelMenagerScript.SetFrontSoleOnModel(GlobalVariables.currentShoe.frontSole, GlobalVariables.currentShoe.frontShoe.pointy,false);  //metoda se koristi i pri promeni modela iz menija
			}
		}
        else if (GlobalVariables.currentShoe.typeOfShoes == "regular" || GlobalVariables.currentShoe.typeOfShoes == "sandals")
        {
			// High heels apply the back sole first; other heights apply the front sole first. The
			// front sole gets true as its third argument here, where boots pass false.
			if (GlobalVariables.currentShoe.heightOfHeels == "HighHeels")
            {
				if (GlobalVariables.currentShoe.backSole != null)
                {
				    modelMenagerScript.SetBackSoleOnModel(GlobalVariables.currentShoe.backSole, GlobalVariables.currentShoe.frontShoe.pointy, false);
				}

				if (GlobalVariables.currentShoe.frontSole != null)
                {
				   	modelMenagerScript.SetFrontSoleOnModel(GlobalVariables.currentShoe.frontSole, GlobalVariables.currentShoe.frontShoe.pointy, true);
                }
                if (GlobalVariables.currentShoe.frontShoe != null)
                {
                    modelMenagerScript.SetFrontShoeOnModel(GlobalVariables.currentShoe.frontShoe,false);
                }
                if (GlobalVariables.currentShoe.backShoe != null)
                {
                    modelMenagerScript.SetBackShoeOnModel(GlobalVariables.currentShoe.backShoe);
                }
            }
            else
            {
				if (GlobalVariables.currentShoe.frontSole != null)
                {
				    modelMenagerScript.SetFrontSoleOnModel(GlobalVariables.currentShoe.frontSole, GlobalVariables.currentShoe.frontShoe.pointy, true);
                }
                if (GlobalVariables.currentShoe.backSole != null)
                {
				    modelMenagerScript.SetBackSoleOnModel(GlobalVariables.currentShoe.backSole, GlobalVariables.currentShoe.frontShoe.pointy, false);
                }
                if (GlobalVariables.currentShoe.frontShoe != null)
                {
                    modelMenagerScript.SetFrontShoeOnModel(GlobalVariables.currentShoe.frontShoe,false);
                }
                if (GlobalVariables.currentShoe.backShoe != null)
                {
                    modelMenagerScript.SetBackShoeOnModel(GlobalVariables.currentShoe.backShoe);
                }
            }
        }
		// Existing accessories are cleared, then each saved accessory is recreated, made visible
		// through its first child's Renderer, and given its saved position, rotation and scale.
		accessoriesMenagerScript.ClearAllAccesories();
		foreach(Accessories aces in  GlobalVariables.currentShoe.listOfAccessories)
		{
			accessoriesMenagerScript.typeOfAccessories = string.Empty;          //refreshuj tip na po dfaultnu vrednost kako bi se sga kreirao 
			GameObject newAccesories = accessoriesMenagerScript.CreateAccessories(aces.id);
			newAccesories.transform.GetChild(0).GetComponent<Renderer>().enabled = true;
			newAccesories.transform.localPosition = aces.position;
			newAccesories.transform.localEulerAngles = aces.rotation;
			newAccesories.transform.localScale = aces.scale;
			GlobalVariables.currentShoe.accessories.Add(newAccesories, aces.meshName );      //mesh name nam treba da bi mogli da kreiramo accessories u nekoj drugoj prilici
		}
	}

	public void onAccessoriesClick()
    {
			// A visible price means the item is not owned: every sibling's Buy panel is closed,
			// except on siblings whose names contain "NATIVE", and only this entry's panel opens.
			if (transform.Find("Price").gameObject.activeSelf || transform.Find("PriceIOS").gameObject.activeSelf ) {
				foreach (Transform t in transform.parent) { 
					if (!t.name.Contains ("NATIVE")) {
						t.Find ("Buy").gameObject.SetActive (false);
					}
				}
				transform.Find ("Buy").gameObject.SetActive (true);
			}
			else {
				// The manager is refreshed only when the id changes, so clicking the selected
				// accessory again does nothing.
				if (currentAccessories != null && accessoriesMenagerScript.idOfAccessories != currentAccessories.id) { 
					accessoriesMenagerScript.idOfAccessories = currentAccessories.id;
					accessoriesMenagerScript.RefreshSelect ();
				}
			}
	}
	/// <summary>
	/// whatToSave selects the item kind ("col", "acc" or "mod"); any other value sends id -1 and
	/// price 0 to BuyItem.
	/// </summary>
	public void onBuyClick(string whatToSave)
	{
		int currentId = -1;
		int currentPrice = 0;
		switch (whatToSave) {
			case "col":
				currentId = currentColorCobination.id;
				currentPrice = currentColorCobination.price;
				materialMenagerScript.refresh = true;
				break;
			case "acc":
				currentId = currentAccessories.id;
				currentPrice = currentAccessories.price;
				break;
			case "mod":
				// The checks run in order back shoe, back sole, front shoe, front sole, and the
				// last non-null field wins.
				if(currentBackShoe != null)
				{
					currentId = currentBackShoe.id;
					currentPrice = currentBackShoe.price;
				}
				if(currentBackSole != null)
				{
					currentId = currentBackSole.id;
					currentPrice = currentBackSole.price;
				}
				if(currentFrontShoe != null)
				{
					currentId = currentFrontShoe.id;
					currentPrice = currentFrontShoe.price;
				}
				if(currentFrontSole != null)
				{
					currentId = currentFrontSole.id;
					currentPrice = currentFrontSole.price;
				}
				break;
		}
		// After a successful buy the price and Buy panel are hidden, so replaying the click
		// applies the item instead of reopening the Buy panel.
		if(SaveMenager.BuyItem (currentId, currentPrice, whatToSave))
		{
			transform.Find ("Buy").gameObject.SetActive(false);
			transform.Find ("Price").gameObject.SetActive(false);
			switch (whatToSave) {
				case "col":
					// Recomputes the Switch visibility with the same equal-ids rule as SetColor.
					if (currentColorCobination.colorCobinationIds [0] != currentColorCobination.colorCobinationIds [1]) {
						transform.Find ("colors").Find ("Group").Find ("Switch").gameObject.SetActive (true);
					} else {
						transform.Find ("colors").Find ("Group").Find ("Switch").gameObject.SetActive (false);
					}
					onColorClick ();
					break;
				case "acc":
					onAccessoriesClick ();
					break;
				case "mod":
					SaveMenager.purchasedModels.Add(currentId);
					onClick ();
					break;
			}
		}
	}

	public void onClick()
    {
		// Clears the Selected highlight on all siblings, skipping names containing "NATIVE",
		// before this entry either opens Buy or selects itself.
		foreach (Transform t in transform.parent) { 
			if (!t.name.Contains ("NATIVE")) {
				t.Find ("Selected").GetComponent<Image> ().enabled = false;
			}
		}
		if (transform.Find("Price").gameObject.activeSelf || transform.Find("PriceIOS").gameObject.activeSelf ) {
			foreach (Transform t in transform.parent) { 
				if (!t.name.Contains ("NATIVE")) {
					t.Find ("Buy").gameObject.SetActive (false);
				}
			}
			transform.Find ("Buy").gameObject.SetActive (true);
		}
		else 
		{
			Image image = transform.Find ("Selected").GetComponent<Image> ();
			image.enabled = true;
			// The first set field that differs from the current shoe is applied, so re-clicking
			// the part already in use rebuilds nothing. Boots use their own front-shoe setter.
			if (currentBackShoe != null && currentBackShoe != GlobalVariables.currentShoe.backShoe) {
				modelMenagerScript.SetBackShoeOnModel (currentBackShoe);
			} else if (currentBackSole != null && currentBackSole != GlobalVariables.currentShoe.backSole) {
				modelMenagerScript.SetBackSoleOnModel (currentBackSole, GlobalVariables.currentShoe.frontShoe.pointy, false);
			} else if (currentFrontShoe != null && currentFrontShoe != GlobalVariables.currentShoe.frontShoe) {
				if (GlobalVariables.currentShoe.typeOfShoes == "boots")
					modelMenagerScript.SetFrontShoeBootOnModel (currentFrontShoe);
				else
					modelMenagerScript.SetFrontShoeOnModel (currentFrontShoe, false);
			} else if (currentFrontSole != null && currentFrontSole != GlobalVariables.currentShoe.frontSole) {
				modelMenagerScript.SetFrontSoleOnModel (currentFrontSole, GlobalVariables.currentShoe.frontShoe.pointy, false);
			}
		}
        
    }
	public void onSwitchColorClick()
	{
		// Toggles the material's reverse flag and rotates the widget only when the flag and
		// isRotatedColors disagree; for example, both false leads to flag true, then a rotation
		// that sets isRotatedColors to true.
		SubstanceMaterial curMaterial = GlobalVariables.currentShoe.ReturnMaterial (GlobalVariables.currentShoe.currentMaterialName);
		curMaterial.reverseColorsComb = !curMaterial.reverseColorsComb;
		if (curMaterial.reverseColorsComb != isRotatedColors) {
			RotateColors();
		}
		materialMenagerScript.ChangeColor (currentColorCobination);
	}
	public void RotateColors()
	{
		// Plays the half-turn that returns to the start when already rotated, otherwise the
		// forward half-turn, on both the swatches and the Switch icon.
		if (isRotatedColors) {
			transform.Find ("colors").Find ("Group").Find ("Rotation").GetComponent<Animation> ().Play ("RotateColors180-360");
			transform.Find ("colors").Find ("Group").Find ("Switch").Find ("Image").GetComponent<Animation> ().Play ("RotateColors180-360");
			isRotatedColors = false;
		} else {
			transform.Find ("colors").Find ("Group").Find ("Rotation").GetComponent<Animation> ().Play ("RotateColors0-180");
			transform.Find ("colors").Find ("Group").Find ("Switch").Find ("Image").GetComponent<Animation> ().Play ("RotateColors0-180");
			isRotatedColors = true;
		}
	}
	public void onColorClick()
	{
		if (transform.Find ("Price").gameObject.activeSelf || transform.Find ("PriceIOS").gameObject.activeSelf) {
			foreach (Transform t in transform.parent) { 

				// This handler also skips siblings named "ColorButton", because they have no Buy
				// child to hide.
				if (t.name != "ColorButton" && !t.name.Contains ("NATIVE")) {

					t.Find ("Buy").gameObject.SetActive (false);
				}
			}
			transform.Find ("Buy").gameObject.SetActive (true);
		} else {
			materialMenagerScript.ChangeColor (currentColorCobination);
		}
	}
	public void DeleteSavedItem()			// metoda brise xml file sa dizajom i sliku sa ekrana a takodje brise i clona iz scrolla
    {
		// Default designs have no files, so the deletion is only recorded in PlayerPrefs under the
		// key "<userName>_<indexName>".
		if (saveItem.indexName < 0) {      //za default model
			PlayerPrefs.SetString (saveItem.userName + "_" + saveItem.indexName, "deleted");
			GlobalVariables.listSaveItem.Remove (saveItem);
			Destroy (gameObject);
		} else {
			// The design XML and its PNG thumbnail share the name "<userName>_<indexName>" under
			// SAVED_DESIGNS; a missing file is logged and skipped.
			string path = Path.Combine (Parser.GetDataPath (), "SAVED_DESIGNS/" + saveItem.userName + "_" + saveItem.indexName.ToString () + ".xml");   //path to xml file to delete
			Debug.Log (path);
			string path1 = Path.Combine (Parser.GetDataPath (), "SAVED_DESIGNS/thumbnails/" + saveItem.userName + "_" + saveItem.indexName.ToString () + ".png");  //path to Sprite to delete
			Debug.Log (path1);
			if (File.Exists (path)) {
				File.Delete (path);			
			} else {
				Debug.Log ("Ne postoji putanja do xml gde se cuvaju podaci o dizajnu:  " + path);
			}
			if (File.Exists (path1)) {
				File.Delete (path1);			
			} else {
				Debug.Log ("Ne postoji putanja do thumbnaila za sacuvan dizajn:  " + path1);
			}
			GlobalVariables.listSaveItem.Remove (saveItem);           //remove item from list				

			// Persists the shortened list after the item has been removed from it.
			Parser.SaveSaveItems (null);

			// Destroy takes effect only at the end of the frame, so detaching first removes the
			// entry from the scroll content at once.
			gameObject.transform.SetParent (null);							   //instanca klona iz scrooll-a brise
			Destroy (gameObject);
		}

        

    }
	//unlock all button click
	public void UnlockAll()
	{
		//otvori konfirmacioni dijalog
		menuManagerScript.ShowAlert (6);
	}
}
