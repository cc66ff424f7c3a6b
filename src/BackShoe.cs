/*
 * Back part of a regular shoe or sandal; with middleRight/middleLeft it also shows the side meshes
 * named after the front part's middleName.
 */
public class BackShoe : PartOfShoe
{
    public string typeOfShoes;
    public bool middleRight;
    public bool middleLeft;
}
