using System;
using System.Globalization;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
    /// <summary>
    /// Does Unity's part for the game on the stand-in: builds the scenes, runs the frames in real
    /// time and reads typed commands, one a line, until the end of input.
    /// </summary>
    public static class Program
    {
        private static bool _realTime;

        public static void Main()
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            _realTime = true;
            Scenes.Register();
            SceneManager.LoadScene("Main Menu");
            Frame();
            for (string line; (line = Console.ReadLine()) != null;)
                Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            Engine.Quit();
        }

        /// <summary>
        /// A key with its seconds or alone, wait and its seconds, click or show.
        /// </summary>
        private static void Command(string[] words)
        {
            if (words.Length == 0)
                return;
            float seconds = 0;
            bool timed = words.Length == 2 && float.TryParse(words[1], out seconds) && seconds >= 0;
            string key = Array.Find(Enum.GetNames<KeyCode>(), name => name.Equals(words[0], StringComparison.OrdinalIgnoreCase));

            if (words.Length == 1 && words[0] == "click")
            {
                if (Scenes.Button == null)
                    Console.WriteLine("This scene has no button");
                else
                {
                    Scenes.Button();
                    Run(0);
                }
            }
            else if (words.Length == 1 && words[0] == "show")
                Show();
            else if (timed && words[0] == "wait")
                Run(seconds);
            else if ((words.Length == 1 || timed) && key != null)
                Run(seconds, Enum.Parse<KeyCode>(key));
            else
                Console.WriteLine($"Not understood: {string.Join(' ', words)}");
        }

        /// <summary>
        /// Holds the keys for the seconds given, or for one frame, then lets them go for a frame.
        /// </summary>
        public static void Run(float seconds, params KeyCode[] keys)
        {
            Engine.Hold(keys);
            for (int n = Math.Max(1, (int)Math.Round(seconds / Time.fixedDeltaTime)); n > 0; n--)
                Frame();
            if (keys.Length > 0)
            {
                Engine.Hold();
                Frame();
            }
        }

        private static void Frame()
        {
            Engine.Frame();
            if (_realTime)
                Thread.Sleep(20);
        }

        private static void Show()
        {
            Console.WriteLine($"Scene {Engine.Scene}");
            foreach (GameObject o in Engine.Objects)
                if (o.transform.parent == null)
                    Show(o.transform, "  ");
        }

        /// <summary>
        /// An active object's world position, its scale where it is not 1, its sprite and colour,
        /// its label, then its children.
        /// </summary>
        private static void Show(Transform t, string indent)
        {
            if (!t.gameObject.activeSelf)
                return;
            Vector3 p = t.position, s = t.localScale;
            string line = $"{indent}{t.gameObject.name} ({N(p.x)}, {N(p.y)})";
            if (s.x != 1 || s.y != 1)
                line += $" scale ({N(s.x)}, {N(s.y)})";
            if (t.GetComponent<SpriteRenderer>() is SpriteRenderer r)
                line += $" {(r.sprite ? r.sprite.name + " " : "")}{Scenes.ColorName(r.color)}";
            if (t.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI label)
                line += $" \"{label.text}\"";
            Console.WriteLine(line);
            foreach (Transform child in t)
                Show(child, indent + "  ");
        }

        /// <summary>
        /// Two decimals at the most, and no minus sign on a zero.
        /// </summary>
        private static string N(float value) => (Math.Round(value, 2) + 0).ToString();
    }
}
