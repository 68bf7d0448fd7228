using UnityEngine;

/// <summary>
/// Marks the chest object inside an entity's view.
/// </summary>
public class Chest : MonoBehaviour
{
}
