/*
 * Holds a blockAnimation flag that is cleared on Start. LoadScroll finds the ModelMenager on the
 * ShoeStandScene camera by path and asks it to refresh its scroll holder.
 */
using UnityEngine;

public class DisableObject : MonoBehaviour {
	
	public bool blockAnimation;

	// Use this for initialization
	void Start () {
		blockAnimation = false;
	}

    public void LoadScroll()
    {
        ModelMenager controller = GameObject.Find("ShoeStandScene").transform.Find("HolderCamera").Find("SceneCamera").GetComponent<ModelMenager>();
        if (controller != null)
        {
            controller.RefreshScrollHolder();
        }
    }

    public void EnableAnimation()
    {
    }

    public void BlockAnimation()
    {
    }
}
