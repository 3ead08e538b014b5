using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace TalnoNo
{
    /// <summary>
    /// Polls up to four gamepads once per frame and keeps the previous frame's state, so "Press"
    /// queries fire only on the frame an input changes and "Hold" queries fire every frame it stays
    /// active.
    /// </summary>
    public class InputManager
    {
        /// <summary>
        /// Stick deflection past this fraction of full travel counts as a directional press, so a
        /// stick resting slightly off centre does not move menus.
        /// </summary>
        const float STICKMOVETOLERANCE = 0.6f;
        const int MAXJOYSTICKBUTTONS = 16;
        const int MAXJOYSTICKS = 4;

        /// <summary>
        /// Indexed by player number 0 to 3; any other index throws IndexOutOfRangeException in
        /// every query below.
        /// </summary>
        GamePadState[] gamepadState;
        GamePadState[] lastpadState;



        public InputManager()
        {
            // Both arrays start as default states, which read as disconnected with nothing
            // pressed, so no query reports input before the first Update.
            gamepadState = new GamePadState[MAXJOYSTICKS];
            lastpadState = new GamePadState[MAXJOYSTICKS];
        }





        public void InitializeEvents()
        {
        }





        ///Check to see if the player has a gamepad attached
        public bool IsConnected(int index)
        {
            return gamepadState[index].IsConnected;
        }

        ///Checks to see if the A button or the left trigger is held down
        public bool JoyThrustHeld(int index)
        {
            // The left trigger counts as thrust once it passes 0.3 of its travel, the same
            // threshold used by HoldHome and PressHome.
            return (gamepadState[index].Buttons.A == ButtonState.Pressed || gamepadState[index].Triggers.Left > 0.3f);
        }

        ///Get the position of the player's left thumbstick
        public Vector2 JoyPosition(int index)
        {
            return gamepadState[index].ThumbSticks.Left;
        }

        ///Check to see if a button was pressed.
        ///Pressing and then holding the button for sequent frames will not result in a positive value.
        private bool KeyPressed(int index, Buttons button)
        {
            return gamepadState[index].IsButtonDown(button) && lastpadState[index].IsButtonUp(button);
        }

        ///Check for the start button
        public bool PressStart(int index)
        {
            return KeyPressed(index, Buttons.Start);
        }

        ///Check for the A button
        public bool PressA(int index)
        {
            // A pulled left trigger also confirms, so a player thrusting with the trigger can
            // accept menus without the A button.
            return KeyPressed(index, Buttons.A) || PressHome(index);
        }

        ///Check for the x button
        public bool PressX(int index)
        {
            return KeyPressed(index, Buttons.X);
        }

        ///Check for the B button
        public bool PressB(int index)
        {
            return KeyPressed(index, Buttons.B);
        }

        public bool PressLeftBumper(int index)
        {
            return KeyPressed(index, Buttons.LeftShoulder);
        }

        public bool PressRightBumper(int index)
        {
            return KeyPressed(index, Buttons.RightShoulder);
        }

        public bool HoldEnd(int index)
        {
            return gamepadState[index].Triggers.Right > 0.3f;
        }

        public bool HoldHome(int index)
        {
            return gamepadState[index].Triggers.Left > 0.3f;
        }

        public bool PressEnd(int index)
        {
            // Edge test: true only on the frame the trigger crosses above 0.3. A previous value of
            // exactly 0.3 fails both tests, so that crossing is missed.
            if (gamepadState[index].Triggers.Right > 0.3f && lastpadState[index].Triggers.Right < 0.3f)
            {
                return true;
            }

            return false;
        }

        public bool PressHome(int index)
        {
            if (gamepadState[index].Triggers.Left > 0.3f && lastpadState[index].Triggers.Left < 0.3f)
            {
                return true;
            }

            return false;
        }

        public bool HoldSysDown(int index)
        {
            // The stick and the D-pad are alternatives; either one alone is enough.
            return (gamepadState[index].ThumbSticks.Left.Y < -STICKMOVETOLERANCE || gamepadState[index].DPad.Down == ButtonState.Pressed);
        }

        ///Check to see if the up button on the system control pad is being held
        public bool HoldSysUp(int index)
        {
            return (gamepadState[index].ThumbSticks.Left.Y > STICKMOVETOLERANCE || gamepadState[index].DPad.Up == ButtonState.Pressed);
        }

        ///Check to see if the left button on the system control pad is being held
        public bool HoldSysLeft(int index)
        {
            return (gamepadState[index].ThumbSticks.Left.X < -STICKMOVETOLERANCE || gamepadState[index].DPad.Left == ButtonState.Pressed);
        }

        ///Check to see if the right button on the system control pad is being held
        public bool HoldSysRight(int index)
        {
            return (gamepadState[index].ThumbSticks.Left.X > STICKMOVETOLERANCE || gamepadState[index].DPad.Right == ButtonState.Pressed);
        }

        ///Check to see if left was pressed on the system control pad
        public bool PressSysLeft(int index)
        {
            // The stick branch fires only on the frame X crosses the tolerance, so holding the
            // stick over yields one step, not one per frame.
            if ((
                //(Left joystick)
                gamepadState[index].ThumbSticks.Left.X < -STICKMOVETOLERANCE &&
                lastpadState[index].ThumbSticks.Left.X > -STICKMOVETOLERANCE
                ) ||

                (
                //(D-Pad)
                gamepadState[index].DPad.Left == ButtonState.Pressed &&
                lastpadState[index].DPad.Left == ButtonState.Released
                ))
            {
                return true;

            }
            return false;
        }

        ///Check to see if right was pressed on the system control pad
        public bool PressSysRight(int index)
        {
            if ((
                //(Left joystick)
                gamepadState[index].ThumbSticks.Left.X > STICKMOVETOLERANCE &&
                lastpadState[index].ThumbSticks.Left.X < STICKMOVETOLERANCE
                ) ||

                (
                //(D-Pad)
                gamepadState[index].DPad.Right == ButtonState.Pressed &&
                lastpadState[index].DPad.Right == ButtonState.Released
                ))
            {
                return true;

            }
            return false;
        }

        ///Check to see if up was pressed on the system control pad
        public bool PressSysUp(int index)
        {
            if ((
                //(Left joystick)
                gamepadState[index].ThumbSticks.Left.Y > STICKMOVETOLERANCE &&
                lastpadState[index].ThumbSticks.Left.Y < STICKMOVETOLERANCE
                ) ||

                (
                //(D-Pad)
                gamepadState[index].DPad.Up == ButtonState.Pressed &&
                lastpadState[index].DPad.Up == ButtonState.Released
                ))
            {
                return true;

            }
            return false;
        }

        ///Check to see if down was pressed on the system control pad
        public bool PressSysDown(int index)
        {
            if ((
                //(Left joystick)
                gamepadState[index].ThumbSticks.Left.Y < -STICKMOVETOLERANCE &&
                lastpadState[index].ThumbSticks.Left.Y > -STICKMOVETOLERANCE
                ) ||

                (
                //(D-Pad)
                gamepadState[index].DPad.Down == ButtonState.Pressed &&
                lastpadState[index].DPad.Down == ButtonState.Released
                ))
            {
                return true;

            }
            return false;
        }

        ///Control the rumble motor
        public void StartRumble(int index)
        {
            //We can turn Rumble off from the configuration.
            if (Constants.profileData.rumble == false) return;

            //Some versions of Xna may throw an exception when
            //trying to issue a rumble command. We prevent that crash here.
            try
            {
                // PlayerIndex is cast directly from index, so index must be 0 to 3.
                GamePad.SetVibration((PlayerIndex)index, 0.7f, 0.7f);
            }
            catch { }
        }

        public void KillRumble(int index)
        {
            try
            {
                // Always clears the motors, even when rumble is switched off in the profile, so a
                // rumble started before the setting changed can still be stopped.
                GamePad.SetVibration((PlayerIndex)index, 0, 0);
            }
            catch { }
        }





        ///Update all controller input (must be called every frame)
        public void Update()
        {
            try
            {
                // Copying the current state into the last state before reading the new one is what
                // makes the Press queries edge-triggered; reversing the two lines would make every
                // Press query always false.
                for (int i = 0; i < MAXJOYSTICKS; i++)
                {
                    lastpadState[i] = gamepadState[i];
                    // Circular dead zone filters small stick drift without favouring the axes.
                    gamepadState[i] = GamePad.GetState((PlayerIndex)i, GamePadDeadZone.Circular);
                }
            }
            catch { }
        }

    }
}
