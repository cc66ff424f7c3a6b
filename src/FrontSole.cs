/*
 * Front of the sole; a platform (isPlatform) is the front sole of the lower heels.
 */
public class FrontSole : PartOfShoe
{
    public bool isPlatform;
}
