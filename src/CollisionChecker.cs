/*
 * Logs when this object starts and stops colliding with another object, and while contact lasts it
 * can log the separation of each contact point every physics step.
 */
using UnityEngine;

public class CollisionChecker : MonoBehaviour
{
    public bool displaySeparation = true;

    void OnCollisionEnter(Collision collision)
    {
        Debug.Log(gameObject.name + " " + collision.gameObject.name + " collision starts");
    }

    void OnCollisionStay(Collision collision)
    {
        // Toggled from the Inspector; a negative separation means the two colliders overlap at
        // that point.
        if (displaySeparation)
        {
            Debug.Log(gameObject.name + " and " + collision.gameObject.name);
            for (int i = 0; i < collision.contacts.Length; i++)
            {
                Debug.Log("contact point " + i + " separation " + collision.contacts[i].separation);
            }
        }
    }

    void OnCollisionExit(Collision collision)
    {
        Debug.Log(this.gameObject.name + " " + collision.gameObject.name + " collision ends");
    }
}
