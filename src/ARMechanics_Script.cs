using UnityEngine;

/// <summary>
/// Sits on the scene object named "ARMechanics". arEnabled lets marker events through to the
/// Interactable managers, and a touch on an AR object is passed to that object's manager.
/// </summary>
public class ARMechanics_Script : MonoBehaviour
{
    public bool arEnabled;

    void Update()
    {
        // A touch or click casts a ray from the camera through the screen point. The 2D colliders
        // of sprite popups are tried first, then the 3D colliders of models.
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit2D hit2D = Physics2D.GetRayIntersection(ray);
            RaycastHit hit;
            Interactable.Manager manager = null;

            if (hit2D.collider != null)
            {
                manager = hit2D.collider.GetComponent<Interactable.Manager>();
            }
            else if (Physics.Raycast(ray, out hit))
            {
                manager = hit.collider.GetComponent<Interactable.Manager>();
            }

            if (manager != null)
            {
                manager.UserInteractionEvent();
            }
        }
    }
}
