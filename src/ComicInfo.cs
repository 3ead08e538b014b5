/*
 * Plain data for a comic sequence. Each ComicInfo is one panel: its sprite, the position, angle
 * and size the view eases to, and optional ComicText captions. ComicScreen updates the reveal
 * progress and the current caption index while it draws.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TalnoNo {
    public class ComicInfo
    {
        public Vector2 targetPosition;
        public float targetAngle;
        public float targetSize;
        public SpriteData spritedata;
        public ComicText[] texts;
        /// <summary>
        /// This is the caption currently being revealed. ComicScreen moves it past each caption
        /// whose trans reaches 1.
        /// </summary>
        public int curTextBlock;
		
		public ComicInfo(SpriteData sprite, Vector2 pos, float angle, float size)
        {
			spritedata = sprite;
			targetPosition = pos;
			targetAngle = angle;
			targetSize = size;
			texts = null;
		}
		
		public ComicInfo(SpriteData sprite, Vector2 pos, float angle, float size, ComicText Text)
        {
			spritedata = sprite;
			targetPosition = pos;
			targetAngle = angle;
			targetSize = size;
			texts = new ComicText[] { Text };
		}
		
		public ComicInfo(SpriteData sprite, Vector2 pos, float angle, float size, params ComicText[] Texts)
        {
			spritedata = sprite;
			targetPosition = pos;
			targetAngle = angle;
			targetSize = size;
			texts = Texts;
		}
	};
	
	public class ComicText {
		
		public String text;
		public Vector2 position;
		/// <summary>
		/// Reveal progress from 0 to 1. It sets the fraction of characters drawn.
		/// </summary>
		public float trans;

		public ComicText(String Txt, Vector2 Pos)
        {
			text = Txt;
			position = Pos;
		}
	};
}
