/*
 * Awake publishes this component as Train.instance, overwritten by any later one.
 */
using UnityEngine;

public class Train : MonoBehaviour
{
    public static Train instance;

    public bool unlocked;

    void Awake()
    {
        instance = this;
    }
}
