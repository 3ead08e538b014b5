/*
 * A static hub shared across the game that holds manager instances, fonts and the sprite-sheet
 * textures. The manager fields are assigned elsewhere. LoadTextures reads screenManager, so that
 * field must be set before LoadTextures is called. The sound enum names audio cues by position.
 */
using Microsoft.Xna.Framework.Graphics;

namespace TalnoNo
{
    public static class Assets
    {
        public static ScreenManager screenManager;
        public static ParticleManager particleManager;
        public static MessageManager messageManager;
        public static AudioManager audioManager;

        public static SpriteFont serif;
        public static SpriteFont bitstream;
        public static SpriteFont din;
        public static SpriteFont dinBig;
        public static SpriteFont ventura;

        public static Texture2D[] sheet;
        public static void LoadTextures()
        {
            int sheetCount = 16;
            sheet = new Texture2D[sheetCount];
            // Loads 16 textures from the path "textures\" plus the SpriteSheet enum name for each
            // index. If an index has no named enum member, the enum's string form is just the
            // number.
            for (int count = 0; count < sheetCount; count++)
            {
                sheet[count] = screenManager.Game1.Content.Load<Texture2D>(@"textures\" + (SpriteSheet)count);
            }
        }

        public static void LoadSounds()
        {
        }

        /// <summary>
        /// Passed to Helpers.PlaySound, for example pop and tickbeep in ReportEntry. Each value's
        /// integer is its position in this list.
        /// </summary>
        public enum sound
        {
            tickbeep,
            clickbeep,
            chime,
            growl,
            boing,
            bubblemake,
            bubblepop,
            pop,
            explode,
            stretch,
            bubblestop,
            maraca,
            engine,
            enginestop,
            enginestart,
            cymbal,
            timer,
            klaxon1,
            cheering,
            piano,
            jet,
            slidewhistle,
            trumpet,
            marimba,
            clickerror,
            hooray,
            aww,
            numtwo,
            numfive,
            numten,
            numthree,
            numfour,
            numsix,
            numseven,
            numeight,
            numnine,

        }

    }
}
