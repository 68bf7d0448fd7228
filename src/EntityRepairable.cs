using UnityEngine;

/// <summary>
/// An entity whose view is its own GameObject: enabling and disabling it show and hide the view.
/// </summary>
public class EntityRepairable : MonoBehaviour
{
    public GameObject ViewObject { get { return gameObject; } }

    void OnEnable()
    {
        OnViewEnable();
    }

    void OnDisable()
    {
        OnViewDisable();
    }

    protected virtual void OnViewEnable()
    {
    }

    protected virtual void OnViewDisable()
    {
    }
}
