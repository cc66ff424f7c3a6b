/*
 * A card in a scrolling row of material thumbnails, whose number picks which material of the
 * active group it shows. Setting MyCurrentCardNum wraps the number into the material list named by
 * MaterialMenager.groupName ("Sole", "Metal" or "OtherParts"). It then passes that material's id
 * to the SubstanceItem under ThumbTexture, and hides the card when the number falls outside the
 * list. Out-of-range numbers also raise the start or end stop flags on the parent
 * SubstanceCardsManager.
 */
using System.Collections.Generic;

using UnityEngine;



public class SubstanceCard : MonoBehaviour {

	public ProceduralMaterial MAT;      //Za distribuciju

	private List<ProceduralMaterial> listOfProcMat;

	public SubstanceItem loadItem;

	public MaterialMenager materialMenagerScript;

	public int myCurrentCardNum = -1;

	private SubstanceCardsManager substanceCardsManagerScript;

	public int MyCurrentCardNum{
		get { 
			return this.myCurrentCardNum; 
		}
		set {
			this.myCurrentCardNum = value;

			// Looked up here in case the setter runs before Start has assigned the manager.
			if (materialMenagerScript == null)
				materialMenagerScript = GameObject.Find ("ShoeStandScene").transform.Find ("HolderCamera").
					Find ("SceneCamera").gameObject.GetComponent<MaterialMenager>();

			int num = 0;
			int c = 0;
			if (materialMenagerScript.groupName == "Sole")
			{
				c = GlobalVariables.listOfMaterialsForSole.Count;
			}

			if (materialMenagerScript.groupName == "Metal")
			{
				c = GlobalVariables.listOfMaterialsForMetal.Count;
			}

			if (materialMenagerScript.groupName == "OtherParts")
			{
				c = GlobalVariables.listOfMaterialsForOtherParts.Count;
			}

			// Negative numbers count back from the end; for example, c=5 and -2 give 5 - 2 % 5 =
			// 3. With c at 0 the modulo throws DivideByZeroException.
			if (myCurrentCardNum < 0) {
				substanceCardsManagerScript.startStop = true;
				num = c - (Mathf.Abs (myCurrentCardNum)) % c;
			}
            
			// For example, with c=5, a number of 7 sets endStop and shows material 2; the card is
			// then hidden below.
			if (myCurrentCardNum > 0 && c > 0) {
				if (myCurrentCardNum >= c) {
					substanceCardsManagerScript.endStop = true;
				}
				num = (Mathf.Abs (myCurrentCardNum)) % c;

			}
			// Catches exact multiples such as -5 with c=5, which would otherwise give index 5.
			if (myCurrentCardNum == 0 || (c > 0 && (Mathf.Abs (myCurrentCardNum)) % c == 0)) {
				num = 0;
			}

			if (materialMenagerScript.groupName == "Sole") {
				loadItem.SetSaveItem (GlobalVariables.listOfMaterialsForSole[num].id);	
			}

			if (materialMenagerScript.groupName == "Metal") {
				loadItem.SetSaveItem (GlobalVariables.listOfMaterialsForMetal[num].id);	
			}

			if (materialMenagerScript.groupName == "OtherParts") {
				loadItem.SetSaveItem (GlobalVariables.listOfMaterialsForOtherParts[num].id);	
			}




			// Out-of-range cards lose their renderers and collider; the show branch does not
			// re-enable Selected0.
			if(myCurrentCardNum < 0 || myCurrentCardNum >= c)
			{
				transform.GetChild (0).GetComponent<Renderer> ().enabled = false;
				transform.GetChild (0).GetComponent<Collider> ().enabled = false;
				transform.GetChild (0).Find ("Selected0").GetComponent<Renderer> ().enabled = false;
				transform.GetChild (0).Find ("Price").GetComponent<Renderer> ().enabled = false;
				transform.GetChild (0).Find ("Price").GetChild (0).GetComponent<Renderer> ().enabled = false;
				transform.GetChild (0).Find ("PriceIOS").GetComponent<Renderer> ().enabled = false;
			}
			else 
			{
				transform.GetChild (0).GetComponent<Renderer> ().enabled = true;
				transform.GetChild (0).GetComponent<Collider> ().enabled = true;
				transform.GetChild (0).Find ("Price").GetComponent<Renderer> ().enabled = true;
				transform.GetChild (0).Find ("Price").GetChild (0).GetComponent<Renderer> ().enabled = true;
				transform.GetChild (0).Find ("PriceIOS").GetComponent<Renderer> ().enabled = true;
			}

		}
	}

	void Awake()
	{
		substanceCardsManagerScript = this.gameObject.transform.parent.GetComponent<SubstanceCardsManager>();
		SetSubstance();
	}
	void Start()
	{
		materialMenagerScript = GameObject.Find ("ShoeStandScene").transform.Find ("HolderCamera").
			Find ("SceneCamera").gameObject.GetComponent<MaterialMenager>();
	}
	public void RefreshSelection()
	{
			loadItem.RefreshSelection();

	}
    public void SetSubstance( )
    {
		Transform thumb = transform.Find ("ThumbTexture");
		this.loadItem = thumb.GetComponent<SubstanceItem>();
    }
	public void SetLanguage()
	{
		if (this.loadItem == null)
			SetSubstance ();
		loadItem.StartCoroutine("SetLanguage");
	}
	public void SetStartNum(float wait)
	{
		// Writes the field directly so the setter runs only once, with the number that follows the
		// underscore in a name such as "Card_3".
		this.myCurrentCardNum = -1;
		string[] s = this.gameObject.name.Split ('_');
		MyCurrentCardNum = int.Parse(s[1]);
	}
}
