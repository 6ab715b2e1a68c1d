/*
 * Drives the game from text commands: Start makes Scenes.Build the Engine's scene loader and loads
 * the menu, and Main passes each input line to Execute until input ends or Engine.quit is set.
 * Execute picks a handler by the first word. The button, tap and key handlers each run one
 * Engine.Frame after they act, so the scripts react before the next command is read, while select
 * only changes the list's selection and show only prints. Buttons are found by reflection among
 * the scene's scripts, and Show and Fields print every object in Engine.scene with the state of
 * its components.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The start: does Unity's part. It loads "menu" and reads one command a line:
    /// NAME (a button tap: the public method NAME, without arguments, on the scene's scripts),
    /// tap OBJECT, select N, key Escape, frames N and show.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Start();
            string line;
            while (!Engine.quit && (line = Console.ReadLine()) != null) Execute(line);
        }

        public static void Start()
        {
            // The loader has to be set before Load, which calls it to build the scene and then
            // starts the new scripts.
            Engine.loader = Scenes.Build;
            Engine.quit = false;
            Engine.Load("menu");
        }

        public static void Execute(string line)
        {
            // RemoveEmptyEntries lets words be split by any number of spaces, and a blank line
            // gives no words and is ignored.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return;
            // The first word picks the command, tested in order. select takes the first
            // UIScrollList among the scene's scripts and runs no frame, and a first word that is
            // no command is treated as a button name for Press.
            if (words[0] == "tap") Tap(words[1]);
            else if (words[0] == "select") Engine.Behaviours().OfType<UIScrollList>().First().SetSelectedItem(int.Parse(words[1]));
            else if (words[0] == "key") PressKey(Enum.Parse<KeyCode>(words[1]));
            else if (words[0] == "frames") for (int i = int.Parse(words[1]); i > 0 && !Engine.quit; i--) Engine.Frame();
            else if (words[0] == "show") Show();
            else Press(words[0]);
        }

        static void Press(string name)
        {
            bool found = false;
            foreach (MonoBehaviour script in Engine.Behaviours())
            {
                MethodInfo method = script.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance, Type.EmptyTypes);
                // Type.EmptyTypes finds only an overload with no parameters, and only methods
                // declared in the same assembly as MenuControl count as buttons, so a method a
                // script inherits from another assembly's class is skipped.
                if (method == null || method.DeclaringType.Assembly != typeof(MenuControl).Assembly) continue;
                found = true;
                // Every script that has the method gets the call, not only the first.
                // DoNotWrapExceptions lets an exception from it reach the caller as thrown, not
                // wrapped in TargetInvocationException.
                method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            // One frame runs after all the calls, so a level load they ask for, which Engine
            // applies at the end of a frame, has happened before the next command.
            if (found) Engine.Frame();
            else Console.WriteLine("No button " + name + " in this scene");
        }

        static void Tap(string name)
        {
            GameObject target = GameObject.Find(name);
            UIStateToggleBtn toggle = target == null ? null : target.GetComponent<UIStateToggleBtn>();
            UIRadioBtn radio = target == null ? null : target.GetComponent<UIRadioBtn>();
            if (toggle != null) toggle.Tap();
            else if (radio != null) radio.Value = true;
            else
            {
                Console.WriteLine("Nothing to tap at " + name);
                return;
            }
            Engine.Frame();
        }

        static void PressKey(KeyCode key)
        {
            // The key is held for exactly one Frame, so Input.GetKey reports it only during that
            // frame.
            Engine.heldKeys.Add(key);
            Engine.Frame();
            Engine.heldKeys.Remove(key);
        }

        static void Show()
        {
            foreach (GameObject g in Engine.scene)
            {
                List<string> parts = new List<string> { g.name, g.active ? "active" : "inactive", g.transform.position.ToString() };
                foreach (Component c in g.GetComponents(typeof(Component)))
                {
                    if (c is SpriteText text) parts.Add("text=\"" + text.Text + "\"");
                    else if (c is UIStateToggleBtn toggle) parts.Add("state=" + toggle.StateName + " text=\"" + toggle.Text + "\"");
                    else if (c is UIRadioBtn radio) parts.Add("value=" + radio.Value);
                    else if (c is UIListItem item) parts.Add("data=" + item.data);
                    else if (c is UIScrollList list) parts.Add("selected=" + (list.SelectedItem == null ? "none" : list.SelectedItem.name));
                    else if (c is Renderer renderer && renderer.enabled) parts.Add("renderer on");
                    else if (c is Animation animation) parts.Add("animation=" + animation.playing);
                    else if (c.GetType().Assembly == typeof(MenuControl).Assembly) parts.Add(Fields(c));
                }
                Console.WriteLine(string.Join("  ", parts));
            }
        }

        static string Fields(Component script)
        {
            List<string> values = new List<string>();
            foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
            {
                object value = field.GetValue(field.IsStatic ? null : script);
                // Static fields are read with a null target. A field is printed only if it is
                // declared in the script's own assembly and holds a string, bool or primitive such
                // as int or float, so a null string is skipped; the invariant culture prints 0.5
                // rather than 0,5.
                if (field.DeclaringType.Assembly == script.GetType().Assembly && (value is string || value is bool || (value != null && value.GetType().IsPrimitive)))
                    values.Add(field.Name + "=" + Convert.ToString(value, CultureInfo.InvariantCulture));
            }
            return script.GetType().Name + " { " + string.Join(", ", values) + " }";
        }
    }
}
