using UnityEngine;

/*
 * Turns the shoe (RotationHolder) around its vertical axis while the mouse drags; true in
 * disableRotationOfModel means the rotation is allowed.
 */
public class RotationOfModel : MonoBehaviour
{
    public bool disableRotationOfModel = true;
    public float speed = 0.5f;
    float lastX;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            lastX = Input.mousePosition.x;
        }
        else if (Input.GetMouseButton(0))
        {
            if (disableRotationOfModel && !GlobalVariables.disableGUI)
            {
                transform.Rotate(new Vector3(0, 1, 0), (lastX - Input.mousePosition.x) * speed, Space.World);
            }
            lastX = Input.mousePosition.x;
        }
    }
}
