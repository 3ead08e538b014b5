/*
 * Maps each named sprite to a SpriteSheet value and a Rectangle on that sheet, grouped into nested
 * static classes. A SpriteData holds only the enum value and the rectangle, never a texture, so
 * these fields can be read before LoadScreen calls Assets.LoadTextures; drawing one still needs
 * its sheet loaded into Assets.sheet. Each nested class is its own type, so its fields are built
 * once, no later than their first use, and each name stays one shared instance for the whole run.
 * Fields are declared by name, not by position; on each packed sheet the rectangles sit in
 * horizontal shelves whose heights fall from left to right, with a 2 px step between neighbours.
 */
using Microsoft.Xna.Framework;

namespace TalnoNo
{
    /// <summary>
    /// Where every sprite sits on the sheets of SpriteSheet. Groups are nested classes, so callers
    /// write Sprites.group.name (Sprites.geography.Continent.country for the country shapes).
    /// The original art is lost: the sheets are plain white placeholders, and each rectangle has a
    /// size worked out from how its callers draw it (a Bubble64 is 64x64, the flags fit the 140x96
    /// flag plate, the country shapes are in the pixels of their 1024x1024 continent map). Sheet
    /// sizes: sheet0, sheet3, sheet5 and the comic pages 1024x1024; the others 2048x1024. The
    /// dialogue art of Sheet.Teltavel (sheet1) fills 0..1024 x 0..1024, so sheet1's sprites start
    /// at x 1024, as the regional sheets' countries do beside their continent.
    /// </summary>
    public static class Sprites
    {
        /// <summary>
        /// A 16x16 cell near the right end of sheet0's second shelf (y 195), between Bubble64,
        /// which ends at x 993, and MicroBubble, which starts at 1013. It is a member of Sprites
        /// itself and sits in no group, and it is a different object from portraits.tiny.blank on
        /// sheet2.
        /// </summary>
        public static readonly SpriteData blank = new SpriteData(SpriteSheet.sheet0, 995, 195, 16, 16);

        /// <summary>
        /// Bird frames are 48x32 on sheet0. The first four step 50 px along the third shelf (821,
        /// 871, 921, 971), which is the 48 px width plus the 2 px gap.
        /// </summary>
        public static class animation
        {
            public static readonly SpriteData birdflap1 = new SpriteData(SpriteSheet.sheet0, 821, 293, 48, 32);
            public static readonly SpriteData birdflap2 = new SpriteData(SpriteSheet.sheet0, 871, 293, 48, 32);
            public static readonly SpriteData birdflap3 = new SpriteData(SpriteSheet.sheet0, 921, 293, 48, 32);
            public static readonly SpriteData birdflap4 = new SpriteData(SpriteSheet.sheet0, 971, 293, 48, 32);
            /// <summary>
            /// The third shelf ends at 971 + 48 = 1019 of the 1024-wide sheet, so the fifth frame
            /// moves to the start of the next shelf at x 1, y 359. Adding 50 per frame to birdflap1
            /// gives 1021 for frame five, which is off the sheet, so each frame has to be read from
            /// its own field.
            /// </summary>
            public static readonly SpriteData birdflap5 = new SpriteData(SpriteSheet.sheet0, 1, 359, 48, 32);
        }

        /// <summary>
        /// The number in a name is not always the size. Ring64, glimmer64 and Bubble64 are 64x64,
        /// but Spikes64 is 96x96 and opens the second shelf of sheet0 with the other 96 px pieces.
        /// </summary>
        public static class bubble
        {
            public static readonly SpriteData Bubble64 = new SpriteData(SpriteSheet.sheet0, 929, 195, 64, 64);
            /// <summary>
            /// At 140x96 it is 20 px wider and 16 px taller than a 120x80 flag of the flag group.
            /// Centred on the same point, the flag leaves (140 - 120) / 2 = 10 px of plate left and
            /// right and (96 - 80) / 2 = 8 px above and below.
            /// </summary>
            public static readonly SpriteData flagPlate = new SpriteData(SpriteSheet.sheet0, 845, 1, 140, 96);
            public static readonly SpriteData glimmer64 = new SpriteData(SpriteSheet.sheet0, 67, 293, 64, 64);
            public static readonly SpriteData key = new SpriteData(SpriteSheet.sheet0, 465, 293, 48, 48);
            public static readonly SpriteData Ring64 = new SpriteData(SpriteSheet.sheet0, 1, 293, 64, 64);
            /// <summary>
            /// This is the tallest sprite on the second shelf together with Eyeball and
            /// SafetyBubble, so it takes x 1. That shelf starts at y 195 because octopus.idle, 192
            /// high, opens the first one: 1 + 192 + 2 = 195.
            /// </summary>
            public static readonly SpriteData Spikes64 = new SpriteData(SpriteSheet.sheet0, 1, 195, 96, 96);
            public static readonly SpriteData spikeSingle = new SpriteData(SpriteSheet.sheet0, 221, 359, 16, 16);
            /// <summary>
            /// wordBox (132x52) is 12 px narrower and 12 px lower than wordPlate (144x64), which
            /// sits on the shelf above. Centred on one point, the box leaves 6 px of plate on every
            /// side.
            /// </summary>
            public static readonly SpriteData wordBox = new SpriteData(SpriteSheet.sheet0, 331, 293, 132, 52);
            public static readonly SpriteData wordPlate = new SpriteData(SpriteSheet.sheet0, 295, 195, 144, 64);
        }

        /// <summary>
        /// Each comic page fills a whole 1024x1024 sheet of its own, so its rectangle starts at 0,0
        /// with no margin. That is unlike the packed sheets, where every sprite starts at least 1
        /// px in.
        /// </summary>
        public static class comic
        {
            public static readonly SpriteData comic01 = new SpriteData(SpriteSheet.comic01, 0, 0, 1024, 1024);
            public static readonly SpriteData comic02 = new SpriteData(SpriteSheet.comic02, 0, 0, 1024, 1024);
            public static readonly SpriteData comic03 = new SpriteData(SpriteSheet.comic03, 0, 0, 1024, 1024);
        }

