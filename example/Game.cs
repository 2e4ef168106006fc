/*
 * Main registers the scene builders, loads Level1 and then reads typed lines until input ends or
 * Application.Quit has been called. Play turns each line into input state and a number of fixed
 * 0.02-second engine steps. Status prints a one-line summary of the world after every line. Play
 * clears the axes and mouse buttons at the start of each line, so held input lasts only for that
 * line's frames. Escape goes into Input.keysDown, which the engine empties after a single step, so
 * it reaches only the first frame. Click runs button listeners at once, while the line is still
 * being read.
 */
using System;
using Belnevo.LaughterAssault;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Belnevo.LaughterAssault.Example
{
    // The host: loads the scenes and plays them from typed input, a line at a time.
    public static class Game
    {
        public static void Main()
        {
            Scenes.Register(ScriptableObject.CreateInstance<ScoreSO>());
            Engine.Load("Level1");
            Console.WriteLine(Status());
            string line;
            // Application.isQuitting is checked before each read, so a Quit raised during the last
            // line's frames ends the loop without waiting for more input; a null from ReadLine at
            // end of input ends it too.
            while (!Application.isQuitting && (line = Console.ReadLine()) != null)
            {
                Play(line);
                Console.WriteLine(Status());
            }
        }

        // Words: a number of frames to run (1 if none), w a s d, left, right, esc, X,Y (the mouse on screen), click:NAME.
        public static void Play(string line)
        {
            int frames = 1;
            // Cleared for every line, so movement and mouse buttons hold only for this line's
            // frames; repeated words add up, so "w w" sets vertical to 2 and "w s" cancels to 0.
            Input.horizontal = Input.vertical = 0;
            Input.mouseButtons[0] = Input.mouseButtons[1] = false;
            foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                // Split on commas here but used only in the default branch, where a word such as
                // "400,300" becomes a mouse position.
                string[] screen = word.Split(',');
                switch (word)
                {
                    case "w": Input.vertical++; break;
                    case "s": Input.vertical--; break;
                    case "d": Input.horizontal++; break;
                    case "a": Input.horizontal--; break;
                    case "left": Input.mouseButtons[0] = true; break;
                    case "right": Input.mouseButtons[1] = true; break;
                    case "esc": Input.keysDown.Add(KeyCode.Escape); break;
                    default:
                        // A whole number sets the frame count and the last one wins, so "3 5" runs
                        // 5 frames and "0" runs none; "400,300" fails this parse and falls through
                        // to the position test.
                        if (int.TryParse(word, out int count))
                        {
                            frames = count;
                        }
                        else if (word.StartsWith("click:"))
                        {
                            // The listeners run at once, while the line is still being parsed, so
                            // in "click:Next 10" the button acts before any of the ten frames.
                            Click(word.Substring(6));
                        }
                        else if (screen.Length == 2 && float.TryParse(screen[0], out float x) && float.TryParse(screen[1], out float y))
                        {
                            // Play never resets the mouse position, so it carries over into later
                            // lines until another X,Y word replaces it.
                            Input.mousePosition = new Vector3(x, y, 0);
                        }
                        else
                        {
                            Console.WriteLine("Unknown word: " + word);
                        }
                        break;
                }
            }
            for (int i = 0; i < frames; i++)
            {
                // Each step adds 0.02 to Time.time, so a line of "50" plays one second of game
                // time.
                Engine.Step(0.02f);
            }
        }

        private static void Click(string name)
        {
            // Every live button whose object has this name is invoked, so duplicates each fire; a
            // name with no match does nothing and prints nothing.
            foreach (Button button in GameObject.FindObjectsOfType<Button>())
            {
                if (button.gameObject.name == name)
                {
                    button.onClick.Invoke();
                }
            }
        }

        public static string Status()
        {
            // Time and scene name lead every summary; the player, bomb, projectile, explosion and
            // passer-by parts follow only when a player exists, so the score scene shows just
            // time, scene and its texts.
            string status = $"t={Time.time:0.00} {SceneManager.GetActiveScene().name}";
            PlayerIncognito player = GameObject.FindObjectOfType<PlayerIncognito>();
            if (player != null)
            {
                status += $" player {Show(player.transform.position)} {(player.IsRevealed() ? "revealed" : "disguised")}"
                    + $" bombs {GameObject.FindObjectsOfType<Bomb>().Length} projectiles {GameObject.FindObjectsOfType<ProjectileScript>().Length}"
                    + $" explosions {GameObject.FindObjectsOfType<ExplosionScript>().Length} passer-by {Show(GameObject.FindObjectOfType<Run>().transform.position)}";
                KeepSteady present = GameObject.FindObjectOfType<KeepSteady>();
                if (present != null)
                {
                    // Shows the yaw of the hand, which is the present's parent, beside the
                    // present's own yaw, both rounded to whole degrees.
                    status += $" hand {present.transform.parent.rotation.eulerAngles.y:0} present {present.transform.rotation.eulerAngles.y:0}";
                }
                status += " victims";
            }
            foreach (Victim victim in GameObject.FindObjectsOfType<Victim>())
            {
                status += $" {Show(victim.transform.position)} {Form(victim)}";
            }
            foreach (TMP_Text text in GameObject.FindObjectsOfType<TMP_Text>())
            {
                status += " | " + text.text;
            }
            return status;
        }

        /// <summary>
        /// Only x and z are printed, the ground plane seen by the overhead camera that Scenes
        /// places; height is dropped.
        /// </summary>
        private static string Show(Vector3 position) => $"({position.x:0.0}, {position.z:0.0})";

        // The name of the form that the victim shows.
        public static string Form(Victim victim)
        {
            // Children are visited in the order they were attached, so the first active form wins;
            // with none active, null comes back and interpolates as an empty word.
            foreach (Transform form in victim.transform)
            {
                if (form.gameObject.activeSelf)
                {
                    return form.gameObject.name;
                }
            }
            return null;
        }
    }
}
