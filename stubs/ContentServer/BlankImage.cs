// Part of the content server stand-in: a blank (white) PNG picture made in code, for placeholder art.
using System.IO;
using System.IO.Compression;
using System.Text;

namespace ContentServer
{
	public static class BlankImage
	{
		public static byte[] Png(int a_width, int a_height)
		{
			var rows = new MemoryStream();
			using (var zlib = new ZLibStream(rows, CompressionLevel.Optimal, true))
			{
				var row = new byte[1 + a_width * 3];
				for (int i = 1; i < row.Length; i++) row[i] = 255;
				for (int y = 0; y < a_height; y++) zlib.Write(row, 0, row.Length);
			}
			var header = new byte[13];
			WriteBigEndian(header, 0, (uint)a_width);
			WriteBigEndian(header, 4, (uint)a_height);
			header[8] = 8;	// bits per channel
			header[9] = 2;	// RGB
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", rows.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		private static void Chunk(Stream a_png, string a_type, byte[] a_data)
		{
			var buffer = new byte[12 + a_data.Length];
			WriteBigEndian(buffer, 0, (uint)a_data.Length);
			Encoding.ASCII.GetBytes(a_type).CopyTo(buffer, 4);
			a_data.CopyTo(buffer, 8);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + a_data.Length; i++)
			{
				crc ^= buffer[i];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			WriteBigEndian(buffer, 8 + a_data.Length, ~crc);
			a_png.Write(buffer, 0, buffer.Length);
		}

		private static void WriteBigEndian(byte[] a_buffer, int a_offset, uint a_value)
		{
			a_buffer[a_offset] = (byte)(a_value >> 24);
			a_buffer[a_offset + 1] = (byte)(a_value >> 16);
			a_buffer[a_offset + 2] = (byte)(a_value >> 8);
			a_buffer[a_offset + 3] = (byte)a_value;
		}
	}
}
