/*
 * Shared enumerations for the game: combinable word types, sprite sheet identifiers, nine text
 * alignment anchors, continents, screen lifecycle states and music tracks.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TalnoNo
{
    /// <summary>
    /// Power-of-two values let one word hold several types at once, for example Noun | Verb equals
    /// 3, and a flag test with &amp; still finds each type.
    /// </summary>
    [Flags]
    public enum Wordtype
    {
        Noun = 1, Verb = 2, Adjective = 4
    };

    public enum SpriteSheet
    {
        sheet0,
        sheet1,
        sheet2,
        sheet3,
        sheet4,
        sheet5,

        comicspread,
        comic01,

        sheetsouthamerica,
        sheetasia,
        sheeteurope,
        sheetnamerica,
        sheetoceania,
        sheetafrica,

        comic02,
        comic03,
    }

    public enum TextAlign
    {
        leftTop,
        leftCenter,
        leftBottom,

        CenterTop,
        CenterCenter,
        CenterBottom,

        RightTop,
        RightCenter,
        RightBottom
    }

    public enum Landmass
    {
        Africa,
        Asia,
        Australia,
        Europe,
        NorthAmerica,
        SouthAmerica
    }

    public enum ScreenState
    {
        TransitionOn,
        Active,
        TransitionOff,
        Deactivated
    }

    public enum Music
    {
        DancingWithSanta,
        Tsunami,
        LevelMusic
    }
}
