// Stand-in for the Unity engine's rendering types (UnityEngine): Renderer/MeshRenderer/TrailRenderer,
// Material, MeshFilter/Mesh, ParticleEmitter, GUITexture, Texture/Texture2D. Nothing is drawn: they keep
// state. Texture2D reads its size from PNG bytes and encodes a PNG of its size (pixels are not kept).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] shared = new Material[0];
		Material[] instances;   // per-renderer copies, made on the first read of material(s)

		public Material material
		{
			get { return materials.Length > 0 ? instances[0] : null; }
			set { shared = new Material[] { value }; instances = (Material[])shared.Clone(); Own(); }
		}
		void Own() { foreach (Material m in instances) if (m != null) m.owner = this; }
		public Material[] materials
		{
			get
			{
				if (shared.Length == 0) shared = new Material[] { new Material() };
				// A clone of this renderer's object still points at the original's copies: it makes its own.
				if (instances == null || instances.Length != shared.Length || (instances.Length > 0 && !ReferenceEquals(instances[0].owner, this)))
				{
					instances = new Material[shared.Length];
					for (int i = 0; i < shared.Length; i++) instances[i] = shared[i] != null ? new Material(shared[i]) : new Material();
					shared = (Material[])instances.Clone();
					Own();
				}
				return instances;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer
	{
		public float startWidth = 1f, endWidth = 1f;
	}

	public class Material : Object
	{
		Dictionary<string, object> props = new Dictionary<string, object>();
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		internal Renderer owner;   // the renderer whose per-renderer copy this is

		public Material() { name = "Default-Material"; }
		public Material(Material source)
		{
			name = source.name;
			props = new Dictionary<string, object>(source.props);
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public void SetColor(string name, Color c) { props[name] = c; }
		public Color GetColor(string name) { object v; return props.TryGetValue(name, out v) && v is Color ? (Color)v : Color.white; }
		public void SetTexture(string name, Texture t) { props[name] = t; }
		public Texture GetTexture(string name) { object v; props.TryGetValue(name, out v); return v as Texture; }
		public void SetTextureOffset(string name, Vector2 o) { offsets[name] = o; }
		public Vector2 GetTextureOffset(string name) { Vector2 v; return offsets.TryGetValue(name, out v) ? v : Vector2.zero; }
	}

	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		Vector2[] uvs = new Vector2[0];
		int[] tris = new int[0];
		internal MeshFilter owner;   // the filter whose own copy this is

		public Mesh() { }
		public Mesh(Mesh source) { name = source.name; verts = source.vertices; uvs = source.uv; tris = source.triangles; }

		// Reads and writes copy the arrays, as the engine does.
		public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])uvs.Clone(); } set { uvs = (Vector2[])value.Clone(); } }
		public int[] triangles { get { return (int[])tris.Clone(); } }
	}

	public class MeshFilter : Component
	{
		Mesh shared, own;
		public Mesh sharedMesh { get { return shared; } set { shared = value; own = null; } }
		/// This filter's own copy of the shared mesh, made on first read.
		public Mesh mesh
		{
			get
			{
				if (own == null || !ReferenceEquals(own.owner, this)) { own = shared != null ? new Mesh(shared) : new Mesh(); own.owner = this; shared = own; }
				return own;
			}
		}
	}

	/// Legacy particles: counts live particles; Emit() adds one, emit adds minEmission a second; each lives minEnergy seconds.
	public class ParticleEmitter : Component
	{
		public bool enabled = true, emit = true;
		public float minEmission = 10f, minEnergy = 1f;
		public Vector3 worldVelocity;
		List<float> ages = new List<float>();
		float owed;

		public void Emit() { Emit(1); }
		public void Emit(int count) { for (int i = 0; i < count; i++) ages.Add(0f); }

		internal override void EngineUpdate(float dt)
		{
			for (int i = 0; i < ages.Count; i++) ages[i] += dt;
			ages.RemoveAll(a => a >= minEnergy);
			if (!emit || !enabled) { owed = 0f; return; }
			owed += minEmission * dt;
			int n = (int)owed;
			owed -= n;
			Emit(n);
		}
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		/// Takes the size from PNG bytes; data that is not a PNG gives the engine's 8x8 placeholder and false.
		public bool LoadImage(byte[] data)
		{
			if (data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G'
				&& data[12] == 'I' && data[13] == 'H' && data[14] == 'D' && data[15] == 'R')
			{
				width = BigEndian(data, 16);
				height = BigEndian(data, 20);
				return true;
			}
			width = height = 8;
			return false;
		}

		/// An RGBA PNG of this texture's size (blank pixels).
		public byte[] EncodeToPNG()
		{
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			PutBigEndian(ihdr, 0, width);
			PutBigEndian(ihdr, 4, height);
			ihdr[8] = 8; ihdr[9] = 6;   // 8 bits, RGBA
			Chunk(png, "IHDR", ihdr);
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true))
			{
				byte[] row = new byte[1 + width * 4];   // filter byte 0, then the pixels
				for (int y = 0; y < height; y++) zs.Write(row, 0, row.Length);
			}
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			PutBigEndian(head, 0, data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			byte[] body = new byte[4 + data.Length];
			Array.Copy(head, 4, body, 0, 4);
			Array.Copy(data, 0, body, 4, data.Length);
			byte[] crc = new byte[4];
			PutBigEndian(crc, 0, (int)Crc32.Compute(body));
			s.Write(crc, 0, 4);
		}

		static int BigEndian(byte[] b, int i) { return (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3]; }
		static void PutBigEndian(byte[] b, int i, int v) { b[i] = (byte)(v >> 24); b[i + 1] = (byte)(v >> 16); b[i + 2] = (byte)(v >> 8); b[i + 3] = (byte)v; }
	}

	/// CRC-32 (as PNG chunks use it); Animator.StringToHash hashes with it too.
	internal static class Crc32
	{
		static readonly uint[] table = MakeTable();
		static uint[] MakeTable()
		{
			uint[] t = new uint[256];
			for (uint n = 0; n < 256; n++)
			{
				uint c = n;
				for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
				t[n] = c;
			}
			return t;
		}
		public static uint Compute(byte[] data)
		{
			uint c = 0xFFFFFFFFu;
			foreach (byte b in data) c = table[(c ^ b) & 0xFF] ^ (c >> 8);
			return c ^ 0xFFFFFFFFu;
		}
	}
}
