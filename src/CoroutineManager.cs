/*
 * Gives static access to a CoroutineManager in the scene, found with FindObjectOfType and cached;
 * while none exists, each access searches again and returns null.
 */
using UnityEngine;

public class CoroutineManager : MonoBehaviour
{
    private static CoroutineManager instance;
    public static CoroutineManager Instance
    {
        get
        {
            if(instance == null)
            {
                instance = FindObjectOfType<CoroutineManager>();
            }

            return instance;
        }
    }
}
