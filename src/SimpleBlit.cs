/*
 * Passes each rendered camera image through TransitionMaterial, in the editor as well because of
 * ExecuteInEditMode. With no material set, it writes nothing to dst.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class SimpleBlit : MonoBehaviour
{
	public Material TransitionMaterial= null;

	void OnRenderImage (RenderTexture src, RenderTexture dst) {
		if (TransitionMaterial!=null)
	        Graphics.Blit(src, dst, TransitionMaterial);
    }
}