        /// <summary>
        /// Flags use a fixed grid on sheet4 instead of height shelves. Every cell is 120x80;
        /// columns step 122 px, so x = 1 + 122 * col, and column 15 at 1831 ends at 1951 of the
        /// 2048 width. Rows step 82 px, so y = 1 + 82 * row. The cells fill in declaration order,
        /// 16 to a row: britain is the third field of the second row, so x = 1 + 122 * 2 = 245 and
        /// y = 1 + 82 = 83.
        /// </summary>
        public static class flag
        {
            public static readonly SpriteData afghanistan = new SpriteData(SpriteSheet.sheet4, 1, 1, 120, 80);
            public static readonly SpriteData algeria = new SpriteData(SpriteSheet.sheet4, 123, 1, 120, 80);
            public static readonly SpriteData angola = new SpriteData(SpriteSheet.sheet4, 245, 1, 120, 80);
            public static readonly SpriteData argentina = new SpriteData(SpriteSheet.sheet4, 367, 1, 120, 80);
            public static readonly SpriteData armenia = new SpriteData(SpriteSheet.sheet4, 489, 1, 120, 80);
            public static readonly SpriteData australia = new SpriteData(SpriteSheet.sheet4, 611, 1, 120, 80);
            public static readonly SpriteData austria = new SpriteData(SpriteSheet.sheet4, 733, 1, 120, 80);
            public static readonly SpriteData bahamas = new SpriteData(SpriteSheet.sheet4, 855, 1, 120, 80);
            public static readonly SpriteData bangladesh = new SpriteData(SpriteSheet.sheet4, 977, 1, 120, 80);
            /// <summary>
            /// Here the grid wraps at column 9: barbados is 1 + 122 * 9 = 1099. The row continues
            /// to bosnia at column 15, and the next field, botswana, starts row two at x 1, y 83.
            /// </summary>
            public static readonly SpriteData barbados = new SpriteData(SpriteSheet.sheet4, 1099, 1, 120, 80);
            public static readonly SpriteData belarus = new SpriteData(SpriteSheet.sheet4, 1221, 1, 120, 80);
            public static readonly SpriteData belgium = new SpriteData(SpriteSheet.sheet4, 1343, 1, 120, 80);
            public static readonly SpriteData belize = new SpriteData(SpriteSheet.sheet4, 1465, 1, 120, 80);
            public static readonly SpriteData benin = new SpriteData(SpriteSheet.sheet4, 1587, 1, 120, 80);
            public static readonly SpriteData bolivia = new SpriteData(SpriteSheet.sheet4, 1709, 1, 120, 80);
            public static readonly SpriteData bosnia = new SpriteData(SpriteSheet.sheet4, 1831, 1, 120, 80);
            public static readonly SpriteData botswana = new SpriteData(SpriteSheet.sheet4, 1, 83, 120, 80);
            public static readonly SpriteData brazil = new SpriteData(SpriteSheet.sheet4, 123, 83, 120, 80);
            /// <summary>
            /// The geography groups do not use the same identifiers as this group for every entry.
            /// Europe has unitedkingdom and no britain, belguim where this group has belgium,
            /// America has usa where this has unitedstates, and Asia has kazahkstan where this has
            /// kazakhstan.
            /// </summary>
            public static readonly SpriteData britain = new SpriteData(SpriteSheet.sheet4, 245, 83, 120, 80);
            public static readonly SpriteData brunei = new SpriteData(SpriteSheet.sheet4, 367, 83, 120, 80);
            public static readonly SpriteData bulgaria = new SpriteData(SpriteSheet.sheet4, 489, 83, 120, 80);
            /// <summary>
            /// burindi is spelled the same way in geography.Africa, so at least this pair matches
            /// by name.
            /// </summary>
            public static readonly SpriteData burindi = new SpriteData(SpriteSheet.sheet4, 611, 83, 120, 80);
            public static readonly SpriteData burma = new SpriteData(SpriteSheet.sheet4, 733, 83, 120, 80);
            public static readonly SpriteData cambodia = new SpriteData(SpriteSheet.sheet4, 855, 83, 120, 80);
            public static readonly SpriteData cameroon = new SpriteData(SpriteSheet.sheet4, 977, 83, 120, 80);
            public static readonly SpriteData canada = new SpriteData(SpriteSheet.sheet4, 1099, 83, 120, 80);
            public static readonly SpriteData chad = new SpriteData(SpriteSheet.sheet4, 1221, 83, 120, 80);
            public static readonly SpriteData chile = new SpriteData(SpriteSheet.sheet4, 1343, 83, 120, 80);
            public static readonly SpriteData china = new SpriteData(SpriteSheet.sheet4, 1465, 83, 120, 80);
            public static readonly SpriteData colombia = new SpriteData(SpriteSheet.sheet4, 1587, 83, 120, 80);
            public static readonly SpriteData congo = new SpriteData(SpriteSheet.sheet4, 1709, 83, 120, 80);
            public static readonly SpriteData costarica = new SpriteData(SpriteSheet.sheet4, 1831, 83, 120, 80);
            public static readonly SpriteData croatia = new SpriteData(SpriteSheet.sheet4, 1, 165, 120, 80);
            public static readonly SpriteData cuba = new SpriteData(SpriteSheet.sheet4, 123, 165, 120, 80);
            public static readonly SpriteData denmark = new SpriteData(SpriteSheet.sheet4, 245, 165, 120, 80);
            public static readonly SpriteData djibouti = new SpriteData(SpriteSheet.sheet4, 367, 165, 120, 80);
            public static readonly SpriteData ecuador = new SpriteData(SpriteSheet.sheet4, 489, 165, 120, 80);
            public static readonly SpriteData egypt = new SpriteData(SpriteSheet.sheet4, 611, 165, 120, 80);
            public static readonly SpriteData elsalvador = new SpriteData(SpriteSheet.sheet4, 733, 165, 120, 80);
            public static readonly SpriteData ethiopia = new SpriteData(SpriteSheet.sheet4, 855, 165, 120, 80);
            public static readonly SpriteData fiji = new SpriteData(SpriteSheet.sheet4, 977, 165, 120, 80);
            public static readonly SpriteData finland = new SpriteData(SpriteSheet.sheet4, 1099, 165, 120, 80);
            public static readonly SpriteData france = new SpriteData(SpriteSheet.sheet4, 1221, 165, 120, 80);
            public static readonly SpriteData gambia = new SpriteData(SpriteSheet.sheet4, 1343, 165, 120, 80);
            public static readonly SpriteData germany = new SpriteData(SpriteSheet.sheet4, 1465, 165, 120, 80);
            public static readonly SpriteData greece = new SpriteData(SpriteSheet.sheet4, 1587, 165, 120, 80);
            public static readonly SpriteData grenada = new SpriteData(SpriteSheet.sheet4, 1709, 165, 120, 80);
            public static readonly SpriteData guatemala = new SpriteData(SpriteSheet.sheet4, 1831, 165, 120, 80);
            public static readonly SpriteData guyana = new SpriteData(SpriteSheet.sheet4, 1, 247, 120, 80);
            public static readonly SpriteData haiti = new SpriteData(SpriteSheet.sheet4, 123, 247, 120, 80);
            public static readonly SpriteData honduras = new SpriteData(SpriteSheet.sheet4, 245, 247, 120, 80);
            public static readonly SpriteData hungary = new SpriteData(SpriteSheet.sheet4, 367, 247, 120, 80);
            public static readonly SpriteData iceland = new SpriteData(SpriteSheet.sheet4, 489, 247, 120, 80);
            public static readonly SpriteData india = new SpriteData(SpriteSheet.sheet4, 611, 247, 120, 80);
            public static readonly SpriteData indonesia = new SpriteData(SpriteSheet.sheet4, 733, 247, 120, 80);
            public static readonly SpriteData iran = new SpriteData(SpriteSheet.sheet4, 855, 247, 120, 80);
            public static readonly SpriteData iraq = new SpriteData(SpriteSheet.sheet4, 977, 247, 120, 80);
            public static readonly SpriteData ireland = new SpriteData(SpriteSheet.sheet4, 1099, 247, 120, 80);
            public static readonly SpriteData israel = new SpriteData(SpriteSheet.sheet4, 1221, 247, 120, 80);
            public static readonly SpriteData italy = new SpriteData(SpriteSheet.sheet4, 1343, 247, 120, 80);
            public static readonly SpriteData jamaica = new SpriteData(SpriteSheet.sheet4, 1465, 247, 120, 80);
            public static readonly SpriteData japan = new SpriteData(SpriteSheet.sheet4, 1587, 247, 120, 80);
            public static readonly SpriteData jordan = new SpriteData(SpriteSheet.sheet4, 1709, 247, 120, 80);
            /// <summary>
            /// kazakhstan fills the last column of the fourth row (x 1831, y 247). Asia's shape
            /// field for the same row of names is spelled kazahkstan.
            /// </summary>
            public static readonly SpriteData kazakhstan = new SpriteData(SpriteSheet.sheet4, 1831, 247, 120, 80);
            public static readonly SpriteData kenya = new SpriteData(SpriteSheet.sheet4, 1, 329, 120, 80);
            public static readonly SpriteData kuwait = new SpriteData(SpriteSheet.sheet4, 123, 329, 120, 80);
            public static readonly SpriteData lebanon = new SpriteData(SpriteSheet.sheet4, 245, 329, 120, 80);
            public static readonly SpriteData liberia = new SpriteData(SpriteSheet.sheet4, 367, 329, 120, 80);
            public static readonly SpriteData libya = new SpriteData(SpriteSheet.sheet4, 489, 329, 120, 80);
            public static readonly SpriteData madagascar = new SpriteData(SpriteSheet.sheet4, 611, 329, 120, 80);
            public static readonly SpriteData malaysia = new SpriteData(SpriteSheet.sheet4, 733, 329, 120, 80);
            public static readonly SpriteData mexico = new SpriteData(SpriteSheet.sheet4, 855, 329, 120, 80);
            public static readonly SpriteData micronesia = new SpriteData(SpriteSheet.sheet4, 977, 329, 120, 80);
            public static readonly SpriteData monaco = new SpriteData(SpriteSheet.sheet4, 1099, 329, 120, 80);
            public static readonly SpriteData mongolia = new SpriteData(SpriteSheet.sheet4, 1221, 329, 120, 80);
            public static readonly SpriteData morocco = new SpriteData(SpriteSheet.sheet4, 1343, 329, 120, 80);
            public static readonly SpriteData mozambique = new SpriteData(SpriteSheet.sheet4, 1465, 329, 120, 80);
            public static readonly SpriteData namibia = new SpriteData(SpriteSheet.sheet4, 1587, 329, 120, 80);
            public static readonly SpriteData netherlands = new SpriteData(SpriteSheet.sheet4, 1709, 329, 120, 80);
            public static readonly SpriteData newzealand = new SpriteData(SpriteSheet.sheet4, 1831, 329, 120, 80);
            public static readonly SpriteData nicaragua = new SpriteData(SpriteSheet.sheet4, 1, 411, 120, 80);
            public static readonly SpriteData nkorea = new SpriteData(SpriteSheet.sheet4, 123, 411, 120, 80);
            public static readonly SpriteData norway = new SpriteData(SpriteSheet.sheet4, 245, 411, 120, 80);
            public static readonly SpriteData pakistan = new SpriteData(SpriteSheet.sheet4, 367, 411, 120, 80);
            public static readonly SpriteData palau = new SpriteData(SpriteSheet.sheet4, 489, 411, 120, 80);
            public static readonly SpriteData panama = new SpriteData(SpriteSheet.sheet4, 611, 411, 120, 80);
            public static readonly SpriteData paraguay = new SpriteData(SpriteSheet.sheet4, 733, 411, 120, 80);
            public static readonly SpriteData peru = new SpriteData(SpriteSheet.sheet4, 855, 411, 120, 80);
            public static readonly SpriteData philippines = new SpriteData(SpriteSheet.sheet4, 977, 411, 120, 80);
            public static readonly SpriteData poland = new SpriteData(SpriteSheet.sheet4, 1099, 411, 120, 80);
            public static readonly SpriteData portugal = new SpriteData(SpriteSheet.sheet4, 1221, 411, 120, 80);
            public static readonly SpriteData romania = new SpriteData(SpriteSheet.sheet4, 1343, 411, 120, 80);
            public static readonly SpriteData rwanda = new SpriteData(SpriteSheet.sheet4, 1465, 411, 120, 80);
            public static readonly SpriteData samoa = new SpriteData(SpriteSheet.sheet4, 1587, 411, 120, 80);
            public static readonly SpriteData saudiarabia = new SpriteData(SpriteSheet.sheet4, 1709, 411, 120, 80);
            public static readonly SpriteData senegal = new SpriteData(SpriteSheet.sheet4, 1831, 411, 120, 80);
            public static readonly SpriteData sierraleone = new SpriteData(SpriteSheet.sheet4, 1, 493, 120, 80);
            public static readonly SpriteData singapore = new SpriteData(SpriteSheet.sheet4, 123, 493, 120, 80);
            public static readonly SpriteData skorea = new SpriteData(SpriteSheet.sheet4, 245, 493, 120, 80);
            public static readonly SpriteData slovenia = new SpriteData(SpriteSheet.sheet4, 367, 493, 120, 80);
            public static readonly SpriteData somalia = new SpriteData(SpriteSheet.sheet4, 489, 493, 120, 80);
            public static readonly SpriteData spain = new SpriteData(SpriteSheet.sheet4, 611, 493, 120, 80);
            public static readonly SpriteData sudan = new SpriteData(SpriteSheet.sheet4, 733, 493, 120, 80);
            public static readonly SpriteData suriname = new SpriteData(SpriteSheet.sheet4, 855, 493, 120, 80);
            public static readonly SpriteData swaziland = new SpriteData(SpriteSheet.sheet4, 977, 493, 120, 80);
            public static readonly SpriteData sweden = new SpriteData(SpriteSheet.sheet4, 1099, 493, 120, 80);
            public static readonly SpriteData switzerland = new SpriteData(SpriteSheet.sheet4, 1221, 493, 120, 80);
            public static readonly SpriteData syria = new SpriteData(SpriteSheet.sheet4, 1343, 493, 120, 80);
            public static readonly SpriteData tanzania = new SpriteData(SpriteSheet.sheet4, 1465, 493, 120, 80);
            public static readonly SpriteData thailand = new SpriteData(SpriteSheet.sheet4, 1587, 493, 120, 80);
            public static readonly SpriteData tonga = new SpriteData(SpriteSheet.sheet4, 1709, 493, 120, 80);
            public static readonly SpriteData tunisia = new SpriteData(SpriteSheet.sheet4, 1831, 493, 120, 80);
            /// <summary>
            /// turkey opens the eighth and last row at y 1 + 82 * 7 = 575. That row reaches only
            /// column 8, so the grid ends at y 575 + 80 = 655, well inside the 1024-high sheet.
            /// </summary>
            public static readonly SpriteData turkey = new SpriteData(SpriteSheet.sheet4, 1, 575, 120, 80);
            public static readonly SpriteData uganda = new SpriteData(SpriteSheet.sheet4, 123, 575, 120, 80);
            public static readonly SpriteData ukraine = new SpriteData(SpriteSheet.sheet4, 245, 575, 120, 80);
            public static readonly SpriteData unitedstates = new SpriteData(SpriteSheet.sheet4, 367, 575, 120, 80);
            public static readonly SpriteData uruguay = new SpriteData(SpriteSheet.sheet4, 489, 575, 120, 80);
            public static readonly SpriteData venezuela = new SpriteData(SpriteSheet.sheet4, 611, 575, 120, 80);
            public static readonly SpriteData vietnam = new SpriteData(SpriteSheet.sheet4, 733, 575, 120, 80);
            public static readonly SpriteData zambia = new SpriteData(SpriteSheet.sheet4, 855, 575, 120, 80);
            /// <summary>
            /// zimbabwe fills column 8 of the last row (977 = 1 + 122 * 8). In this pattern the
            /// next free cell is x 1099, y 575. Every position here is a literal, so a new flag can
            /// take a free cell without moving the others; inserting it in alphabetical order does
            /// not shift anything by itself.
            /// </summary>
            public static readonly SpriteData zimbabwe = new SpriteData(SpriteSheet.sheet4, 977, 575, 120, 80);
        }

