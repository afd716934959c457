// Stand-in for a gamepad: these machines have none, and the game reads only GamePad. This attaches
// an SDL virtual game controller in the game's own process (after the game's SDL is up) and sets
// its buttons and left stick; MonoGame reads it as the next free pad, from the next update on.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace PadScript
{
    public class VirtualPad
    {
        private const string Sdl = "libSDL2-2.0.so.0";

        [DllImport(Sdl)] private static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport(Sdl)] private static extern Guid SDL_JoystickGetDeviceGUID(int deviceIndex);
        [DllImport(Sdl)] private static extern void SDL_JoystickGetGUIDString(Guid guid, byte[] text, int size);
        [DllImport(Sdl)] private static extern int SDL_GameControllerAddMapping(string mapping);
        [DllImport(Sdl)] private static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport(Sdl)] private static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport(Sdl)] private static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);
        [DllImport(Sdl)] private static extern void SDL_JoystickUpdate();

        private const int GameControllerType = 2;
        private const string Mapping = ",Virtual Pad,a:b0,b:b1,x:b2,y:b3,back:b4,guide:b5,start:b6,leftstick:b7,rightstick:b8,leftshoulder:b9,rightshoulder:b10,dpup:b11,dpdown:b12,dpleft:b13,dpright:b14,leftx:a0,lefty:a1,rightx:a2,righty:a3,lefttrigger:a4,righttrigger:a5,";

        private static readonly Dictionary<string, int> ButtonIndex = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
        {
            { "A", 0 }, { "B", 1 }, { "X", 2 }, { "Y", 3 }, { "Back", 4 }, { "Start", 6 },
            { "Up", 11 }, { "Down", 12 }, { "Left", 13 }, { "Right", 14 },
        };

        /// <summary>
        /// Left stick directions: the axis and its value when pushed (SDL's Y axis points down).
        /// </summary>
        private static readonly Dictionary<string, (int Axis, short Value)> StickIndex = new Dictionary<string, (int, short)>(StringComparer.OrdinalIgnoreCase)
        {
            { "StickLeft", (0, short.MinValue) }, { "StickRight", (0, short.MaxValue) },
            { "StickUp", (1, short.MinValue) }, { "StickDown", (1, short.MaxValue) },
        };

        private readonly IntPtr joystick;

        public VirtualPad()
        {
            int index = SDL_JoystickAttachVirtual(GameControllerType, 6, 15, 0);
            if (index < 0)
                throw new InvalidOperationException("SDL could not attach a virtual pad.");
            byte[] guid = new byte[64];
            SDL_JoystickGetGUIDString(SDL_JoystickGetDeviceGUID(index), guid, guid.Length);
            SDL_GameControllerAddMapping(System.Text.Encoding.ASCII.GetString(guid).TrimEnd('\0') + Mapping);
            joystick = SDL_JoystickOpen(index);
        }

        /// <summary>
        /// Holds (down) or releases a named button or left stick direction.
        /// </summary>
        public void Set(string name, bool down)
        {
            if (ButtonIndex.TryGetValue(name, out int button))
                SDL_JoystickSetVirtualButton(joystick, button, (byte)(down ? 1 : 0));
            else if (StickIndex.TryGetValue(name, out var stick))
                SDL_JoystickSetVirtualAxis(joystick, stick.Axis, down ? stick.Value : (short)0);
            else
                throw new ArgumentException("No such button: " + name);
            // Applied now, not at SDL's next event pump: a slow frame runs several updates at once.
            SDL_JoystickUpdate();
        }
    }
}
