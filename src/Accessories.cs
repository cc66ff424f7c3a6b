using UnityEngine;

/*
 * A ribbon or rhinestone of the catalogue (name = its template under Decorations and its sprite),
 * and, inside a saved design, one placed copy with its local position, angles, scale and the mesh
 * it sits on.
 */
public class Accessories
{
    public int id;
    public int price;
    public string name;
    public int idOfColor;
    public Vector3 position;
    public Vector3 rotation;
    public Vector3 scale = new Vector3(1, 1, 1);
    public string meshName;
}
