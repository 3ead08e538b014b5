/*
 * Shows a purchase screen over a sky with birds: a buy button, a done or quit button, the profile
 * portrait, and a list of feature lines that appear one after another. Initialize builds the two
 * entries and one SellText for each feature line. UpdateInput reveals a line every 0.3 seconds by
 * raising sellIndex, and both it and Draw touch only lines below that index. Draw reaches the
 * buttons by index, so it depends on Initialize adding buy first and done second.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TalnoNo
{
	class SellScreen : MenuScreen
	{
		/// <summary>
		/// Vertical gap in pixels between feature lines.
		/// </summary>
		const int SELLGAP = 35;
		//
		BirdManager birdManager;
		bool isInGame = true;
		SellText[] sellTexts;
		/// <summary>
		/// Count of feature lines revealed so far; it never exceeds sellTexts.Length.
		/// </summary>
		int sellIndex = 0;
		/// <summary>
		/// Seconds left before the next line is revealed.
		/// </summary>
		float sellTimer = 0;
		//
		public SellScreen(bool inGame)
		{
			birdManager = new BirdManager();
			isInGame = inGame;
		}
		public override void Initialize()
		{
			birdManager.PrePopulate();
			//
			const float BUTTONV = 270.0f;
			//
			//create the menu entries
			Vector2 center = new Vector2(ScreenManager.Game1.GraphicsDevice.Viewport.Width / 2, ScreenManager.Game1.GraphicsDevice.Viewport.Height / 2 + BUTTONV);
			//
			MenuEntry buyButton = new MenuEntry(Resource.MenuBuy);
			// Entry 0, which Draw draws without a pulse offset.
			buyButton.Selected += new EventHandler<EventArgs>(this.OnSelectBuy);
			buyButton.alignment = TextAlign.CenterCenter;
			buyButton.position = center + new Vector2(150, 0);
			buyButton.tooltip = Resource.MenuTeltavelGamesSite;
			buyButton.boundary = new Vector2(480, 70);
			MenuEntries.Add(buyButton);
			//
			MenuEntry doneButton = new MenuEntry(isInGame ? Resource.MenuMainMenuExit : Resource.MenuQuit);
			doneButton.Selected += new EventHandler<EventArgs>(this.OnSelectDone);
			doneButton.alignment = TextAlign.CenterCenter;
			doneButton.position = center + new Vector2(-250, 0);
			doneButton.boundary = new Vector2(290, 70);
			MenuEntries.Add(doneButton);
			//
			Vector2 featurePosition = Helpers.GetScreenCenter() + new Vector2(30, -140);
			// Each newline-separated part of the resource becomes one line, stepped down by
			// SELLGAP; the third line sits at -140 + 2 × 35 = -70 from the screen center.
			string[] features = Resource.MenuSellFeatures.Split('\n');
			sellTexts = new SellText[features.Length];
			for (int i = 0; i < features.Length; i++)
			{
				sellTexts[i] = new SellText(features[i], featurePosition);
				featurePosition.Y += SELLGAP;
			}
			//
			base.Initialize();
		}
		//
		void OnSelectDone(object sender, EventArgs e)
		{
			// Inside a game it plays a sound and returns to the main menu; from outside it ends
			// the application.
			if (isInGame)
			{
				Helpers.PlaySound(Assets.sound.aww);
				Helpers.KickToMainMenu(this);
			}
			else
			{
				ScreenManager.Game1.Exit();
			}
		}
		//
		void OnSelectBuy(object sender, EventArgs e)
		{
            int activatorIndex = ((MenuEntry)sender).activatorIndex;
            // The screen only leaves for the main menu when BuyGame reports true; otherwise it
            // stays open.
            if (Helpers.BuyGame(activatorIndex))
				Helpers.KickToMainMenu(this);
		}
		public override void Update(float elapsedTime)
		{
			birdManager.Update(elapsedTime);
			// Update the menu.
			base.Update(elapsedTime);
		}

		public override void UpdateInput(float elapsedTime, InputManager inputManager)
		{
			// All four player indices are polled, so any controller can exit or move the
			// selection.
			for (int i = 0; i < 4; i++)
			{
				//	Exit and go back to title screen.
				if (inputManager.PressB(i))
				{
					ExitScreen();
				}
				//
				if (inputManager.PressSysRight(i))
				{
					// Selection wraps around: with two entries, moving right from 1 goes to 0, and
					// moving left from 0 goes to 1.
					if (selectedEntry < (MenuEntries.Count - 1))
						selectedEntry++;
					else
						selectedEntry = 0;
				}
				if (inputManager.PressSysLeft(i))
				{
					if (selectedEntry > 0)
						selectedEntry--;
					else
						selectedEntry = MenuEntries.Count - 1;
				}
			}
			//
			sellTimer = Math.Max(0, sellTimer - elapsedTime);
			// The timer is already 0 on the first call, so line one shows at once; with three
			// lines, sellIndex reaches 1, 2 and 3 at roughly 0, 0.3 and 0.6 seconds.
			if (sellTimer <= 0 && sellIndex < sellTexts.Length)
			{
				sellTimer = 0.3f;
				sellIndex++;
			}
			// Only revealed lines advance their own fade-in.
			for (int i = 0; i < sellIndex; i++)
			{
				sellTexts[i].Update(elapsedTime);
			}
			//
			base.UpdateMouseSelection(elapsedTime);
			base.UpdateInput(elapsedTime, inputManager);
		}

		public override void Draw(float elapsedTime)
		{
			Vector2 center = Helpers.GetScreenCenter();
			// The sky fill and birds are drawn before all text and buttons.
			Helpers.DrawFill(Helpers.fadeColor(Constants.SKYCOLOR, Transition));
			birdManager.Draw(elapsedTime);
			//
			Color stageColor = Helpers.fadeColor(Constants.UI_ACTIVEHOVER, Transition);
			Color shadowColor = Helpers.fadeColor(new Color(0, 0, 0, 160), Transition);
			Vector2 titlePosition = center + new Vector2(0, -250);
			titlePosition.Y += Helpers.Pulse(7, 3);
			// The profile name is formatted into the title resource.
			Helpers.DrawStringOutline(Assets.serif, String.Format(Resource.MenuSellTitle, Constants.profileData.name), titlePosition, stageColor, shadowColor, 0.0f, TextAlign.CenterCenter, 2.5f);
			//sell for description
			Vector2 descriptionPosition = center + new Vector2(0, -187);
			descriptionPosition.Y += Helpers.Pulse(4, 3);
			Helpers.DrawStringOutline(Assets.serif, Resource.MenuSellThanks, descriptionPosition, stageColor, shadowColor, 0.0f, TextAlign.CenterCenter, Constants.FONTSIZE);
			//
			DrawPhoto(center + new Vector2(-200, 20));
			//sell text
			for (int i = 0; i < sellIndex; i++)
			{
				sellTexts[i].Draw(Transition);
			}
            string text = Resource.MenuSellSubtitle;
			Vector2 textPosition = center + new Vector2(0, 200);
			textPosition.Y += Helpers.Pulse(3, 3);
			Helpers.DrawStringOutline(Assets.serif, text, textPosition, stageColor, shadowColor, 0.0f, TextAlign.CenterCenter, 1.25f);
			//
			MenuEntries[0].DrawButton(Transition);
			//
			Vector2 pulseCorrection = new Vector2(0, Helpers.Pulse(6, 3));
			// Only the done button gets the vertical pulse offset.
			MenuEntries[1].DrawButton(Transition, pulseCorrection);
			//
			DrawTooltips();
		}
		//
		void DrawPhoto(Vector2 pos)
		{
			const float photoSize = 1.5f;
			//
			pos.Y += Helpers.Pulse(5, 3);
			Color photoColor = Helpers.fadeColor(Color.White, Transition);
			//
			Color photoBGColor = Helpers.fadeColor(new Color(70, 180, 90), Transition);
			Color shadowColor = Helpers.fadeColor(new Color(0, 0, 0, 48), Transition);
			//
			float backgroundRotation = 0.15f + Helpers.Pulse(0.05f, 2);
			// Three layers: a faint shadow offset by (20, 20) and a white card, both at scale 1.7,
			// then a green card at 1.5, which leaves a white rim showing.
			Helpers.Draw(Sprites.portraits.background, pos + new Vector2(20, 20), shadowColor, backgroundRotation, photoSize + 0.2f);
			Helpers.Draw(Sprites.portraits.background, pos, photoColor, backgroundRotation, photoSize + 0.2f);
			Helpers.Draw(Sprites.portraits.background, pos, photoBGColor, backgroundRotation, photoSize);
			//
			SpriteData portrait = Helpers.GetPortrait(Constants.profileData.portraitIndex);
			Helpers.Draw(portrait, pos, photoColor, backgroundRotation, photoSize);
		}
	}
}
