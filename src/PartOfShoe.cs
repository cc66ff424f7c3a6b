using System.Collections.Generic;

/*
 * One part of the shoe model as the catalogue lists it: its id (also its purchase id and the name
 * of its screenshot), price (0 = free), the prefix and suffixes of its mesh names, and whether it
 * carries metal or an accessory, which decides the Metal and Accessory colour buttons.
 */
public class PartOfShoe
{
    public int id;
    public int price;
    public string objectName;
    public List<string> listPart = new List<string>();
    public bool hasMetal;
    public bool hasAccessory;
}
