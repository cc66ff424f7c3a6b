using UnityEngine;

/*
 * A panel of the main canvas; IsOpen opens it (active, Animator "IsOpen" set) or closes it
 * (switched off, so it is out of the way until it opens again).
 */
public class Menu : MonoBehaviour
{
    public bool IsOpen
    {
        get
        {
            return GetComponent<Animator>().GetBool("IsOpen");
        }
        set
        {
            gameObject.SetActive(value);
            GetComponent<Animator>().SetBool("IsOpen", value);
        }
    }
}
