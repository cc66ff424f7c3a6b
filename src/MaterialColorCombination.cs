using System.Collections.Generic;

/*
 * A pair of palette colour ids; the same id twice makes a one-colour pair.
 */
public class MaterialColorCombination
{
    public int id;
    public int price;
    public List<int> colorCobinationIds = new List<int>();

    public MaterialColorCombination()
    {
    }

    public MaterialColorCombination(List<int> colorCobinationIds)
    {
        this.colorCobinationIds = colorCobinationIds;
    }

    public MaterialColorCombination(int id, List<int> colorCobinationIds)
    {
        this.id = id;
        this.colorCobinationIds = colorCobinationIds;
    }
}
