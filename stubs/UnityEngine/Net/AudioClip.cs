// Stand-in for UnityEngine.AudioClip: sample count, channels and frequency of a sound (no audio data is played).
using System;
using System.Text;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        AudioClip() { }

        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        internal static AudioClip FromFile(string extension, byte[] bytes)
        {
            AudioClip clip = new AudioClip();
            try
            {
                if (extension == ".wav") clip.ReadWav(bytes);
                else if (extension == ".ogg") clip.ReadOgg(bytes);
                else clip.ReadMp3(bytes);
            }
            catch (ArgumentException) { }
            catch (IndexOutOfRangeException) { }
            return clip;
        }

        void ReadWav(byte[] b)
        {
            int blockAlign = 0;
            for (int pos = 12; pos + 8 <= b.Length; pos += 8 + BitConverter.ToInt32(b, pos + 4) + (BitConverter.ToInt32(b, pos + 4) & 1))
            {
                string id = Encoding.ASCII.GetString(b, pos, 4);
                if (id == "fmt ")
                {
                    channels = BitConverter.ToInt16(b, pos + 10);
                    frequency = BitConverter.ToInt32(b, pos + 12);
                    blockAlign = BitConverter.ToInt16(b, pos + 20);
                }
                else if (id == "data" && blockAlign > 0)
                {
                    samples = Math.Min(BitConverter.ToInt32(b, pos + 4), b.Length - pos - 8) / blockAlign;
                    return;
                }
            }
        }

        void ReadOgg(byte[] b)
        {
            int header = IndexOf(b, Encoding.ASCII.GetBytes("\u0001vorbis"), 0);
            if (header < 0) return;
            channels = b[header + 11];
            frequency = BitConverter.ToInt32(b, header + 12);
            int last = -1;
            for (int pos = IndexOf(b, Encoding.ASCII.GetBytes("OggS"), 0); pos >= 0; pos = IndexOf(b, Encoding.ASCII.GetBytes("OggS"), pos + 4)) last = pos;
            if (last >= 0) samples = (int)BitConverter.ToInt64(b, last + 6);
        }

        void ReadMp3(byte[] b)
        {
            int pos = 0;
            if (b.Length > 10 && Encoding.ASCII.GetString(b, 0, 3) == "ID3")
                pos = 10 + (b[6] << 21 | b[7] << 14 | b[8] << 7 | b[9]);
            while (pos + 4 <= b.Length && !(b[pos] == 0xFF && (b[pos + 1] & 0xE0) == 0xE0)) pos++;
            if (pos + 4 > b.Length) return;
            int version = (b[pos + 1] >> 3) & 3, bitrateIndex = b[pos + 2] >> 4, rateIndex = (b[pos + 2] >> 2) & 3;
            if (bitrateIndex == 0 || bitrateIndex == 15 || rateIndex == 3) return;
            int[] mpeg1 = { 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320 };
            int[] mpeg2 = { 0, 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160 };
            int[] rates = { 44100, 48000, 32000 };
            int kbps = version == 3 ? mpeg1[bitrateIndex] : mpeg2[bitrateIndex];
            frequency = rates[rateIndex] / (version == 3 ? 1 : version == 2 ? 2 : 4);
            channels = (b[pos + 3] >> 6) == 3 ? 1 : 2;
            // The sample count is estimated from the size after the first frame and that frame's
            // bitrate, so for variable-bitrate files or trailing tags it can differ from the
            // decoded count Unity reports.
            samples = (int)((long)(b.Length - pos) * 8 / kbps * frequency / 1000);
        }

        static int IndexOf(byte[] data, byte[] pattern, int start)
        {
            for (int i = start; i <= data.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j]) j++;
                if (j == pattern.Length) return i;
            }
            return -1;
        }
    }
}
