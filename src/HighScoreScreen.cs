/*
 * Shows a scrollable high-score table inside a dialogue, with a start button, an exit button and a
 * medal at the top right (in local mode only when a row is marked). Subclasses fill
 * localScoreArray and override StartGame. Initialize then points curScoreArray at that array
 * through LoadInitialArray, and the rest of the screen reads curScoreArray. UpdateInput turns pad
 * presses into horizontal button selection and into calls to scrollList, which moves listOffset.
 * Draw lays the rows out from that offset, and DrawEntry fades rows near the container's edges and
 * skips rows outside it.
 */
using System;
using System.Collections.Generic;
using TalnoNo;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Globalization;

namespace TalnoNo
{
	public abstract class HighScoreScreen : MenuScreen
	{
		/// <summary>
		/// Selects which array is listed; only local is assigned in this class, and ShowMedal,
		/// ShowMagnifier and DrawEntry branch on it.
		/// </summary>
		enum ScoreMode
		{
			online,
			local
		};

		/// <summary>
		/// Vertical pixels per score row; used to lay out rows, to size the scroll range and as the
		/// height of the top fade band.
		/// </summary>
		const int GAPSIZE = 32;
		
		ScoreMode scoreMode;
		/// <summary>
		/// Clip area for the list: rows above its top or below its bottom are not drawn, and its
		/// height sets the scroll limit.
		/// </summary>
		protected Rectangle container;
		/// <summary>
		/// Vertical scroll of the list in pixels; zero shows the first row, and scrollList keeps it
		/// at 0 or below.
		/// </summary>
		int listOffset;
		
		/// <summary>
		/// Filled by subclasses; LoadInitialArray and OnSelectLocal copy it into curScoreArray.
		/// </summary>
		protected ScoreArray localScoreArray;
		
		/// <summary>
		/// Array that Draw, DrawEntry and scrollList read; it may be null, which Draw and
		/// scrollList both check for.
		/// </summary>
		protected ScoreArray curScoreArray;
		
		/// <summary>
		/// When set, scores are formatted as times rather than as plain integers.
		/// </summary>
		protected bool showTime;
		
		string menuname;
	
		Vector2 medalPos;
		
		float medalTransition;
		
		bool lastMedalHover;
		
		/// <summary>
		/// Zero-based row of the score just achieved, or negative when there is none; drives the
		/// cheer, the medal and the orange highlight in local mode.
		/// </summary>
		int markIndex = -1;
		
		bool inGame;
		
		/// <summary>
		/// Runs from 0 to 1 for the star flash; 1 means no flash, and GotoMarkIndex resets it to 0.
		/// </summary>
		float flashTransition = 1.0f;
		
		/// <summary>
		/// Entry order matters: PositionMenuItems and Draw address the start button as index 0 and
		/// the exit button as index 1.
		/// </summary>
		public HighScoreScreen (int newIndex, bool isInGame, string menuName)
		{
			inGame = isInGame;
			
			menuname = menuName;
			
			markIndex = newIndex;
			
			MenuEntry startMenuEntry = new MenuEntry(Resource.MenuChallengeStart);
			startMenuEntry.Selected += OnSelectStart;
			startMenuEntry.boundary = new Vector2(300, 50);
			startMenuEntry.alignment = TextAlign.RightTop;
			MenuEntries.Add(startMenuEntry);
			
			MenuEntry exitMenuEntry = new MenuEntry(Resource.MenuCancel);
			exitMenuEntry.boundary = new Vector2(170, 50);
			exitMenuEntry.alignment = TextAlign.leftTop;

			// In a game the exit button leads to the main menu instead of cancelling, which
			// matches the branch in OnSelectExit.
			if (isInGame)
				exitMenuEntry.Text = Resource.MenuMainMenu;
			
			exitMenuEntry.Selected += OnSelectExit;
			MenuEntries.Add(exitMenuEntry);

			PositionMenuItems(new Vector2());
			
			Vector2 screenPos = Helpers.GetScreenCenter();
		
			// A 600 by 470 box starting 280 left of and 200 above the screen centre, so it reaches
			// 320 right of and 270 below it.
			container = new Rectangle((int)screenPos.X - 280, (int)screenPos.Y - 200, 600, 470);
		
			medalPos = screenPos + new Vector2(295, -298);

		}
		
