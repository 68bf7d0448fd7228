using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list of entries looked up by id. Subclasses name the categories that entries keep as a byte.
/// </summary>
public abstract class Database : ScriptableObject
{
    public List<DatabaseEntry> entries = new List<DatabaseEntry>();

    public DatabaseEntry this[int id] { get { return entries.Find( e => e.id == id ); } }

    public abstract string GetCategory( byte _index );
}

[Serializable]
public abstract class DatabaseEntry
{
    public int id;
    public string name;

    public abstract List<ScriptableObject> ComponentList();
    public abstract string GetCategoryKey();
    public abstract byte GetCategoryID();
    public abstract void SetCategory( byte _categoryID );
}
