// STAND-IN, NOT PART OF THE GAME: stands in for Xbox 360 gamepads (keyboard -> SDL virtual game controllers),
// so the game can be played on a machine with no pad. With a real pad, TalnoNo's own Program.Main is the start.
using System;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

static class VirtualPads
{
    const string Lib = "libSDL2-2.0.so.0";
    [DllImport(Lib)] static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
    [DllImport(Lib)] static extern IntPtr SDL_JoystickOpen(int deviceIndex);
    [DllImport(Lib)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
    [DllImport(Lib)] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

    static IntPtr[] pads;

    // Bind the imports above to the very SDL instance MonoGame loaded (its internal Sdl.NativeLibrary handle);
    // a second SDL copy would hold the virtual pads where MonoGame never looks.
    static VirtualPads()
    {
        var sdl = typeof(Game).Assembly.GetType("Sdl", true);
        var handle = (IntPtr)sdl.GetField("NativeLibrary").GetValue(null);
        NativeLibrary.SetDllImportResolver(typeof(VirtualPads).Assembly,
            (name, asm, path) => name == Lib ? handle : IntPtr.Zero);
    }

    // Call once the game window exists (first Update). Pad i becomes PlayerIndex i (attach order).
    public static void Attach(int count)
    {
        pads = new IntPtr[count];
        for (int i = 0; i < count; i++)
        {
            int index = SDL_JoystickAttachVirtual(1 /*SDL_JOYSTICK_TYPE_GAMECONTROLLER*/, 6, 15, 0);
            pads[i] = index < 0 ? IntPtr.Zero : SDL_JoystickOpen(index);
            if (pads[i] == IntPtr.Zero) Console.Error.WriteLine("PadLauncher: could not attach virtual pad " + (i + 1));
        }
    }

    // Pad 1: arrows = left stick, Enter A, Escape B, X X, Y Y, Space Start, Backspace Back, Q/E bumpers, Z/C triggers.
    // Pad 2: I/J/K/L = left stick, U A, O B.
    public static void Feed(KeyboardState k)
    {
        if (pads == null) return;
        Set(0, k, Keys.Left, Keys.Right, Keys.Up, Keys.Down,
            (0, Keys.Enter), (1, Keys.Escape), (2, Keys.X), (3, Keys.Y), (4, Keys.Back), (6, Keys.Space),
            (9, Keys.Q), (10, Keys.E));
        Trigger(0, 4, k.IsKeyDown(Keys.Z));
        Trigger(0, 5, k.IsKeyDown(Keys.C));
        if (pads.Length > 1)
            Set(1, k, Keys.J, Keys.L, Keys.I, Keys.K, (0, Keys.U), (1, Keys.O));
    }

    static void Set(int pad, KeyboardState k, Keys left, Keys right, Keys up, Keys down, params (int button, Keys key)[] buttons)
    {
        IntPtr j = pads[pad];
        if (j == IntPtr.Zero) return;
        SDL_JoystickSetVirtualAxis(j, 0, Axis(k.IsKeyDown(left), k.IsKeyDown(right)));
        SDL_JoystickSetVirtualAxis(j, 1, Axis(k.IsKeyDown(up), k.IsKeyDown(down))); // SDL: positive Y is down
        foreach (var b in buttons)
            SDL_JoystickSetVirtualButton(j, b.button, (byte)(k.IsKeyDown(b.key) ? 1 : 0));
    }

    static short Axis(bool negative, bool positive) => (short)((positive ? 32767 : 0) - (negative ? 32767 : 0));

    // SDL maps a trigger's whole axis range -32768..32767 onto 0..1, so "released" is -32768 (0 would read as half pulled).
    static void Trigger(int pad, int axis, bool down)
    {
        if (pads[pad] != IntPtr.Zero) SDL_JoystickSetVirtualAxis(pads[pad], axis, down ? short.MaxValue : short.MinValue);
    }
}
