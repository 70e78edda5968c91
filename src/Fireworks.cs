/*
 * Scene singleton that pre-builds inactive firework particle systems at random spots in the upper
 * middle of the HUD camera view and plays them one after another on request. Challenge towers get
 * 8 and everything else gets 14. A second instance destroys itself in Awake, and only the
 * registered instance clears the static reference on destroy.
 */
using UnityEngine;
using System.Collections;

public class Fireworks : MonoBehaviour
{
    public Camera hudCamera;
    public ParticleSystem fireworksPrefab;
    public float depth;

    protected ParticleSystem[] _fireworks;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;

        Transform t = transform;

        // Challenge towers get 8 bursts and others (and the bonus level, with no tower) get 14.
        _fireworks = new ParticleSystem[GameState.currentTower != null && GameState.currentTower.isChallenge ? 8 : 14];

        for (int i = 0; i < _fireworks.Length; i++)
        {
            _fireworks[i] = Instantiate(fireworksPrefab) as ParticleSystem;
            Transform firework = _fireworks[i].transform;
            firework.parent = t;
            // Viewport x is between 0.2 and 0.8 and y between 0.6 and 0.9. z is replaced by depth,
            // and the point is converted into this object's local space because each firework is
            // parented to it.
            Vector3 pos = hudCamera.ViewportToWorldPoint(new Vector3(Random.Range(0.2f, 0.8f), Random.Range(0.6f, 0.9f), 0f));
            pos.z = depth;
            firework.localPosition = t.InverseTransformPoint(pos);

            _fireworks[i].gameObject.SetActive(false);
        }
    }

    void OnDestroy()
    {
        if (instance != this)
            return;

        instance = null;
    }

    public static Fireworks instance
    {
        get;
        protected set;
    }

    public void PlayFireworks()
    {
        if (!AdventureBeaksQuality.particles)
            return;

        StartCoroutine(DoPlayFireworks());
    }

    protected IEnumerator DoPlayFireworks()
    {
        yield return new WaitForSeconds(0.1f);

        float t = Time.time;
        // After a 0.1 s delay, bursts fire every 0.5 s, so with 8 bursts the last starts about 3.5
        // s in. The check ends the sequence once more than 6 s have passed since the first burst.
        for (int i = 0; i < _fireworks.Length; i++)
        {
            // stop the animation after 6s in case the framerate is really shitty
            if (Time.time - t > 6f)
            {
                yield break;
            }

            SFXManager.PlaySound("firework", false, 0f, 0f, true);
            _fireworks[i].gameObject.SetActive(true);
            _fireworks[i].Play();

            yield return new WaitForSeconds(0.5f);
        }
    }
}
