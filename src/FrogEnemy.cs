/*
 * Frog enemy that plays jump, fall and idle clips from path mover actions and dies differently by
 * state. Killed during a FALL or JUMP action, it ragdolls with the hit velocity and is freed after
 * 2 s. Otherwise it plays the squash clip and is freed one second after the clip ends.
 */
using UnityEngine;
using System.Collections;

public class FrogEnemy : Enemy
{
    public const string JUMP = "Jump";
    public const string FALL = "Fall";
    public const string LAND = "Land";
    public const string SQUASH = "Squash";
    public const string IDLE = "Idle";

    public override bool Kill(Vector3 velocity, bool player = true)
    {
        if (!base.Kill(velocity, player)) return false;

        if (_action == PathMoverPointAction.FALL 
         || _action == PathMoverPointAction.JUMP)
        {
            Ragdoll(velocity);
            StartCoroutine(DelayedFree(2f));
        }
        else
        {
            anim.Play(SQUASH);
            StartCoroutine(DelayedFree(anim[SQUASH].length + 1f));
        }

        return true;
    }

    protected override void OnStateChanged(PathMoverPointAction p, float delay, bool reverse)
    {
        base.OnStateChanged(p, delay, reverse);

        // Every action turns the frog to face left, overriding the right-facing direction set when
        // it subscribed.
        _transform.right = Vector3.left;

        switch (p)
        {
            case PathMoverPointAction.FALL:
            {
                // A fall clip that is already playing keeps running rather than restarting.
                if (!anim.IsPlaying(FALL))
                {
                    anim.Play(FALL, PlayMode.StopAll);
                }
                break;
            }
            case PathMoverPointAction.JUMP:
            {
                // With a delay, the frog idles from the clip start and jumps later. Either way,
                // the fall clip is queued to follow once the jump completes.
                if (delay > 0f)
                {
                    anim[IDLE].normalizedTime = 0f;
                    anim.Play(IDLE, PlayMode.StopAll);
                    StartCoroutine(JumpDelayed(delay));
                }
                else
                {
                    anim[JUMP].normalizedTime = 0f;
                    anim.Play(JUMP, PlayMode.StopAll);
                    anim.PlayQueued(FALL, QueueMode.CompleteOthers, PlayMode.StopAll);
                }
                break;
            }
        }
    }

    protected IEnumerator JumpDelayed(float delay)
    {
        yield return new WaitForSeconds(delay);

        anim[JUMP].normalizedTime = 0f;
        anim.Play(JUMP, PlayMode.StopAll);
        anim.PlayQueued(FALL, QueueMode.CompleteOthers, PlayMode.StopAll);
    }
}
