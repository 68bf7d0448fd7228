using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AppearanceTests : Scene
{
    UnitAppearance2D Unit(out Animator animator)
    {
        var go = new GameObject("Unit");
        go.transform.localScale = new Vector3(2, 2, 2);
        animator = Animated(new GameObject("Body") { transform = { parent = go.transform } }, "idle", "idle2", "move", "pause");
        animator.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite();
        var unit = go.AddComponent<UnitAppearance2D>();
        unit.idleAnimationStates.Add("idle");
        unit.idleAnimationStates.Add("idle2");
        unit.OnPauseAnimation = "pause";
        return unit;
    }

    [Fact]
    public void Unit2DTurnsMovesStopsAndPauses()
    {
        var unit = Unit(out var animator);
        Assert.Same(animator, unit.Animator);
        unit.TurnToward(new Vector3(5, 0));
        Assert.True(unit.Reverted);
        Assert.Equal(-2, unit.transform.localScale.x);
        unit.TurnToward(new Vector3(0, 0, 5));
        Assert.True(unit.Reverted);
        unit.TurnToward(new Vector3(-5, 0));
        Assert.Equal(2, unit.transform.localScale.x);

        unit.OnMove(new Vector3(5, 0));
        Assert.Equal("move", State(animator));
        Assert.True(unit.IsMoving && unit.Reverted);
        unit.OnStop();
        Assert.Contains(State(animator), new[] { "idle", "idle2" });
        var randoms = new HashSet<float>();
        for (int i = 0; i < 3; i++, Frames(61)) randoms.Add(animator.GetFloat(Hash.random));
        Assert.Equal(3, randoms.Count);
        unit.OnPause();
        Assert.Equal("pause", State(animator));
        unit.speed = 2;
        Assert.Equal(2, animator.GetFloat(Hash.idSpeed));
    }

    [Fact]
    public void StatesFollowTheModeAndTheController()
    {
        var unit = Unit(out var animator);
        unit.TriggerState("unknown");
        Assert.Equal("idle", State(animator));
        unit.OnPauseAnimation = "";
        unit.OnPause();
        Assert.Equal("idle", State(animator));

        unit.CallWithTriggers = true;
        unit.OnMove(Vector3.zero);
        Assert.True(animator.GetBool(Hash.idMove));
        Assert.Equal("idle", State(animator));
        unit.OnStop();
        Assert.False(animator.GetBool(Hash.idMove));

        // Before the Animator has a controller nothing is played or set.
        var bareObject = new GameObject("Bare");
        bareObject.AddComponent<Animator>();
        var bare = bareObject.AddComponent<UnitAppearance2D>();
        bare.idleAnimationStates.Add("idle");
        bare.TriggerState("move");
        bare.OnStop();
        Frames(2);
    }

    [Fact]
    public void RandomUpdaterStopsOnceTheUnitMoves()
    {
        var unit = Unit(out var animator);
        unit.OnStop();
        unit.OnMove(Vector3.zero);
        float random = animator.GetFloat(Hash.random);
        Frames(200);
        Assert.Equal(random, animator.GetFloat(Hash.random));
    }

    [Fact]
    public void WaitForAnimWaitsOutTheStateOrItsChange()
    {
        var unit = Unit(out var animator);
        animator.Play("pause");
        var waiter = new GameObject("Waiter").AddComponent<Waiter>();
        waiter.Wait(unit.WaitForAnim());
        Frames(100);
        Assert.False(waiter.done);
        Frames(30);
        Assert.True(waiter.done);

        waiter.done = false;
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
        var prefab = new GameObject("Prefab");
        prefab.transform.localScale = new Vector3(2, 2, 2);
        prefab.transform.localPosition = new Vector3(5, 5);
        var prefabUnit = prefab.AddComponent<UnitAppearance2D>();
        var node = new GameObject("Node");
        node.transform.localPosition = new Vector3(3, 1);

        var unit = UnitAppearance.Spawn(node.transform, prefab.transform);
        Assert.NotSame(prefabUnit, unit);
        Assert.Same(node.transform, unit.transform.parent);
        Assert.Equal(new Vector3(3, 1), unit.transform.position);
        Assert.Equal(0.1f, unit.transform.localScale.x, 4);
        float peak = 0;
        for (int i = 0; i < 50; i++, Frames(1)) peak = System.Math.Max(peak, unit.transform.localScale.x);
        Assert.InRange(peak, 2.15f, 2.2001f);
        Assert.Equal(new Vector3(2, 2, 2), unit.transform.localScale);

        UnitAppearance.Despawn(unit);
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

        Assert.Equal(Vector3.zero, body.transform.localPosition);
        Assert.True(body.activeSelf);
        Assert.Same(sprite, body.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(3, animator.GetFloat(Hash.idSpeed));
        Assert.False(animator.GetBool(Hash.idMove));
        Assert.Equal("pause", State(animator));
        Assert.Equal(0.25f, animator.GetCurrentAnimatorStateInfo(0).normalizedTime);
    }

    [Fact]
    public void MecanimCarPicksClipAndPace()
    {
        var car = new GameObject("Car");
        var animator = Animated(car, "stoit_levo", "stoit_pravo", "edet_levo", "edet_pravo");
        var look = car.AddComponent<UnitAppearance2DCarMechanim>();
        look.OnMove(new Vector3(-0.01f, -0.01f), 3);
        Assert.Equal("edet_levo", State(animator));
        Assert.Equal(60 * 0.01f * System.MathF.Sqrt(2) / 3, animator.speed, 4);
        look.OnStop();
        Assert.Equal("stoit_levo", State(animator));
        Assert.Equal(1, animator.speed);
        look.OnMove(new Vector3(-0.01f, -0.01f), 3);
        look.TriggerState("edet_pravo");
        Assert.Equal(1, animator.speed);
    }

    [Fact]
    public void MecanimCarFacesFourDiagonalsAndGuardsItsAnimator()
    {
        var car = new GameObject("Car");
        var animator = Animated(car, "stoit_levo", "stoit_pravo", "edet_levo", "edet_pravo");
        var look = car.AddComponent<UnitAppearance2DCarMechanim>();
        foreach (var (x, y, clip, reverted) in new[] { (-1, -1, "edet_levo", false), (1, -1, "edet_levo", true), (-1, 1, "edet_pravo", true), (1, 1, "edet_pravo", false) })
        {
            look.OnMove(new Vector3(x, y), 3);
            Assert.Equal((clip, reverted), (State(animator), look.Reverted));
        }
        Assert.Equal(1, animator.speed);
        look.OnMove(new Vector3(0.01f, 0), 0);
        Assert.Equal(0.2f, animator.speed, 4);

        animator.controller = null;
        look.OnMove(new Vector3(5, 5), 3);
        look.OnStop();
        Assert.Equal(0.2f, animator.speed, 4);
    }

    [Fact]
    public void SpineUnitAndCarPlayClipsByName()
    {
        var unitObject = new GameObject("SpineUnit");
        var skeleton = unitObject.AddComponent<SkeletonAnimation>();
        var unit = unitObject.AddComponent<UnitAppearance2DSpine>();
        unit.idleAnimationStates.Add("idle");
        unit.OnPauseAnimation = "sit";
        unit.OnMove(Vector3.right);
        Assert.Equal("walk", skeleton.AnimationName);
        unit.OnStop();
        Assert.Equal("idle", skeleton.AnimationName);
        unit.OnPause();
        Assert.Equal("sit", skeleton.AnimationName);
        unit.TriggerState("jump");
        Assert.Equal("jump", skeleton.AnimationName);
        unit.TriggerState(Hash.idMove);
        Assert.Equal("jump", skeleton.AnimationName);
        Assert.Contains("Warning: Can't play animation by hash while using Spine. Object: SpineUnit", Output);

        var carObject = new GameObject("SpineCar");
        var carSkeleton = carObject.AddComponent<SkeletonAnimation>();
        var car = carObject.AddComponent<UnitAppearance2DCarSpine>();
        car.OnMove(new Vector3(-1, -1));
        Assert.Equal("edet_levo", carSkeleton.AnimationName);
        car.OnMove(new Vector3(1, 1));
        Assert.Equal("edet_pravo", carSkeleton.AnimationName);
        car.OnStop();
        Assert.Equal("stoit_pravo", carSkeleton.AnimationName);
        Camera.main.transform.localRotation = new Quaternion(0, 0, 0.6f, 0.8f);
        Frames(1);
        Assert.Equal(Camera.main.transform.rotation, carObject.GetComponent<Billboard>().transform.rotation);
    }
}