        /// <summary>
        /// Each continent class has continent, the whole 1024x1024 map at 0,0 of its sheet, and
        /// country shapes packed to its right from x 1025, leaving column 1024 empty. A shape's x
        /// and y are positions on the sheet only. Nothing here records where the shape lies on its
        /// map, so that placement has to come from elsewhere.
        /// </summary>
        public static class geography
        {

            /// <summary>
            /// sheetafrica's shelves start at y 1, 219, 383 and 501, each 2 px below the tallest
            /// shape of the shelf before. Algeria is 216 high, so 1 + 216 + 2 = 219; libya is 162,
            /// so 219 + 162 + 2 = 383; kenya is 116, so 383 + 116 + 2 = 501. Within each shelf the
            /// heights fall from left to right.
            /// </summary>
            public static class Africa
            {
                /// <summary>
                /// As the tallest shape on the first shelf it opens it at x 1025. The next shape
                /// along, mozambique, starts at 1025 + 248 + 2 = 1275, and chad follows at 1275 +
                /// 127 + 2 = 1404.
                /// </summary>
                public static readonly SpriteData algeria = new SpriteData(SpriteSheet.sheetafrica, 1025, 1, 248, 216);
                public static readonly SpriteData angola = new SpriteData(SpriteSheet.sheetafrica, 1659, 1, 148, 163);
                public static readonly SpriteData benin = new SpriteData(SpriteSheet.sheetafrica, 1695, 383, 36, 74);
                public static readonly SpriteData botswana = new SpriteData(SpriteSheet.sheetafrica, 1245, 383, 113, 110);
                public static readonly SpriteData burindi = new SpriteData(SpriteSheet.sheetafrica, 1965, 383, 22, 26);
                public static readonly SpriteData cameroon = new SpriteData(SpriteSheet.sheetafrica, 1901, 1, 92, 136);
                public static readonly SpriteData chad = new SpriteData(SpriteSheet.sheetafrica, 1404, 1, 126, 192);
                public static readonly SpriteData congo = new SpriteData(SpriteSheet.sheetafrica, 1360, 383, 91, 104);
                /// <summary>
                /// The map takes x 0 to 1023 and y 0 to 1023, flush with the sheet's top-left
                /// corner. This is the same rectangle as continent in every other geography class,
                /// though each is on its own sheet.
                /// </summary>
                public static readonly SpriteData continent = new SpriteData(SpriteSheet.sheetafrica, 0, 0, 1024, 1024);
                public static readonly SpriteData djibouti = new SpriteData(SpriteSheet.sheetafrica, 2016, 383, 19, 22);
                public static readonly SpriteData egypt = new SpriteData(SpriteSheet.sheetafrica, 1123, 383, 120, 115);
                public static readonly SpriteData ethiopia = new SpriteData(SpriteSheet.sheetafrica, 1583, 219, 180, 138);
                /// <summary>
                /// With swaziland just before it, this forms the fourth and last shelf, at y 501.
                /// These are the two lowest shapes on the sheet: gambia is 12 px high and swaziland
                /// 19.
                /// </summary>
                public static readonly SpriteData gambia = new SpriteData(SpriteSheet.sheetafrica, 1043, 501, 36, 12);
                public static readonly SpriteData kenya = new SpriteData(SpriteSheet.sheetafrica, 1025, 383, 96, 116);
                public static readonly SpriteData liberia = new SpriteData(SpriteSheet.sheetafrica, 1876, 383, 49, 52);
                public static readonly SpriteData libya = new SpriteData(SpriteSheet.sheetafrica, 1025, 219, 187, 162);
                public static readonly SpriteData madagascar = new SpriteData(SpriteSheet.sheetafrica, 1809, 1, 90, 163);
                public static readonly SpriteData morocco = new SpriteData(SpriteSheet.sheetafrica, 1453, 383, 144, 98);
                public static readonly SpriteData mozambique = new SpriteData(SpriteSheet.sheetafrica, 1275, 1, 127, 197);
                public static readonly SpriteData namibia = new SpriteData(SpriteSheet.sheetafrica, 1418, 219, 163, 144);
                public static readonly SpriteData rwanda = new SpriteData(SpriteSheet.sheetafrica, 1989, 383, 25, 22);
                public static readonly SpriteData senegal = new SpriteData(SpriteSheet.sheetafrica, 1800, 383, 74, 53);
                public static readonly SpriteData sierraleone = new SpriteData(SpriteSheet.sheetafrica, 1927, 383, 36, 37);
                public static readonly SpriteData somalia = new SpriteData(SpriteSheet.sheetafrica, 1532, 1, 125, 164);
                public static readonly SpriteData sudan = new SpriteData(SpriteSheet.sheetafrica, 1214, 219, 202, 160);
                public static readonly SpriteData swaziland = new SpriteData(SpriteSheet.sheetafrica, 1025, 501, 16, 19);
                public static readonly SpriteData tanzania = new SpriteData(SpriteSheet.sheetafrica, 1765, 219, 133, 128);
                /// <summary>
                /// This is the last shape on the first shelf: 1995 + 49 = 2044, which leaves 4 px
                /// before the 2048 edge of the sheet.
                /// </summary>
                public static readonly SpriteData tunisia = new SpriteData(SpriteSheet.sheetafrica, 1995, 1, 49, 88);
                public static readonly SpriteData uganda = new SpriteData(SpriteSheet.sheetafrica, 1733, 383, 65, 68);
                public static readonly SpriteData zambia = new SpriteData(SpriteSheet.sheetafrica, 1900, 219, 140, 118);
                public static readonly SpriteData zimbabwe = new SpriteData(SpriteSheet.sheetafrica, 1599, 383, 94, 82);
            }

