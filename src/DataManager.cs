using UnityEngine;

/// <summary>
/// Publishes the databases that the scene references, so that code can reach them statically.
/// </summary>
public class DataManager : MonoBehaviour
{
    public static UnitDatabase units;
    public static TaskDatabase tasks;

    [SerializeField] private UnitDatabase unitDatabase;
    [SerializeField] private TaskDatabase taskDatabase;

    void Awake()
    {
        units = unitDatabase;
        tasks = taskDatabase;
    }
}
