/*
 * Drives a bully enemy that picks targets from the base class's inserted objects and attacks them.
 * ChooseTarget prefers an active ship or player and falls back to a booster. AIMovementControl
 * heads for the target, or a random point within 10 units, and attacks only in the Attack or
 * Psycho state. A hit from the player locks it into Psycho, which ChooseTarget keeps while that
 * target exists.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class BullyAIController : AbstractAIController
{
    [SerializeField]
    private AIState CurrentAIState;

    enum AIState
    {
        Navigation,
        Attack,
        Psycho
    }

    GameObject Target;

    protected override void AIMovementControl()
    {
        if(Target)
            randomChoosePos = (Vector2)Target.transform.position;
        else
            randomChoosePos = (Vector2)transform.position + UnityEngine.Random.insideUnitCircle * 10.0f;
        switch (CurrentAIState)
        {
            case AIState.Attack:
            case AIState.Psycho:
                AttackTarget();
                break;
        }
        
    }

    protected override bool IsObjectTrackable(Collider2D other)
    {
        // Excludes the bully's own object, so it never targets itself even when its tag is in the
        // list.
        return TagToCompare.Contains(other.tag) && !other.gameObject.Equals(gameObject);
    }

    public override void HitTag(string tag)
    {
        if ("Player".Equals(tag))
            {
                Target = GameObject.FindGameObjectWithTag("Player");
                CurrentAIState = AIState.Psycho;
            }
    }

    protected override void ChooseTarget()
    {
        // A destroyed target drops Psycho back to Navigation, so the search below runs again.
        if (!Target)
            CurrentAIState = AIState.Navigation;
        if (AIState.Psycho.Equals(CurrentAIState))
            return;

        CurrentAIState = AIState.Navigation;
        Target = null;

        foreach (var i in inserted)
        {
            if (!i || !i.activeInHierarchy)
                continue;
            bool isBigBullyTarget = i.CompareTag("Ship") || i.CompareTag("Player");
            if (isBigBullyTarget)
            {
                Target = i;
                CurrentAIState = AIState.Attack;
                break;
            }
        }
        if (!Target)
        {
            // A booster becomes the target but the state stays Navigation, so the bully moves to
            // it without attacking.
            foreach (var i in inserted)
            {
                if (!i || !i.activeInHierarchy)
                    continue;
                bool isBoosterBullyTarget = i.CompareTag("Booster");
                if (isBoosterBullyTarget)
                {
                    Target = i;
                    break;
                }
            }
        }
    }
}
