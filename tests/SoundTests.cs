/*
 * Checks that updates keep the MediaPlayer playing, that a stopped song is followed by the next
 * one, and that m mutes and then resumes.
 */
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace WindowsGame1.Tests
{
    public class SoundTests
    {
        [Fact]
        public void Soundtrack_MovesOnWhenASongEnds_AndMMutesAndResumes()
        {
            TestGame game = TestGame.Shared;
            Soundtrack st = Game1.ge.soundTrack;
            game.Step(1);
            Assert.Equal(MediaState.Playing, MediaPlayer.State);

            // next is the index before the song is cut short; one update moves it on by one,
            // wrapping to 0 after the last song.
            int next = st.SoundtrackIndex;
            MediaPlayer.Stop();
            game.Step(1);
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
            Assert.Equal((next + 1) % st.songs.Count, st.SoundtrackIndex);

            game.Hold("m", 1);
            game.Step(1);
            Assert.Equal(MediaState.Stopped, MediaPlayer.State);
            game.Hold("m", 1);
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
            Assert.Equal(next, st.SoundtrackIndex);
        }
    }
}
