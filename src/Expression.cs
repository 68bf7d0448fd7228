using System;

/// <summary>
/// A formula kept as text, for example "P * C".
/// </summary>
[Serializable]
public class Expression
{
    public string Formula;

    public Expression( string _formula )
    {
        Formula = _formula;
    }
}

/// <summary>
/// Names an argument that the formula in the field may use, with its default value.
/// </summary>
[AttributeUsage( AttributeTargets.Field, AllowMultiple = true )]
public class ExpressionArgumentAttribute : Attribute
{
    public readonly string Name;
    public readonly float Default;
    public readonly string Description;

    public ExpressionArgumentAttribute( string _name, float _default, string _description )
    {
        Name = _name;
        Default = _default;
        Description = _description;
    }
}
