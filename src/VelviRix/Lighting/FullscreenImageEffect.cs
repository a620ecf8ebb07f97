/*
 * Post-processes the camera image through a material built from the effect shader. OnEnable
 * creates the material and uploads the screen size, the three vectors and strength, and
 * OnRenderImage blits each frame through the chosen pass. Field changes reach the shader only
 * through UpdateStrength, UpdateParams or a SetParam call. OnDisable destroys the material, so
 * call these only while the component is enabled.
 */
using UnityEngine;

namespace VelviRix.Lighting
{
	/// <summary>
	/// A full screen image effect that applies a shader to the screen.
	/// </summary>
	public class FullscreenImageEffect : MonoBehaviour
	{
		public Shader effect;
		public int pass;
		/// <summary>
		/// The Range attribute limits only the inspector slider.
		/// </summary>
		[Range(0f, 1f)] public float strength = 1f;

		public Vector3 param1;
		public Vector3 param2;
		public Vector3 param3;

		private Material effectMat;

		void OnEnable()
		{
			effectMat = new Material(effect);
			// The size is read once at enable; after a resize it stays until SetSrcTextureSize is
			// called.
			effectMat.SetVector("_MainTexSize", new Vector2(Screen.width, Screen.height));
			effectMat.SetVector("_Param1", param1);
			effectMat.SetVector("_Param2", param2);
			effectMat.SetVector("_Param3", param3);
			effectMat.SetFloat("_Strength", strength);
		}

		void OnDisable()
		{
			DestroyImmediate(effectMat);
		}

		public void UpdateStrength()
		{
			effectMat.SetFloat("_Strength", strength);
		}

		public void UpdateParams()
		{
			effectMat.SetVector("_Param1", param1);
			effectMat.SetVector("_Param2", param2);
			effectMat.SetVector("_Param3", param3);
		}

		public void SetParam1(Vector3 p1)
		{
			param1 = p1;
			effectMat.SetVector("_Param1", param1);
		}

		public void SetParam2(Vector3 p2)
		{
			param2 = p2;
			effectMat.SetVector("_Param2", param2);
		}

		public void SetParam3(Vector3 p3)
		{
			param3 = p3;
			effectMat.SetVector("_Param3", param3);
		}

		public void SetSrcTextureSize(int w, int h)
		{
			effectMat.SetVector("_MainTexSize", new Vector2(w, h));
		}

		/// <summary>
		/// Unity calls this after the camera renders, when this component is on that camera.
		/// </summary>
		void OnRenderImage(RenderTexture src, RenderTexture dst)
		{
			effectMat.SetTexture("_MainTex", src);
			// pass picks which shader pass the blit runs.
			Graphics.Blit(src, dst, effectMat, pass);
		}
	}
}
