using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DisableEnableMeshRender : MonoBehaviour
{
	public bool setOnOf = false;
	public GameObject rootOfShoe = null;
	public GameObject rootOfGUI = null;//"UiCanvasMainMenu"
	void Awake()
	{
		DisableMeshRenderer (rootOfShoe);
		if (rootOfGUI == null) 
		{
			rootOfGUI = GameObject.Find ("UiCanvasMainMenu").gameObject;
		}
		AddScirptToGuiELements (rootOfGUI);
	}
	// Use this for initialization
	public void Start () 
	{
	}
	public void AddScirptToGuiELements(GameObject root)
	{
		foreach (Transform child in root.transform) {
			GameObject go = child.gameObject;
			if(go!=GameObject.Find ("UiCanvasMainMenu").transform.Find ("Background").gameObject)
			{
			if (go.transform.GetComponent<Button> () != null || go.transform.GetComponent<Slider> () != null || go.transform.GetComponent<ScrollRect>() != null ||  go.transform.GetComponent<Scrollbar> () != null) 
				{
				if (go.transform.GetComponent <LazyLoadMenuLoad>() == null) {
							go.AddComponent<ScrollBarDisableRotOfModel> ();
				}
				}
			}
			if(go.name == "Price")
			{
				go.SetActive(true);
			}
			if(go.name == "PriceIOS")
			{
				go.SetActive(false);
			}
			AddScirptToGuiELements (go);
			}
		}
    public void DisableMeshRenderer(GameObject parent)
    {
        if (parent != null)
        {
            foreach (Transform child in parent.transform)
            {
                GameObject currentChild = child.gameObject;
                string deleteBrackets = currentChild.name;
                while (char.IsWhiteSpace(deleteBrackets[deleteBrackets.Length - 1]))
                    deleteBrackets = deleteBrackets.Remove(deleteBrackets.Length - 1);
                while (deleteBrackets[deleteBrackets.Length - 1] == ')')
                {
                    while (deleteBrackets[deleteBrackets.Length - 1] != '(')
                        deleteBrackets = deleteBrackets.Remove(deleteBrackets.Length - 1);
                    deleteBrackets = deleteBrackets.Remove(deleteBrackets.Length - 1);
                    while (char.IsWhiteSpace(deleteBrackets[deleteBrackets.Length - 1]))
                        deleteBrackets = deleteBrackets.Remove(deleteBrackets.Length - 1);
                }
                currentChild.name = deleteBrackets;
                MeshRenderer script = currentChild.GetComponent<MeshRenderer>();
                if (script != null)
                {
                    script.enabled = setOnOf;
                    currentChild.AddComponent<MeshCollider>();
                    currentChild.AddComponent<ScrollBarDisableRotOfModel>();
                    currentChild.GetComponent<Collider>().enabled = false;
                }
                DisableMeshRenderer(currentChild);
            }
        }
    }
}
