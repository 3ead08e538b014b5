/*
 * Holds fixed data for one country: its name, its landmass, its flag, and optionally a map image
 * and position. All of these can only be read through properties after construction.
 */
using Microsoft.Xna.Framework;

namespace TalnoNo
{
    public class Country
    {
        string name;
        Landmass continent;
        SpriteData flag;
        SpriteData countryImage;
        Vector2 countryPos;

        public string Name { get { return name; } }
        public Landmass Continent { get { return continent; } }
        public SpriteData Flag { get { return flag; } }
        public SpriteData CountryImage { get { return countryImage; } }
        public Vector2 CountryPos { get { return countryPos; } }

        public Country(Landmass continent, string name, SpriteData flagImage, SpriteData countryImg, Vector2 countrypos)
        {
            this.name = name;
            this.continent = continent;
            flag = flagImage;
            countryImage = countryImg;
            countryPos = countrypos;
        }

        /// <summary>
        /// In this shorter form, countryImage and countryPos keep their default values, so
        /// CountryPos reads as Vector2.Zero.
        /// </summary>
        public Country(Landmass continent, string name, SpriteData flagImage)
        {
            this.name = name;
            this.continent = continent;
            flag = flagImage;
        }
    }
}
