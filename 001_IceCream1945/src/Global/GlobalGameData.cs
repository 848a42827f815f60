/*
 * Holds game-wide static settings and the asset names for sound effects and music. MainGame's
 * constructor sets ContentDirectoryName and ContentManager, which Sound.Play and Music.Play need
 * before their first call. ShouldQuit is set by input handling and read by MainGame on each
 * Update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;

namespace IceCream1945.Global
{
    public class GlobalGameData
    {
        public static string ContentDirectoryName;
        public static ContentManager ContentManager;
        public static bool ShouldQuit;
        public static bool SoundOn = true;
        public static bool MusicOn = true;
        public static float SoundEffectVolume = 1f;
        public static float MusicVolume = 1f;
    }

    public class Sound
    {
        /// <summary>
        /// Asset names are relative to the content root, use backslash separators and carry no
        /// extension, as ContentManager.Load expects.
        /// </summary>
        public static string ExplosionBomb = "IceCream1945Content\\Sounds\\ExplosionBomb";
        public static string ExplosionHit = "IceCream1945Content\\Sounds\\ExplosionHit";
        public static string Laser_Shoot_Player = "IceCream1945Content\\Sounds\\Laser_Shoot_Player";
        public static string Laser_Shoot_Turret = "IceCream1945Content\\Sounds\\Laser_Shoot_Turret";
        public static string Quick_Hit = "IceCream1945Content\\Sounds\\Quick_Hit";

        /// <summary>
        /// Loads through the ContentManager on each call and plays it on a pooled instance, freed when
        /// it ends, so overlapping plays of one effect can sound together; nothing plays when SoundOn
        /// is false.
        /// </summary>
        internal static void Play(string soundFileName)
        {
            if (GlobalGameData.SoundOn)
            {
                SoundEffect soundEffect = GlobalGameData.ContentManager.Load<SoundEffect>(soundFileName);
                // The arguments are volume, pitch and pan; a pitch and pan of 0 leave the sound
                // unshifted and centred.
                soundEffect.Play(GlobalGameData.SoundEffectVolume, 0f, 0f);
            }
        }
    }

    public class Music
    {
        public static string Level1Music = "IceCream1945Content\\Music\\0-at-the-arcade";

        internal static void Play(string songFileName)
        {
            // MusicOn is checked only when a song starts, so clearing it later does not stop a
            // song that is already playing.
            if (GlobalGameData.MusicOn)
            {
                Song song =GlobalGameData.ContentManager.Load<Song>(songFileName);
                // Volume is applied before Play, so the new song starts at MusicVolume.
                Microsoft.Xna.Framework.Media.MediaPlayer.Volume = GlobalGameData.MusicVolume;
                Microsoft.Xna.Framework.Media.MediaPlayer.Play(song);
            }
        }
    }
}
