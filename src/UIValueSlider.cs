using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a value against maxValue; subclasses draw it in SetValue.
/// </summary>
public abstract class UIValueSlider : MonoBehaviour
{
    public int maxValue;
    public bool showAsPercentage;
    public Text countText;

    private int mValue;

    public int value
    {
        get { return mValue; }
        set
        {
            mValue = value;
            SetValue( value );
        }
    }

    protected abstract void SetValue( int _value );
}
