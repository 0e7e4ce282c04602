/*
 * Cycles the particle start colour smoothly through the colors array at half alpha.
 */
using UnityEngine;

public class EffectCenterParticle : MonoBehaviour {

    [SerializeField]
    private ParticleSystem particle;
    [SerializeField]
    private Color[] colors;

    private Color bufColor;

    private float colorCnt;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        colorCnt += 0.05f;
        if(colorCnt >= colors.Length - 1) {
            colorCnt -= colors.Length - 1;
        }
        // colorCnt stays in [0, Length-1). Its whole part picks a pair of neighbouring colours and
        // its fraction sets the blend. Each pair takes 20 frames, and at least two colours are
        // needed.
        bufColor = Color.Lerp(colors[(int)colorCnt], colors[(int)colorCnt + 1], colorCnt - ((int)colorCnt));
        bufColor.a = 0.5f;
        particle.startColor = bufColor;
	}
}
