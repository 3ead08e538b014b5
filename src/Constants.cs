/*
 * Holds the game's shared tuning numbers and RGB colors as static readonly fields, plus a few
 * mutable static fields that other code reads and writes as global state: the sign-in flag, the
 * controlling index, the player list, the profile and the two score tables. Property getters build
 * each comic screen from sprite sheets, positions and speech text. Every comic getter creates new
 * arrays and a new ComicScreen on each read. Several of them read profileData.name at that moment,
 * so the profile must be assigned before those screens are requested.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TalnoNo
{
    /// <summary>
    /// All members are static, so their values are shared across the whole program. The readonly
    /// fields are fixed once the type initializes, while the others start at their defaults (false,
    /// 0 or null) until something assigns them.
    /// </summary>
    public static class Constants
    {
        public static readonly int MAXHIGHSCORES = 100;
        public static readonly int BUBBLESAFESCREEN = 20;
        public static readonly int POINTS_PER_BUBBLE = 1000;

        /// <summary>
        /// XNA's Color constructor with three 0-255 integer components gives a fully opaque color,
        /// and editing a value here changes it everywhere the field is read.
        /// </summary>
        public static readonly Color SKYCOLOR = new Color(160, 190, 220);
        public static readonly Color DARKSKYCOLOR = new Color(80, 110, 150);
        public static readonly Color CONTINENTCOLOR = new Color(140, 170, 200);

        public static readonly float FONTSIZE = 1.5f;
        public static readonly float TEXTBOXFONTSIZE = 1.2f;

        public static readonly Color TRIALCOLOR = new Color(255, 190, 50);
        public static readonly Color BUBBLECOLOR = new Color(255, 220, 0);
        public static readonly Color BADDIECOLOR = new Color(230, 60, 60);

        public static readonly Color KEYBOARDCOLOR = new Color(210, 205, 190);

        /// <summary>
        /// BUTTONBACKCOLOR, UI_DARK and UI_ACTIVE all hold (200, 90, 0). BUTTONBACKHOVERCOLOR
        /// matches UI_ACTIVEHOVER, and BUTTONTEXTCOLOR matches UI_MARKER. These are separate
        /// fields, so editing one does not update its twins.
        /// </summary>
        public static readonly Color BUTTONBACKDARKCOLOR = new Color(160, 50, 0);
        public static readonly Color BUTTONBACKCOLOR = new Color(200, 90, 0);
        public static readonly Color BUTTONBACKHOVERCOLOR = new Color(255, 220, 0);
        public static readonly Color BUTTONTEXTCOLOR = new Color(245, 190, 0);
        public static readonly Color BUTTONTEXTHOVERCOLOR = new Color(255, 255, 160);

        /// <summary>
        /// shouldCheckSignIn starts false and controllingIndex starts at 0. players stays null
        /// until a list is assigned, so any member access on it before then throws
        /// NullReferenceException.
        /// </summary>
        public static bool shouldCheckSignIn = false;
        public static int controllingIndex;
        public static List<Player> players;

        /// <summary>
        /// These start null, and profileData must be set before comic04, comic05, comic07 or
        /// comic08 is read, because those getters dereference profileData.name.
        /// </summary>
        public static ProfileData profileData;
        public static ScoreArray challengeScores, infiniteScores;

        public static readonly int TOPMARGIN = 100;
        public static readonly float JOYDEADZONE = 0.3f;

        public static readonly int MAXPLAYERS = 4;

        public static readonly int BUBBLESPEED = 20;
        public static readonly int INFINITEBUBBLESPEED = 60;

        /// <summary>
        /// The two penalties have opposite signs, 30 against -10, so code that applies both with
        /// the same arithmetic moves the score in opposite directions in the two modes.
        /// </summary>
        public static readonly int CHALLENGE_PENALTY = 30;
        public static readonly int INFINITE_PENALTY = -10;





        public static readonly Color UI_DESCRIPTIONTEXT = new Color(150, 130, 90);

        /// <summary>
        /// UI_DARK and UI_ACTIVE share the same base color, and only their hover variants differ,
        /// (230, 120, 30) against (255, 220, 0).
        /// </summary>
        public static readonly Color UI_DARK = new Color(200, 90, 0);
        public static readonly Color UI_DARKHOVER = new Color(230, 120, 30);

        public static readonly Color UI_ACTIVE = new Color(200, 90, 0);
        public static readonly Color UI_ACTIVEHOVER = new Color(255, 220, 0);

        public static readonly Color UI_MARKER = new Color(245, 190, 0);
        public static readonly Color UI_MARKERHOVER = new Color(255, 235, 40);

        public static readonly float DIALOGUETITLEFONTSIZE = 2f;



        #region Comic
        /// <summary>
        /// Each ComicInfo takes a sheet sprite, a position, a small float that mostly alternates
        /// between 0.03 and -0.03 from panel to panel, a second float, and zero or more ComicText
        /// entries, each a string placed at its own position. This screen draws every panel from
        /// comic01 and takes all its text from Resource strings, so wording changes belong in the
        /// resources.
        /// </summary>
        public static ComicScreen comic02
        {
            // Reading the property twice yields two distinct ComicScreen objects, so state held
            // inside one is not seen through the other.
            get
            {
                ComicInfo[] infos = 
                    new ComicInfo[]{
                new ComicInfo(Sprites.comic.comic01,new Vector2(180,430), 0.03f, 2.3f, new ComicText(Resource.Comic02_A, new Vector2(160, 315))),
                new ComicInfo(Sprites.comic.comic01,new Vector2(470,430), -0.03f, 1.8f, new ComicText(Resource.Comic02_B, new Vector2(360, 460)), new ComicText(Resource.Comic02_B2, new Vector2(410, 520))),
                new ComicInfo(Sprites.comic.comic01,new Vector2(690,440), 0.03f, 2.5f, new ComicText(Resource.Comic02_C, new Vector2(619, 480))),
                new ComicInfo(Sprites.comic.comic01,new Vector2(880,430), -0.03f, 2, new ComicText(Resource.Comic02_D, new Vector2(810, 320)))
                    };

                // A single Vector2 follows the panel array here, while comic09 passes three, so
                // the ComicScreen constructor is called with a varying count.
                return new ComicScreen(infos, new Vector2(618, 313));
            }
        }

        public static ComicScreen comic03
        {
            get
            {
                ComicInfo[] infos = 
                    new ComicInfo[]{
                new ComicInfo(Sprites.comic.comic01,new Vector2(130,705), 0.03f, 2.3f, new ComicText(Resource.Comic03_A, new Vector2(60, 590))),
                new ComicInfo(Sprites.comic.comic01,new Vector2(320,705), -0.03f, 1.8f, new ComicText(Resource.Comic03_B, new Vector2(250, 750))),
                new ComicInfo(Sprites.comic.comic01,new Vector2(560,705), 0.03f, 2.9f, new ComicText(Resource.Comic03_C, new Vector2(450, 700)), new ComicText(Resource.Comic03_C2, new Vector2(490, 750))),
                new ComicInfo(Sprites.comic.comic01,new Vector2(850,705), -0.03f, 2, new ComicText(Resource.Comic03_D, new Vector2(730,600)))
                    };

                return new ComicScreen(infos, new Vector2(245, 590));
            }
        }

        public static ComicScreen comic04
        {
            get
            {
                // The first two panels carry no text. Resource.Comic04_C is used as a format
                // string with the profile name filled into {0}. A resource without that
                // placeholder silently drops the name, and one with unbalanced braces makes
                // string.Format throw FormatException.
                ComicInfo[] infos = 
                    new ComicInfo[]{
                new ComicInfo(Sprites.comic.comic01,new Vector2(130,930), 0.03f, 3.5f),
                new ComicInfo(Sprites.comic.comic01,new Vector2(310,930), -0.03f, 3f),
                new ComicInfo(Sprites.comic.comic01,new Vector2(560,930), 0.03f,2.9f, new ComicText(string.Format(Resource.Comic04_C, profileData.name), new Vector2(420, 855)), new ComicText(Resource.Comic04_C2, new Vector2(430, 930))),
                new ComicInfo(Sprites.comic.comic01,new Vector2(860,930), -0.03f, 2.5f, new ComicText(Resource.Comic04_D, new Vector2(745,850)), new ComicText(Resource.Comic04_D2, new Vector2(900, 960)))
                    };

                return new ComicScreen(infos, new Vector2(234, 853));
            }
        }

        public static ComicScreen comic05
        {
            get
            {
                // The text here is inline verbatim strings, so each break inside the quotes is a
                // real line break in the bubble. The source file's line endings (CRLF or LF) also
                // become part of the string. The {0} in the first text is filled from
                // profileData.name.
                ComicInfo[] infos = 
                    new ComicInfo[]{
                new ComicInfo(Sprites.comic.comic02,new Vector2(200,140), 0.03f, 2.5f, new ComicText(string.Format(@"You're the best pilot we've
got, {0}.", profileData.name), new Vector2(55, 31)),new ComicText(@"Find Jazz
Hans.", new Vector2(184, 110))),
                new ComicInfo(Sprites.comic.comic02,new Vector2(450,140), -0.03f, 2.5f, new ComicText(@"Okay, King. I'll
try my best.", new Vector2(372, 193))),
                new ComicInfo(Sprites.comic.comic02,new Vector2(690,140), 0.03f, 2, new ComicText(@"Do, or do not.
There is no try.", new Vector2(640, 33)),new ComicText(@"The kingdom
is depending
on you.", new Vector2(680, 120))),
                new ComicInfo(Sprites.comic.comic02,new Vector2(920,140), -0.03f, 3, new ComicText(@"Good
luck!", new Vector2(870, 33)))
                    };

                return new ComicScreen(infos, new Vector2(371, 33));

            }
        }

        public static ComicScreen comic06
        {
            get
            {
                // Escaped \n strings and verbatim strings with literal breaks are mixed here. Both
                // give multi-line bubble text, but only the verbatim form carries the file's own
                // line ending.
                ComicInfo[] infos = 
                    new ComicInfo[]{
                new ComicInfo(Sprites.comic.comic02,new Vector2(130,380), 0.03f, 2.5f, new ComicText("It was so long\nago...", new Vector2(55, 440))),
                new ComicInfo(Sprites.comic.comic02,new Vector2(370,380), -0.03f, 2.5f, new ComicText(@"Jazz Hans
never did
homework.", new Vector2(350, 300))),
                new ComicInfo(Sprites.comic.comic02,new Vector2(580,380), 0.03f, 2, new ComicText("He never ate his\nvegetables...", new Vector2(480, 430))),
                new ComicInfo(Sprites.comic.comic02,new Vector2(850,380), -0.03f, 2.5f, new ComicText(@"And he never
brushed his
teeth.", new Vector2(830, 300)), new ComicText(@"He was my
best friend.", new Vector2(850, 410)))
                    };

                return new ComicScreen(infos, new Vector2(53, 280));
            }
        }

        public static ComicScreen comic07
        {
            get
            {
                // Only three panels are built, and the array ends with a trailing comma, which C#
                // allows. The leading spaces before the second line of the third panel's first
                // text sit inside the verbatim string, so they are drawn as indentation.
                ComicInfo[] infos = 
                    new ComicInfo[]{
                new ComicInfo(Sprites.comic.comic02,new Vector2(230,640), -0.03f, 2, new ComicText(@"So, the king sent you to
find me?", new Vector2(60, 530)), new ComicText(string.Format(@"Just let me be,
{0}.", profileData.name), new Vector2(70, 620))),
                new ComicInfo(Sprites.comic.comic02,new Vector2(510,640), 0.03f, 3, new ComicText(@"Stop stealing
multiples!", new Vector2(445, 685))),
                new ComicInfo(Sprites.comic.comic02,new Vector2(800,640), -0.03f, 2, new ComicText(@"I may be loud.
   I may be sleazy.", new Vector2(780, 540)), new ComicText(@"But I'm not
a thief.", new Vector2(810, 650))),
                    };

                return new ComicScreen(infos, new Vector2(439, 527));

            }
        }

        public static ComicScreen comic08
        {
            get
            {
                // The sign pattern breaks here: the first panel starts at -0.03, and both the
                // third and fourth panels use -0.03. The second panel's first text again depends
                // on profileData being set.
                ComicInfo[] infos = 
                    new ComicInfo[]{
                new ComicInfo(Sprites.comic.comic02,new Vector2(130,880), -0.03f, 2.5f, new ComicText(@"Stop now,
Jazz Hans.", new Vector2(64, 933))),
                new ComicInfo(Sprites.comic.comic02,new Vector2(410,880), 0.03f, 2, new ComicText(string.Format(@"You don't
understand,
{0}.", profileData.name), new Vector2(400, 780)),new ComicText(@"So now, I shall
take all the
nouns.", new Vector2(400, 900))),
                new ComicInfo(Sprites.comic.comic02,new Vector2(680,880), -0.03f, 2.8f, new ComicText(@"You
monster!", new Vector2(680, 780))),
                new ComicInfo(Sprites.comic.comic02,new Vector2(850,880), -0.03f, 2, new ComicText(@"No, king.
I am not
a monster.", new Vector2(805, 845)), new ComicText("I am... an octopus!!!", new Vector2(745, 960))),
                    };

                return new ComicScreen(infos, new Vector2(53, 775));

            }
        }

        public static ComicScreen comic09
        {
            get
            {
                // This screen holds seventeen panels, all from comic03, and makes no profile
                // lookup, so it can be built before a profile exists. The blank lines between
                // groups of entries only separate them in the source, but the empty line inside
                // the penalty text is a real blank line in that bubble.
                ComicInfo[] infos = 
                    new ComicInfo[]{
                new ComicInfo(Sprites.comic.comic03,new Vector2(170,180), -0.03f, 2.5f, new ComicText(@"Jazz Hans! Why
are you taking
everything?", new Vector2(140, 140))),
                new ComicInfo(Sprites.comic.comic03,new Vector2(415,180), 0.03f, 2.8f, new ComicText(@"Please, Hans.
Tell us.", new Vector2(340, 230))),
                new ComicInfo(Sprites.comic.comic03,new Vector2(630,180), -0.03f, 3, new ComicText(@"I... don't know
how to read.", new Vector2(610, 80))),
                new ComicInfo(Sprites.comic.comic03,new Vector2(720,180), 0.03f, 2.4f, new ComicText(@"And I don't
understand
math.", new Vector2(640,170))),
                new ComicInfo(Sprites.comic.comic03,new Vector2(760,180), -0.03f, 1.9f, new ComicText(@"And I don't know
where Honduras
is.", new Vector2(790,110)), new ComicText(@"I guess I was mad
and embarrassed.", new Vector2(800, 230))),

                new ComicInfo(Sprites.comic.comic03,new Vector2(190,440), -0.03f, 2.5f, new ComicText(@"You stole things,
Hans.

The penalty is
you must leave
the land.", new Vector2(150, 350))),
                new ComicInfo(Sprites.comic.comic03,new Vector2(470,440), 0.03f, 3, new ComicText(@"I understand.
I'll leave.", new Vector2(400, 340)), new ComicText(@"Goodbye.", new Vector2(470, 470))),
                new ComicInfo(Sprites.comic.comic03,new Vector2(680,440), -0.03f, 3, new ComicText(@"I'm coming
with you.", new Vector2(620, 485))),
                new ComicInfo(Sprites.comic.comic03,new Vector2(900,440), 0.03f, 2.5f, new ComicText(@"What.
What?
What!!!", new Vector2(900, 330))),

                new ComicInfo(Sprites.comic.comic03,new Vector2(120,690), -0.03f, 2.9f, new ComicText(@"You're my
friend, Hans.", new Vector2(60, 742))),
                new ComicInfo(Sprites.comic.comic03,new Vector2(130,818), 0.03f, 2.3f, new ComicText(@"It's tough
to go alone.
I'll help you
learn how
to read.", new Vector2(60, 798))),
                new ComicInfo(Sprites.comic.comic03,new Vector2(310,690), -0.03f, 3, new ComicText(@"I'm coming
with you.", new Vector2(260, 735))),
                new ComicInfo(Sprites.comic.comic03,new Vector2(560,690), 0.03f, 2.8f, new ComicText(@"We're going with you, Hans.", new Vector2(420, 765))),
                new ComicInfo(Sprites.comic.comic03,new Vector2(850,670), -0.03f, 3, new ComicText(@"Hey Jazz Hans,
count us all in.", new Vector2(760, 650))),

                new ComicInfo(Sprites.comic.comic03,new Vector2(380,860), 0.03f, 3, new ComicText(@"Bring us along, Hans!", new Vector2(270, 810))),
                new ComicInfo(Sprites.comic.comic03,new Vector2(590,860), -0.03f, 3, new ComicText(@"Me too.
Much love,
Jazz Hans.", new Vector2(635, 825))),

                 new ComicInfo(Sprites.comic.comic03,new Vector2(850,860), 0.03f, 3, new ComicText(@"Thank you
so much,
friends.", new Vector2(830, 790)), new ComicText(@"The End", new Vector2(890, 920)))

                    };

                // Three Vector2 values follow the panel array, against one in every other comic
                // screen.
                return new ComicScreen(infos, new Vector2(334, 70), new Vector2(607, 326), new Vector2(52, 583));

            }
        }
        #endregion

    }
}
