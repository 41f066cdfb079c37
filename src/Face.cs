/*
 * Builds a randomised face from sprite and colour pools set in the inspector. Each choice is
 * written to the child renderers and also to the flags on component. makeRandomHead rolls every
 * feature independently. makeOtherHeads copies which features an existing Face has, rerolls the
 * colours and rerolls most sprites, so the original must be built first. Both paths use sort for
 * uniform picks, sortHair for bucketed hair picks and setEye for matched open and closed eye
 * sprites. They also use setChin, which spawns a pooled chin under chinPivot and keeps it in
 * currentChin for later goatee reads.
 */
using UnityEngine;

public class Face : MonoBehaviour
{
    public SpriteRenderer hair;
    public SpriteRenderer head;
    public Ear earLeft;
    public Ear earRight;
    public Eye eyeLeft;
    public Eye eyeRight;

    [HideInInspector]
    public hasComponent component;
    public SpriteRenderer nose;
    public SpriteRenderer mustache;
    public SpriteRenderer mouth;
    public SpriteRenderer beard;
    public Transform chinPivot;

    /// <summary>
    /// Chin prefabs. setChin spawns one chosen at random each time it runs.
    /// </summary>
    public Transform[] chinList;

    public Sprite[] hairSprites;
    public Sprite[] headSprites;
    public Sprite[] earSprites;
    public Sprite[] earEarringSprites;
    /// <summary>
    /// Open and closed eye sprites are paired by index, so eyeCloseSprites needs at least as many
    /// entries as eyeOpenSprites.
    /// </summary>
    public Sprite[] eyeOpenSprites;
    public Sprite[] eyeCloseSprites;
    public Sprite[] eyebrowSprites;
    public Sprite[] noseSprites;
    public Sprite[] mustacheSprites;
    public Sprite[] mouthSprites;
    public Sprite[] beardSprites;

    /// <summary>
    /// Each colour pool must hold at least one entry, because both builders index into these pools
    /// without a length check.
    /// </summary>
    public Color[] hairColors;
    public Color[] facialHairColors;
    public Color[] earEarringColors;
    public Color[] skinColors;

    /// <summary>
    /// The most recently spawned chin, which stays null until setChin has spawned one. The
    /// hair-colour step reads it, and so do other faces that copy the goatee sprite.
    /// </summary>
    Chin currentChin;

