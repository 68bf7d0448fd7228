/*
 * Unit entry with an appearance Transform and one stat list per level. Its category members are
 * fixed: every unit reports key "none" and ID 0, SetCategory changes nothing, and ComponentList
 * returns null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Mimenia.SDK.Quests;

[Serializable]
public class UnitData : DatabaseEntry
{
    public Transform                appearance;
    public List<UnitLevelData>      levels = new List<UnitLevelData>();

    public override List<ScriptableObject> ComponentList()
    {
        return null;
    }

    public override string GetCategoryKey()
    {
        return "none";
    }

    public override byte GetCategoryID()
    {
        return 0;
    }

    public override void SetCategory(byte _categoryID)
    {
    }
}

[Serializable]
public class UnitLevelData
{
    public List<Stat> stats = new List<Stat>();
}
