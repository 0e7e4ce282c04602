/*
 * Applies speed as the particle playback speed at Start, then stops and replays the system so it
 * begins again from the start.
 */
using UnityEngine;

public class BackGroundSnow : MonoBehaviour
{
    private ParticleSystem particle;

    public float speed = 1.0f;

    // Use this for initialization
    void Start()
    {
        particle = transform.GetComponent<ParticleSystem>();

        particle.playbackSpeed = speed;

        particle.Stop();
        particle.Play();
    }
}