		public override void PositionMenuItems (Vector2 startPos)
		{
			Vector2 screenCenter = Helpers.GetScreenCenter();
			
			MenuEntries[0].position = screenCenter + new Vector2(240, 260);
				
			MenuEntries[1].position = screenCenter + new Vector2(-242, 260);
		}
		
		/// <summary>
		/// The array is loaded before base.Initialize, which then selects entry 0.
		/// </summary>
		public override void Initialize ()
		{
			LoadInitialArray();
			
			base.Initialize ();
		}
		
		/// <summary>
		/// Subclasses may override this to start from another array; this version always starts in
		/// local mode.
		/// </summary>
		public virtual void LoadInitialArray()
		{
			scoreMode = ScoreMode.local;
			curScoreArray = localScoreArray;
			PlayInitialCheer();
		}
		
		
		/// <summary>
		/// The cheer plays only during a game and only when a new score was placed.
		/// </summary>
		void PlayInitialCheer()
		{
			if (!inGame)
				return;
			
			if (markIndex >= 0)
				Helpers.PlaySound(Assets.sound.hooray);

		}
		
		/// <summary>
		/// Reads a reply of key=value&amp; pairs into a ScoreArray, or returns null when the parsed
		/// totalscores count is not positive. Rows are read up to the smaller of that count and the
		/// array's capacity. After each key is found, the text before it is removed so the next
		/// search starts further on. A value that is not an integer makes Convert.ToInt32 throw.
		/// </summary>
		private ScoreArray ParseScoreArray(string rawScores)
		{
			// Search for "totalscores=nn&"
			int totalscoresCount = -1;
			int totalscoresIndex, totalscoresLength;
			string szTotalscoresCount = Helpers.GetSubString(rawScores, "totalscores=", "&", out totalscoresIndex, out totalscoresLength);
			if (szTotalscoresCount != null)
				totalscoresCount = System.Convert.ToInt32(szTotalscoresCount, CultureInfo.InvariantCulture);
			rawScores = rawScores.Remove(0, totalscoresIndex);

			if (totalscoresCount <= 0)
				return null;
			
			
			ScoreArray returnArray = new ScoreArray();
			// Now for each score result...
			for (int i = 0; i < Math.Min(totalscoresCount, returnArray.scores.Length); i++)
			{
				// Search for "scoreN=nn&"
				int scoreIndex, scoreLength;
				// For i = 0 the key is score1=; colons are stripped from the value before
				// conversion.
				string scoreScore = Helpers.GetSubString(rawScores, "score" + (i + 1) + "=", "&", out scoreIndex, out scoreLength);
				if (scoreScore != null)
				{
					scoreScore = Helpers.StripOutColons(scoreScore);
					returnArray.scores[i].score = System.Convert.ToInt32(scoreScore, CultureInfo.InvariantCulture);
					rawScores = rawScores.Remove(0, scoreIndex);
				}

				// Search for "nameN=userid&"
				scoreIndex = 0;
				scoreLength = 0;
				string scoreName = Helpers.GetSubString(rawScores, "name" + (i + 1) + "=", "&", out scoreIndex, out scoreLength);
				if (scoreName != null)
				{
					returnArray.scores[i].name = scoreName;
					rawScores = rawScores.Remove(0, scoreIndex);
				}

				// Search for "playercountN=21&"
				scoreIndex = 0;
				scoreLength = 0;
				// Each of the three fields is optional; a missing one leaves that field as the new
				// array holds it.
				string scorePlayerCount = Helpers.GetSubString(rawScores, "playercount" + (i + 1) + "=", "&", out scoreIndex, out scoreLength);
				if (scorePlayerCount != null)
				{
					returnArray.scores[i].playerCount = System.Convert.ToInt32(scorePlayerCount, CultureInfo.InvariantCulture);
					rawScores = rawScores.Remove(0, scoreIndex);
				}
			}
			return returnArray;
		}
		
		void OnSelectStart(object sender, EventArgs e)
		{
			StartGame();
		}
		
		/// <summary>
		/// Called by the start button; this base version does nothing, so subclasses supply the
		/// game start.
		/// </summary>
		public virtual void StartGame()
		{
			
		}
		
		/// <summary>
		/// Switching back to local resets the scroll to the top; choosing local again while already
		/// in local mode does nothing.
		/// </summary>
		void OnSelectLocal(object sender, EventArgs e)
		{
			if (scoreMode == ScoreMode.local)
				return;
			
			listOffset = 0;
			scoreMode = ScoreMode.local;
			curScoreArray = localScoreArray;
		}
	
