/*
 * Options dialogue with sliders for sound and music volume, a vibration checkbox, a credits button
 * and a done button. Each handler writes straight into the shared profile, and the volume handlers
 * also pass the value to the audio manager. Leaving by done or by B saves the profile in
 * ExitScreen. Positions are assigned by list index, so the order of the MenuEntries.Add calls must
 * match PositionMenuItems.
 */
using System;
using TalnoNo;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TalnoNo
{
	internal class OptionsMenu : MenuScreen
	{

		public OptionsMenu ()
		{
			// Fades in in half the time it takes to fade out.
			transitionOnTime = 0.2f;
			transitionOffTime = 0.4f;
			SliderEntry volumeMenuEntry = new SliderEntry(Resource.MenuOptionsVolume);
			volumeMenuEntry.Selected += OnChangeVolume;
			// Each slider starts at the profile's 0..100 value converted to a slider position.
			volumeMenuEntry.sliderTransition = Helpers.SetSliderTransition(0, 100, Constants.profileData.soundVolume);
			volumeMenuEntry.sliderLength = 200;
			MenuEntries.Add(volumeMenuEntry);
			
			SliderEntry musicMenuEntry = new SliderEntry(Resource.MenuOptionsMusicVolume);
			musicMenuEntry.Selected += OnChangeMusicVolume;
			musicMenuEntry.sliderTransition = Helpers.SetSliderTransition(0, 100, Constants.profileData.musicVolume);
			musicMenuEntry.sliderLength = 200;
			MenuEntries.Add(musicMenuEntry);
			
			CheckboxEntry rumbleEntry = new CheckboxEntry("Vibration");
			rumbleEntry.isSelected = Constants.profileData.rumble;
			rumbleEntry.Selected += OnRumble;
			rumbleEntry.boundary = new Vector2(300, 50);
			rumbleEntry.alignment = TextAlign.leftCenter;

			MenuEntries.Add(rumbleEntry);
			
			
			MenuEntry creditsMenuEntry = new MenuEntry(Resource.MenuCredits);
			creditsMenuEntry.Selected += OnCredits;
			creditsMenuEntry.boundary = new Vector2(300, 50);
			creditsMenuEntry.alignment = TextAlign.CenterCenter;

			MenuEntries.Add(creditsMenuEntry);
			
			MenuEntry doneMenuEntry = new MenuEntry(Resource.MenuDone);
			doneMenuEntry.Selected += OnSelectDone;
			doneMenuEntry.boundary = new Vector2(300, 50);
			doneMenuEntry.alignment = TextAlign.CenterCenter;

			MenuEntries.Add(doneMenuEntry);
			

			
			PositionMenuItems(new Vector2(300, 300));
		}

		/// <summary>
		/// Ignores startPos and lays the controls out from the screen centre. The two sliders and
		/// the checkbox sit 210 left of centre, starting 115 above it. Credits and done are then
		/// placed horizontally at half the viewport width.
		/// </summary>
		public override void PositionMenuItems(Vector2 startPos)
		{
			
			startPos = Helpers.GetScreenCenter();
			
			startPos = (startPos + new Vector2(-210, -115));
			
			MenuEntries[0].position = startPos;
				
			startPos.Y += 60;
			
			MenuEntries[1].position = startPos;
				
			startPos.Y += 84;
			
			MenuEntries[2].position = startPos;
			
			startPos.X = Assets.screenManager.Game1.GraphicsDevice.Viewport.Width/2;
				
			startPos.Y += 82;
			
			MenuEntries[3].position = startPos;
			
			startPos.Y += 65;
		
			MenuEntries[4].position = startPos;
		}
		
		void OnCredits(object sender, EventArgs e)
		{
			ScreenManager.AddScreen(new CreditsScreen());
		}
		
		void OnRumble(object sender, EventArgs e)
		{
			// Toggles the stored flag on each selection; the checkbox was seeded from the same
			// flag in the constructor.
			Constants.profileData.rumble = !Constants.profileData.rumble;
		}

		
		void OnChangeVolume(object sender, EventArgs e)
		{
			// This handler is wired only to a SliderEntry, so the cast holds for events raised by
			// that entry.
			SliderEntry thisEntry = (SliderEntry)sender;
			
			float slideTrans = thisEntry.sliderTransition;
			
			// A slider position from 0 to 1 maps to 0..100 and is truncated: 0.456 becomes 45.
			Constants.profileData.soundVolume = (int)Helpers.Lerp(0, 100, slideTrans);
	
			Assets.audioManager.SetSoundVolume(Constants.profileData.soundVolume);
		}
		
		void OnChangeMusicVolume(object sender, EventArgs e)
		{
			SliderEntry thisEntry = (SliderEntry)sender;
			
			float slideTrans = thisEntry.sliderTransition;
			
			Constants.profileData.musicVolume = (int)Helpers.Lerp(0, 100, slideTrans);
			
			Assets.audioManager.SetMusicVolume(Constants.profileData.musicVolume);
		}
		
		void OnSelectDone(object sender, EventArgs e)
		{
			ExitScreen();
		}


		
		/// <summary>
		/// Both ways out, done and B, pass through here, so the profile is saved before the
		/// fade-out starts.
		/// </summary>
		public override void ExitScreen ()
		{
			StorageManager.SaveProfile(Constants.profileData);
			base.ExitScreen ();
		}
		
		public override void Update (float elapsedTime)
		{
			base.Update (elapsedTime);
		}
		
		public override void UpdateInput (float elapsedTime, InputManager inputManager)
		{
		
			// B on any pad is treated as done.
			for (int i=0; i < Constants.MAXPLAYERS; i++)
			{
				if (inputManager.PressB(i))
					OnSelectDone(null, null);
			}

			
			UpdateMouseSelection(elapsedTime);
			
			// base.UpdateInput still handles up, down, A and each entry's own input.
			base.UpdateInput (elapsedTime, inputManager);
		}
		
		public override void Draw (float elapsedTime)
		{
			// The dark overlay is skipped while Transition is 0.
			if (Transition > 0.0f)
				Helpers.DrawDarkenScreen(Transition);
			
			Vector2 dialoguePosition = new Vector2();

			
			Vector2 pos = Helpers.GetScreenCenter();
		
			int INSIDE_WIDTH = 500;
			int INSIDE_HEIGHT = 400;
			
			Rectangle rect = new Rectangle((int)(pos.X - (INSIDE_WIDTH/2)), (int)(pos.Y - (INSIDE_HEIGHT/2)), INSIDE_WIDTH, INSIDE_HEIGHT);
			
			rect.Y += (int)dialoguePosition.Y;
			
			// The dialogue is 490 by 450 at the screen centre, and the buttons are drawn with no
			// offset.
			Helpers.DrawDialogue(Helpers.GetScreenCenter() + dialoguePosition, 490, 450, 90, "OPTIONS", Transition);
			
			pos.X -= ((INSIDE_WIDTH/2) - 40);
			pos.Y -= ((INSIDE_HEIGHT/2) - 40);
			

			DrawButtons(dialoguePosition);
				
		}
		
	}
}
