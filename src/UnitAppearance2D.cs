/*
 * Faces a unit left or right by the sign of its local scale x. Right is the main camera's right
 * vector, captured in Awake, so a main camera must exist then.
 */
using UnityEngine;

public class UnitAppearance2D : UnitAppearance
{
    protected Vector3 Right;
    protected override void Awake()
    {
        base.Awake();
        Right = Camera.main.transform.right;
    }

    public override bool Reverted
    {
        get
        {
            return trans.localScale.x < 0;
        }
        set
        {
            Vector3 s = trans.localScale;
            // Keeps the magnitude and sets only the sign: scale x 2 becomes -2 when value is true.
            s.x = Mathf.Abs(s.x) * (value ? -1 : 1);
            trans.localScale = s;
        }
    }

    public override void TurnToward(Vector3 _position)
    {
        float towardToRight = Vector3.Dot(Right, (_position - trans.position).normalized);
        // A target almost straight along the camera's depth gives a dot near zero and leaves the
        // facing unchanged; a target to the right sets Reverted.
        if (Mathf.Abs(towardToRight) >= 0.001f)
        {
            Reverted = towardToRight > 0;
        }
    }

    public override void OnMove(Vector3 position, float speed = 1)
    {
		IsMoving = true;
        TurnToward(position);
        TriggerState(Hash.idMove);
    }
}