		void OnSelectExit(object sender, EventArgs e)
		{
			// In a game Helpers.KickToMainMenu handles leaving; otherwise this screen starts its
			// own fade-out.
			if (inGame)
				Helpers.KickToMainMenu(this);
			else
				ExitScreen();

		}

		/// <summary>
		/// Replaces MenuScreen.UpdateInput without calling it. Buttons are therefore chosen with
		/// left and right instead of up and down, and the entries get no UpdateInput call. A is
		/// handled for every pad in the loop rather than only the first.
		/// </summary>
		public override void UpdateInput (float elapsedTime, InputManager inputManager)
		{
			// Advances the star flash towards 1 while it is running.
			if (flashTransition < 1.0f)
				flashTransition = Helpers.GetDelta(elapsedTime, 0.4f, flashTransition);
			
			for (int index=0; index < Constants.MAXPLAYERS; index++)
			{
			
				if (inputManager.PressB(index))
					OnSelectExit(null, null);
			
				// End and Home jump to the bottom or the top: scrollList cuts the large distances
				// down to the scroll limits.
				if (inputManager.PressEnd(index))
					scrollList(-9999);
				
				else if (inputManager.PressHome(index))
					scrollList(9999);


				// Holding up moves the list down at 400 pixels per second, revealing earlier rows;
				// holding down does the reverse.
				if (inputManager.HoldSysUp(index))
					scrollList(400 * elapsedTime);
				
				else if (inputManager.HoldSysDown(index))
					scrollList(-400 * elapsedTime);


				// Right and left wrap around between the two buttons.
				if (inputManager.PressSysRight(index))
				{
					if (selectedEntry < MenuEntries.Count - 1)
						selectedEntry++;
					else
						selectedEntry = 0;
				}
				
				if (inputManager.PressSysLeft(index))
				{
					if (selectedEntry > 0)
						selectedEntry--;
					else
						selectedEntry = MenuEntries.Count - 1;
				}
				
				if (inputManager.PressA(index))
					OnSelectEntry(selectedEntry, index);
			
			}
		
			
			
			UpdateMouseSelection(elapsedTime);
			
			// The rollover sound is called here because base.UpdateInput, which would also call
			// it, is skipped.
			if (playRolloverSounds)
				UpdateRolloverSound();
		}
		
		/// <summary>
		/// Scrolls the marked row into view, starts the star flash and beeps, or plays an error
		/// sound when no row is marked. The offset puts the row about 220 pixels below the list top
		/// and is capped at 0. For example, markIndex 20 gives -640 + 220 = -420, while markIndex 3
		/// gives 124, which is capped to 0.
		/// </summary>
		void GotoMarkIndex ()
		{
			// Does nothing when neither the medal nor the magnifier is shown.
			if (!ShowMedal() && !ShowMagnifier())
				return;
			
			int index = 0;
			
			index = markIndex;

			
			
			if (index < 0)
			{
				Helpers.PlaySound(Assets.sound.clickerror);
				return;
			}
			
			
			flashTransition = 0.0f;
			
			Helpers.PlaySound(Assets.sound.clickbeep);
			
			listOffset = Math.Min((index * GAPSIZE * -1) + 220, 0);
			
			return;
		}
		
		
		/// <summary>
		/// Adds distance to listOffset and clamps the result between -maxScroll and 0, counting
		/// only slots with a positive score. With the 470-pixel container, maxScroll is count * 32
		/// - 470 + 235. For 50 scores that is 1365, so the list can scroll until the last row sits
		/// about halfway down the box.
		/// </summary>
		public void scrollList (float distance)
		{
			if (curScoreArray == null)
				return;
			
			
			int scoresCount = 0;
			
			for (int i=0; i < curScoreArray.scores.Length; i++)
			{
				if (curScoreArray.scores[i].score > 0)
					scoresCount++;
			}
			
			
			int maxScroll = scoresCount * GAPSIZE;
			
			maxScroll -= container.Height;
			
			maxScroll += container.Height/2;

			listOffset = (int)Helpers.Clamp(listOffset + distance, -maxScroll, 0);
			
		
			
			
		}
		
		
		/// <summary>
		/// The magnifier shares medalPos with the medal and is never drawn while ShowMedal is true.
		/// </summary>
		bool ShowMagnifier ()
		{
			if (scoreMode != ScoreMode.online)
				return false;
				
			if (ShowMedal())
				return false;
			
			return true;
		}
		
