using UnityEngine;

/// <summary>
/// Grayscale image effect on the camera; the story scenes switch it on and off with enabled.
/// </summary>
public class GrayscaleEffect : ImageEffectBase {
	public Texture textureRamp;
	public float rampOffset;

	// Called by the camera to apply the image effect
	void OnRenderImage (RenderTexture source, RenderTexture destination) {
		material.SetTexture("_RampTex", textureRamp);
		material.SetFloat("_RampOffset", rampOffset);
		Graphics.Blit (source, destination, material);
	}
}
