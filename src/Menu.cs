using UnityEngine;

/*
 * A panel of the main canvas; IsOpen opens or closes it through its Animator's "IsOpen".
 */
public class Menu : MonoBehaviour
{
    public bool IsOpen
    {
        get { return GetComponent<Animator>().GetBool("IsOpen"); }
        set { GetComponent<Animator>().SetBool("IsOpen", value); }
    }
}