    public void makeRandomHead()
    {
        Debug.Log("Criando face");
        // One colour per category is rolled up front, so skin, facial hair and earring pieces stay
        // consistent across all their renderers.
        Color hairColor = hairColors[Random.Range(0, hairColors.Length)];
        Color facialHairColor = facialHairColors[Random.Range(0, facialHairColors.Length)];
        Color skinColor = skinColors[Random.Range(0, skinColors.Length)];
        Color earringColor = earEarringColors[Random.Range(0, earEarringColors.Length)];

        // pintando
        mustache.color = facialHairColor;
        beard.color = facialHairColor;
        head.sprite = sort(headSprites);
        head.color = skinColor;
        nose.sprite = sort(noseSprites);
        nose.color = skinColor;
        mustache.color = facialHairColor;
        mouth.sprite = sort(mouthSprites);
        mouth.color = skinColor;
        beard.color = facialHairColor;

        Sprite earSprite = sort(earSprites);
        earLeft.ear.sprite = earSprite;
        earLeft.ear.color = skinColor;
        earRight.ear.sprite = earSprite;
        earRight.ear.color = skinColor;

        // Random.Range with ints excludes the maximum, so rand is 1–99. Only 49 of those values
        // are even, so a mustache appears slightly under half the time.
        int rand = Random.Range(1, 100);
        if (rand % 2 == 0)
        {
            mustache.enabled = true;
            component.hasMustache = true;

            mustache.sprite = sort(mustacheSprites);
        }
        else
        {
            mustache.enabled = false;
            component.hasMustache = false;
        }


        // The range 1–9 holds four even values, so a beard appears 4/9 of the time. Without a
        // beard, the goatee gets the same 4/9 roll.
        rand = Random.Range(1, 10);
        if (rand % 2 == 0)
        {
            Debug.Log("tem barba");
            // Every branch calls setChin, so a chin is spawned and currentChin is set before the
            // hair-colour step reads its goatee. The bool argument decides whether the goatee
            // shows.
            setChin(facialHairColor, skinColor, false);
            beard.enabled = true;
            component.hasBeard = true;
            beard.sprite = sort(beardSprites);

        }
        else
        {
            Debug.Log("nao tem barba");
            beard.enabled = false;
            component.hasBeard = false;

            rand = Random.Range(1, 10);
            if (rand % 2 == 0)
            {
                Debug.Log("tem cavanhaque");
                setChin(facialHairColor, skinColor, true);
                component.hasGoatee = true;

            }
            else
            {
                Debug.Log("nao tem cavanhaque");
                setChin(facialHairColor, skinColor, false);
                component.hasGoatee = false;

            }
        }

        // These are set before sortHair, which writes them again on its own paths.
        hair.enabled = true;
        component.hasHair = true;
        hair.sprite = sortHair(hairSprites);

        if (component.hasBeard || component.hasGoatee)
        {
            // The range 0–49 holds 25 even values, so when there is facial hair the hair matches
            // it half the time.
            rand = Random.Range(0, 50);
            if (rand % 2 == 0)
            {
                if (component.hasBeard)
                {
                    Debug.Log("cabelo cor da barba" + rand);
                    hair.color = beard.color;
                }
                else if (component.hasGoatee)
                {
                    Debug.Log("cabelo cor do cavanhaque" + rand);
                    // The goatee colour comes from the chin spawned above, as set by its setGoatee
                    // call.
                    hair.color = currentChin.goatee.color;
                }
            }
            else
            {
                Debug.Log("cabelo cores aleatorias" + rand);
                hair.color = hairColor;
            }

        }
        else
        {
            hair.color = hairColor;
            Debug.Log("cabelo cores aleatorias sem barba ou goatee");
        }


        // rand is 1–29. Left only takes 1–5 and 21–25 (10 values), right only takes 6–10 and 26–29
        // (9), both takes 11–15 (5) and none takes 16–20 (5), so every value lands in exactly one
        // branch.
        rand = Random.Range(1, 30);
        // earSprite is reused here, so both ears share one earring sprite and one colour.
        earSprite = sort(earEarringSprites);
        if ((rand > 0 && rand < 6) || (rand > 20 && rand < 26))
        {
            component.hasLeftEarring = true;
            component.hasRightEarring = false;
            earLeft.earEarring.enabled = true;
            earRight.earEarring.enabled = false;
            earLeft.earEarring.sprite = earSprite;
            earLeft.earEarring.color = earringColor;

        }
        else if ((rand > 5 && rand < 11) || (rand > 25 && rand < 31))
        {
            component.hasLeftEarring = false;
            component.hasRightEarring = true;
            earLeft.earEarring.enabled = false;
            earRight.earEarring.enabled = true;
            earRight.earEarring.sprite = earSprite;
            earRight.earEarring.color = earringColor;

        }
        else if ((rand > 10 && rand < 16) || (rand > 30 && rand < 36))
        {
            component.hasLeftEarring = true;
            component.hasRightEarring = true;
            earLeft.earEarring.enabled = true;
            earRight.earEarring.enabled = true;
            earLeft.earEarring.sprite = earSprite;
            earRight.earEarring.sprite = earSprite;
            earLeft.earEarring.color = earringColor;
            earRight.earEarring.color = earringColor;

        }
        else if ((rand > 15 && rand < 21) || (rand > 35 && rand < 41))
        {
            component.hasLeftEarring = false;
            component.hasRightEarring = false;
            earRight.earEarring.enabled = false;
            earLeft.earEarring.enabled = false;
        }

        // Both eyebrows share one sprite and take the facial hair colour, not the hair colour.
        Sprite eyeBrowSprite = sort(eyebrowSprites);
        eyeLeft.eyebrow.sprite = eyeBrowSprite;
        eyeLeft.eyebrow.color = facialHairColor;

        eyeRight.eyebrow.sprite = eyeBrowSprite;
        eyeRight.eyebrow.color = facialHairColor;

        setEye();
    }