		/// <summary>
		/// In local mode the medal needs a marked row; in any other mode it is always shown.
		/// </summary>
		bool ShowMedal ()
		{
			if (scoreMode == ScoreMode.local)
			{
				if (markIndex < 0)
					return false;
			}
		
			return true;
		}
		public override void Draw (float elapsedTime)
		{
			Helpers.DrawDarkenScreen(Transition);
			
			Vector2 pos = Helpers.GetScreenCenter();
			
			
			Helpers.DrawDialogue(pos, 700, 700, 100, menuname, Transition);

			
			// Only the first slot is checked, so a list whose first score is not positive is shown
			// as empty.
			if (ArrayHasScores(curScoreArray))
			{
				// Rows start at the container top shifted by listOffset and step down by GAPSIZE;
				// DrawEntry skips empty and clipped rows.
				Vector2 startPos = new Vector2(container.X, container.Y + listOffset);
				
				for (int i=0; i < curScoreArray.scores.Length; i++)
				{
					DrawEntry(i, startPos);
					
					startPos.Y += GAPSIZE;
				}
			
			}
			
			else
			{
				// With no scores, a bobbing, swaying cat and a message are drawn instead, both
				// faded with the screen transition.
				Color color = Helpers.fadeColor(new Color(170, 160, 130), Transition);
				
				Vector2 catPos = pos;
			
				catPos.Y += Helpers.Pulse(4, 4);
				
				float rot = Helpers.Pulse(0.05f, 2);
				
				Helpers.Draw (Sprites.menu.cat, catPos, color, rot, 1.5f);
				
				Vector2 deviousPos = pos + new Vector2(0, 170);
				
				deviousPos.Y += Helpers.Pulse(7, 4);
				
				float textRot = Helpers.Pulse(0.04f, 2);
				
				Helpers.DrawString(Assets.serif, Resource.MenuScoreNoScores, deviousPos, color, textRot, TextAlign.CenterCenter, 1.3f);
				
			}
			
			// The buttons are drawn directly, not through DrawButtons, so DrawTooltips is not
			// called here.
			MenuEntries[0].DrawButton(Transition);
			
			MenuEntries[1].DrawButton(Transition);
			
			if (ShowMedal())
			{
				float scale = .95f;
				
				// The glow is two copies of one sprite turning in opposite directions, grown from
				// scale 1 to 3 by medalTransition. The medal itself grows by up to 0.09 plus a
				// small pulse.
				if (medalTransition > 0.0f)
				{
					Color color = Helpers.fadeColor(new Color(255, 255, 128), Transition);
				
					float glowScale = Helpers.Lerp(1, 3, medalTransition);
				
					float rot = Helpers.worldTime * -1;
				
					Helpers.Draw(Sprites.particles.glow128, medalPos, color, rot, glowScale);
					
					rot = Helpers.worldTime * .2f;
					
					Helpers.Draw(Sprites.particles.glow128, medalPos, color, rot, glowScale);
				
					scale = Helpers.Lerp(scale, scale + .09f, medalTransition) + Helpers.Pulse(.03f, 10);
				
				}
				
				Color medalColor = Helpers.fadeColor(Color.White, Transition);
			
				float angle = 0 - 0.2f + Helpers.Pulse(0.05f, 2);
			
				Vector2 drawPos = medalPos;
			
				// While the screen fades in, the medal flies from the screen centre to medalPos
				// and shrinks from scale 6. At Transition 0.5 with base scale 0.95, it is halfway
				// there at scale (6 + 0.95) / 2 ≈ 3.48.
				if (Transition < 1.0f && State == ScreenState.TransitionOn)
				{
					drawPos = Helpers.Lerp(Helpers.GetScreenCenter(), medalPos, Transition);
					scale = Helpers.Lerp(6, scale, Transition);
				}

				Helpers.Draw(Sprites.menu.medal, drawPos, medalColor, angle, scale);
			}
			
			else if (ShowMagnifier())
			{
				Color medalColor = Helpers.fadeColor(Color.White, Transition);
				
				Vector2 drawPos = medalPos;

				drawPos.Y += Helpers.Pulse(4, 5);
				
				float angle = Helpers.Pulse(0.1f, 3);
				
				float scale = Helpers.Lerp(1, 1.5f, medalTransition);
				
				// The donut behind the magnifier fades with both medalTransition and the screen
				// transition.
				if (medalTransition > 0.0f)
				{
					float donutScale = 2 + Helpers.Pulse(0.15f, 12);
					
					Color donutColor = Helpers.fadeColor(new Color(255, 255, 128, 128), medalTransition);
					
					donutColor = Helpers.fadeColor(donutColor, Transition);
					
					Helpers.Draw(Sprites.particles.lightDonut, medalPos, donutColor, 0, donutScale);
				}
				
				Helpers.Draw(Sprites.menu.magnifier, drawPos, medalColor, angle, scale);
				
			}
			
			if (lastMedalHover)
			{
				if (medalTransition > 0.0f)
				{
					// The tooltip text takes the profile name as its format argument.
					string tooltip = string.Format(Resource.MenuHighscoreMagnifier, Constants.profileData.name);
				
					DrawTip(tooltip, medalTransition);
				}
				
			}
		}
		

