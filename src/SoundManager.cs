using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace WindowsGame1
{
    public class SoundManager
    {
        public enum FXtype
        {
            shoot,
            explosion
        }

        /// <summary>
        /// Plays Sounds/shoot or Sounds/explosion at the given volume.
        /// </summary>
        public static void PlayEffect(FXtype type, float volume, ContentManager Content)
        {
            Content.Load<SoundEffect>("Sounds/" + type).Play(volume, 0f, 0f);
        }
    }
}
