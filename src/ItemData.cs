using UnityEngine;

/// <summary>
/// An item asset that tasks give as a reward.
/// </summary>
public class ItemData : ScriptableObject
{
}
