/*
 * Checks the loaded art and text against the game's tables. There must be one sheet per
 * SpriteSheet value and fonts that measure text. Every SpriteData in Sprites and its nested types
 * must lie inside its sheet's bounds, and format strings must take one argument.
 */
using System;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace TalnoNo.Tests
{
    [Collection("game")]
    public class ArtTests
    {
        readonly GameFixture fixture;

        public ArtTests(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void EverySpriteLiesInsideItsLoadedSheet()
        {
            // LoadScreen has loaded the sheets and fonts through Assets as the game does.
            Assert.Equal(Enum.GetValues(typeof(SpriteSheet)).Length, Assets.sheet.Length);
            Assert.All(new SpriteFont[] { Assets.serif, Assets.bitstream, Assets.din, Assets.dinBig, Assets.ventura }, font => Assert.True(font.MeasureString("Talno 123").X > 0));
            Assert.True(Assets.sheet[(int)Sheet.Teltavel].Width >= 1024 && Assets.sheet[(int)Sheet.Teltavel].Height >= 1024);

            int count = CheckGroup(typeof(Sprites));
            Assert.True(count >= 384, count + " sprites");
        }

        static int CheckGroup(Type group)
        {
            int count = 0;
            // Only public static fields are read, and each is cast to SpriteData, so any other
            // kind of field there fails the cast.
            foreach (FieldInfo field in group.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                SpriteData sprite = (SpriteData)field.GetValue(null);
                Texture2D sheet = Assets.sheet[(int)sprite.imageSheet];
                Assert.True(sheet.Bounds.Contains(sprite.rectangle), group.Name + "." + field.Name + " lies outside " + sprite.imageSheet);
                count++;
            }
            // Recurses into nested types at any depth, adding their counts to this group's.
            foreach (Type nested in group.GetNestedTypes())
                count += CheckGroup(nested);
            return count;
        }

        [Fact]
        public void FormatStringsTakeTheirArgument()
        {
            string[] formats = { Resource.Comic01_B, Resource.Comic04_C, Resource.MenuDemoLock, Resource.MenuHighscoreMagnifier, Resource.MenuSellTitle };
            // string.Format throws if a string refers to a second argument, and the assert fails
            // if the string ignores the one given.
            foreach (string format in formats)
                Assert.Contains("Zorba", string.Format(format, "Zorba"));
        }
    }
}
