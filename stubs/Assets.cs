// A stand-in for the Unity engine: materials that keep their properties, textures and sound that
// hold no data, and a blit that draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Draws nothing and leaves dest unchanged, unlike Unity's Graphics.Blit, which renders source
	/// into dest through the material.
	/// </summary>
	public class Shader : Object
	{
	}

	public class Material : Object
	{
		private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

		public Vector2 mainTextureOffset;

		public Material(Shader shader)
		{
		}

		public void SetVector(string name, Vector4 value) => properties[name] = value;
		public void SetFloat(string name, float value) => properties[name] = value;
		public void SetTexture(string name, RenderTexture value) => properties[name] = value;
		public void SetColor(string name, Color value) => properties[name] = value;
		public Color GetColor(string name) => properties.TryGetValue(name, out object value) ? (Color)value : default;
	}

	public enum RenderTextureFormat
	{
		ARGB32
	}

	public class RenderTexture : Object
	{
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
		}

		public static RenderTexture GetTemporary(int width, int height, int depth, RenderTextureFormat format) => new RenderTexture(width, height, depth, format);
		public static void ReleaseTemporary(RenderTexture texture) => DestroyImmediate(texture);
	}

	public static class Graphics
	{
		public static void Blit(RenderTexture source, RenderTexture dest, Material mat = null, int pass = -1)
		{
		}
	}

	public class AudioSource : Component
	{
		public bool isPlaying { get; private set; }

		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public enum TextAnchor
	{
		UpperCenter,
		MiddleCenter
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
		public TextAnchor alignment;
	}
}
