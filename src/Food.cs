/*
 * Makes objects edible. Check finds or attaches a Food on a target. Eat advances bite progress
 * from 0 to 1 and reports the gain. When progress completes, it feeds the eater and then removes
 * or resets the food.
 */
using System.Collections.Generic;
using UnityEngine;

public class Food : MonoBehaviour
{
    public bool infinite;
    public float size;
    public float progress;
    public bool isSpecial;
    public bool needToDestroyParent;
    public List<Collider> colliders;

    public float healthRestore = 15f;
    public float satietyRestore = 15f;

    /// <summary>
    /// Returns null only for a null target. Looks on the object and then its ancestors; failing
    /// that, it adds a Food, takes the size from an Animal and marks bosses as special.
    /// </summary>
    static public Food Check(GameObject target)
    {
        if(target == null)
        {
            return null;
        }

        var food = target.GetComponent<Food>();
        if(food == null)
        {
            food = target.GetComponentInParent<Food>();
        }

        if(food == null)
        {
            food = target.AddComponent<Food>();
            var animal = target.GetComponent<Animal>();
            if(animal != null)
            {
                food.size = animal.size;
                if(animal.GetAbility<BossAbility>() != null)
                {
                    food.isSpecial = true;
                }
            }


        }

        return food;
    }

    void Awake()
    {
        // A zero size is replaced by the summed bounds diagonals of all child renderers.
        if (size == 0)
        {
            var renderers = GetComponentsInChildren<Renderer>();
            foreach (var rend in renderers)
            {
                size += rend.bounds.size.magnitude;
            }
        }

        colliders = new List<Collider>(GetComponentsInChildren<Collider>());
        for (int i = 0; i < colliders.Count; i += 1)
        {
            // Keeps only solid colliders; i steps back so the element shifted into the removed
            // slot is not skipped.
            if (colliders[i].isTrigger)
            {
                colliders.RemoveAt(i); i--;
            }
        }
    }

    /// <summary>
    /// Returns the progress gained this bite, capped at 1. From 0.8 with damage 1 and a roll of
    /// 0.3, progress reaches 1.1, Ate is called and 0.2 is returned. Food that is already finished
    /// returns 0.
    /// </summary>
    public float Eat(EatAbility target, float damage)
    {
        var saveProgress = progress >= 1 ? 1 : progress;
        
        if (progress < 1)
        {
            progress += damage * Random.Range(0.2f, 0.4f);
            if (progress >= 1)
            {
                target.Ate(size);
                if (!infinite)
                {
                    // Moved far away at once so nothing else reaches it during the one-second
                    // destroy delay.
                    transform.position = Vector3.down * -999999;
                    Destroy(this.gameObject, 1);
                    if(needToDestroyParent)
                    {
                        // The parent is destroyed only if this is its last child, shortly after
                        // the child.
                        if(transform.parent.childCount == 1)
                        {
                            Destroy(transform.parent.gameObject, 1.1f);
                        }
                    }
                }
                else
                {
                    // Infinite food resets so it can be eaten again; this bite ate the rest.
                    progress = 0f;
                    return 1 - saveProgress;
                }
            }
        }
        var result = progress >= 1 ? 1 : progress;
        return result - saveProgress;
    }

    public void SetTrigger(bool isTrigger)
    {
        // Acts only on the colliders that were solid when Awake ran.
        foreach (var collider in colliders)
        {
            collider.isTrigger = isTrigger;
        }
    }
}
