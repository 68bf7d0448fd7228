/*
 * Unit database: the indexer matches entries by their id field and returns null when none matches
 * or the match is not UnitData; every category is named "Main".
 */
using UnityEngine;

public class UnitDatabase : Database
{
    new public UnitData this[int id]
    {
        get 
        {
            return entries.Find( (DatabaseEntry e)=> { return e.id == id; } ) as UnitData;
        }
    }

    static public UnitDatabase instance
    {
        get { return DataManager.units; }
    }

    override public string GetCategory(byte _index)
    {
        return "Main";
    }
}
