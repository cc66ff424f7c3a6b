/*
 * Prepares the scene in Awake with two recursive walks over every descendant. The first walk goes
 * under rootOfShoe. It strips trailing parenthesised suffixes from each object's name and sets
 * each MeshRenderer to setOnOf. Each rendered object also gets a switched-off MeshCollider and a
 * ScrollBarDisableRotOfModel. The second walk goes over the GUI root. It attaches
 * ScrollBarDisableRotOfModel to buttons, sliders and scroll controls, turns "Price" objects on and
 * turns "PriceIOS" objects off.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DisableEnableMeshRender : MonoBehaviour
{
	/// <summary>
	/// Written to every child MeshRenderer.enabled; the default false hides all shoe meshes.
	/// </summary>
	public bool setOnOf = false;
	public GameObject rootOfShoe = null;
	public GameObject rootOfGUI = null;//"UiCanvasMainMenu"
	void Awake()
	{
		DisableMeshRenderer (rootOfShoe);
		if (rootOfGUI == null) 
		{
			// Used only when no GUI root was assigned in the Inspector.
			rootOfGUI = GameObject.Find ("UiCanvasMainMenu");
		}
		AddScriptToGuiElements (rootOfGUI);
	}
	// Use this for initialization
	public void Start () 
	{
	}
	public void AddScriptToGuiElements(GameObject root)
	{
		foreach (Transform child in root.transform) {
			GameObject go = child.gameObject;
			// The "Background" object is re-found on each iteration and receives no component, but
			// its children are still visited because the recursive call sits outside this check.
			if(go!=GameObject.Find ("UiCanvasMainMenu").transform.Find ("Background").gameObject)
			{
			if (go.GetComponent<Button> () != null || go.GetComponent<Slider> () != null || go.GetComponent<ScrollRect>() != null ||  go.GetComponent<Scrollbar> () != null) 
				{
				// Controls that already carry LazyLoadMenuLoad are left without
				// ScrollBarDisableRotOfModel.
				if (go.GetComponent <LazyLoadMenuLoad>() == null) {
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
			AddScriptToGuiElements (go);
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
                // Example: "Heel (1) " becomes "Heel (1)", then the loop removes back to and
                // including '(' giving "Heel ", then trims to "Heel"; the outer loop repeats for
                // stacked suffixes like "A (1) (2)".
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
                // Renamed in place, so later lookups by name see the stripped name.
                currentChild.name = deleteBrackets;
                MeshRenderer meshRenderer = currentChild.GetComponent<MeshRenderer>();
                if (meshRenderer != null)
                {
                    meshRenderer.enabled = setOnOf;
                    // Each call adds new components, so walking the same hierarchy twice adds a
                    // second MeshCollider and ScrollBarDisableRotOfModel.
                    currentChild.AddComponent<MeshCollider>();
                    currentChild.AddComponent<ScrollBarDisableRotOfModel>();
                    // The collider exists but takes no hits until something enables it.
                    currentChild.GetComponent<Collider>().enabled = false;
                }
                DisableMeshRenderer(currentChild);
            }
        }
    }
}
