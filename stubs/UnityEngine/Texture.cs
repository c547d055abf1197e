// Stand-in for UnityEngine.Texture, Texture2D and Sprite: sizes only; LoadImage reads a PNG or JPEG header.
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; }

		/// True for PNG or JPEG bytes, taking the image's size; false (size unchanged) otherwise.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24)
				return false;
			if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				width = Big(data, 16, 4);
				return true;
			}
			if (data[0] != 0xFF || data[1] != 0xD8)
				return false;
			// Walk the JPEG segments to a start-of-frame marker (C0..CF but C4, C8, CC).
			for (int i = 2; i + 8 < data.Length; )
			{
				if (data[i] != 0xFF)
					return false;
				byte m = data[i + 1];
				if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
				{
					width = Big(data, i + 7, 2);
					return true;
				}
				i += 2 + Big(data, i + 2, 2);
			}
			return false;
		}

		static int Big(byte[] d, int at, int n)
		{
			int v = 0;
			for (int i = 0; i < n; i++)
				v = (v << 8) | d[at + i];
			return v;
		}
	}

	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}
}
