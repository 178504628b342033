// Stand-in for Unity's renderer, camera, immediate-mode GUI, audio and textures. Nothing is drawn
// or heard: renderers keep their state, GUI.Button answers the host's clicks by label, audio
// sources print what they play, and a texture is a blank image of its size.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField] private bool m_Enabled = true;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[2];

		public void SetPosition(int index, Vector3 position)
		{
			if (index >= positions.Length) Array.Resize(ref positions, index + 1);
			positions[index] = position;
		}
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor = Color.blue;
		public float orthographicSize = 5f;

		/// <summary>An orthographic camera centred on its transform.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float unitsPerPixel = 2f * orthographicSize / Screen.height;
			Vector3 centre = transform.position;
			return new Vector3(centre.x + (position.x - Screen.width * 0.5f) * unitsPerPixel,
				centre.y + (position.y - Screen.height * 0.5f) * unitsPerPixel, position.z);
		}
	}

	public static class Gizmos
	{
		public static Color color;

		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	public static class GUI
	{
		static string clicked;
		static readonly List<string> buttons = new List<string>();

		/// <summary>The labels of the buttons drawn in the last frame.</summary>
		public static readonly List<string> LastButtons = new List<string>();

		/// <summary>The host clicks a button by its label; it takes effect in the next OnGUI.</summary>
		public static void Click(string label)
		{
			clicked = label;
		}

		public static bool Button(Rect position, string text)
		{
			buttons.Add(text);
			if (clicked != text) return false;
			clicked = null;
			return true;
		}

		internal static void BeginFrame()
		{
			buttons.Clear();
		}

		internal static void EndFrame()
		{
			LastButtons.Clear();
			LastButtons.AddRange(buttons);
			clicked = null;
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			Engine.Print((loop ? "[music] " : "[sound] ") + (clip == null ? "none" : clip.name));
		}

		public void Stop()
		{
			if (isPlaying && loop) Engine.Print("[music] stop");
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip oneShot, float volumeScale)
		{
			Engine.Print("[sound] " + oneShot.name);
		}
	}

	public enum TextureFormat
	{
		RGB24,
		ARGB32,
		RGBA32
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	/// <summary>A blank image of its size: ReadPixels reads a screen on which nothing is drawn.</summary>
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		public void ReadPixels(Rect source, int destX, int destY) { }

		public void Apply() { }

		/// <summary>Takes the size of a PNG image; other data leaves the texture as it was.</summary>
		public bool LoadImage(byte[] data)
		{
			if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			return true;
		}

		public byte[] EncodeToPNG()
		{
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			WriteInt(header, 0, width);
			WriteInt(header, 4, height);
			header[8] = 8;
			header[9] = 2;
			WriteChunk(png, "IHDR", header);
			MemoryStream pixels = new MemoryStream();
			using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.Fastest, true))
			{
				byte[] row = new byte[1 + width * 3];
				for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
			}
			WriteChunk(png, "IDAT", pixels.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void WriteInt(byte[] into, int at, int value)
		{
			into[at] = (byte)(value >> 24);
			into[at + 1] = (byte)(value >> 16);
			into[at + 2] = (byte)(value >> 8);
			into[at + 3] = (byte)value;
		}

		static void WriteChunk(Stream png, string type, byte[] data)
		{
			byte[] chunk = new byte[data.Length + 12];
			WriteInt(chunk, 0, data.Length);
			for (int i = 0; i < 4; i++) chunk[4 + i] = (byte)type[i];
			Array.Copy(data, 0, chunk, 8, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < chunk.Length - 4; i++)
			{
				crc ^= chunk[i];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			WriteInt(chunk, chunk.Length - 4, (int)~crc);
			png.Write(chunk, 0, chunk.Length);
		}
	}
}
