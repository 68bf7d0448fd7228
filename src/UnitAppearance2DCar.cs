/*
 * Adds vertical facing for a car that has separate art for moving toward and away from the camera.
 * IsDown records whether the last target lay below along the camera's up vector.
 */
using UnityEngine;

public class UnitAppearance2DCar : UnitAppearance2D
{
    protected Vector3 Up;
    protected bool IsDown = true;

    public StringHashed AnimFwdMove = "edet_levo";
    public StringHashed AnimBackMove = "edet_pravo";
    public StringHashed AnimFwdIdle = "stoit_levo";
    public StringHashed AnimBackIdle = "stoit_pravo";

    protected override void Awake()
    {
        base.Awake();            
        Up = Camera.main.transform.up;
    }

    public override void TurnToward(Vector3 targetPosition)
    {
        Vector3 toward = targetPosition - trans.position;
        float towardToRight = Vector3.Dot(Right, toward);
        float towardToUp = Vector3.Dot(Up, toward);
        // The vector is not normalized here, so the 0.001 threshold applies to world distance
        // along each axis.
        if (Mathf.Abs(towardToRight) >= 0.001f || Mathf.Abs(towardToUp) >= 0.001f)
        {
            IsDown = towardToUp < 0;
            // Parsed as (towardToRight > 0) ^ (!IsDown). Target right and below: true ^ false =
            // true. Target right and above: true ^ true = false.
            Reverted = towardToRight > 0 ^ !IsDown;
        }
    }
}