    /// <summary>
    /// Builds a face with the same set of features as original but with fresh colours. Each feature
    /// sprite is either copied from original or rerolled. original.component must already be filled
    /// in, and so must original.currentChin when original has a goatee.
    /// </summary>
    public void makeOtherHeads(Face original)
    {
        Debug.Log("Criando face");
        // Counts the sprites copied from original. The i < 2 checks block a third copy, so at most
        // two of mustache, beard or goatee, and hair match the original.
        int i = 0;
        Color hairColor = hairColors[Random.Range(0, hairColors.Length)];
        Color facialHairColor = facialHairColors[Random.Range(0, facialHairColors.Length)];
        Color skinColor = skinColors[Random.Range(0, skinColors.Length)];
        Color earringColor = earEarringColors[Random.Range(0, earEarringColors.Length)];

        // pintando
        mustache.color = facialHairColor;
        beard.color = facialHairColor;
        head.sprite = sort(headSprites);
        head.color = skinColor;
        nose.sprite = sort(noseSprites);
        nose.color = skinColor;
        mustache.color = facialHairColor;
        mouth.sprite = sort(mouthSprites);
        mouth.color = skinColor;
        beard.color = facialHairColor;

        int rand;

        Sprite earSprite = sort(earSprites);
        earLeft.ear.sprite = earSprite;
        earLeft.ear.color = skinColor;
        earRight.ear.sprite = earSprite;
        earRight.ear.color = skinColor;

        if (original.component.hasMustache)
        {
            // This roll decides between copying and rerolling, and even indices copy. With 5
            // mustache sprites, the values 0, 2 and 4 copy (3 in 5). With a single sprite, rand is
            // always 0, so it copies whenever i allows.
            rand = Random.Range(0, mustacheSprites.Length);
            mustache.enabled = true;
            component.hasMustache = true;
            Debug.Log("Com bigode");
            if ((rand % 2 == 0) && i < 2)
            {
                i++;
                Debug.Log("Com bigode original" + rand);
                mustache.sprite = original.mustache.sprite;
            }
            else
            {
                Debug.Log("Com bigode aleatorio" + rand);
                mustache.sprite = sort(mustacheSprites);
            }

        }
        else
        {
            Debug.Log("sem bigode");
            mustache.enabled = false;
            component.hasMustache = false;

        }

        if (original.component.hasBeard)
        {
            rand = Random.Range(0, beardSprites.Length);
            beard.enabled = true;
            component.hasBeard = true;
            setChin(facialHairColor, skinColor, false);
            // Enables the Chin component on the chin that setChin just spawned.
            currentChin.enabled = true;
            Debug.Log("tem barba");
            if ((rand % 2 == 0) && i < 2)
            {
                i++;
                Debug.Log("tem barba igual original" + rand);
                beard.sprite = original.beard.sprite;
            }

            else
            {
                Debug.Log("tem barba aleatoria" + rand);
                beard.sprite = sort(beardSprites);
            }

        }
        else
        {
            Debug.Log("nao tem barba");
            beard.enabled = false;
            component.hasBeard = false;


            if (original.component.hasGoatee)
            {
                Debug.Log("tem cavanhaque");
                component.hasGoatee = true;
                setChin(facialHairColor, skinColor, true);
                currentChin.enabled = true;
                // The same even-roll rule applies here, sized by the goatee sprites held on the
                // spawned chin.
                rand = Random.Range(0, currentChin.goateeSprites.Length);
                if ((rand % 2 == 0) && i < 2)
                {
                    i++;
                    Debug.Log("tem cavanhaque igual original" + rand);
                    // Reads the private currentChin of another Face, which C# allows because both
                    // objects are the same class.
                    currentChin.goatee.sprite = original.currentChin.goatee.sprite;
                }
                else
                {
                    Debug.Log("tem cavanhaque aleatorio" + rand);
                    currentChin.goatee.sprite = sort(currentChin.goateeSprites);
                }

            }
            else
            {
                Debug.Log("nao tem cavanhaque");
                setChin(facialHairColor, skinColor, false);
                component.hasGoatee = false;

            }
        }

        if (original.component.hasHair)
        {
            Debug.Log("tem cabelo");
            hair.enabled = true;
            component.hasHair = true;
            // Hair presence mirrors original. On the reroll path, sortHair sets the hair flags
            // again.
            rand = Random.Range(0, hairSprites.Length);

            if ((rand % 2 == 0) && i < 2)
            {
                i++;
                Debug.Log("tem cabelo igual original" + rand);
                hair.sprite = original.hair.sprite;
            }
            else
            {
                Debug.Log("tem cabelo aleatorio" + rand);
                hair.sprite = sortHair(hairSprites);
            }

        }
        else
        {
            Debug.Log("nao tem cabelo");
            hair.enabled = false;
            component.hasHair = false;
        }

        // Unlike makeRandomHead, there is no roll here: with a beard or goatee, the hair always
        // takes that colour.
        if (component.hasBeard || component.hasGoatee)
        {

            if (component.hasBeard)
            {
                Debug.Log("cabelo cor da barba");
                hair.color = beard.color;
            }
            else if (component.hasGoatee)
            {
                Debug.Log("cabelo cor do cavanhaque");
                hair.color = currentChin.goatee.color;
            }
            else
            {
                Debug.Log("cabelo cores aleatorias");
                hair.color = hairColor;
            }

        }
        else
        {
            hair.color = hairColor;
            Debug.Log("cabelo cores aleatorias sem barba ou goatee");
        }



        // Earring sides mirror original exactly, and the four conditions cover every flag
        // combination. The earring sprite and colour are still rerolled.
        earSprite = sort(earEarringSprites);
        if (original.component.hasLeftEarring && !original.component.hasRightEarring)
        {
            Debug.Log("brinco na esquerda");
            component.hasLeftEarring = true;
            component.hasRightEarring = false;
            earLeft.earEarring.enabled = true;
            earRight.earEarring.enabled = false;
            earLeft.earEarring.sprite = earSprite;
            earLeft.earEarring.color = earringColor;

        }
        else if (original.component.hasRightEarring && !original.component.hasLeftEarring)
        {
            Debug.Log("brinco na direita");
            component.hasLeftEarring = false;
            component.hasRightEarring = true;
            earLeft.earEarring.enabled = false;
            earRight.earEarring.enabled = true;
            earRight.earEarring.sprite = earSprite;
            earRight.earEarring.color = earringColor;

        }
        else if (original.component.hasLeftEarring && original.component.hasRightEarring)
        {
            Debug.Log("brinco em ambas");
            component.hasLeftEarring = true;
            component.hasRightEarring = true;
            earLeft.earEarring.enabled = true;
            earRight.earEarring.enabled = true;
            earLeft.earEarring.sprite = earSprite;
            earRight.earEarring.sprite = earSprite;
            earLeft.earEarring.color = earringColor;
            earRight.earEarring.color = earringColor;

        }
        else if (!original.component.hasLeftEarring && !original.component.hasRightEarring)
        {
            Debug.Log("sem brincos");
            component.hasLeftEarring = false;
            component.hasRightEarring = false;
            earRight.earEarring.enabled = false;
            earLeft.earEarring.enabled = false;
        }

        Sprite eyeBrowSprite = sort(eyebrowSprites);
        eyeLeft.eyebrow.sprite = eyeBrowSprite;
        eyeLeft.eyebrow.color = facialHairColor;

        eyeRight.eyebrow.sprite = eyeBrowSprite;
        eyeRight.eyebrow.color = facialHairColor;

        setEye();
        Debug.Log("\n");
    }
    /// <summary>
    /// Makes a uniform pick from the array. It returns null for a null or empty array, which leaves
    /// the caller's renderer without a sprite.
    /// </summary>
    Sprite sort(Sprite[] spriteList)
    {
        Sprite result = null;
        if (spriteList != null && spriteList.Length > 0)
        {
            result = spriteList[Random.Range(0, spriteList.Length)];
        }
        return result;

    }

