/*
 * Tests the BaseBehavior helpers, the singleton Instance lookup, and the collection extension
 * methods. Probe subclasses BaseBehavior so a test can call its protected animator setters and
 * killCoroutines. NewProbe builds an object, active or inactive, with a rigidbody, a collider and
 * an animator. Animator values land only after frames run, and they never land when the object was
 * inactive at the call or when its coroutines were killed first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class HelperTests
{
    /// <summary>
    /// Exposes the protected helpers so the tests can call them.
    /// </summary>
    class Probe : BaseBehavior
    {
        public void Apply(Animator animator)
        {
            setTrigger(animator, "go");
            setBool(animator, "on", true);
            setFloat(animator, "speed", 2f);
        }

        public void Kill() { killCoroutines(); }
    }

    static Probe NewProbe(bool active, out Animator animator)
    {
        GameObject go = new GameObject("probe");
        // The active state is set before the components are added, so an inactive probe gets its
        // components while inactive.
        go.SetActive(active);
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<BoxCollider2D>();
        animator = go.AddComponent<Animator>();
        return go.AddComponent<Probe>();
    }

    [Fact]
    public void AnimatorParametersApplyOnceItIsInitializedAndAreDroppedOrKilledOtherwise()
    {
        World.Load(0);
        Animator animator, inactiveAnimator, killedAnimator;
        Probe probe = NewProbe(true, out animator);
        // The cached transform, rigidbody and collider properties must be the same objects
        // GetComponent returns.
        Assert.Same(probe.gameObject.transform, probe.transform);
        Assert.Same(probe.GetComponent<Rigidbody2D>(), probe.rigidbody);
        Assert.Same(probe.GetComponent<BoxCollider2D>(), probe.collider);
        probe.Apply(animator);
        // The trigger is not set in the same call; it appears only after two frames run.
        Assert.False(animator.GetBool("go"));
        World.Run(2);
        Assert.True(animator.GetBool("go") && animator.GetBool("on"));
        Assert.Equal(2f, animator.GetFloat("speed"));

        Probe inactive = NewProbe(false, out inactiveAnimator);
        inactive.Apply(inactiveAnimator);
        // Activating the object afterwards does not replay the sets asked for while it was
        // inactive.
        inactive.gameObject.SetActive(true);
        Probe killed = NewProbe(true, out killedAnimator);
        killed.Apply(killedAnimator);
        // Killing coroutines before any frame runs drops the pending sets.
        killed.Kill();
        World.Run(3);
        Assert.False(inactiveAnimator.GetBool("go"));
        Assert.False(killedAnimator.GetBool("go"));
    }

    [Fact]
    public void SingletonInstanceFindsTheLiveObjectAndLooksAgainAfterItIsDestroyed()
    {
        World.Load(1);
        CameraManager first = CameraManager.Instance;
        Assert.Same(UnityEngine.Object.FindObjectOfType(typeof(CameraManager)), first);
        // Reloading scene 1 destroys the first CameraManager; Unity's overloaded == then makes it
        // compare equal to null, and Instance must find the new object.
        World.Load(1);
        Assert.True(first == null);
        Assert.NotSame(first, CameraManager.Instance);
        Assert.True(CameraManager.Instance);
    }

    [Fact]
    public void TheCollectionHelpersGiveWhatTheirCommentsSay()
    {
        // Expected results traced on { 3, 1, 2 }: Range(5, 3) yields 5, 6, 7; Min with only a
        // selector returns int.MaxValue on an empty array, while Min with a comparer throws; First
        // with a predicate that matches nothing returns 0, but First on an empty array throws.
        int[] numbers = { 3, 1, 2 };
        Assert.Equal(new[] { 6, 2, 4 }, numbers.Select(n => n * 2).ToArray());
        var seen = new List<int>();
        IEnumerableExtensions.Range(5, 3).ForEach(seen.Add);
        Assert.Equal(new[] { 5, 6, 7 }, seen);
        Assert.Equal(2, numbers.ElementAt(2));
        Assert.Equal(6, IEnumerableExtensions.Range(5, 3).ElementAt(1));
        Assert.Throws<ArgumentOutOfRangeException>(() => IEnumerableExtensions.Range(0, 2).ElementAt(5));
        Assert.Throws<ArgumentException>(() => new int[0].Min(n => n, (a, b) => a - b));
        Assert.Equal(int.MaxValue, new int[0].Min(n => n));
        Assert.Equal(0, numbers.First(n => n > 5));
        Assert.Throws<InvalidOperationException>(() => new int[0].First());
        Assert.True(numbers.Skip(5).IsEmpty());
        Assert.Equal(new[] { 2, 1, 3 }, numbers.Reverse().ToArray());
        Assert.Equal(new[] { 3 }, numbers.TakeWhile(n => n > 2).ToArray());
        Assert.Equal(new[] { 1, 2 }, numbers.SkipWhile(n => n > 2).ToArray());
        Assert.False(numbers.SequenceEqual(new[] { 3, 1 }));
        // Both 1 and 2 pass n < 3, so the check for exactly one match is false.
        Assert.False(numbers.OneAndOnlyOne(n => n < 3));
        // "b" and "c" tie at length 1, and the first of them wins.
        Assert.Equal("b", new[] { "aa", "b", "c" }.Lowest(s => s.Length));
        // A null entry must not break Contains, Count, IndexOf or SequenceEqual.
        string[] names = { null, "b" };
        Assert.True(names.Skip(0).Contains("b") && names.ConstainsAny(new[] { "b" }));
        Assert.Equal(1, names.Count("b"));
        Assert.Equal(1, names.IndexOf("b"));
        Assert.True(names.SequenceEqual(new string[] { null, "b" }));
        Assert.Equal(2, names.Join(names, s => s, s => s, (a, b) => a).Count());
    }
}
