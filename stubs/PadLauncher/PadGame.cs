// STAND-IN, NOT PART OF THE GAME: stands in for Xbox 360 gamepads (keyboard -> SDL virtual game controllers).
// Runs the real TalnoNo.Game1 unchanged and feeds two virtual pads from the keyboard before each Update.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

class PadGame : TalnoNo.Game1
{
    bool attached;

    protected override void Update(GameTime gameTime)
    {
        if (!attached) { VirtualPads.Attach(2); attached = true; } // window and SDL exist by now
        VirtualPads.Feed(Keyboard.GetState());                     // Escape is pad 1's B only; the game decides
        base.Update(gameTime);
    }

    static void Main()
    {
        using (var game = new PadGame()) game.Run();
    }
}
