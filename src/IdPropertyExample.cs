/*
 * At Start, prints the name of the unit whose id this field holds.
 */
using UnityEngine;

public class IdPropertyExample : MonoBehaviour
{
    [IdAttribute( typeof( UnitDatabase ) )] public int  id;

    void Start()
    {
        print( DataManager.units[id].name );
    }
}
