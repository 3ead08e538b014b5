/*
 * Holds the selection rule for one level: a mode plus, depending on which constructor is used, a
 * continent or a math value, along with a settable bubble cap that starts at 14. Mode, continent
 * and math value have no public setters, so they are fixed once built.
 */
using Microsoft.Xna.Framework;

namespace TalnoNo
{
	public class LevelFilter
	{
		public enum ModeType
		{
			MathMultiple,
			MathFactorial,
			GrammarVerbs,
			GrammarNouns,
			GrammarAdjectives,
			Countries
		}
		//
		protected ModeType modeType = ModeType.MathMultiple;
		protected int maxBubbles = 14;
		//
		public int MaxBubbles
		{
			get
			{
				return maxBubbles;
			}
			set
			{
				maxBubbles = value;
			}
		}
		//
		private int mathValue;
		//
		public int MathValue
		{
			get
			{
				return mathValue;
			}
		}
		//
		Landmass continent;
		//
		public Landmass Continent
		{
			get
			{
				return continent;
			}
		}
		//
		public ModeType modetype
		{
			get
			{
				return modeType;
			}
		}
		//
		public LevelFilter(ModeType modetype, Landmass continent)
		{
			modeType = modetype;
			this.continent = continent;
		}
		//
		public LevelFilter(ModeType modetype)
		{
			// Continent keeps its default and MathValue stays 0.
			modeType = modetype;
		}
		//
		public LevelFilter(ModeType modetype, int value)
		{
			// The value is stored as given, with no range check.
			modeType = modetype;
			mathValue = value;
		}
	}
}
