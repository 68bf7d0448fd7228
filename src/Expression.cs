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
/// Names, for the editor, an argument that the formula in the field may use, with its default value.
/// </summary>
[AttributeUsage( AttributeTargets.Field, AllowMultiple = true )]
public class ExpressionArgumentAttribute : Attribute
{
    public ExpressionArgumentAttribute( string _name, float _default, string _description )
    {
    }
}
