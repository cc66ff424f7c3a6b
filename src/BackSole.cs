/*
 * Back of the sole with the heel.
 */
public class BackSole : PartOfShoe
{
}
