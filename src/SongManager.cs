using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;

namespace WindowsGame1
{
    /// <summary>
    /// The background songs; SoundtrackIndex is the song to play next.
    /// </summary>
    public class Soundtrack
    {
        public List<Song> songs = new List<Song>();
        public int SoundtrackIndex = 0;
        public bool muted = false;
    }

    public class SongManager
    {
        public static Soundtrack PlaySoundtrack(Soundtrack st, float volume, ContentManager Content)
        {
            st.songs.Add(Content.Load<Song>("Music/Soundtrack1"));
            st.songs.Add(Content.Load<Song>("Music/Soundtrack2"));
            MediaPlayer.Volume = volume;
            return RefreshSoundtrack(st);
        }

        /// <summary>
        /// Call every update: once a song has ended, the next one starts, after the last the
        /// first again; nothing starts while the music is muted.
        /// </summary>
        public static Soundtrack RefreshSoundtrack(Soundtrack st)
        {
            if (!st.muted && MediaPlayer.State == MediaState.Stopped)
            {
                MediaPlayer.Play(st.songs[st.SoundtrackIndex]);
                st.SoundtrackIndex++;
                if (st.SoundtrackIndex > st.songs.Count - 1)
                    st.SoundtrackIndex = 0;
            }
            return st;
        }
    }
}