    /// <summary>
    /// Weights the hair choice by bucketing a first roll, then draws a second index inside a fixed
    /// range. With 12 sprites: a first roll of 0–1 gives sprite 0 (Random.Range(0, 1) only returns
    /// 0), and 2–3 gives sprite 2. A roll of 4–8 gives one of sprites 4–7, and 9–11 gives one of
    /// sprites 9–11. Sprites 1, 3 and 8 are never chosen.
    /// </summary>
    Sprite sortHair(Sprite[] spriteHairList)
    {
        int rand = 0;
        Sprite result = null;
        if (spriteHairList != null && spriteHairList.Length > 0)
        {
            rand = Random.Range(0, spriteHairList.Length);
            if (rand > -1 && rand < 2)
            {
                rand = Random.Range(0, 1);
                result = spriteHairList[rand];
            }
            else if (rand > 1 && rand < 4)
            {
                rand = Random.Range(2, 3);
                result = spriteHairList[rand];
            }
            else if (rand > 3 && rand < 9)
            {
                rand = Random.Range(4, 8);
                result = spriteHairList[rand];
            }
            else if (rand > 8 && rand < 13)
            {
                rand = Random.Range(9, 12);

                if (rand == 12)
                {
                    Debug.Log("careca");
                    hair.enabled = false;
                    component.hasHair = false;
                    return result;
                }
                result = spriteHairList[rand];

            }

        }
        // This is also reached for a null or empty array, with rand still 0. In that case the hair
        // renderer is enabled with a null sprite.
        hair.enabled = true;
        component.hasHair = true;
        Debug.Log("hair Number" + rand);
        return result;
    }