            /// <summary>
            /// sheetnamerica's shelves start at y 1, 509 and 797. Canada is 506 high, so 1 + 506 +
            /// 2 = 509, and usa is 286 high, so 509 + 286 + 2 = 797.
            /// </summary>
            public static class America
            {
                /// <summary>
                /// flag has no alaska field and names unitedstates where this class has usa. Code
                /// that looks up a flag from a shape's name cannot do it here by matching
                /// identifiers.
                /// </summary>
                public static readonly SpriteData alaska = new SpriteData(SpriteSheet.sheetnamerica, 1522, 509, 242, 209);
                public static readonly SpriteData bahamas = new SpriteData(SpriteSheet.sheetnamerica, 1974, 1, 70, 70);
                /// <summary>
                /// At 12x14, barbados is among the smallest shapes on this sheet. It lies on the
                /// third shelf beside jamaica (28x12) and grenada (10x12).
                /// </summary>
                public static readonly SpriteData barbados = new SpriteData(SpriteSheet.sheetnamerica, 1262, 797, 12, 14);
                public static readonly SpriteData belize = new SpriteData(SpriteSheet.sheetnamerica, 1181, 797, 14, 31);
                /// <summary>
                /// At 605x506 this is the largest shape on sheetnamerica. It sets the height of the
                /// first shelf, and mexico and bahamas fill the rest of the row up to x 2044.
                /// </summary>
                public static readonly SpriteData canada = new SpriteData(SpriteSheet.sheetnamerica, 1025, 1, 605, 506);
                public static readonly SpriteData continent = new SpriteData(SpriteSheet.sheetnamerica, 0, 0, 1024, 1024);
                public static readonly SpriteData costarica = new SpriteData(SpriteSheet.sheetnamerica, 2000, 509, 39, 33);
                public static readonly SpriteData cuba = new SpriteData(SpriteSheet.sheetnamerica, 1866, 509, 132, 40);
                public static readonly SpriteData elsalvador = new SpriteData(SpriteSheet.sheetnamerica, 1231, 797, 29, 16);
                public static readonly SpriteData grenada = new SpriteData(SpriteSheet.sheetnamerica, 1306, 797, 10, 12);
                public static readonly SpriteData guatemala = new SpriteData(SpriteSheet.sheetnamerica, 1820, 509, 44, 50);
                public static readonly SpriteData haiti = new SpriteData(SpriteSheet.sheetnamerica, 1197, 797, 32, 22);
                public static readonly SpriteData honduras = new SpriteData(SpriteSheet.sheetnamerica, 1025, 797, 72, 39);
                public static readonly SpriteData jamaica = new SpriteData(SpriteSheet.sheetnamerica, 1276, 797, 28, 12);
                public static readonly SpriteData mexico = new SpriteData(SpriteSheet.sheetnamerica, 1632, 1, 340, 220);
                public static readonly SpriteData nicaragua = new SpriteData(SpriteSheet.sheetnamerica, 1766, 509, 52, 50);
                public static readonly SpriteData panama = new SpriteData(SpriteSheet.sheetnamerica, 1099, 797, 80, 35);
                /// <summary>
                /// usa opens the second shelf at y 509 and x 1025, ending at 1025 + 495 = 1520.
                /// alaska follows at 1522.
                /// </summary>
                public static readonly SpriteData usa = new SpriteData(SpriteSheet.sheetnamerica, 1025, 509, 495, 286);
            }

