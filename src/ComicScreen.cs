/*
 * Plays a comic sequence as a view that eases from panel to panel, lingers, and then flies off.
 * Update alternates moving and idle phases that share one progress value, curTransition. Once
 * curIndex passes the last panel, it aims at a shifted, enlarged pose and exits. UpdateInput can
 * cut an idle phase short. Draw renders the panel, optional player portraits and in-order captions
 * using the current pose.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TalnoNo {
    public class ComicScreen : MenuScreen
    {
        enum ComicState
        {
            moving,
            idle,
            outro
        };

        const float IDLETIME = 10.0f;
        const float MOVETIME = 0.9f;
		
        ComicInfo[] comicArray;
		
		Vector2 curPosition;
		Vector2 startPosition;
		Vector2 targetPosition;
		
		float curAngle;
		float startAngle;
		float targetAngle;
		
		float curSize;
		float startSize;
		float targetSize;
		
		float curTransition;
		int curIndex;
		/// <summary>
		/// Starts as moving, the enum's default, so the first frames run the entry move that
		/// BaseConstructor prepares.
		/// </summary>
		ComicState comicState;
		
		
		bool showPlayer;
		Vector2[] playerPositions;
		
		public ComicScreen(ComicInfo[] comicarray)
        {
			BaseConstructor(comicarray);
		}
		
		public ComicScreen(ComicInfo[] comicarray, Vector2 playerposition)
        {
			this.UseScrollingBackground = true;
			showPlayer = true;
			playerPositions = new Vector2[] { playerposition };
			BaseConstructor(comicarray);
		}
		
		public ComicScreen(ComicInfo[] comicarray, params Vector2[] Playerpositions)
        {
			this.UseScrollingBackground = true;
			showPlayer = true;
			playerPositions = Playerpositions;
			BaseConstructor(comicarray);
		}
		
        void BaseConstructor(ComicInfo[] comicarray)
        {
            transitionOnTime = 0.4f;
            transitionOffTime = 0.4f;
            comicArray = comicarray;
			// Requires a non-empty array. The entry pose is panel 0's target shifted 300 left, at
			// four times its size and with its angle mirrored.
			startPosition = comicArray[0].targetPosition + new Vector2(-300, 0);
			targetPosition = comicArray[0].targetPosition;
            startSize = comicArray[0].targetSize*4;
            targetSize = comicArray[0].targetSize;
            startAngle = comicArray[0].targetAngle*-1;
            targetAngle = comicArray[0].targetAngle;
		}
		
        public override void Initialize()
        {
			base.Initialize();
        }
		
		public override void Update(float elapsedTime)
		{
			if (comicState == ComicState.idle)
			{
				curPosition.X += 4 * elapsedTime;
				
				// The angle keeps growing away from zero while idle. An angle of exactly zero
				// drifts negative.
				if (curAngle > 0)
				{
					curAngle += 0.01f * elapsedTime;
				}
				else
				{
					curAngle += -0.01f * elapsedTime;
				}

				curTransition = Helpers.GetDelta(elapsedTime, IDLETIME, curTransition);
				if (curTransition >= 1)
				{
					curIndex++;
					comicState = ComicState.moving;
					// Past the last panel, the view eases to the last panel shifted 300 right at
					// four times its size while the screen exits.
					if (curIndex > comicArray.Length-1)
					{
						startPosition = curPosition;
						targetPosition = comicArray[comicArray.Length - 1].targetPosition + new Vector2(300, 0);
						startAngle = curAngle;
						targetAngle = comicArray[comicArray.Length - 1].targetAngle;
                        startSize = curSize;
						targetSize = comicArray[comicArray.Length-1].targetSize*4;
						ExitScreen();
					}
					else
					{
						// Each move starts from the drifted current pose rather than the previous
						// target, so nothing jumps.
						startPosition = curPosition;
						targetPosition = comicArray[curIndex].targetPosition;
						startAngle = curAngle;
						targetAngle = comicArray[curIndex].targetAngle;
						startSize = curSize;
						targetSize = comicArray[curIndex].targetSize;
					}
					curTransition = 0;
				}
			}
			else if (comicState == ComicState.moving)
			{
                curTransition = Helpers.GetDelta(elapsedTime,MOVETIME, curTransition);
				// Position, angle and size all follow one smoothstepped progress curve.
				float smooth = Helpers.smoothstep(curTransition);
				curPosition = Helpers.Lerp(startPosition, targetPosition, smooth);
				curAngle = Helpers.Lerp(startAngle, targetAngle, smooth);
				curSize = Helpers.Lerp(startSize, targetSize, smooth);
				
				if (curTransition >= 1)
				{
                    comicState = ComicState.idle;
					curTransition = 0;
				}
			}
			base.Update(elapsedTime);
		}
		
		public override void UpdateInput(float elapsedTime, InputManager inputManager)
		{
			for (int i=0; i < Constants.MAXPLAYERS; i++)
			{
				if (comicState == ComicState.idle)
                {
                    // Skips the rest of the idle phase. At 0.999, the next Update's step pushes
                    // progress past 1 and starts the next move.
                    if (inputManager.PressSysRight(i) || inputManager.PressA(i))
					{
						if (curTransition < 0.999f)
							curTransition = 0.999f;
					}
                }
				// Any player pressing B leaves the comic in any state.
				if (inputManager.PressB(i))
				{
					ExitScreen();
				}
			}
	
			base.UpdateInput(elapsedTime, inputManager);
		}
		
		public override void Draw(float elapsedTime)
		{
			DrawScrollingBackground(new Color(40, 40, 20));
			
			// After the last panel, curIndex equals Length, so clamping keeps the last panel
			// visible during the exit move.
			int index = (int)Helpers.Clamp(curIndex, 0, comicArray.Length - 1);
			Helpers.Draw(comicArray[index].spritedata, Helpers.GetScreenCenter(), Helpers.fadeColor(Color.White, Transition), curAngle, curSize, curPosition, new Vector2(-1, -1));
			
			if (showPlayer) {
				for (int i=0; i < playerPositions.Length; i++) {
					// Offsets are subtracted from curPosition, so portraits and captions travel
					// with the panel and share its angle and size.
					Vector2 modPosition = playerPositions[i] * -1 + curPosition;
					Helpers.Draw(Helpers.GetPortrait(Constants.profileData.portraitIndex), Helpers.GetScreenCenter(), Helpers.fadeColor(Color.White, Transition), curAngle, curSize, modPosition, new Vector2(-1, -1));
				}
			}
			
			DrawText(elapsedTime, index);
			
			base.Draw(elapsedTime);
		}
		
		void DrawText(float elapsedTime, int index)
		{
			// Only panels up to curIndex are visited, so later panels' captions stay hidden.
			for (int i=0; i < comicArray.Length; i++) {
                if (i > curIndex)
                    return;
                if (comicArray[i].texts != null)
                if (comicArray[i].texts.Length>0)
                {
                    for (int j = 0; j < comicArray[i].texts.Length; j++)
                    {
                        // Only the caption at curTextBlock advances, and only while idle or on
                        // panels already passed. Captions therefore reveal one at a time, in
                        // order.
                        if (comicState == ComicState.idle || i < curIndex)
                        {
                            if (comicArray[i].curTextBlock == j)
                            comicArray[i].texts[j].trans = Helpers.GetDelta(elapsedTime,2.0f, comicArray[i].texts[j].trans);
                        }

                        if (comicArray[i].texts[j].trans <= 0)
                        {
                            continue;
                        }

                        // A finished caption hands over to the next. curTextBlock can end at
                        // texts.Length, after which nothing on that panel advances.
                        if (comicArray[i].texts[j].trans >= 1 && comicArray[i].curTextBlock == j)
						{
							comicArray[i].curTextBlock++;
						}
						
						Vector2 modPosition = comicArray[i].texts[j].position*-1 + curPosition;
						
						string drawStr = comicArray[i].texts[j].text;
						if (comicArray[i].texts[j].trans < 1)
						{
							// Draws a prefix proportional to trans. For example, 10 characters at
							// trans 0.45 give stopPoint 4, so 4 characters show.
							int stopPoint = (int)Helpers.Lerp(0, drawStr.Length, comicArray[i].texts[j].trans);
							drawStr = drawStr.Remove(stopPoint, drawStr.Length-stopPoint);
						}
						
					  Helpers.DrawString(Assets.ventura, drawStr, Helpers.GetScreenCenter(), Helpers.fadeColor(Color.Black, Transition), curAngle, modPosition, curSize);
                    }
                }
			}
		}
	}
}