    /// <summary>
    /// A single index drives both the open and closed sprites on both eyes, so the pair always
    /// matches. With no open sprites, nothing changes.
    /// </summary>
    void setEye()
    {
        if (eyeOpenSprites != null && eyeOpenSprites.Length > 0)
        {
            int rand = Random.Range(0, eyeOpenSprites.Length);
            eyeLeft.eyeOpen.sprite = eyeOpenSprites[rand];
            eyeLeft.eyeClose.sprite = eyeCloseSprites[rand];

            eyeRight.eyeOpen.sprite = eyeOpenSprites[rand];
            eyeRight.eyeClose.sprite = eyeCloseSprites[rand];

        }
    }

    /// <summary>
    /// Spawns a random chin prefab through PoolBoss at chinPivot's position, parented to chinPivot.
    /// It then colours the chin with the skin tone and has the chin set its goatee colour and
    /// visibility. With an empty chinList or a null spawn, currentChin keeps its previous value.
    /// </summary>
    void setChin(Color facialHairColor, Color skinColor, bool enabled)
    {
        Transform chinPrefab = null;
        if (chinList != null && chinList.Length > 0)
        {
            chinPrefab = chinList[Random.Range(0, chinList.Length)];
            Transform result = DarkTonic.CoreGameKit.PoolBoss.Spawn(chinPrefab, chinPivot.position, Quaternion.identity, chinPivot);
            if (result != null)
            {
                currentChin = result.GetComponent<Chin>();
                currentChin.chin.color = skinColor;
                currentChin.setGoatee(facialHairColor, enabled);
            }

        }
    }
}
