using Microsoft.Xna.Framework;

namespace TalnoNo
{
    /// <summary>
    /// One sprite: its sheet and its source rectangle on that sheet. Instances are shared (the
    /// fields of Sprites), so callers compare them by reference.
    /// </summary>
    public class SpriteData
    {
        public Rectangle rectangle;
        public SpriteSheet imageSheet;

        public SpriteData(SpriteSheet sheet, int x, int y, int width, int height)
        {
            imageSheet = sheet;
            rectangle = new Rectangle(x, y, width, height);
        }
    }

    /// <summary>
    /// Sheets that are drawn from directly rather than through a SpriteData. The values index
    /// Assets.sheet like SpriteSheet: Sprites holds Sprites.blank, Teltavel holds the 1024x1024
    /// dialogue art that Helpers.DrawDialogue cuts up.
    /// </summary>
    public enum Sheet
    {
        Sprites = (int)SpriteSheet.sheet0,
        Teltavel = (int)SpriteSheet.sheet1,
    }
}
