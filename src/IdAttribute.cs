using System;

/// <summary>
/// Marks, for the editor, an int field as the id of an entry in the given database type.
/// </summary>
[AttributeUsage( AttributeTargets.Field )]
public class IdAttribute : Attribute
{
    public IdAttribute( Type _database )
    {
    }
}