            /// <summary>
            /// sheetasia's shelves start at y 1, 318, 473 and 610. China is 315 high, so 1 + 315 +
            /// 2 = 318; indonesia is 153, so 318 + 153 + 2 = 473; kazahkstan is 135, so 473 + 135 +
            /// 2 = 610.
            /// </summary>
            public static class Asia
            {
                public static readonly SpriteData afghanistan = new SpriteData(SpriteSheet.sheetasia, 1907, 473, 130, 81);
                public static readonly SpriteData armenia = new SpriteData(SpriteSheet.sheetasia, 1755, 610, 29, 23);
                public static readonly SpriteData bangladesh = new SpriteData(SpriteSheet.sheetasia, 1462, 610, 42, 54);
                public static readonly SpriteData brunei = new SpriteData(SpriteSheet.sheetasia, 1821, 610, 14, 10);
                public static readonly SpriteData burma = new SpriteData(SpriteSheet.sheetasia, 1848, 1, 81, 167);
                public static readonly SpriteData cambodia = new SpriteData(SpriteSheet.sheetasia, 1630, 610, 48, 39);
                public static readonly SpriteData china = new SpriteData(SpriteSheet.sheetasia, 1025, 1, 558, 315);
                public static readonly SpriteData continent = new SpriteData(SpriteSheet.sheetasia, 0, 0, 1024, 1024);
                public static readonly SpriteData india = new SpriteData(SpriteSheet.sheetasia, 1585, 1, 261, 248);
                public static readonly SpriteData indonesia = new SpriteData(SpriteSheet.sheetasia, 1025, 318, 414, 153);
                public static readonly SpriteData iran = new SpriteData(SpriteSheet.sheetasia, 1787, 318, 171, 135);
                public static readonly SpriteData iraq = new SpriteData(SpriteSheet.sheetasia, 1025, 610, 88, 76);
                public static readonly SpriteData israel = new SpriteData(SpriteSheet.sheetasia, 2019, 1, 14, 34);
                public static readonly SpriteData japan = new SpriteData(SpriteSheet.sheetasia, 1632, 318, 153, 140);
                public static readonly SpriteData jordan = new SpriteData(SpriteSheet.sheetasia, 1714, 610, 39, 38);
                /// <summary>
                /// This spelling is how Asia names the field. The flag group spells it kazakhstan,
                /// so the two do not pair up by identical name.
                /// </summary>
                public static readonly SpriteData kazahkstan = new SpriteData(SpriteSheet.sheetasia, 1025, 473, 365, 135);
                public static readonly SpriteData kuwait = new SpriteData(SpriteSheet.sheetasia, 1802, 610, 17, 14);
                public static readonly SpriteData lebanon = new SpriteData(SpriteSheet.sheetasia, 1786, 610, 14, 15);
                public static readonly SpriteData malaysia = new SpriteData(SpriteSheet.sheetasia, 1115, 610, 174, 59);
                public static readonly SpriteData mongolia = new SpriteData(SpriteSheet.sheetasia, 1617, 473, 288, 95);
                public static readonly SpriteData nkorea = new SpriteData(SpriteSheet.sheetasia, 1506, 610, 60, 48);
                public static readonly SpriteData pakistan = new SpriteData(SpriteSheet.sheetasia, 1462, 473, 153, 120);
                public static readonly SpriteData philippines = new SpriteData(SpriteSheet.sheetasia, 1931, 1, 86, 149);
                public static readonly SpriteData saudiarabia = new SpriteData(SpriteSheet.sheetasia, 1441, 318, 189, 144);
                /// <summary>
                /// At 10x8 this fits into the space left at the end of the first shelf (2035 to
                /// 2045), beside israel. brunei, which is taller at 14x10, is on the last shelf, so
                /// shapes are not placed in one global order of size.
                /// </summary>
                public static readonly SpriteData singapore = new SpriteData(SpriteSheet.sheetasia, 2035, 1, 10, 8);
                public static readonly SpriteData skorea = new SpriteData(SpriteSheet.sheetasia, 1680, 610, 32, 39);
                public static readonly SpriteData syria = new SpriteData(SpriteSheet.sheetasia, 1568, 610, 60, 45);
                public static readonly SpriteData thailand = new SpriteData(SpriteSheet.sheetasia, 1960, 318, 75, 135);
                public static readonly SpriteData turkey = new SpriteData(SpriteSheet.sheetasia, 1291, 610, 169, 54);
                public static readonly SpriteData vietnam = new SpriteData(SpriteSheet.sheetasia, 1392, 473, 68, 135);
            }

            /// <summary>
            /// sheeteurope's shelves start at y 1, 353, 535 and 639. Norway is 350 high, so 1 + 350
            /// + 2 = 353; ukraine is 180, so 353 + 180 + 2 = 535; romania is 102, so 535 + 102 + 2
            /// = 639.
            /// </summary>
            public static class Europe
            {
                public static readonly SpriteData austria = new SpriteData(SpriteSheet.sheeteurope, 1773, 535, 115, 59);
                public static readonly SpriteData belarus = new SpriteData(SpriteSheet.sheeteurope, 1901, 353, 130, 112);
                /// <summary>
                /// belguim is the identifier in this class, against belgium in flag. It sits with
                /// slovenia on the last shelf at y 639.
                /// </summary>
                public static readonly SpriteData belguim = new SpriteData(SpriteSheet.sheeteurope, 1025, 639, 56, 44);
                public static readonly SpriteData bosnia = new SpriteData(SpriteSheet.sheeteurope, 1890, 535, 60, 56);
                public static readonly SpriteData bulgaria = new SpriteData(SpriteSheet.sheeteurope, 1403, 535, 104, 66);
                public static readonly SpriteData continent = new SpriteData(SpriteSheet.sheeteurope, 0, 0, 1024, 1024);
                public static readonly SpriteData croatia = new SpriteData(SpriteSheet.sheeteurope, 1229, 535, 90, 88);
                public static readonly SpriteData denmark = new SpriteData(SpriteSheet.sheeteurope, 1321, 535, 80, 74);
                public static readonly SpriteData finland = new SpriteData(SpriteSheet.sheeteurope, 1551, 1, 110, 232);
                public static readonly SpriteData france = new SpriteData(SpriteSheet.sheeteurope, 1765, 1, 190, 192);
                public static readonly SpriteData germany = new SpriteData(SpriteSheet.sheeteurope, 1287, 353, 128, 174);
                public static readonly SpriteData greece = new SpriteData(SpriteSheet.sheeteurope, 1619, 353, 140, 150);
                public static readonly SpriteData hungary = new SpriteData(SpriteSheet.sheeteurope, 1509, 535, 106, 62);
                public static readonly SpriteData iceland = new SpriteData(SpriteSheet.sheeteurope, 1617, 535, 100, 60);
                public static readonly SpriteData ireland = new SpriteData(SpriteSheet.sheeteurope, 1171, 535, 56, 92);
                public static readonly SpriteData italy = new SpriteData(SpriteSheet.sheeteurope, 1349, 1, 200, 240);
                public static readonly SpriteData netherlands = new SpriteData(SpriteSheet.sheeteurope, 1719, 535, 52, 60);
                /// <summary>
                /// norway is the tallest shape on sheeteurope (350 px), so it opens the first shelf
                /// at x 1025. sweden follows at 1025 + 220 + 2 = 1247.
                /// </summary>
                public static readonly SpriteData norway = new SpriteData(SpriteSheet.sheeteurope, 1025, 1, 220, 350);
                public static readonly SpriteData poland = new SpriteData(SpriteSheet.sheeteurope, 1761, 353, 138, 130);
                public static readonly SpriteData portugal = new SpriteData(SpriteSheet.sheeteurope, 1957, 1, 44, 112);
                public static readonly SpriteData romania = new SpriteData(SpriteSheet.sheeteurope, 1025, 535, 144, 102);
                public static readonly SpriteData slovenia = new SpriteData(SpriteSheet.sheeteurope, 1083, 639, 50, 33);
                public static readonly SpriteData spain = new SpriteData(SpriteSheet.sheeteurope, 1417, 353, 200, 170);
                public static readonly SpriteData sweden = new SpriteData(SpriteSheet.sheeteurope, 1247, 1, 100, 314);
                public static readonly SpriteData switzerland = new SpriteData(SpriteSheet.sheeteurope, 1952, 535, 70, 44);
                public static readonly SpriteData ukraine = new SpriteData(SpriteSheet.sheeteurope, 1025, 353, 260, 180);
                /// <summary>
                /// This class has unitedkingdom and the flag group has britain, so the two are
                /// different identifiers.
                /// </summary>
                public static readonly SpriteData unitedkingdom = new SpriteData(SpriteSheet.sheeteurope, 1663, 1, 100, 200);
            }

