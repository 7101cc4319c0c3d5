using UnityEngine;

[AddComponentMenu("")]
[RequireComponent (typeof(Camera))]
public class ImageEffectBase : MonoBehaviour {
	
	// Provides a shader property that is set in the inspector
	// and a material instantiated from the shader
	public Shader shader;
	private Material m_Material;
	
	// Called when start	
	protected virtual void Start ()
	{
		// Disable if we don't support image effects
		if (!SystemInfo.supportsImageEffects) {
			enabled = false;
			return;
		}		
		// Disable the image effect if the shader can't
		// run on the users graphics card
		if (!shader || !shader.isSupported)
			enabled = false;
	}
	
	protected Material material {
		get {
			// Made on first use; HideAndDontSave keeps it out of the hierarchy and scene saves.
			if (m_Material == null) {
				m_Material = new Material (shader);
				m_Material.hideFlags = HideFlags.HideAndDontSave;
			}			
			return m_Material;
		}
	}
	
	protected virtual void OnDisable() {
		if( m_Material ) {
			// The getter builds a new one if the effect is enabled again.
			DestroyImmediate (m_Material);
		}
	}
}
