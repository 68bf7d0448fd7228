using System;

/// <summary>
/// Marks an int field as the id of an entry in the given database type.
/// </summary>
[AttributeUsage( AttributeTargets.Field )]
public class IdAttribute : Attribute
{
    public readonly Type Database;

    public IdAttribute( Type _database )
    {
        Database = _database;
    }
}
