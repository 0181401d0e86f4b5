// A stand-in for the XNA Framework 4.0 audio and media: silent, nothing is heard (these machines have
// no sound device). Songs only keep time, by the duration in their WAV header.
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace Microsoft.Xna.Framework.Audio
{
    public class SoundEffect
    {
        internal SoundEffect(string file)
        {
            if (!File.Exists(file))
                throw new FileNotFoundException("No sound effect " + file, file);
        }

        public bool Play(float volume, float pitch, float pan) => true;
    }
}

namespace Microsoft.Xna.Framework.Media
{
    public enum MediaState { Stopped, Playing, Paused }

    public sealed class Song
    {
        // Duration = size of the RIFF "data" chunk / byte rate in the "fmt " chunk.
        internal Song(string file)
        {
            using (var reader = new BinaryReader(File.OpenRead(file)))
            {
                string Tag() => Encoding.ASCII.GetString(reader.ReadBytes(4));
                Stream stream = reader.BaseStream;
                if (Tag() != "RIFF" || reader.ReadInt32() == 0 || Tag() != "WAVE")
                    throw new InvalidDataException("Not a WAV file: " + file);
                long byteRate = 0, dataSize = -1;
                while (dataSize < 0 && stream.Position + 8 <= stream.Length)
                {
                    string id = Tag();
                    long size = reader.ReadUInt32(), next = stream.Position + size + (size & 1);
                    if (id == "fmt " && size >= 12)
                    {
                        reader.ReadBytes(8); // format, channels, sample rate
                        byteRate = reader.ReadUInt32();
                    }
                    else if (id == "data")
                        dataSize = size;
                    stream.Position = next;
                }
                if (byteRate == 0 || dataSize < 0)
                    throw new InvalidDataException("No fmt or data chunk in " + file);
                Duration = TimeSpan.FromTicks(dataSize * TimeSpan.TicksPerSecond / byteRate);
            }
        }

        public TimeSpan Duration { get; }
    }

    public static class MediaPlayer
    {
        static readonly Stopwatch clock = new Stopwatch();
        static Song song;
        static MediaState state;
        static float volume = 1f;

        public static void Play(Song song)
        {
            MediaPlayer.song = song ?? throw new ArgumentNullException(nameof(song));
            state = MediaState.Playing;
            clock.Restart();
        }

        public static void Stop()
        {
            state = MediaState.Stopped;
            clock.Reset();
        }

        // Turns Stopped once the song's time has run out.
        public static MediaState State
        {
            get
            {
                if (state == MediaState.Playing && clock.Elapsed >= song.Duration)
                    Stop();
                return state;
            }
        }

        // Counts up from 0 while playing (never past the song's duration); 0 when stopped.
        public static TimeSpan PlayPosition =>
            State != MediaState.Playing ? TimeSpan.Zero : clock.Elapsed < song.Duration ? clock.Elapsed : song.Duration;

        public static float Volume
        {
            get => volume;
            set => volume = Math.Max(0f, Math.Min(1f, value));
        }
    }
}

namespace Microsoft.Xna.Framework.GamerServices
{
    // Only so that the namespace exists: some of the game's files have `using` it and call nothing in it.
    public static class Guide
    {
    }
}
