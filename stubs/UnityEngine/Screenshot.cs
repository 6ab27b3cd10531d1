// Stand-in for the engine's screen capture behind Application.CaptureScreenshot: a blank PNG of the screen's size.
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    internal static class Screenshot
    {
        // Nothing is drawn, so the image is black: 8-bit RGB, Screen.width x Screen.height times superSize, at the path
        // (a relative one from the working directory, as the editor's from the project folder).
        internal static void Write(string filename, int superSize)
        {
            int w = Screen.width * superSize, h = Screen.height * superSize;
            var pixels = new MemoryStream();
            using (var z = new ZLibStream(pixels, CompressionLevel.Fastest, true))
            {
                var row = new byte[1 + 3 * w]; // filter byte 0, then the pixels
                for (int y = 0; y < h; y++) z.Write(row, 0, row.Length);
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new byte[13];
            BigEndian(header, 0, (uint)w);
            BigEndian(header, 4, (uint)h);
            header[8] = 8; header[9] = 2;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", pixels.ToArray());
            Chunk(png, "IEND", new byte[0]);
            string path = Path.GetFullPath(filename);
            File.WriteAllBytes(path, png.ToArray());
            Debug.Log("Application.CaptureScreenshot: " + path + " (" + w + "x" + h + ")");
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var b = new byte[12 + data.Length];
            BigEndian(b, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
            data.CopyTo(b, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= b[i];
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320u & (uint)-(int)(crc & 1));
            }
            BigEndian(b, 8 + data.Length, ~crc);
            s.Write(b, 0, b.Length);
        }

        static void BigEndian(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }
    }
}