            /// <summary>
            /// All of sheetoceania's shapes fit on one shelf at y 1. australia's 377 px height sets
            /// the shelf, and the row runs right to samoa, which ends at 1846 + 26 = 1872.
            /// </summary>
            public static class Oceania
            {
                public static readonly SpriteData australia = new SpriteData(SpriteSheet.sheetoceania, 1025, 1, 533, 377);
                public static readonly SpriteData continent = new SpriteData(SpriteSheet.sheetoceania, 0, 0, 1024, 1024);
                public static readonly SpriteData fiji = new SpriteData(SpriteSheet.sheetoceania, 1718, 1, 46, 33);
                public static readonly SpriteData micronesia = new SpriteData(SpriteSheet.sheetoceania, 1784, 1, 48, 24);
                public static readonly SpriteData newzealand = new SpriteData(SpriteSheet.sheetoceania, 1560, 1, 156, 169);
                public static readonly SpriteData palau = new SpriteData(SpriteSheet.sheetoceania, 1834, 1, 10, 16);
                public static readonly SpriteData samoa = new SpriteData(SpriteSheet.sheetoceania, 1846, 1, 26, 10);
                public static readonly SpriteData tonga = new SpriteData(SpriteSheet.sheetoceania, 1766, 1, 16, 32);
            }

            /// <summary>
            /// sheetsouthamerica has two shelves, at y 1 and 583. Brazil and chile are both 580
            /// high, so 1 + 580 + 2 = 583.
            /// </summary>
            public static class SouthAmerica
            {
                public static readonly SpriteData argentina = new SpriteData(SpriteSheet.sheetsouthamerica, 1704, 1, 189, 500);
                public static readonly SpriteData bolivia = new SpriteData(SpriteSheet.sheetsouthamerica, 1367, 583, 162, 189);
                /// <summary>
                /// brazil is a 580x580 square and opens the first shelf. chile, the same height,
                /// follows at 1025 + 580 + 2 = 1607.
                /// </summary>
                public static readonly SpriteData brazil = new SpriteData(SpriteSheet.sheetsouthamerica, 1025, 1, 580, 580);
                public static readonly SpriteData chile = new SpriteData(SpriteSheet.sheetsouthamerica, 1607, 1, 95, 580);
                public static readonly SpriteData colombia = new SpriteData(SpriteSheet.sheetsouthamerica, 1203, 583, 162, 230);
                public static readonly SpriteData continent = new SpriteData(SpriteSheet.sheetsouthamerica, 0, 0, 1024, 1024);
                public static readonly SpriteData ecuador = new SpriteData(SpriteSheet.sheetsouthamerica, 1785, 583, 81, 95);
                public static readonly SpriteData guyana = new SpriteData(SpriteSheet.sheetsouthamerica, 1722, 583, 61, 108);
                public static readonly SpriteData paraguay = new SpriteData(SpriteSheet.sheetsouthamerica, 1895, 1, 108, 122);
                public static readonly SpriteData peru = new SpriteData(SpriteSheet.sheetsouthamerica, 1025, 583, 176, 257);
                public static readonly SpriteData suriname = new SpriteData(SpriteSheet.sheetsouthamerica, 1938, 583, 61, 61);
                public static readonly SpriteData uruguay = new SpriteData(SpriteSheet.sheetsouthamerica, 1868, 583, 68, 74);
                public static readonly SpriteData venezuela = new SpriteData(SpriteSheet.sheetsouthamerica, 1531, 583, 189, 149);
            }
        }

        /// <summary>
        /// The keyboard pieces are spread over sheet0's shelves. buttonA and buttonX are 40x40 side
        /// by side (695 and 737, a 42 px step), and longButton is 128 wide but the same 40 px
        /// height, so it lines up with them on one row.
        /// </summary>
        public static class keyboard
        {
            public static readonly SpriteData buttonA = new SpriteData(SpriteSheet.sheet0, 695, 293, 40, 40);
            public static readonly SpriteData buttonX = new SpriteData(SpriteSheet.sheet0, 737, 293, 40, 40);
            public static readonly SpriteData gamepad = new SpriteData(SpriteSheet.sheet0, 831, 195, 96, 64);
            public static readonly SpriteData gamepadStick = new SpriteData(SpriteSheet.sheet0, 293, 359, 24, 12);
            public static readonly SpriteData longButton = new SpriteData(SpriteSheet.sheet0, 565, 293, 128, 40);
            /// <summary>
            /// At 987,1 this closes the first shelf of sheet0 and ends at x 1019 of the 1024 width.
            /// </summary>
            public static readonly SpriteData xboxRing = new SpriteData(SpriteSheet.sheet0, 987, 1, 32, 32);
        }

        /// <summary>
        /// card is the tallest piece on sheet2 at 400 px, so it sets the first shelf. The portrait
        /// shelves below start at 1 + 400 + 2 = 403.
        /// </summary>
        public static class license
        {
            public static readonly SpriteData card = new SpriteData(SpriteSheet.sheet2, 1, 1, 640, 400);
        }

        /// <summary>
        /// The four cards are 200x310 on sheet5. challenge, infinite and practice step 222 px along
        /// y 403 (x 1, 223, 445). adventure sits on the first shelf at x 643, just right of
        /// plane.largePic, which ends at 641.
        /// </summary>
        public static class mainmenu
        {
            public static readonly SpriteData adventure = new SpriteData(SpriteSheet.sheet5, 643, 1, 200, 310);
            public static readonly SpriteData challenge = new SpriteData(SpriteSheet.sheet5, 1, 403, 200, 310);
            public static readonly SpriteData infinite = new SpriteData(SpriteSheet.sheet5, 223, 403, 200, 310);
            public static readonly SpriteData practice = new SpriteData(SpriteSheet.sheet5, 445, 403, 200, 310);
        }

        /// <summary>
        /// sheet3 is 1024 wide. mainmap (960x720) takes its top left, flagpole and arrow fill the
        /// strip from 963 to 1017 beside it, and the small pieces sit on a shelf at y 1 + 720 + 2 =
        /// 723.
        /// </summary>
        public static class map
        {
            public static readonly SpriteData arrow = new SpriteData(SpriteSheet.sheet3, 977, 1, 40, 48);
            public static readonly SpriteData border = new SpriteData(SpriteSheet.sheet3, 51, 723, 32, 32);
            public static readonly SpriteData corner = new SpriteData(SpriteSheet.sheet3, 1, 723, 48, 48);
            /// <summary>
            /// This is a separate 40x28 sprite on sheet3. It is not one of the 120x80 rectangles of
            /// the flag group on sheet4; Sprites.map.flag and Sprites.flag are different members.
            /// </summary>
            public static readonly SpriteData flag = new SpriteData(SpriteSheet.sheet3, 119, 723, 40, 28);
            public static readonly SpriteData flagpole = new SpriteData(SpriteSheet.sheet3, 963, 1, 12, 72);
            /// <summary>
            /// 960x720 is a 4:3 image, so it keeps its shape only when drawn with equal scale on
            /// both axes. The map pieces on the shelf below (corner, border, tinyplane, flag) start
            /// at y 723.
            /// </summary>
            public static readonly SpriteData mainmap = new SpriteData(SpriteSheet.sheet3, 1, 1, 960, 720);
            public static readonly SpriteData tinyplane = new SpriteData(SpriteSheet.sheet3, 85, 723, 32, 32);
        }

