/*
 * Base component for other behaviours: it caches the Transform, Rigidbody2D and Collider2D lookups
 * behind properties that hide the inherited ones. It also sets Animator parameters through MEC
 * coroutines that wait until the animator is initialized. Awake gives each instance a random id
 * that tags all of its coroutines, so killCoroutines cancels every pending parameter change of
 * that object only.
 */
using System;
using UnityEngine;
using MEC;
using System.Collections.Generic;

public class BaseBehavior : MonoBehaviour
{

    /// <summary>
    /// Static, so one value is shared by every subclass instance.
    /// </summary>
    protected static bool lockInterface = false;
    private Transform _transform;

    [HideInInspector]
    public new Transform transform
    {
        get
        {
            if (_transform == null)
            {
                _transform = GetComponent<Transform>();
            }
            return _transform;
        }
    }
    
    private Rigidbody2D _rigidbody;
    [HideInInspector]
    public new Rigidbody2D rigidbody
    {
        get
        {
            if (_rigidbody == null)
            {
                _rigidbody = GetComponent<Rigidbody2D>();
            }
            return _rigidbody;
        }
    }

    private Collider2D _collider;
    [HideInInspector]
    public new Collider2D collider
    {
        get
        {
            // The this != null test uses Unity's destroyed-object check, so a destroyed component
            // returns the cached value or null instead of calling GetComponent.
            if (_collider == null && this != null)
            {
                _collider = GetComponent<Collider2D>();
            }

            return _collider;
        }
    }

    protected string guid;

    /// <summary>
    /// Subclasses that override Awake must call this one, or guid stays unset when coroutines are
    /// tagged with it.
    /// </summary>
    protected virtual void Awake()
    {
        guid = Guid.NewGuid().ToString();
    }

    protected void setTrigger(Animator animator, string trigger)
    {
        // On an inactive object the request is dropped, not queued for later.
        if (gameObject.activeInHierarchy)
        {
            Timing.RunCoroutine(_setTrigger(animator, trigger), guid);
        }
    }

    private IEnumerator<float> _setTrigger(Animator animator, string trigger)
    {
        // Yields one frame at a time until the animator can accept parameters.
        while (!animator.isInitialized)
        {
            yield return 0;
        }

        animator.SetTrigger(trigger);
    }

    protected void setFloat(Animator animator, string trigger, float value)
    {
        if (gameObject.activeInHierarchy)
        {
            Timing.RunCoroutine(_setFloat(animator, trigger, value), guid);
        }
    }

    private IEnumerator<float> _setFloat(Animator animator, string trigger, float value)
    {
        while (!animator.isInitialized)
        {
            yield return 0;
        }

        animator.SetFloat(trigger, value);
    }

    protected void setBool(Animator animator, string trigger, bool flag)
    {
        if (gameObject.activeInHierarchy)
        {
            Timing.RunCoroutine(_setBool(animator, trigger, flag), guid);
        }
    }

    private IEnumerator<float> _setBool(Animator animator, string trigger, bool flag)
    {
        while (!animator.isInitialized)
        {
            yield return 0;
        }

        animator.SetBool(trigger, flag);
    }

    protected void killCoroutines()
    {
        Timing.KillCoroutines(guid);
    }
}
