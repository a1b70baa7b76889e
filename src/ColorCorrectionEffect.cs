/*
 * Each rendered frame is blitted through the inherited material after textureRamp is bound to its
 * _RampTex slot.
 */
using UnityEngine;

[AddComponentMenu("Image Effects/Color Adjustments/Color Correction (Ramp)"), ExecuteInEditMode]
public class ColorCorrectionEffect : ImageEffectBase
{
    public Texture textureRamp;

    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        base.material.SetTexture("_RampTex", this.textureRamp);
        Graphics.Blit(source, destination, base.material);
    }
}