		/// <summary>
		/// True only when the array exists, has slots, and its first slot holds a positive score.
		/// </summary>
		bool ArrayHasScores (ScoreArray array)
		{
			if (array == null)
				return false;
			
			if (array.scores == null)
				return false;
			
			if (array.scores.Length <= 0)
				return false;
			
			if (array.scores[0].score <= 0)
				return false;
			
			return true;
		}

		/// <summary>
		/// Draws an entry as the chosen mode: an orange box with yellow text at scale 0.7, raised 3
		/// pixels from the box centre.
		/// </summary>
		void DrawActiveMode (MenuEntry entry)
		{
			Color color = Helpers.fadeColor(new Color(255, 230, 0), Transition);
			Color boxColor = Helpers.fadeColor(new Color(230, 120, 30), Transition);
			
			Helpers.Draw(Sprites.menu.longBox, entry.GetBoundary(), boxColor, 0);
			
			Vector2 drawPos = entry.GetBoundaryCenter();
			drawPos.Y -= 3;
			
			Helpers.DrawString(Assets.din, entry.Text, drawPos, color, 0, TextAlign.CenterCenter, .7f);
			
		}
		
		/// <summary>
		/// The box colour and text scale follow the entry's SelectionTransition. At 0 the box is
		/// muted with text at 0.68, and at 1 it is lighter with text at 0.7.
		/// </summary>
		void DrawInactiveMode(MenuEntry entry)
		{
			Color befColor = Helpers.fadeColor(Color.Black, Transition);
			Color boxColor = Helpers.Lerp(new Color(150, 130, 90, 224), new Color(220, 200, 160, 224), entry.SelectionTransition);
			
			boxColor = Helpers.fadeColor(boxColor, Transition);
			
			Helpers.Draw(Sprites.menu.longBox, entry.GetBoundary(), boxColor, 0);
			
			float scale = Helpers.Lerp(.68f, .7f, entry.SelectionTransition);
			
			Vector2 drawPos = entry.GetBoundaryCenter();
			drawPos.Y -= 3;
			
			
			Helpers.DrawString(Assets.din, entry.Text, drawPos, befColor, 0, TextAlign.CenterCenter, scale);
		}
		
