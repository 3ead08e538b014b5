#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace TalnoNo
{
	internal class ChangeUserScreen : MenuScreen
	{
		#region Fields
		private int maxIndex;
		private int positionIndex;
		private int selectedIndex = -1;
		private string activeName = "";
		#endregion

		#region Initialization
		public ChangeUserScreen()
		{
			transitionOnTime = 0.3f;
			transitionOffTime = 0.2f;
			activeName = Constants.profileData.name;
			GenerateButtons(0);
		}
		//
		void GenerateProfileArray(int startIndex)
		{
			string[] files = null;
			Vector2 screenCenter = Helpers.GetScreenCenter();
#if XBOX
			files = StorageManager.ProfileList();
#endif
			if (files != null && files.Length > 0)
			{
				Array.Reverse(files);
				//
				int parameter1 = 0;
				Vector2 position = screenCenter + new Vector2(0, -194);
				for (int i = startIndex; i < Math.Min((startIndex + 10), files.Length); i++)
				{
					MenuEntry pm = new MenuEntry(files[i]);
					pm.alignment = TextAlign.CenterCenter;
					pm.boundary = new Vector2(400, 28);
					pm.position = position;
					pm.parameter1 = parameter1;
					pm.parameterString1 = files[i];
					pm.Selected += new EventHandler<EventArgs>(this.OnSelectProfile);
					MenuEntries.Add(pm);

					position.Y += 30;
					parameter1++;
				}
			}

			//set selected index
			selectedIndex = -1;
			for (int i = 0; i < MenuEntries.Count; i++)
			{
				if (String.Compare(activeName, MenuEntries[i].parameterString1, true) == 0)
				{
					selectedIndex = i;
					break;
				}
			}
		}
		//
		void GenerateButtons(int startIndex)
		{
			if (MenuEntries.Count > 0)
				MenuEntries.Clear();
			//
			Vector2 screenCenter = Helpers.GetScreenCenter();
			//
			//get maximum index
			string[] files = null;
#if XBOX
			files = StorageManager.ProfileList();
#endif
			if (files != null)
				maxIndex = files.Length - 10;
			if (maxIndex < 0)
				maxIndex = 0;
			//
			GenerateProfileArray(startIndex);

			//buttons
			int buttonV = 150;
			//
			MenuEntry newButton = new MenuEntry(Resource.MenuProfileNew);
			newButton.alignment = TextAlign.CenterCenter;
			newButton.boundary = new Vector2(400, 50);
			newButton.position = screenCenter + new Vector2(0, buttonV);
			newButton.Selected += new EventHandler<EventArgs>(this.OnSelectNewProfile);
			MenuEntries.Add(newButton);
			//
			MenuEntry deleteButton = new MenuEntry(Resource.MenuProfileDelete);
			deleteButton.alignment = TextAlign.CenterCenter;
			deleteButton.boundary = new Vector2(400, 50);
			deleteButton.position = screenCenter + new Vector2(0, buttonV + 60);
			deleteButton.Selected += new EventHandler<EventArgs>(this.OnDelete);
			MenuEntries.Add(deleteButton);
			//
			MenuEntry doneButton = new MenuEntry(Resource.MenuOK);
			doneButton.alignment = TextAlign.RightCenter;
			doneButton.boundary = new Vector2(198, 50);
			doneButton.position = screenCenter + new Vector2(200, buttonV + 120);
			doneButton.Selected += new EventHandler<EventArgs>(this.OnDone);
			MenuEntries.Add(doneButton);
			//
			MenuEntry cancelButton = new MenuEntry(Resource.MenuCancel);
			cancelButton.alignment = TextAlign.leftCenter;
			cancelButton.boundary = new Vector2(198, 50);
			cancelButton.position = screenCenter + new Vector2(-200, buttonV + 120);
			cancelButton.parameterString1 = "cancel";
			cancelButton.Selected += new EventHandler<EventArgs>(this.OnCancel);
			MenuEntries.Add(cancelButton);
		}
		//
		void OnDelete(object sender, EventArgs e)
		{
			string deleteThis = selectedIndex < 0 ? null : MenuEntries[selectedIndex].parameterString1;
			string[] files = null;
#if XBOX
			files = StorageManager.ProfileList();
#endif
			if (files == null || files.Length <= 0)
			{
				NewProfileMenu npm = new NewProfileMenu(false);
				ScreenManager.AddScreen(npm);
				return;
			}

			GenerateButtons(0);

			if (String.Compare(deleteThis, Constants.profileData.name, true) == 0)
			{
				for (int i = MenuEntries.Count - 1; i >= 0; i--)
				{
					if (string.Compare("cancel", MenuEntries[i].parameterString1, true) == 0)
					{
						MenuEntries[i].boundary = new Vector2(0, 0);
						MenuEntries[i].position = new Vector2(4000, 4000);
						break;
					}
				}
			}
		}
		//
		void OnSelectNewProfile(object sender, EventArgs e)
		{
			ExitScreen();
			NewProfileMenu npm = new NewProfileMenu(true);
			ScreenManager.AddScreen(npm);
		}
		//
		void OnSelectProfile(object sender, EventArgs e)
		{
			if (selectedIndex == ((MenuEntry)sender).parameter1)
				return;
			selectedIndex = ((MenuEntry)sender).parameter1;
			//
			activeName = ((MenuEntry)sender).parameterString1;
		}
		//
		void OnDone(object sender, EventArgs e)
		{
			if (selectedIndex < 0)
			{
				Popup popup = new Popup("", Resource.MenuProfileMustSelect);
				ScreenManager.AddScreen(popup);
				return;
			}
			int activatorIndex = ((MenuEntry)sender).activatorIndex;
			if (!SwitchToNewProfile(activatorIndex))
			{
				try
				{
					Popup popup = new Popup("File Corrupt", "There was an error loading user profile:" + "\n" + "\"" + MenuEntries[selectedIndex].Text + "\"");
					ScreenManager.AddScreen(popup);
				}
				catch
				{
				}
				Helpers.PlaySound(Assets.sound.clickerror);
			}
			ExitScreen();
		}
		//
		bool SwitchToNewProfile(int activatorIndex)
		{
			if (selectedIndex > -1)
			{
				string name = MenuEntries[selectedIndex].parameterString1;
				if (String.Compare(name, Constants.profileData.name, true) != 0)
				{
					//load new profile
					bool isNew;
					ProfileData pd = StorageManager.LoadProfile(out isNew);
					//
					if (pd != null && !isNew)
					{
						Constants.profileData = pd;
						Helpers.ProfileChanged(activatorIndex);
						Helpers.PlayCymbal();
					}
					else
					{
						return false;
					}
				}
			}
			return true;
		}
		//
		void OnCancel(object sender, EventArgs e)
		{
			ExitScreen();
		}
		#endregion

		#region Update and Draw
		/// <summary>
		/// Updates the menu.
		/// </summary>
		public override void Update(float elapsedTime)
		{
			// Update the menu.
			base.Update(elapsedTime);
		}
		//
		void ScrollDown()
		{
			if (positionIndex < maxIndex)
			{
				positionIndex = Math.Min(maxIndex, positionIndex + 1);
				GenerateButtons(positionIndex);
			}
		}
		//
		void ScrollUp()
		{
			if (positionIndex > 0)
			{
				positionIndex = Math.Max(0, positionIndex - 1);
				GenerateButtons(positionIndex);
			}
		}
		//
		public override void UpdateInput(float elapsedTime, InputManager inputManager)
		{
			for (int i = 0; i < Constants.MAXPLAYERS; i++)
			{
				if (inputManager.PressB(i))
				{
					ExitScreen();
				}
				if (inputManager.HoldSysDown(i))
				{
					ScrollDown();
				}
				else if (inputManager.HoldSysUp(i))
				{
					ScrollUp();
				}
				//
				if (inputManager.PressHome(i))
				{
					positionIndex = 0;
					GenerateButtons(positionIndex);
				}
				else if (inputManager.PressEnd(i))
				{
					positionIndex = maxIndex;
					GenerateButtons(positionIndex);
				}
			}
			//
			base.UpdateMouseSelection(elapsedTime);
			//
			base.UpdateInput(elapsedTime, inputManager);
		}
		/// <summary>
		/// Draws the menu.
		/// </summary>
		public override void Draw(float elapsedTime)
		{
			Helpers.DrawFill(Helpers.fadeColor(new Color(0, 0, 0, 128), Transition));

			//draw it centered
			Vector2 centered = Helpers.GetScreenCenter();
			Vector2 transitionOffset = new Vector2(0, Helpers.PopLerp(-300, 50, 0, Transition));
			centered += transitionOffset;

			Helpers.DrawDialogue(centered, 500, 650, 90, Resource.MenuProfileTitle, Transition, 1.6f);

			//draw frame
			Color frameColor = Helpers.fadeColor(new Color(80, 75, 45), Transition);
			Rectangle frame = new Rectangle((int)centered.X - 210, (int)centered.Y - 220, 420, 322);
			Helpers.Draw(Sprites.blank, frame, frameColor, 0.0f);

			//frame corners
			Color frameCornerColor = Helpers.fadeColor(Color.White, Transition);
			Helpers.Draw(Sprites.menu.corner, new Vector2(frame.X, frame.Y), frameCornerColor, 0.0f, 1.0f, TextAlign.leftTop);
			Helpers.Draw(Sprites.menu.corner, new Vector2(frame.X + frame.Width, frame.Y), frameCornerColor, -1.57f, 1.0f, TextAlign.leftTop);
			Helpers.Draw(Sprites.menu.corner, new Vector2(frame.X, frame.Y + frame.Height), frameCornerColor, 1.57f, 1.0f, TextAlign.leftTop);
			Helpers.Draw(Sprites.menu.corner, new Vector2(frame.X + frame.Width, frame.Y + frame.Height), frameCornerColor, 3.14f, 1.0f, TextAlign.leftTop);

            for (int i = 0; i < MenuEntries.Count; i++)
            {
                if (i == selectedIndex)
                {
                    Rectangle choiceBackground = new Rectangle((int)MenuEntries[i].position.X - 200, (int)(MenuEntries[i].position.Y - (32.0f / 2.0f) + transitionOffset.Y), 400, 32);
                    Color insideColor = Helpers.fadeColor(new Color(170, 60, 0), Transition);
                    Color borderColor = Helpers.fadeColor(new Color(250, 200, 0), Transition);
                    //
                    Rectangle border = choiceBackground;
                    border.Inflate(2, 2);
                    Helpers.Draw(Sprites.blank, border, borderColor, 0.0f);
                    Helpers.Draw(Sprites.blank, choiceBackground, insideColor, 0.0f);
                    //
                    Color starColor = Helpers.fadeColor(new Color(245, 190, 0), Transition);
                    Helpers.Draw(Sprites.particles.star, MenuEntries[i].position + new Vector2(-180, 0) + transitionOffset, starColor, Helpers.worldTime * -0.5f, 1.0f);
                    Helpers.Draw(Sprites.particles.star, MenuEntries[i].position + new Vector2(180, 0) + transitionOffset, starColor, Helpers.worldTime * 0.5f, 1.0f);
                }
            }
            for (int i = 0; i < MenuEntries.Count; i++)
            {
                float scale = Helpers.Lerp(1.0f, 1.1f, MenuEntries[i].SelectionTransition);
                //
                Color menuColor = i == selectedIndex ? new Color(255, 210, 10) : new Color(192, 192, 192);
                menuColor = Helpers.Lerp(menuColor, Color.White, MenuEntries[i].SelectionTransition);
                menuColor = Helpers.fadeColor(menuColor, Transition);
                if (i >= (MenuEntries.Count - 4))
                {
                    MenuEntries[i].DrawButton(Transition, transitionOffset);
                }
                else
                {
                    Helpers.DrawString(Assets.serif, MenuEntries[i].Text, MenuEntries[i].position + new Vector2(0, -5) + transitionOffset, menuColor, 0.0f, TextAlign.CenterCenter, scale);
                }
            }
		}
		#endregion
	}
}
