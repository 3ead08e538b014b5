/*
 * Holds the settings for one level: its filters, game type, bubble speed range, hint, tutorial
 * flag, bosses and comic screens. Filters come only from a constructor; the hint text and color
 * change together through SetHint.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Debug = System.Diagnostics.Debug;

namespace TalnoNo
{
	public class LevelInfo
	{
		public enum GameType
		{
			normal,
			bossBattle
		}
		//
		public int minBubbleSpeed = Constants.BUBBLESPEED;
		public int maxBubbleSpeed = Constants.BUBBLESPEED;
		/// <summary>
		/// LevelHint stays null until SetHint is called.
		/// </summary>
		private string levelHint = null;
		private Color levelHintColor = Color.White;
		private bool isTutorial = false;
		public Boss[] bossList = null;
		public ComicScreen comicScreen = null;
		public ComicScreen afterComicScreen = null;
		//
		public string LevelHint
		{
			get
			{
				return levelHint;
			}
		}
		//
		public Color LevelHintColor
		{
			get
			{
				return levelHintColor;
			}
		}
		//
		public bool IsTutorial
		{
			get
			{
				return isTutorial;
			}
			set
			{
				isTutorial = value;
			}
		}
		//
		protected GameType gameType = GameType.normal;
		//
		public GameType gametype
		{
			get
			{
				return gameType;
			}
			set
			{
				gameType = value;
			}
		}
		//
		protected LevelFilter[] filters = null;
		public LevelFilter[] Filters
		{
			get
			{
				return filters;
			}
		}
		public LevelInfo (LevelFilter filter)
		{
			// A single filter is wrapped in a one-element array, so Filters is an array whichever
			// constructor is used.
			filters = new LevelFilter[] { filter };
		}
		//
		public LevelInfo(LevelFilter[] filters)
		{
			// The array reference is kept as passed; null is not checked.
			this.filters = filters;
		}
		//
		public void SetHint(string text, Color color)
		{
			levelHint = text;
			levelHintColor = color;
		}
	}
}
