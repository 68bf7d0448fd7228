using UnityEngine;

/// <summary>
/// Keeps the object turned as the camera is.
/// </summary>
public class Billboard : MonoBehaviour
{
    void LateUpdate()
    {
        transform.rotation = Camera.main.transform.rotation;
    }
}