        /// <summary>
        /// sheet1's shelves start at y 1, 323, 517 and 647. largeDialogue is 320 high, so 1 + 320 +
        /// 2 = 323; menus.Teltavel is 192, so 323 + 192 + 2 = 517; trialversion is 128, so 517 +
        /// 128 + 2 = 647. All of them sit right of x 1024.
        /// </summary>
        public static class menu
        {
            /// <summary>
            /// The three parts of each strip share one height: border pieces are 56 (left and right
            /// caps 28 wide, centre 8), so a left cap, a run of centre pieces and a right cap line
            /// up edge to edge. borderCenter sits at 2027 on the first shelf, where an 8 px piece
            /// still fitted.
            /// </summary>
            public static readonly SpriteData borderCenter = new SpriteData(SpriteSheet.sheet1, 2027, 1, 8, 56);
            public static readonly SpriteData borderLeft = new SpriteData(SpriteSheet.sheet1, 1981, 323, 28, 56);
            public static readonly SpriteData borderRight = new SpriteData(SpriteSheet.sheet1, 2011, 323, 28, 56);
            /// <summary>
            /// The button strip works the same way at 50 px: buttonCenter is 8x50 and buttonLeft
            /// and buttonRight are 24x50. shineLeft and shineRight are also 24x50, the same size as
            /// the button caps.
            /// </summary>
            public static readonly SpriteData buttonCenter = new SpriteData(SpriteSheet.sheet1, 2037, 1, 8, 50);
            public static readonly SpriteData buttonLeft = new SpriteData(SpriteSheet.sheet1, 1995, 517, 24, 50);
            public static readonly SpriteData buttonRight = new SpriteData(SpriteSheet.sheet1, 2021, 517, 24, 50);
            public static readonly SpriteData cat = new SpriteData(SpriteSheet.sheet1, 1765, 1, 160, 200);
            /// <summary>
            /// checkboxBorder is 48x48 and checkboxInside and checkboxMark are 40x40. Centred on
            /// the same point, the inner pieces leave (48 - 40) / 2 = 4 px of border on each side.
            /// </summary>
            public static readonly SpriteData checkboxBorder = new SpriteData(SpriteSheet.sheet1, 1335, 647, 48, 48);
            public static readonly SpriteData checkboxInside = new SpriteData(SpriteSheet.sheet1, 1411, 647, 40, 40);
            public static readonly SpriteData checkboxMark = new SpriteData(SpriteSheet.sheet1, 1453, 647, 40, 40);
            /// <summary>
            /// This fills a whole 2048x1024 sheet of its own, so it is on SpriteSheet.comicspread
            /// even though it is listed in the menu group, whose other pieces are on sheet1.
            /// </summary>
            public static readonly SpriteData comicspread = new SpriteData(SpriteSheet.comicspread, 0, 0, 2048, 1024);
            public static readonly SpriteData corner = new SpriteData(SpriteSheet.sheet1, 1579, 647, 32, 32);
            public static readonly SpriteData hourglass = new SpriteData(SpriteSheet.sheet1, 1613, 647, 24, 32);
            public static readonly SpriteData largeDialogue = new SpriteData(SpriteSheet.sheet1, 1025, 1, 256, 320);
            public static readonly SpriteData longBox = new SpriteData(SpriteSheet.sheet1, 1737, 517, 256, 64);
            public static readonly SpriteData magnifier = new SpriteData(SpriteSheet.sheet1, 1541, 517, 96, 96);
            public static readonly SpriteData medal = new SpriteData(SpriteSheet.sheet1, 1639, 517, 96, 96);
            public static readonly SpriteData padlock = new SpriteData(SpriteSheet.sheet1, 1961, 1, 64, 80);
            public static readonly SpriteData person = new SpriteData(SpriteSheet.sheet1, 1385, 647, 24, 48);
            public static readonly SpriteData shineLeft = new SpriteData(SpriteSheet.sheet1, 1283, 647, 24, 50);
            public static readonly SpriteData shineRight = new SpriteData(SpriteSheet.sheet1, 1309, 647, 24, 50);
            public static readonly SpriteData signBar = new SpriteData(SpriteSheet.sheet1, 1025, 647, 256, 64);
            /// <summary>
            /// The slider pieces are all 32 high: caps 24 wide and centres 8 wide, in both the
            /// outer and the Inside set. sliderMarker and sliderMarkerShine are 40x40, so a marker
            /// centred on the track stands 4 px above and below it.
            /// </summary>
            public static readonly SpriteData sliderCenter = new SpriteData(SpriteSheet.sheet1, 1743, 647, 8, 32);
            public static readonly SpriteData sliderInsideCenter = new SpriteData(SpriteSheet.sheet1, 1753, 647, 8, 32);
            public static readonly SpriteData sliderInsideLeft = new SpriteData(SpriteSheet.sheet1, 1639, 647, 24, 32);
            public static readonly SpriteData sliderInsideRight = new SpriteData(SpriteSheet.sheet1, 1665, 647, 24, 32);
            public static readonly SpriteData sliderLeft = new SpriteData(SpriteSheet.sheet1, 1691, 647, 24, 32);
            public static readonly SpriteData sliderMarker = new SpriteData(SpriteSheet.sheet1, 1495, 647, 40, 40);
            public static readonly SpriteData sliderMarkerShine = new SpriteData(SpriteSheet.sheet1, 1537, 647, 40, 40);
            public static readonly SpriteData sliderRight = new SpriteData(SpriteSheet.sheet1, 1717, 647, 24, 32);
            public static readonly SpriteData topBar = new SpriteData(SpriteSheet.sheet1, 1927, 1, 32, 100);
            public static readonly SpriteData trialversion = new SpriteData(SpriteSheet.sheet1, 1025, 517, 256, 128);
        }

        /// <summary>
        /// The title art lies on sheet1 beside the dialogue art. menus.Teltavel is a 512x192
        /// rectangle at 1025,323. Sheet.Teltavel in SpriteData.cs names the whole sheet1, so the
        /// two are different things.
        /// </summary>
        public static class menus
        {
            public static readonly SpriteData Games = new SpriteData(SpriteSheet.sheet1, 1283, 517, 256, 96);
            public static readonly SpriteData MenuTitle = new SpriteData(SpriteSheet.sheet1, 1539, 323, 440, 160);
            public static readonly SpriteData Teltavel = new SpriteData(SpriteSheet.sheet1, 1025, 323, 512, 192);
            /// <summary>
            /// At 480x220 this is the tallest title piece after largeDialogue on sheet1's first
            /// shelf. It starts at 1283, two pixels after largeDialogue ends at 1281.
            /// </summary>
            public static readonly SpriteData Title = new SpriteData(SpriteSheet.sheet1, 1283, 1, 480, 220);
        }

        /// <summary>
        /// Eyeball is 96x96 on sheet0's second shelf with the other 96 px pieces. HeartFull is
        /// 40x36 on the third shelf, between buttonX and the bird frames.
        /// </summary>
        public static class monster
        {
            public static readonly SpriteData Eyeball = new SpriteData(SpriteSheet.sheet0, 99, 195, 96, 96);
            public static readonly SpriteData HeartFull = new SpriteData(SpriteSheet.sheet0, 779, 293, 40, 36);
        }

        public static class octopus
        {
            /// <summary>
            /// At 192x192 this is the largest sprite on sheet0 and opens the first shelf at 1,1.
            /// That is why every other sheet0 shelf starts at y 195 or below.
            /// </summary>
            public static readonly SpriteData idle = new SpriteData(SpriteSheet.sheet0, 1, 1, 192, 192);
        }

        /// <summary>
        /// Several particle sets come in evenly spaced frames on sheet0. The clouds are 128x64 at x
        /// 441, 571 and 701 (step 130); the smoke puffs are 64x64 at 133, 199 and 265 (step 66);
        /// the bubble chunks are 32x32 at 51, 85 and 119 (step 34). Each set stays within one
        /// shelf.
        /// </summary>
        public static class particles
        {
            public static readonly SpriteData bubbleChunk1 = new SpriteData(SpriteSheet.sheet0, 51, 359, 32, 32);
            public static readonly SpriteData bubbleChunk2 = new SpriteData(SpriteSheet.sheet0, 85, 359, 32, 32);
            public static readonly SpriteData bubbleChunk3 = new SpriteData(SpriteSheet.sheet0, 119, 359, 32, 32);
            public static readonly SpriteData cloud1 = new SpriteData(SpriteSheet.sheet0, 441, 195, 128, 64);
            public static readonly SpriteData cloud2 = new SpriteData(SpriteSheet.sheet0, 571, 195, 128, 64);
            public static readonly SpriteData cloud3 = new SpriteData(SpriteSheet.sheet0, 701, 195, 128, 64);
            public static readonly SpriteData explosion = new SpriteData(SpriteSheet.sheet0, 195, 1, 128, 128);
            public static readonly SpriteData glow128 = new SpriteData(SpriteSheet.sheet0, 325, 1, 128, 128);
            public static readonly SpriteData glow32 = new SpriteData(SpriteSheet.sheet0, 153, 359, 32, 32);
            public static readonly SpriteData lightDonut = new SpriteData(SpriteSheet.sheet0, 455, 1, 128, 128);
            public static readonly SpriteData lightSpoke = new SpriteData(SpriteSheet.sheet0, 585, 1, 128, 128);
            /// <summary>
            /// At 8x8 this is the smallest square on sheet0. It ends the second shelf at x 1013 + 8
            /// = 1021.
            /// </summary>
            public static readonly SpriteData MicroBubble = new SpriteData(SpriteSheet.sheet0, 1013, 195, 8, 8);
            public static readonly SpriteData SafetyBubble = new SpriteData(SpriteSheet.sheet0, 197, 195, 96, 96);
            public static readonly SpriteData smoke1 = new SpriteData(SpriteSheet.sheet0, 133, 293, 64, 64);
            public static readonly SpriteData smoke2 = new SpriteData(SpriteSheet.sheet0, 199, 293, 64, 64);
            public static readonly SpriteData smoke3 = new SpriteData(SpriteSheet.sheet0, 265, 293, 64, 64);
            public static readonly SpriteData smokeRing = new SpriteData(SpriteSheet.sheet0, 715, 1, 128, 128);
            /// <summary>
            /// At 32x8 this is the lowest sprite on sheet0's last shelf, so the height-ordered
            /// packing puts it at the end of the row, at x 319.
            /// </summary>
            public static readonly SpriteData spark = new SpriteData(SpriteSheet.sheet0, 319, 359, 32, 8);
            public static readonly SpriteData star = new SpriteData(SpriteSheet.sheet0, 187, 359, 32, 32);
            public static readonly SpriteData starTiny = new SpriteData(SpriteSheet.sheet0, 257, 359, 16, 16);
            public static readonly SpriteData TinyBubble = new SpriteData(SpriteSheet.sheet0, 239, 359, 16, 16);
        }

