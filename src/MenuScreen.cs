/*
 * Base for menu screens: holds an ordered list of MenuEntry items and the index of the selected
 * one. It moves the selection with the pads and forwards a press of A to the selected entry.
 * Update ticks each entry with whether it is selected, and can also slide a looping comic-spread
 * background to the left. A change of selection plays a piano note through UpdateRolloverSound,
 * and the draw helpers render entries, buttons and hover tooltips.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using TalnoNo;
using System.Collections.Generic;


namespace TalnoNo
{
	public abstract class MenuScreen : Screen
	{
		/// <summary>
		/// Scale that fits the background sprite's height to the viewport; picWidth is the sprite's
		/// width at that scale.
		/// </summary>
		float picScalar;
		Vector2 picPosition;
		int picWidth;
		List<MenuEntry> menuEntries = new List<MenuEntry>();
		
		public List<MenuEntry> MenuEntries
		{
			get { return menuEntries; }
		}

		/// <summary>
		/// -1 means nothing is selected; Initialize sets it to 0 when there are entries.
		/// </summary>
		protected int selectedEntry = -1;
		/// <summary>
		/// The last index UpdateRolloverSound saw, so the sound plays once per change.
		/// </summary>
		private int lastSelectedIndex = -1;
		public bool playRolloverSounds = true;

		public bool UseScrollingBackground;
		
		public override void Initialize ()
		{
			
			// The background starts centred vertically, with its position at the right edge of the
			// viewport.
			if (UseScrollingBackground)
			{
				picPosition.Y = ScreenManager.Game1.GraphicsDevice.Viewport.Height/2;
				
				picPosition.X = ScreenManager.Game1.GraphicsDevice.Viewport.Width;
				
				int height = ScreenManager.Game1.GraphicsDevice.Viewport.Height;
				
				picScalar = (float)height/(float)Sprites.menu.comicspread.rectangle.Height;
				
				picWidth = (int)(Sprites.menu.comicspread.rectangle.Width*picScalar);
				
			}
			
			if (MenuEntries.Count > 0)
				selectedEntry = 0;

			base.Initialize ();
		}
		
		public override void InitializeBackground ()
		{
			if (!UseScrollingBackground)
				return;
			
			Viewport viewport =	ScreenManager.Game1.GraphicsDevice.Viewport;
			int height = viewport.Height;
				
			picScalar = (float)height/(float)Sprites.menu.comicspread.rectangle.Height;
			
			picWidth = (int)(Sprites.menu.comicspread.rectangle.Width*picScalar);
			
			picPosition.Y = ScreenManager.Game1.GraphicsDevice.Viewport.Height/2;
				
			picPosition.X = ScreenManager.Game1.GraphicsDevice.Viewport.Width;
			
		}
		
		/// <summary>
		/// Stacks the entries downward from startPos with 10 pixels between them.
		/// </summary>
		public override void PositionMenuItems (Vector2 startPos)
		{
			for (int i=0; i < menuEntries.Count; i++)
			{
				menuEntries[i].position = startPos;
				startPos.Y += menuEntries[i].GetHeight(this) + 10;
			}
		}
		
		public override void Update (float elapsedTime)
		{
			if (UseScrollingBackground)
			{
				// The background drifts left 40 pixels per second. Once it has moved half its
				// width in from the right edge, it jumps a full width back to half a width past
				// the edge. The second copy, drawn picWidth to its left, keeps the strip filled.
				picPosition.X -= 40*elapsedTime;
				
				if (picPosition.X <= ScreenManager.Game1.GraphicsDevice.Viewport.Width - (picWidth/2))
					picPosition.X = ScreenManager.Game1.GraphicsDevice.Viewport.Width + (picWidth/2);
			}

			for (int i=0; i < menuEntries.Count; i++)
				menuEntries[i].Update(this, selectedEntry == i, elapsedTime);
			
			base.Update (elapsedTime);
		}

		public virtual void UpdateMouseSelection (float elapsedTime)
		{
		}
		
		/// <summary>
		/// Acts on selectedEntry, not on entryIndex, and returns false when no valid entry is
		/// selected.
		/// </summary>
		protected virtual bool OnSelectEntry (int entryIndex, int activatorIndex)
		{
			if (selectedEntry < 0)
				return false;
			if (selectedEntry > menuEntries.Count-1)
				return false;

			menuEntries[selectedEntry].OnSelectEntry (activatorIndex);
			return true;
		}

		public virtual void ItemSelected(int index)
		{
			OnSelectEntry(selectedEntry, index);

		}
		public override void UpdateInput (float elapsedTime, InputManager inputManager)
		{
			// The sound check runs before this frame's moves, so a new selection is heard on the
			// next call.
			if (playRolloverSounds)
				UpdateRolloverSound();
			
			if (MenuEntries.Count > 0)
			{
				for (int i=0; i < Constants.MAXPLAYERS; i++)
				{
					// Down and up wrap around the list.
					if (inputManager.PressSysDown(i))
					{
						if (selectedEntry < MenuEntries.Count-1)
							selectedEntry++;
						else
							selectedEntry = 0;
					}
					if (inputManager.PressSysUp(i))
					{
						if (selectedEntry > 0)
							selectedEntry--;
						else
							selectedEntry = MenuEntries.Count-1;
					}
					
					// The first pad to press A in a frame selects, once.
					if (inputManager.PressA(i))
					{
						OnSelectEntry(selectedEntry, i);
						// Leaving the loop also skips the up and down checks for the remaining
						// pads this frame.
						break;
					}
				}
				
				for (int i=0; i < menuEntries.Count; i++)
					menuEntries[i].UpdateInput(elapsedTime, inputManager);
			}
			
			base.UpdateInput (elapsedTime, inputManager);
		}

		
		
		/// <summary>
		/// The piano's second argument is (Count - selectedEntry) * 0.1, clamped to 0..1. With 5
		/// entries, index 0 gives 0.5 and index 4 gives 0.1. A single entry plays the sound without
		/// that argument.
		/// </summary>
		public void UpdateRolloverSound ()
		{
			if (lastSelectedIndex == selectedEntry)
				return;
			
			lastSelectedIndex = selectedEntry;
			
			if (selectedEntry < 0)
				return;
			
			if (MenuEntries.Count <= 1)
			{
			    Helpers.PlaySound(Assets.sound.piano);
				return;
			}
			
			int entries = MenuEntries.Count - selectedEntry;
			
			Helpers.PlaySound(Assets.sound.piano, Helpers.Clamp((float)entries*0.1f, 0.0f, 1.0f));
		}

		
		public override void Draw (float elapsedTime)
		{
			base.Draw (elapsedTime);
		}

		/// <summary>
		/// Draws two copies of the background, the second one picWidth to the left, faded with the
		/// screen transition.
		/// </summary>
		public void DrawScrollingBackground (Color color)
		{
			Color thisColor = Helpers.fadeColor(color, Transition);
			
			Helpers.Draw(Sprites.menu.comicspread, picPosition, thisColor, 0.0f, picScalar);
			
			Helpers.Draw(Sprites.menu.comicspread, picPosition + new Vector2(-picWidth, 0), thisColor, 0.0f, picScalar);
			
		}

		public virtual void DrawMenuItems(float elapsedTime)
		{
			for (int i=0; i < menuEntries.Count; i++)
			{
				bool isSelected = selectedEntry == i;
				
				menuEntries[i].Draw(this, menuEntries[i].position, isSelected, elapsedTime);
			}
		}
		
		/// <summary>
		/// The offset is passed to each button's DrawButton, and tooltips are drawn after the
		/// buttons.
		/// </summary>
		public void DrawButtons(Vector2 offset)
		{
			for (int i=0; i < MenuEntries.Count; i++)
			{
				MenuEntries[i].DrawButton(Transition, offset);
			}
			
			DrawTooltips();
			
		}
		
		public void DrawTooltips()
		{
			
			for (int i=0; i < menuEntries.Count; i++)
			{

				// Only hovered entries with a tooltip show it, faded in by their
				// SelectionTransition.
				if (menuEntries[i].mouseIsHovering)
				{
					if (menuEntries[i].tooltip != null)
					{
						float toolTrans = menuEntries[i].SelectionTransition;

						DrawTip(menuEntries[i].tooltip, toolTrans);
					}
				}
			}
		}

		public void DrawTip(string text, float toolTrans)
		{
			
		}
	}
	
}
