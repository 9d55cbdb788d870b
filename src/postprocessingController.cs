/*
 * Eases a URP Volume's Vignette toward a target intensity: changeVignette sets the target and
 * color, and FixedUpdate moves the current intensity 2.5% of the remaining gap each step. The
 * Volume's profile must contain a Vignette, which Start fetches.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

public class postprocessingController : MonoBehaviour
{
    public Volume postProcessing;
    Vignette vignette;

    public float vignetteIntensity = 0;
    public float vignetteTransitionSpeed = 0.025f;
    public Color32 vignetteColor;

    // Start is called before the first frame update
    void Start()
    {
        postProcessing.profile.TryGet(out vignette);
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        vignette.intensity.Override(Mathf.Lerp(vignette.intensity.value, vignetteIntensity, vignetteTransitionSpeed));
    }

    public void changeVignetteOverride(float intensity)
    {
        vignette.intensity.Override(intensity);
    }

    public void changeVignette(float intensity, Color32 color)
    {
        vignetteIntensity = intensity;

        vignetteColor = color;
        vignette.color.Override(color);
    }
}
