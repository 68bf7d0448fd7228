/*
 * Awake publishes the object as Map.mapObject; the last map to wake wins.
 */
using UnityEngine;

public class Map : MonoBehaviour
{
    public static GameObject mapObject;

    void Awake()
    {
        mapObject = gameObject;
    }
}
