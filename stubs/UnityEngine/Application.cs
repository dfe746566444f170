// Stand-in for UnityEngine.Application: the platform and data folders (settable by the host),
// Quit (ends the host's loop) and CaptureScreenshot (writes a blank placeholder PNG).
using System;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class Application
    {
        static RuntimePlatform? platformSet;
        static string dataPathSet, persistentDataPathSet;
        static byte[] blankPng;

        /// <summary>The platform the game runs on; by default the desktop player of this machine's OS. Host may set it.</summary>
        public static RuntimePlatform platform
        {
            get { return platformSet ?? DefaultPlatform(); }
            set { platformSet = value; }
        }

        /// <summary>The game's data folder; by default the current folder. Host may set it (null: back to the default).</summary>
        public static string dataPath
        {
            get { return dataPathSet ?? Directory.GetCurrentDirectory(); }
            set { dataPathSet = value; }
        }

        /// <summary>
        /// A writable folder for saves; by default "UnityStandIns-persistent" in the system's temp
        /// folder (created on first use). Host may set it (null: back to the default).
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                if (persistentDataPathSet != null) return persistentDataPathSet;
                string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "UnityStandIns-persistent");
                Directory.CreateDirectory(path);
                return path;
            }
            set { persistentDataPathSet = value; }
        }

        /// <summary>Asks the host's loop to end (Engine.QuitRequested).</summary>
        public static void Quit() { Engine.QuitRequested = true; }

        /// <summary>
        /// Writes a blank (black) PNG of the screen's size under that file name: relative names are
        /// taken from the current folder, or, on Android and iPhone, from persistentDataPath.
        /// </summary>
        public static void CaptureScreenshot(string filename)
        {
            string path = filename;
            if (!System.IO.Path.IsPathRooted(path) && (platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer))
                path = System.IO.Path.Combine(persistentDataPath, filename);
            if (blankPng == null) blankPng = BlankPng(Screen.width, Screen.height);
            File.WriteAllBytes(path, blankPng);
        }

        internal static void Reset()
        {
            platformSet = null;
            dataPathSet = null;
            persistentDataPathSet = null;
        }

        static RuntimePlatform DefaultPlatform()
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) return RuntimePlatform.WindowsPlayer;
            if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX)) return RuntimePlatform.OSXPlayer;
            return RuntimePlatform.LinuxPlayer;
        }

        // A valid PNG: signature, IHDR (8-bit RGB), one zlib IDAT of all-zero rows, IEND.
        static byte[] BlankPng(int width, int height)
        {
            var output = new MemoryStream();
            output.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);

            var header = new byte[13];
            WriteBigEndian(header, 0, (uint)width);
            WriteBigEndian(header, 4, (uint)height);
            header[8] = 8;  // bit depth
            header[9] = 2;  // colour type: RGB
            WriteChunk(output, "IHDR", header);

            var pixels = new MemoryStream();
            using (var z = new ZLibStream(pixels, CompressionLevel.Optimal, true))
            {
                var row = new byte[1 + width * 3]; // filter byte 0, then black pixels
                for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
            }
            WriteChunk(output, "IDAT", pixels.ToArray());
            WriteChunk(output, "IEND", new byte[0]);
            return output.ToArray();
        }

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            var buf = new byte[4];
            WriteBigEndian(buf, 0, (uint)data.Length);
            s.Write(buf, 0, 4);
            var typeAndData = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++) typeAndData[i] = (byte)type[i];
            Buffer.BlockCopy(data, 0, typeAndData, 4, data.Length);
            s.Write(typeAndData, 0, typeAndData.Length);
            WriteBigEndian(buf, 0, Crc32(typeAndData));
            s.Write(buf, 0, 4);
        }

        static void WriteBigEndian(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        static uint Crc32(byte[] data)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            return ~crc;
        }
    }
}
