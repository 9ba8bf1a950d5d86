/*
 * Drives the game from text commands. Boot registers the two scenes, loads the first, and runs
 * frames until scene 1 is active and the local player is alive; Run then feeds each input line to
 * Execute. Execute turns a command into engine input, or into an application event. Input can be
 * an axis, button, key, touch or mouse state, set for one Frame and then cleared. Every command
 * except wait, quit and a failed one then advances half a second. Each Frame steps EngineLoop,
 * then compares every visible Text and TextMesh with the text last recorded in _texts and prints
 * the ones that changed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Isotope.Components.Characters;
using Isotope.Components.Managers;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace IsotopeHost
{
    /// <summary>
    /// One run of the game: starts at the loader, then plays the commands a player gives (see
    /// README). It prints each change of an active Text as "NAME: text".
    /// </summary>
    public class Session
    {
        /// <summary>Game time that runs after every command but wait.</summary>
        public const float CommandTime = 0.5f;

        /// <summary>
        /// Holds the last text seen for each visible component; a hidden component's entry is
        /// dropped, so its text prints again when it reappears.
        /// </summary>
        private readonly Dictionary<UnityEngine.Object, string> _texts = new Dictionary<UnityEngine.Object, string>();

        public bool Quit { get; private set; }

        /// <summary>Starts the program: scene 0, the loader, which loads scene 1, the game.</summary>
        public static Session Boot(int? seed = null)
        {
            EngineLoop.Reset(true);
            // Without a seed, Random is left in whatever state the reset gives it.
            if (seed.HasValue)
            {
                UnityEngine.Random.InitState(seed.Value);
            }
            SceneManager.RegisterScene(0, "Loader", LoaderScene.Build);
            SceneManager.RegisterScene(1, "Game", GameScene.Build);
            SceneManager.LoadScene(0);

            var session = new Session();
            // Each wait is capped at 600 frames, so Boot still returns if the game scene or the
            // hero never arrives.
            for (var frame = 0; frame < 600 && SceneManager.GetActiveScene().buildIndex != 1; frame++)
            {
                session.Frame();
            }
            // The start-up ends when the hero has dropped onto the home board.
            for (var frame = 0; frame < 600 && !(Player.Local && Player.Local.IsAlive); frame++)
            {
                session.Frame();
            }
            session.Advance(CommandTime);
            return session;
        }

        public void Run(TextReader input)
        {
            string line;
            // The loop ends on a quit command or at the end of input; in the second case quit is
            // sent here, so the game gets its quit event either way.
            while (!Quit && (line = input.ReadLine()) != null)
            {
                Execute(line);
            }
            if (!Quit)
            {
                Execute("quit");
            }
        }

        public void Execute(string line)
        {
            // The line splits into the command and at most one remainder, which is trimmed into
            // the argument, so "click Start Game" clicks the object named "Start Game".
            var words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return;
            }
            var argument = words.Length > 1 ? words[1].Trim() : string.Empty;
            switch (words[0])
            {
                case "up":
                case "down":
                case "left":
                case "right":
                    Arrow(words[0]);
                    break;
                case "menu":
                    Press("Menu");
                    break;
                case "pause":
                    Press("Pause");
                    break;
                case "submit":
                    Press("Submit");
                    break;
                case "swipe":
                    Swipe(argument);
                    break;
                case "key":
                    KeyCode key;
                    // Case is ignored, so "key z" parses as KeyCode.Z.
                    if (!Enum.TryParse(argument, true, out key))
                    {
                        Console.WriteLine("key needs a key name, e.g. key Z");
                        return;
                    }
                    Input.SetKey(key, true);
                    Frame();
                    Input.SetKey(key, false);
                    break;
                case "focus":
                    // Any argument except "off", including none, sends focus gained.
                    EngineLoop.SendApplicationFocus(argument != "off");
                    break;
                case "background":
                case "foreground":
                    // background sends pause true, and foreground sends false.
                    EngineLoop.SendApplicationPause(words[0] == "background");
                    break;
                case "click":
                    Click(argument);
                    break;
                case "wait":
                    float seconds;
                    if (float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                    {
                        Advance(seconds);
                    }
                    else
                    {
                        Console.WriteLine("wait needs seconds");
                    }
                    // wait returns here, so it runs only its own frames and no extra CommandTime.
                    return;
                case "look":
                    Look();
                    break;
                case "quit":
                    EngineLoop.SendApplicationQuit();
                    Quit = true;
                    return;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    return;
            }
            Advance(CommandTime);
        }

        /// <summary>Runs frames for the given real seconds.</summary>
        public void Advance(float seconds)
        {
            // The frame count is rounded and kept at least one: "wait 0" or a negative time still
            // runs a single frame.
            var frames = Math.Max(1, (int)Math.Round(seconds / EngineLoop.FrameStep));
            for (var i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        public void Frame()
        {
            EngineLoop.Frame();
            ReportTexts();
        }

        /// <summary>The arrow key as the axis it drives, held for one frame.</summary>
        private void Arrow(string direction)
        {
            var axis = direction == "up" || direction == "down" ? "Vertical" : "Horizontal";
            // Up and right give +1, while down and left give -1, on the Vertical or Horizontal
            // axis.
            Input.SetAxis(axis, direction == "up" || direction == "right" ? 1f : -1f);
            Frame();
            Input.SetAxis(axis, 0f);
        }

        private void Press(string button)
        {
            Input.SetButton(button, true);
            Frame();
            Input.SetButton(button, false);
        }

        /// <summary>A drag from the middle of the screen, a fifth of its width long: a finger on a phone, else the mouse.</summary>
        private void Swipe(string direction)
        {
            var step = Vector2.zero;
            switch (direction)
            {
                case "up": step = Vector2.up; break;
                case "down": step = Vector2.down; break;
                case "left": step = Vector2.left; break;
                case "right": step = Vector2.right; break;
                default:
                    Console.WriteLine("swipe up|down|left|right");
                    return;
            }
            var start = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            var length = Screen.width / 5f;
            const int moves = 4;
            Drag(start, true);
            Frame();
            // The finger presses at the centre and then moves in four equal steps. On an 800-wide
            // screen the length is 160, so it moves to 40, 80, 120 and 160 pixels from the centre.
            // It is released at the last point, which makes six frames in all.
            for (var i = 1; i <= moves; i++)
            {
                Drag(start + (Vector3)(step * (length * i / moves)), true);
                Frame();
            }
            Drag(start + (Vector3)(step * length), false);
            Frame();
        }

        private static void Drag(Vector3 position, bool held)
        {
            if (Application.isMobilePlatform)
            {
                Input.SetTouch(position, held);
            }
            else
            {
                Input.SetMouse(position, 0, held);
            }
        }

        /// <summary>Clicks the Button, or flips the Toggle, on the active object of that name that a player sees.</summary>
        private void Click(string name)
        {
            // Buttons are searched before toggles, so a button wins over a toggle of the same
            // name; among equals, the first one returned is used.
            foreach (var button in UnityEngine.Object.FindObjectsOfType<Button>())
            {
                if (button.name == name && button.interactable && !IsotopeHost.Look.Hidden(button.transform))
                {
                    button.onClick.Invoke();
                    return;
                }
            }
            foreach (var toggle in UnityEngine.Object.FindObjectsOfType<Toggle>())
            {
                if (toggle.name == name && toggle.interactable && !IsotopeHost.Look.Hidden(toggle.transform))
                {
                    // Setting isOn to a new value also fires the toggle's onValueChanged, as a
                    // real tap would.
                    toggle.isOn = !toggle.isOn;
                    return;
                }
            }
            Console.WriteLine("nothing to click named " + name);
        }

        private void Look()
        {
            Console.WriteLine(IsotopeHost.Look.Describe());
        }

        /// <summary>
        /// Prints what a player sees change: UI texts and the labels over the board, skipping
        /// parts parked off-screen.
        /// </summary>
        private void ReportTexts()
        {
            foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>())
            {
                Report(text, text.text);
            }
            foreach (var label in UnityEngine.Object.FindObjectsOfType<TextMesh>())
            {
                Report(label, label.text);
            }
        }

        private void Report(Component component, string text)
        {
            // Hidden components are forgotten, so when one shows again, its text is reported even
            // if it did not change.
            if (IsotopeHost.Look.Hidden(component.transform))
            {
                _texts.Remove(component);
                return;
            }
            string last;
            if (!_texts.TryGetValue(component, out last) || last != text)
            {
                _texts[component] = text;
                // A component first seen with an empty text is recorded silently; a later change
                // to empty does print, as "NAME: ".
                if (last != null || !string.IsNullOrEmpty(text))
                {
                    Console.WriteLine(component.name + ": " + text);
                }
            }
        }
    }
}
