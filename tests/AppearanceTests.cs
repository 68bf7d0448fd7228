/*
 * Drives the 2D unit appearances in a scene: the sprite unit with an Animator, the Mecanim and
 * Spine cars, and the Spine unit. Most tests build a unit with the Unit or Car helper, call its
 * turn, move, stop, pause and trigger methods, and then read back the animator state, its
 * parameters or the transform. Frames is called between steps wherever a result depends on
 * per-frame work, such as the random idle value, the spawn scale-up or a wait on an animation.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AppearanceTests : Scene
{
    /// <summary>
    /// Builds a unit scaled 2 on every axis with an animated Body child that has idle, idle2, move
    /// and pause states. Idle and idle2 form the idle set and pause is the pause clip, so the x
    /// scale of 2 is what turning flips.
    /// </summary>
    UnitAppearance2D Unit(out Animator animator)
    {
        var go = new GameObject("Unit") { transform = { localScale = new Vector3(2, 2, 2) } };
        animator = Animated(new GameObject("Body") { transform = { parent = go.transform } }, "idle", "idle2", "move", "pause");
        animator.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite();
        var unit = go.AddComponent<UnitAppearance2D>();
        unit.idleAnimationStates.AddRange(new StringHashed[] { "idle", "idle2" });
        unit.OnPauseAnimation = "pause";
        return unit;
    }

    [Fact]
    public void Unit2DTurnsMovesStopsAndPauses()
    {
        var unit = Unit(out var animator);
        unit.TurnToward(new Vector3(5, 0));
        // Turning toward a positive x flips the x scale from 2 to -2.
        Assert.Equal(-2, unit.transform.localScale.x);
        unit.TurnToward(new Vector3(0, 0, 5));
        // A target with zero x is expected to leave the unit reverted, as the rightward turn left
        // it.
        Assert.True(unit.Reverted);
        unit.TurnToward(new Vector3(-5, 0));
        Assert.Equal(2, unit.transform.localScale.x);

        unit.OnMove(new Vector3(5, 0));
        Assert.Equal(("move", true, true), (State(animator), unit.IsMoving, unit.Reverted));
        unit.OnStop();
        Assert.Contains(State(animator), new[] { "idle", "idle2" });
        var randoms = new HashSet<float>();
        // Samples are taken at frames 0, 61 and 122, since the frame step runs after each Add;
        // three distinct values show the random parameter changes between them.
        for (int i = 0; i < 3; i++, Frames(61)) randoms.Add(animator.GetFloat(Hash.random));
        Assert.Equal(3, randoms.Count);
        unit.OnPause();
        // Speed set after the pause is expected to reach the animator's speed parameter as 2.
        unit.speed = 2;
        Assert.Equal(("pause", 2f), (State(animator), animator.GetFloat(Hash.idSpeed)));
    }

    [Fact]
    public void StatesFollowTheModeTheControllerAndReadiness()
    {
        var unit = Unit(out var animator);
        // An unknown state name and a pause with an empty pause clip are both expected to leave
        // the animator on idle.
        unit.TriggerState("unknown");
        unit.OnPauseAnimation = "";
        unit.OnPause();
        Assert.Equal("idle", State(animator));

        unit.CallWithTriggers = true;
        // In trigger mode, moving sets the move parameter instead of playing the move state, and
        // stopping clears it.
        unit.OnMove(Vector3.zero);
        Assert.Equal(("idle", true), (State(animator), animator.GetBool(Hash.idMove)));
        unit.OnStop();
        Assert.False(animator.GetBool(Hash.idMove));

        // With no controller the Animator is not ready: nothing may be played or set.
        animator.controller = null;
        unit.CallWithTriggers = false;
        unit.TriggerState("move");
        unit.OnStop();
        // Two frames let any per-frame work run against the animator without a controller; the
        // test passes as long as nothing throws.
        Frames(2);
    }

    [Fact]
    public void RandomUpdaterStopsOnceTheUnitMoves()
    {
        var unit = Unit(out var animator);
        unit.OnStop();
        unit.OnMove(Vector3.zero);
        float random = animator.GetFloat(Hash.random);
        // Moving after a stop is expected to halt the random updater, so the value read before 200
        // frames is still there after them.
        Frames(200);
        Assert.Equal(random, animator.GetFloat(Hash.random));
    }

    [Fact]
    public void WaitForAnimWaitsOutTheStateOrItsChange()
    {
        var unit = Unit(out var animator);
        animator.Play("pause");
        var waiter = new GameObject("Waiter").AddComponent<Waiter>();
        // Without an argument the wait runs out with the pause state: it is still pending at frame
        // 100 and finished by frame 130.
        waiter.Wait(unit.WaitForAnim());
        Frames(100);
        Assert.False(waiter.done);
        Frames(30);
        Assert.True(waiter.done);

        waiter.done = false;
        // With true the wait is for a change of state instead, so 300 frames pass without it
        // finishing, and it finishes one frame after the switch to idle.
        waiter.Wait(unit.WaitForAnim(true));
        Frames(300);
        Assert.False(waiter.done);
        animator.Play("idle");
        Frames(1);
        Assert.True(waiter.done);
    }

    [Fact]
    public void SpawnScalesTheCopyInUnderTheNode()
    {
        var prefab = new GameObject("Prefab") { transform = { localScale = new Vector3(2, 2, 2), localPosition = new Vector3(5, 5) } };
        var prefabUnit = prefab.AddComponent<UnitAppearance2D>();
        var node = new GameObject("Node") { transform = { localPosition = new Vector3(3, 1) } };

        // The spawned copy is a new instance parented to the node at the node's position (3, 1),
        // not the prefab's (5, 5).
        var unit = UnitAppearance.Spawn(node.transform, prefab.transform);
        Assert.NotSame(prefabUnit, unit);
        Assert.Equal((node.transform, new Vector3(3, 1)), (unit.transform.parent, unit.transform.position));
        // It starts at a scale of 0.1, peaks at about 2.2 within 50 frames, which is roughly 10%
        // over the prefab's 2, and then settles at exactly 2.
        Assert.Equal(0.1f, unit.transform.localScale.x, 4);
        float peak = 0;
        for (int i = 0; i < 50; i++, Frames(1)) peak = System.Math.Max(peak, unit.transform.localScale.x);
        Assert.InRange(peak, 2.15f, 2.2001f);
        Assert.Equal(new Vector3(2, 2, 2), unit.transform.localScale);
        // A flip made after the scale-up must survive a further frame, so the spawn animation is
        // expected to leave the facing alone.
        unit.Reverted = true;
        Frames(1);
        Assert.True(unit.Reverted);

        UnitAppearance.Despawn(unit);
        // A destroyed Unity object compares as false. Despawning null must not throw, and spawning
        // from an object without an appearance component returns null.
        Assert.False(unit.gameObject);
        UnitAppearance.Despawn(null);
        Assert.Null(UnitAppearance.Spawn(node.transform, new GameObject("Plain").transform));
    }

    [Fact]
    public void PoseComesBackAfterDisableAndEnable()
    {
        var unit = Unit(out var animator);
        var body = animator.gameObject;
        var sprite = body.GetComponent<SpriteRenderer>().sprite;
        animator.Play("pause");
        animator.Update(0.5f);
        unit.speed = 3;
        animator.SetTrigger(Hash.idMove);

        unit.gameObject.SetActive(false);
        body.transform.localPosition = new Vector3(4, 4);
        body.SetActive(false);
        body.GetComponent<SpriteRenderer>().sprite = new Sprite();
        unit.gameObject.SetActive(true);

        // While the unit was disabled, the body was moved, hidden and given another sprite.
        // Re-enabling is expected to undo all three, keep the speed and the pause state at its
        // time, and clear the pending move trigger.
        Assert.Equal((Vector3.zero, true, sprite), (body.transform.localPosition, body.activeSelf, body.GetComponent<SpriteRenderer>().sprite));
        Assert.Equal((3f, false), (animator.GetFloat(Hash.idSpeed), animator.GetBool(Hash.idMove)));
        Assert.Equal(("pause", 0.25f), (State(animator), animator.GetCurrentAnimatorStateInfo(0).normalizedTime));
    }

    UnitAppearance2DCarMechanim Car(out Animator animator)
    {
        var car = new GameObject("Car");
        // The Animator sits on the car's own object, with the four clips the car switches between.
        animator = Animated(car, "stoit_levo", "stoit_pravo", "edet_levo", "edet_pravo");
        return car.AddComponent<UnitAppearance2DCarMechanim>();
    }

    [Fact]
    public void MecanimCarPicksClipAndPace()
    {
        var car = Car(out var animator);
        car.OnMove(new Vector3(-0.01f, -0.01f), 3);
        Assert.Equal("edet_levo", State(animator));
        // The expected paces fit 20 times the step length, capped at 1: a step of 0.01·√2 gives
        // 0.2·√2, a step of 0.01 gives 0.2 and a step of √2 gives 1.
        Assert.Equal(0.2f * System.MathF.Sqrt(2), animator.speed, 4);
        car.OnStop();
        // Stopping plays the stoit clip for the side last driven and resets the pace to 1.
        Assert.Equal(("stoit_levo", 1f), (State(animator), animator.speed));
    }

    [Fact]
    public void MecanimCarFacingsSpeedRulesAndReadiness()
    {
        var car = Car(out var animator);
        // The sign of y picks the clip, negative for edet_levo and positive for edet_pravo, and
        // the car is reverted exactly when x and y have opposite signs.
        foreach (var (x, y, clip, reverted) in new[] { (-1, -1, "edet_levo", false), (1, -1, "edet_levo", true), (-1, 1, "edet_pravo", true), (1, 1, "edet_pravo", false) })
        {
            car.OnMove(new Vector3(x, y), 3);
            Assert.Equal((clip, reverted, 1f), (State(animator), car.Reverted, animator.speed));
        }
        car.OnMove(new Vector3(0.01f, 0), 0);
        Assert.Equal(0.2f, animator.speed, 4);
        car.TriggerState("stoit_levo");
        // Triggering a state by name resets the pace to 1.
        Assert.Equal(1, animator.speed);

        car.OnMove(new Vector3(0.01f, 0), 0);
        animator.controller = null;
        car.OnMove(new Vector3(5, 5), 3);
        car.OnStop();
        // Once the controller is gone, moving and stopping leave the pace at the 0.2 set before.
        Assert.Equal(0.2f, animator.speed, 4);
    }

    [Fact]
    public void SpineUnitAndCarPlayClipsByName()
    {
        var skeleton = new GameObject("SpineUnit").AddComponent<SkeletonAnimation>();
        var unit = skeleton.gameObject.AddComponent<UnitAppearance2DSpine>();
        unit.idleAnimationStates.Add("idle");
        unit.OnPauseAnimation = "sit";
        var clips = new List<string>();
        // The Spine unit plays clips by name: walk for moving, the idle set on stop and the pause
        // clip on pause.
        unit.OnMove(Vector3.right);
        clips.Add(skeleton.AnimationName);
        unit.OnStop();
        clips.Add(skeleton.AnimationName);
        unit.OnPause();
        clips.Add(skeleton.AnimationName);
        unit.TriggerState("jump");
        // A hash cannot name a Spine clip, so this call only logs a warning and jump keeps
        // playing.
        unit.TriggerState(Hash.idMove);
        clips.Add(skeleton.AnimationName);
        Assert.Equal(new[] { "walk", "idle", "sit", "jump" }, clips);
        Assert.Contains("Warning: Can't play animation by hash while using Spine. Object: SpineUnit", Output);

        var carSkeleton = new GameObject("SpineCar").AddComponent<SkeletonAnimation>();
        var car = carSkeleton.gameObject.AddComponent<UnitAppearance2DCarSpine>();
        car.OnMove(new Vector3(-1, -1));
        Assert.Equal("edet_levo", carSkeleton.AnimationName);
        car.OnMove(new Vector3(1, 1));
        // Stopping after driving toward (1, 1) is expected to pick stoit_pravo, the side of the
        // last move.
        car.OnStop();
        Assert.Equal("stoit_pravo", carSkeleton.AnimationName);
        Camera.main.transform.localRotation = new Quaternion(0, 0, 0.6f, 0.8f);
        Frames(1);
        // After one frame the car's Billboard is expected to match the camera's world rotation.
        Assert.Equal(Camera.main.transform.rotation, car.GetComponent<Billboard>().transform.rotation);
    }
}
