using System.Collections.Generic;

/*
 * Front part of the shoe (the whole upper of a boot): middleName names the side meshes of the back
 * part, listPartMiddle its own middle meshes, large marks a tall boot for the camera.
 */
public class FrontShoe : PartOfShoe
{
    public string typeOfShoes;
    public string middleName;
    public List<string> listPartMiddle = new List<string>();
    public bool pointy;
    public bool large;
}
