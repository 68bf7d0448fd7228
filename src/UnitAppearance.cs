/*
 * Base component for a unit's visuals, driving an Animator that Awake finds on the object or its
 * children. States are played by hash, either as triggers or by direct Play. OnMove and OnStop
 * switch between the move state and a random idle state, and a coroutine feeds a random float
 * parameter each second while the unit idles. On the first enable it snapshots the transform
 * hierarchy; each later enable restores that snapshot. It also reapplies the Animator parameters
 * and layer states recorded on the last disable, so a reactivated object resumes its pose.
 * Subclasses decide facing through TurnToward and Reverted.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public abstract class UnitAppearance : MonoBehaviour
{
    public Animator Animator;

    public Transform ScalingNode;

    /// <summary>
    /// When true, TriggerState sets a trigger; when false, it plays the state directly, and only if
    /// layer 0 has that state.
    /// </summary>
    public bool CallWithTriggers;

	public StringHashed OnPauseAnimation;

	protected Transform trans;

    public bool IsMoving;

	[SerializeField]
	public List<StringHashed> idleAnimationStates = new List<StringHashed>();

    private Coroutine randomUpdater;

    private float _speed;

    public List<StringHashed> IdleAnimationStates { get { return idleAnimationStates; } }
    public abstract bool Reverted { get; set; }

    public bool IsAnimatorReady { get { return Animator != null && Animator.isInitialized; } }

    /// <summary>
    /// Looks for the Animator on this object first, then on the first child that has one, inactive
    /// children included. Caches the transform in trans, which later methods rely on, and falls
    /// back to it for ScalingNode.
    /// </summary>
    protected virtual void Awake()
    {
        Animator = GetComponent<Animator>();
        if(!Animator)
        {
            Animator = GetComponentInChildren<Animator>(true);
        }
        trans = transform;
		if(!ScalingNode)
		{
			ScalingNode = trans;
		}
    }

    public virtual void TurnToPlayer()
    {
        // Aims at a point one unit along every world axis from the unit; the facing that results
        // depends on the subclass's TurnToward.
        TurnToward(trans.position + Vector3.one);
    }

	public virtual void TriggerState(int _animNameHash)
	{
		// Calls made before the Animator exists and is initialized are dropped silently.
		if(!IsAnimatorReady)
		{
			return;
		}
        if (CallWithTriggers)
        {
			Animator.SetTrigger(_animNameHash);
        }
        else
        {
			// Only layer 0 is checked, so a state that exists only on another layer is never
			// played here.
			if (Animator.HasState(0, _animNameHash))
            {
				Animator.Play(_animNameHash);
            }
        }
	}
	public virtual void TriggerState(string _animName)
	{
		TriggerState(Animator.StringToHash(_animName));
	}

    /// <summary>
    /// Parents the new instance under the node at local origin, then tweens its scale over 0.75
    /// seconds through 5% and 110% to full size. Returns null if the prefab root has no
    /// UnitAppearance.
    /// </summary>
    public static UnitAppearance Spawn(Transform appearanceNode, Transform appearancePrefab)
    {
        var appearanceObject = Instantiate(appearancePrefab);
        appearanceObject.parent = appearanceNode;
        appearanceObject.localPosition = Vector3.zero;

		TweenScaleMulti.Begin(appearanceObject.gameObject, .75f, appearanceObject.localScale, new [] {Vector3.one * 0.050f, Vector3.one * 1.1f, Vector3.one});

		return appearanceObject.GetComponent<UnitAppearance>();
    }

    public static void Despawn(UnitAppearance appearance)
    {
        if (!appearance) return;
        Destroy(appearance.gameObject);
    }

    public abstract void TurnToward(Vector3 _position);

    public virtual void OnMove(Vector3 position, float speed = 1)
    {
		IsMoving = true;
        TriggerState(Hash.idMove);
    }

    public virtual void OnStop()
    {
        IsMoving = false;
        // Clears a move trigger that has not been consumed yet, so it cannot fire after the unit
        // has stopped.
        if (CallWithTriggers)
        {
            Animator.ResetTrigger(Hash.idMove);
        }
		// Picks a random idle state from the list; with an empty list nothing is played and the
		// random parameter is not updated.
		if(IsAnimatorReady && idleAnimationStates.Count > 0)
		{
			StartRandomUpdater();
			TriggerState(idleAnimationStates.GetRandom().Hash);
		}
    }

    public void StartRandomUpdater()
    {
        if (!IsAnimatorReady)
        {
            return;
        }
		// Restarting replaces any running updater, so only one coroutine writes the random
		// parameter at a time.
		if(randomUpdater != null)
		{
			StopCoroutine(randomUpdater);
		}
		randomUpdater = StartCoroutine(randomUpdateRoutine());
    }

    private IEnumerator randomUpdateRoutine()
    {
        // The do-while sets the parameter at least once even if the unit is already moving. It
        // keeps setting it every second until IsMoving is found true after a wait.
        do {
			Animator.SetFloat(Hash.random, UnityEngine.Random.value);
			yield return new WaitForSeconds(1);
        } while(!IsMoving);
		randomUpdater = null;
    }

    public virtual void OnPause()
    {
		if (string.IsNullOrEmpty(OnPauseAnimation.Value))
		{
			return;
		}
        Animator.Play(OnPauseAnimation.Hash);
    }

    public float CurrentAnimationTime()
    {
        if (!Animator) return 0;
        // Returns the full length in seconds of the current layer-0 state, not the time already
        // played; returns 0 without an Animator.
        return Animator.GetCurrentAnimatorStateInfo(0).length;
    }

    public Coroutine WaitForAnim(bool _precise = false)
    {
		// Callers can yield the returned Coroutine to wait for the current animation.
		return StartCoroutine(_precise ? RWaitForAnimPrecise() : RWaitForAnim());
    }

	IEnumerator RWaitForAnim()
	{
		// Waiting one frame lets a state just started by Play become current. Example: length 2 s
		// at normalizedTime 0.25 gives 2 × 0.75 = 1.5 s.
		yield return null;
		AnimatorStateInfo info = Animator.GetCurrentAnimatorStateInfo(0);
		yield return new WaitForSeconds(info.length * (1 - info.normalizedTime));
	}
	IEnumerator RWaitForAnimPrecise()
	{
		AnimatorStateInfo info = Animator.GetCurrentAnimatorStateInfo(0);
		var animName = info.shortNameHash;
		// Ends only when the layer-0 state changes, so a state that never transitions keeps this
		// waiting.
		while(animName == Animator.GetCurrentAnimatorStateInfo(0).shortNameHash)
		{
			yield return null;
		}
	}

    public float speed
    {
        get
        {
            return _speed;
        }
        set
        {
            _speed = value;
			// Each write is forwarded to the Animator float parameter, so the Animator must be set
			// before speed is assigned.
			Animator.SetFloat(Hash.idSpeed, _speed);
        }
    }

	/// <summary>
	/// Recursive snapshot of a hierarchy: local position, scale and rotation, active flag and
	/// sprite for each node. Children are stored by index.
	/// </summary>
	private class TransformState
	{
		private Vector3 Position;
		private Vector3 Scale;
		private Quaternion Rotation;
		private bool Enabled;
		private bool gotRnd;
		private Sprite UsedSprite;

		private TransformState[] Substates;

		public TransformState(Transform _trans)
		{
			Position = _trans.localPosition;
			Scale = _trans.localScale;
			Rotation = _trans.localRotation;
			Enabled = _trans.gameObject.activeSelf;
			SpriteRenderer rndr = _trans.GetComponent<SpriteRenderer>();
			if(rndr != null)
			{
				// gotRnd records that a renderer existed, so a null sprite is restored as null,
				// while nodes without a renderer are left untouched.
				gotRnd = true;
				UsedSprite = rndr.sprite;
			}
			
			Substates = new TransformState[_trans.childCount];
			for(int i=Substates.Length-1; i>=0; --i)
			{
				Substates[i] = new TransformState(_trans.GetChild(i));
			}
		}

		public void Apply(Transform _tran)
		{
			_tran.localPosition = Position;
			_tran.localScale = Scale;
			_tran.localRotation = Rotation;
			_tran.gameObject.SetActive(Enabled);
			if(gotRnd)
			{
				SpriteRenderer rndr = _tran.GetComponent<SpriteRenderer>();
				if(rndr != null)
				{
					rndr.sprite = UsedSprite;
				}
			}
			
			// Children are matched by index, so the hierarchy must still have at least as many
			// children as when it was captured.
			for(int i=Substates.Length-1; i>=0; --i)
			{
				Substates[i].Apply(_tran.GetChild(i));
			}
		}
	}
	private TransformState cache;

	protected virtual void OnEnable()
	{
		// The first enable only captures the pose. Later enables restore it and Rebind the
		// Animator, which resets its state before the saved values are reapplied.
		if(cache == null)
		{
			cache = new TransformState(transform);
		}
		else
		{
			cache.Apply(trans);
			if(Animator != null)
			{
				Animator.Rebind();
			}
		}

		// m_Parameters exists only after the first OnDisable, so nothing is reapplied before the
		// object has been disabled once.
		if(Animator != null && m_Parameters != null)
		{
			var enumerator = m_Parameters.GetEnumerator();
			while(enumerator.MoveNext())
			{
				var current = enumerator.Current;
				
				switch(current.Value.m_Type)
				{
				case AnimatorControllerParameterType.Bool: Animator.SetBool(current.Key, current.Value.m_Bool); break;
				case AnimatorControllerParameterType.Float: Animator.SetFloat(current.Key, current.Value.m_Float); break;
				case AnimatorControllerParameterType.Int: Animator.SetInteger(current.Key, current.Value.m_Int); break;
				}
			}
			for(int i=0; i<m_LayerStates.Length; ++i)
			{
				// The array index is the layer index, and the saved normalizedTime puts each layer
				// back at the progress it had when disabled.
				Animator.Play(m_LayerStates[i].m_ShortNameHash, i, m_LayerStates[i].m_NormalizedTime);
			}

			// A zero-time update evaluates the restored pose at once instead of on the next frame.
			Animator.Update(0);
		}
	}

	/// <summary>
	/// Holds one parameter's saved value; only the field that matches m_Type is meaningful.
	/// </summary>
	private class AnimatorParameterValue
	{
		public AnimatorControllerParameterType m_Type;
		public float m_Float;
		public bool m_Bool;
		public int m_Int;
	}
	Dictionary<int, AnimatorParameterValue> m_Parameters;

	private class AnimatorLayerState
	{
		public int m_ShortNameHash;
		public float m_NormalizedTime;
	}
	AnimatorLayerState[] m_LayerStates;

	private void Init()
	{
		// Built lazily on the first disable and keyed by parameter name hash. Triggers are
		// skipped, so they are never saved or restored.
		m_Parameters = new Dictionary<int, AnimatorParameterValue>();
		var parameters = Animator.parameters;
		for(int i=parameters.Length-1; i>=0; --i)
		{
			if(parameters[i].type == AnimatorControllerParameterType.Trigger)
			{
				continue;
			}
			var value = new AnimatorParameterValue();
			value.m_Type = parameters[i].type;
			m_Parameters.Add(parameters[i].nameHash, value);
		}
		
		m_LayerStates = new AnimatorLayerState[Animator.layerCount];
		for(int i=0; i<m_LayerStates.Length; ++i)
		{
			m_LayerStates[i] = new AnimatorLayerState();
		}
	}

	protected virtual void OnDisable()
	{
		// Records the current parameter values and layer-0-through-last state hashes and times,
		// which the next OnEnable reapplies after Rebind.
		if(Animator != null && m_Parameters == null)
		{
			Init();
		}
		if(Animator != null)
		{
			var enumerator = m_Parameters.GetEnumerator();
			while(enumerator.MoveNext())
			{
				var current = enumerator.Current;
				
				switch(current.Value.m_Type)
				{
				case AnimatorControllerParameterType.Bool: current.Value.m_Bool = Animator.GetBool(current.Key); break;
				case AnimatorControllerParameterType.Float: current.Value.m_Float = Animator.GetFloat(current.Key); break;
				case AnimatorControllerParameterType.Int: current.Value.m_Int = Animator.GetInteger(current.Key); break;
				}
			}
			for(int i=0; i<m_LayerStates.Length; ++i)
			{
				var state = Animator.GetCurrentAnimatorStateInfo(i);
				m_LayerStates[i].m_ShortNameHash = state.shortNameHash;
				m_LayerStates[i].m_NormalizedTime = state.normalizedTime;
			}
		}
	}
}