        /// <summary>
        /// The photos are 160x160 on sheet2's first shelf, stepping 162 px from catHelmet at 825.
        /// owlSepia at 825 + 162 * 6 = 1797 is the seventh, and it ends at 1957.
        /// </summary>
        public static class photos
        {
            public static readonly SpriteData catHelmet = new SpriteData(SpriteSheet.sheet2, 825, 1, 160, 160);
            public static readonly SpriteData chickenSepia = new SpriteData(SpriteSheet.sheet2, 987, 1, 160, 160);
            public static readonly SpriteData deerSepia = new SpriteData(SpriteSheet.sheet2, 1149, 1, 160, 160);
            public static readonly SpriteData dogSepia = new SpriteData(SpriteSheet.sheet2, 1311, 1, 160, 160);
            public static readonly SpriteData family = new SpriteData(SpriteSheet.sheet2, 1473, 1, 160, 160);
            public static readonly SpriteData hitchhiker = new SpriteData(SpriteSheet.sheet2, 1635, 1, 160, 160);
            public static readonly SpriteData owlSepia = new SpriteData(SpriteSheet.sheet2, 1797, 1, 160, 160);
        }

        /// <summary>
        /// This group spans two sheets. catPilot, largePic and silhouette are on sheet5, while
        /// Engine and Warthog are on sheet0. Under the Deferred SpriteBatch that ScreenManager
        /// begins, each change of texture between consecutive draws starts a new batch.
        /// </summary>
        public static class plane
        {
            public static readonly SpriteData catPilot = new SpriteData(SpriteSheet.sheet5, 865, 1, 128, 128);
            public static readonly SpriteData Engine = new SpriteData(SpriteSheet.sheet0, 275, 359, 16, 16);
            /// <summary>
            /// largePic is 640x400, the same size as license.card on sheet2, and it opens sheet5's
            /// first shelf at 1,1.
            /// </summary>
            public static readonly SpriteData largePic = new SpriteData(SpriteSheet.sheet5, 1, 1, 640, 400);
            public static readonly SpriteData silhouette = new SpriteData(SpriteSheet.sheet5, 667, 403, 256, 128);
            public static readonly SpriteData Warthog = new SpriteData(SpriteSheet.sheet0, 515, 293, 48, 48);
        }

        /// <summary>
        /// The portraits are 160x160 on sheet2's second and third shelves (y 403 and 565), at x = 1
        /// + 162 * col. birdboy is column 0 and oldmouse is column 11, at 1783. background is
        /// 180x180 on the first shelf, 10 px larger on each side than a portrait centred on it.
        /// </summary>
        public static class portraits
        {
            public static readonly SpriteData background = new SpriteData(SpriteSheet.sheet2, 643, 1, 180, 180);
            public static readonly SpriteData birdboy = new SpriteData(SpriteSheet.sheet2, 1, 403, 160, 160);
            public static readonly SpriteData boy = new SpriteData(SpriteSheet.sheet2, 163, 403, 160, 160);
            public static readonly SpriteData cat = new SpriteData(SpriteSheet.sheet2, 325, 403, 160, 160);
            public static readonly SpriteData catSepia = new SpriteData(SpriteSheet.sheet2, 487, 403, 160, 160);
            public static readonly SpriteData croc = new SpriteData(SpriteSheet.sheet2, 649, 403, 160, 160);
            public static readonly SpriteData familySepia = new SpriteData(SpriteSheet.sheet2, 811, 403, 160, 160);
            public static readonly SpriteData fish = new SpriteData(SpriteSheet.sheet2, 973, 403, 160, 160);
            public static readonly SpriteData hippo = new SpriteData(SpriteSheet.sheet2, 1135, 403, 160, 160);
            public static readonly SpriteData jaguar = new SpriteData(SpriteSheet.sheet2, 1297, 403, 160, 160);
            public static readonly SpriteData mouse = new SpriteData(SpriteSheet.sheet2, 1459, 403, 160, 160);
            public static readonly SpriteData octopus = new SpriteData(SpriteSheet.sheet2, 1621, 403, 160, 160);
            public static readonly SpriteData oldmouse = new SpriteData(SpriteSheet.sheet2, 1783, 403, 160, 160);
            public static readonly SpriteData penguin = new SpriteData(SpriteSheet.sheet2, 1, 565, 160, 160);
            public static readonly SpriteData puppy = new SpriteData(SpriteSheet.sheet2, 163, 565, 160, 160);
            public static readonly SpriteData rhino = new SpriteData(SpriteSheet.sheet2, 325, 565, 160, 160);
            public static readonly SpriteData toucan = new SpriteData(SpriteSheet.sheet2, 487, 565, 160, 160);
            public static readonly SpriteData yak = new SpriteData(SpriteSheet.sheet2, 649, 565, 160, 160);

            /// <summary>
            /// The tiny portraits are 40x40, stepping 42 px, and fill the ends of sheet2's shelves.
            /// blank and cat are at 1959 and 2001 on the first shelf, croc and fish at 1945 and
            /// 1987 on the second, and the rest run from 811 to 1021 on the third (811 + 42 * 5 =
            /// 1021). Not every portrait has a tiny counterpart; there is no tiny.mouse, for one.
            /// </summary>
            public static class tiny
            {
                /// <summary>
                /// This is a 40x40 cell on sheet2 and a different object from Sprites.blank, the
                /// 16x16 cell on sheet0. Comparing by reference, as callers do, tells them apart.
                /// </summary>
                public static readonly SpriteData blank = new SpriteData(SpriteSheet.sheet2, 1959, 1, 40, 40);
                public static readonly SpriteData cat = new SpriteData(SpriteSheet.sheet2, 2001, 1, 40, 40);
                public static readonly SpriteData croc = new SpriteData(SpriteSheet.sheet2, 1945, 403, 40, 40);
                public static readonly SpriteData fish = new SpriteData(SpriteSheet.sheet2, 1987, 403, 40, 40);
                public static readonly SpriteData hippo = new SpriteData(SpriteSheet.sheet2, 811, 565, 40, 40);
                public static readonly SpriteData jaguar = new SpriteData(SpriteSheet.sheet2, 853, 565, 40, 40);
                public static readonly SpriteData penguin = new SpriteData(SpriteSheet.sheet2, 895, 565, 40, 40);
                public static readonly SpriteData rhino = new SpriteData(SpriteSheet.sheet2, 937, 565, 40, 40);
                public static readonly SpriteData toucan = new SpriteData(SpriteSheet.sheet2, 979, 565, 40, 40);
                public static readonly SpriteData yak = new SpriteData(SpriteSheet.sheet2, 1021, 565, 40, 40);
            }
        }
    }
}
