using UnityEngine;

/*
 * Sits on each accessory template under Decorations and on every placed copy: which catalogue
 * accessory it is and whether it is one of the "ribbons" or "rhinestones".
 */
public class AccessoriesDescription : MonoBehaviour
{
    public int idOfAccessoires;
    public string typeOfAccessories;
}
