/*
 * Checks that random faces, their look-alikes and random bodies show the sprites and features
 * their generating flags call for. Spawn draws a face from the pool. AssertShownAsFlagged ties
 * each flag in face.component to the enabled state of one renderer and ties the eyes to one index
 * shared by the open and close sprite lists. AssertSameFlags compares two faces flag by flag. Some
 * tests load a scene and run a frame so the scene builds its own faces; others reseed Random on
 * each iteration and build faces directly, so every seed gives a repeatable head.
 */
using DarkTonic.CoreGameKit;
using UnityEngine;
using Xunit;

public class FaceTests
{
    /// <summary>
    /// Spawns at the origin with no parent and returns the Face component, so the prefab passed in
    /// must carry one.
    /// </summary>
    static Face Spawn(Transform prefab)
    {
        return PoolBoss.Spawn(prefab, Vector3.zero, Quaternion.identity, null).GetComponent<Face>();
    }

    static void AssertShownAsFlagged(Face face)
    {
        // Each flag must match its renderer's enabled state both ways: a false flag with a visible
        // feature fails just as a true flag with a hidden one does.
        hasComponent flags = face.component;
        Assert.Equal(flags.hasMustache, face.mustache.enabled);
        Assert.Equal(flags.hasBeard, face.beard.enabled);
        // The goatee sits on the first Chin found under chinPivot rather than on the face itself.
        Assert.Equal(flags.hasGoatee, face.chinPivot.GetComponentInChildren<Chin>().goatee.enabled);
        Assert.Equal(flags.hasHair, face.hair.enabled);
        Assert.Equal(flags.hasLeftEarring, face.earLeft.earEarring.enabled);
        Assert.Equal(flags.hasRightEarring, face.earRight.earEarring.enabled);
        // IndexOf gives -1 when the left eye's open sprite is not in eyeOpenSprites, which the
        // next assert rejects; the index then pairs the two lists, so an open sprite at index 2
        // requires eyeCloseSprites[2] on both eyes.
        int eye = System.Array.IndexOf(face.eyeOpenSprites, face.eyeLeft.eyeOpen.sprite);
        Assert.True(eye >= 0);
        Assert.Same(face.eyeLeft.eyeOpen.sprite, face.eyeRight.eyeOpen.sprite);
        Assert.Same(face.eyeCloseSprites[eye], face.eyeLeft.eyeClose.sprite);
        Assert.Same(face.eyeCloseSprites[eye], face.eyeRight.eyeClose.sprite);
    }

    static void AssertSameFlags(Face original, Face other)
    {
        hasComponent a = original.component, b = other.component;
        // Comparing all six flags as one tuple reports every difference in a single failure
        // message.
        Assert.Equal((a.hasMustache, a.hasBeard, a.hasGoatee, a.hasHair, a.hasLeftEarring, a.hasRightEarring),
            (b.hasMustache, b.hasBeard, b.hasGoatee, b.hasHair, b.hasLeftEarring, b.hasRightEarring));
    }

    [Fact]
    public void TheAssassinsFaceIsRandomAtTheLookPhase()
    {
        World.Load(1);
        World.Run(1);
        Face face = ControlProgressManager.Instance.TheTrueAssassin;
        // After the first frame the assassin must already be parented under the manager's face
        // pivot.
        Assert.Same(ControlProgressManager.Instance.mFacePivot, face.transform.parent);
        Assert.Contains(face.head.sprite, face.headSprites);
        AssertShownAsFlagged(face);
    }

    [Fact]
    public void EveryRandomFaceShowsExactlyTheFeaturesItsFlagsSay()
    {
        World.Load(1);
        bool goatee = false, beard = false, bare = false;
        for (int seed = 0; seed < 60; seed++)
        {
            // Reseeding per iteration makes seed N always produce the same head.
            Random.InitState(seed);
            Face face = Spawn(ControlProgressManager.Instance.PrefabFace);
            face.makeRandomHead();
            AssertShownAsFlagged(face);
            // These OR-ed results let the final assert show that the 60 seeds produced at least
            // one goatee, one beard and one face with no goatee, beard or mustache, so the
            // per-face check really ran on each kind.
            goatee |= face.component.hasGoatee;
            beard |= face.component.hasBeard;
            bare |= !face.component.hasGoatee && !face.component.hasBeard && !face.component.hasMustache;
        }
        Assert.True(goatee && beard && bare);
    }

    [Fact]
    public void LookAlikesKeepTheOriginalsFeaturesWithAndWithoutFacialHair()
    {
        World.Load(1);
        bool withHair = false, without = false;
        for (int seed = 0; seed < 40; seed++)
        {
            Random.InitState(seed);
            Face original = Spawn(ControlProgressManager.Instance.PrefabFace);
            original.makeRandomHead();
            Face other = Spawn(ControlProgressManager.Instance.PrefabFace);
            // The look-alike is built from the original, and its flags must match it exactly.
            other.makeOtherHeads(original);
            AssertSameFlags(original, other);
            AssertShownAsFlagged(other);
            // Facial hair here means a beard or a goatee; the 40 seeds must cover both cases.
            bool facialHair = original.component.hasBeard || original.component.hasGoatee;
            withHair |= facialHair;
            without |= !facialHair;
        }
        Assert.True(withHair && without);
    }

    [Fact]
    public void TheLineUpSceneShowsATargetAndALookAlikeAtEachPivot()
    {
        World.Load(2);
        World.Run(1);
        GameManager manager = (GameManager)Object.FindObjectOfType(typeof(GameManager));
        Face target = manager.facePivot.GetComponentInChildren<Face>();
        AssertShownAsFlagged(target);
        // The line-up scene has exactly four pivots, and each holds a face that is not the target.
        Assert.Equal(4, manager.pivotList.Length);
        foreach (Transform pivot in manager.pivotList)
        {
            Face other = pivot.GetComponentInChildren<Face>();
            Assert.NotSame(target, other);
            // Each look-alike sits at its pivot's origin.
            Assert.Equal(Vector3.zero, other.transform.localPosition);
            AssertSameFlags(target, other);
        }
    }

    [Fact]
    public void ARandomBodyTakesItsSpriteColourAndAnimationFromItsLists()
    {
        World.Load(1);
        World.Run(1);
        Body body = PoolBoss.Spawn(IdentifierPhase.Instance.mBodyPrefab, Vector3.zero, Quaternion.identity, null).GetComponent<Body>();
        body.setBody();
        Assert.Contains(body.body.sprite, body.bodySprites);
        Assert.Contains(body.body.color, body.bodyColors);
        // mAnimatorsType holds state names, and the animator's current layer-0 state must be one
        // of them.
        Assert.Contains(body.mAnimatorsType, state => body.animator.GetCurrentAnimatorStateInfo(0).IsName(state));
    }
}
