// The start: plays the Unity player's part on the console. Loads MainMenu (or the scene named as the first argument),
// runs frames, and sends each line of standard input to the game: tap <object>, drag|swipe <object> <dx> <dy>,
// slide <slider> <value>, wait <seconds>, quit. Two seconds of frames run after each line.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace NorvelixHost
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Scenes.Register();
            SceneManager.LoadScene(args.Length > 0 ? args[0] : "MainMenu");
            EngineLoop.RunSeconds(2f);
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 0) continue;
                Console.WriteLine("> " + line.Trim());
                Send(w);
                EngineLoop.RunSeconds(2f);
            }
        }

        static void Send(string[] w)
        {
            if (w[0] == "wait" && w.Length == 2)
            {
                EngineLoop.RunSeconds(Num(w[1]));
                return;
            }
            GameObject go = w.Length > 1 ? GameObject.Find(w[1]) : null;
            if (go == null)
            {
                Console.WriteLine(w.Length > 1 ? "no active object named " + w[1] : "commands: tap, drag, swipe, slide, wait, quit");
                return;
            }
            bool sent = true;
            if (w[0] == "tap") sent = PointerInput.Tap(go);
            else if ((w[0] == "drag" || w[0] == "swipe") && w.Length == 4)
            {
                Vector2 from = go.transform.position;
                sent = PointerInput.Drag(go, from, from + new Vector2(Num(w[2]), Num(w[3])));
            }
            else if (w[0] == "slide" && w.Length == 3 && go.GetComponent<Slider>() != null) go.GetComponent<Slider>().value = Num(w[2]);
            else Console.WriteLine("commands: tap, drag, swipe, slide, wait, quit");
            if (!sent) Console.WriteLine("(input blocked)");
        }

        static float Num(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }
    }
}
