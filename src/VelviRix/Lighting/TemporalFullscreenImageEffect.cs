using UnityEngine;

namespace VelviRix.Lighting
{
	/// <summary>
	/// A full screen image effect that applies a shader to the screen temporally.
	/// </summary>
	public class TemporalFullscreenImageEffect : MonoBehaviour
	{
		public Shader effect;
		public int pass;
		[Range(0f, 1f)] public float strength = 1f;
		[Range(0f, 1f)] public float temporality = 0.1f;

		public Vector3 param1;
		public Vector3 param2;
		public Vector3 param3;

		private Material effectMat;
		private RenderTexture last;

		void OnEnable()
		{
			// The history buffer is sized once at enable, so a screen resize keeps the old size
			// until the component is re-enabled.
			last = new RenderTexture(Screen.width, Screen.height, 0, RenderTextureFormat.ARGB32);
			effectMat = new Material(effect);
			effectMat.SetVector("_MainTexSize", new Vector2(Screen.width, Screen.height));
			effectMat.SetVector("_Param1", param1);
			effectMat.SetVector("_Param2", param2);
			effectMat.SetVector("_Param3", param3);
			effectMat.SetFloat("_Strength", strength);
			effectMat.SetFloat("_Temporality", temporality);
		}

		/// <summary>
		/// Both the material and the history texture are owned here and must be released together.
		/// </summary>
		void OnDisable()
		{
			DestroyImmediate(effectMat);
			DestroyImmediate(last);
		}

		public void UpdateStrength()
		{
			effectMat.SetFloat("_Strength", strength);
		}

		public void UpdateTemporality()
		{
			effectMat.SetFloat("_Temporality", temporality);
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

		void OnRenderImage(RenderTexture src, RenderTexture dst)
		{
			// _LastTex holds the previous frame's final output, which the shader blends with the
			// current frame by _Temporality.
			effectMat.SetTexture("_LastTex", last);
			effectMat.SetTexture("_MainTex", src);
			// Draws into a temporary texture, as dst is null when drawing to the screen, then shows it
			// and copies it into the history buffer, so the next frame reads it as the last frame.
			RenderTexture result = RenderTexture.GetTemporary(Screen.width, Screen.height, 0, RenderTextureFormat.ARGB32);
			Graphics.Blit(src, result, effectMat, pass);
			Graphics.Blit(result, dst);
			Graphics.Blit(result, last);
			RenderTexture.ReleaseTemporary(result);
		}
	}
}
