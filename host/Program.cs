// The host: it does the Unity player's part. This file runs the frames and takes typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using TMPro;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Scene.Build();

        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            string arg = words.Length > 1 ? words[1].Trim() : null;
            double seconds;
            if (words[0] == "look" && arg == null)
            {
                Look();
            }
            else if (words[0] == "tap")
            {
                Tap(arg);
            }
            else if (words[0] == "back" && arg == null)
            {
                Input.PressKey(KeyCode.Escape);
                Frames(1);
            }
            else if (words[0] == "wait" && double.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
            {
                Frames((int)Math.Round(seconds * 30));
            }
            else
            {
                Console.WriteLine("unknown command");
            }
        }
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count && !Engine.QuitRequested; i++)
        {
            Engine.Step();
        }
    }

    // A tap on a button: the mouse goes down for one frame, then the button gets the release.
    // Without a name the tap lands on empty space.
    static void Tap(string name)
    {
        tk2dUIItem button = null;
        if (name != null)
        {
            List<GameObject> shown = Shown();
            int dimm = LastDimm(shown);
            for (int i = 0; i < shown.Count; i++)
            {
                if (shown[i].name == name && Tappable(shown[i], i, dimm))
                {
                    button = shown[i].GetComponent<tk2dUIItem>();
                }
            }
            if (button == null)
            {
                Console.WriteLine("no button " + name);
                return;
            }
        }
        Input.PressMouseButton(0);
        Frames(1);
        if (button != null && !Engine.QuitRequested)
        {
            button.Click();
        }
    }

    static void Look()
    {
        if (ScreenBase.ActiveScreen != null)
        {
            Console.WriteLine("screen " + ScreenBase.ActiveScreen.gameObject.name);
        }
        if (DialogBase.ActiveDialog != null)
        {
            Console.WriteLine("dialog " + DialogBase.ActiveDialog.gameObject.name);
        }

        List<GameObject> shown = Shown();
        int dimm = LastDimm(shown);
        AudioSource music = null;
        for (int i = 0; i < shown.Count; i++)
        {
            GameObject go = shown[i];
            TextMeshPro text = go.GetComponent<TextMeshPro>();
            if (text != null && text.enabled)
            {
                Console.WriteLine("text " + go.name + ": " + OneLine(text.text));
            }
            UnityEngine.UI.Text uiText = go.GetComponent<UnityEngine.UI.Text>();
            if (uiText != null && uiText.enabled)
            {
                Console.WriteLine("text " + go.name + ": " + OneLine(uiText.text));
            }
            tk2dBaseSprite sprite = go.GetComponent<tk2dBaseSprite>();
            SpriteRenderer renderer = go.GetComponent<SpriteRenderer>();
            if (Tappable(go, i, dimm))
            {
                Console.WriteLine("button " + go.name);
            }
            else if ((sprite != null && sprite.enabled) || (renderer != null && renderer.enabled))
            {
                Console.WriteLine("sprite " + go.name);
            }
            int angle = ((int)Math.Round(go.transform.localRotation.eulerAngles.z) % 360 + 360) % 360;
            if (angle != 0)
            {
                Console.WriteLine("turned " + go.name + " " + angle);
            }
            if (go.GetComponent<ScriptLockpickPiece>() != null && go.transform.localPosition.y > 0)
            {
                Console.WriteLine("lifted " + go.name);
            }
            if (music == null)
            {
                music = go.GetComponent<AudioSource>();
            }
        }
        if (music != null && music.clip != null && music.isPlaying)
        {
            Console.WriteLine("music " + music.clip.name);
        }
    }

    // The shown objects of the scene's roots, depth first.
    static List<GameObject> Shown()
    {
        List<GameObject> shown = new List<GameObject>();
        foreach (GameObject root in Engine.Roots)
        {
            Walk(root, shown);
        }
        return shown;
    }

    static void Walk(GameObject go, List<GameObject> shown)
    {
        if (!go.activeInHierarchy)
        {
            return;
        }
        shown.Add(go);
        for (int i = 0; i < go.transform.childCount; i++)
        {
            Walk(go.transform.GetChild(i).gameObject, shown);
        }
    }

    // A dimm covers what was drawn before it.
    static int LastDimm(List<GameObject> shown)
    {
        return shown.FindLastIndex(go => go.name == "dimm");
    }

    static bool Tappable(GameObject go, int index, int dimm)
    {
        tk2dUIItem button = go.GetComponent<tk2dUIItem>();
        Collider collider = go.GetComponent<Collider>();
        return button != null && button.enabled && (collider == null || collider.enabled) && index > dimm;
    }

    static string OneLine(string text)
    {
        return (text ?? string.Empty).Replace("\n", "\\n");
    }
}
