// Plays Unity's part (the host) for this game: loads a scene, runs frames with the input read from
// standard input and prints the scene's UI once a second of game time.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example;

public static class Program
{
    private static int frames;

    public static void Main(string[] args)
    {
        Load(args.Length > 0 ? int.Parse(args[0]) : 0);
        Play(Console.In, Console.Out);
    }

    public static void Load(int buildIndex)
    {
        Engine.Reset();
        UnityEngine.Random.InitState(1);
        Levels.Register();
        SceneManager.LoadScene(buildIndex);
        Engine.Frame(0);
        frames = 0;
    }

    // Runs each line for its for=seconds (a frame without it); axes not on the line are released.
    public static void Play(TextReader input, TextWriter screen)
    {
        for (string line; !Application.quit && (line = input.ReadLine()) != null;)
        {
            Vector3 mouse = Input.mousePosition;
            Input.Clear();
            Input.mousePosition = mouse;
            float seconds = 0.02f;
            foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                seconds = Math.Max(seconds, Hold(word.Split('=', ',')));
            }
            for (int n = (int)Math.Round(seconds / 0.02f); n > 0 && !Application.quit; n--)
            {
                Engine.Frame(0.02f);
                if (++frames % 50 == 0)
                {
                    screen.WriteLine(Screen());
                }
            }
        }
    }

    // Holds an axis (name=value), clicks (click=button), moves the mouse (mouse=x,y), presses a key
    // (key) or returns the seconds of for=seconds.
    private static float Hold(string[] word)
    {
        switch (word[0])
        {
            case "for":
                return Number(word[1]);
            case "key":
                Input.anyKeyDown = true;
                break;
            case "click":
                Input.ClickMouse(int.Parse(word[1]));
                break;
            case "mouse":
                Input.mousePosition = new Vector3(Number(word[1]), Number(word[2]), 0);
                break;
            default:
                Input.SetAxis(word[0], Number(word[1]));
                break;
        }
        return 0;
    }

    // The build index, then name=value for each active Text and bar.
    private static string Screen()
    {
        string line = SceneManager.GetActiveScene().buildIndex.ToString();
        Levels.shown.RemoveAll(c => !c);
        foreach (Behaviour c in Levels.shown.FindAll(c => c.gameObject.activeInHierarchy))
        {
            line += " " + c.name + "=" + (c is Text t ? t.text : ((Image)c).fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
        }
        return line;
    }

    private static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);
}