		/// <summary>
		/// Draws one row: the rank, the name, one icon per player, a star when the name is the
		/// profile's own, and the score. The row fades in across the top GAPSIZE of the container
		/// and out across the bottom 48 pixels, and is skipped beyond either edge.
		/// </summary>
		void DrawEntry (int index, Vector2 pos)
		{
			if (curScoreArray.scores[index].score <= 0)
				return;
			
			Color phosphor = Helpers.fadeColor(new Color(255, 140, 0), Transition);
			
			// The text baseline is 60 pixels in and 32 down, because rank and score are
			// bottom-aligned.
			pos.X += 60;
			pos.Y += 32;
			
			Color realColor = Helpers.fadeColor(new Color(140, 130, 100), Transition);
			
			// The marked row turns orange only in local mode.
			bool isMarked = scoreMode == ScoreMode.local && index == markIndex;
			if (isMarked)
				realColor = phosphor;
			
			
			float colorAlpha = 1;
			
			int containerTop = container.Y;
			int topGradEnd = container.Y + GAPSIZE;
			
			// Top fade: a row 16 pixels below the container top gets alpha 16 / 32 = 0.5.
			if (pos.Y < topGradEnd)
			{
				if (pos.Y < containerTop)
					return;
				
				colorAlpha = pos.Y - containerTop;
				
				colorAlpha = Helpers.Clamp(colorAlpha/(float)GAPSIZE, 0, 1);
				
				realColor = Helpers.fadeColor(realColor, colorAlpha);
			}

			
			int gradCount = 48;
			
			int gradBottom = container.Y + container.Height - gradCount;
			
			int gradTop = container.Y + container.Height;

			
			// Bottom fade: a row 446 pixels below the top gives (446 - 422) / 48 = 0.5, which is
			// inverted to alpha 0.5.
			if (pos.Y > gradBottom)
			{
				if (pos.Y > gradTop)
					return;
				
				colorAlpha = pos.Y - gradBottom;
				
				colorAlpha = Helpers.Clamp(colorAlpha/(float)gradCount, 0, 1);							
				
				colorAlpha = 1 - colorAlpha;
				
				realColor = Helpers.fadeColor(realColor, colorAlpha);
			}
			
			Helpers.DrawString(Assets.serif, (index + 1).ToString(), pos, realColor, 0, TextAlign.RightBottom, 1);
			
			Vector2 startPos = pos + new Vector2(14, 0);
			
			Helpers.DrawString(Assets.serif, curScoreArray.scores[index].name, startPos, realColor, 0, TextAlign.leftBottom, 1);
			
			
			int numPeople = curScoreArray.scores[index].playerCount;
			
			
			Vector2 peoplePos = pos + new Vector2(310, -10);
			
			
			float bob = Helpers.Pulse(.05f, 8);
			// Icons are spaced 18 pixels apart, each in its player's colour and faded by the row's
			// edge alpha and by the transition.
			for (int i=0; i < numPeople; i++)
			{
				Color playerColor = Helpers.fadeColor(Helpers.GetPlayerColor(i), colorAlpha);
				
				playerColor = Helpers.fadeColor(playerColor, Transition);
			
				Helpers.Draw(Sprites.menu.person, peoplePos, playerColor, bob, 0.8f, TextAlign.CenterBottom);
				
				peoplePos.X += 18;
			}
			
			// The comparison ignores case, so the profile's own rows get a spinning star to the
			// left of the rank.
			if (String.Compare(curScoreArray.scores[index].name , Constants.profileData.name, true) == 0)
			{
				Vector2 magnifierPos = pos + new Vector2(-30, 3);
					
			
					
				// The star moves 12 pixels further left per extra rank digit: rank 7 is at -30,
				// rank 42 at -42 and rank 150 at -54.
				if (index + 1 > 999)
					magnifierPos.X -= 36;
				
				else if (index + 1 > 99)
					magnifierPos.X -= 24;
				
				else if (index + 1 > 9)
					magnifierPos.X -= 12;
				
				
				// While the flash runs, a donut behind the star grows from scale 0.1 to 2.5 and
				// fades to transparent.
				if (flashTransition < 1.0f)
				{
					Color flashColor = Helpers.Lerp(new Color(255, 224, 64), new Color(255, 192, 0, 0), flashTransition);
					
					float flashScale = Helpers.Lerp(.1f, 2.5f, flashTransition);
					
					Helpers.Draw(Sprites.particles.lightDonut, magnifierPos, flashColor, 0, flashScale);
					
				}
				
				
				
				float rot = Helpers.worldTime * -.8f;
				
				float scale = .8f + Helpers.Pulse(.08f, 10);
				
				Helpers.Draw(Sprites.particles.star, magnifierPos, phosphor, rot, scale);
				
			}
			
			Vector2 realPos = pos + new Vector2(460, 0);
			
			string scorestr;
			
			// Times use Helpers.ConvertScoreToTime; plain scores use invariant-culture digits,
			// right-aligned 460 pixels from the rank.
			if (showTime)
				scorestr = Helpers.ConvertScoreToTime(curScoreArray.scores[index].score);
			
			else
				scorestr = curScoreArray.scores[index].score.ToString(CultureInfo.InvariantCulture);
			
			Helpers.DrawString(Assets.serif, scorestr, realPos, realColor, 0, TextAlign.RightBottom, 1);
			
		}
		}
}
