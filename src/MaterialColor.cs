using UnityEngine;

/*
 * A colour of the palette; ids -1 to -8 are the per-part reset colours added at start.
 */
public class MaterialColor
{
    public int id;
    public Color color;

    public MaterialColor()
    {
    }

    public MaterialColor(Color color)
    {
        this.color = color;
    }

    public MaterialColor(int id, Color color)
    {
        this.id = id;
        this.color = color;
    }
}
