using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Example for the parts no screen uses: the colour-path grid (GameArea with GameCell) and
/// ConfirmDialog. Reads typed lines: a layout of 25 characters (. R G Y B), `path i j k ...`,
/// `reset`, `clear`, `confirm TEXT`; after each it prints the grid and whether it is completed.
/// </summary>
public static class Program
{
    // Layout characters in the order of GameCell.CellType: Empty, Red, Green, Yellow, Blue.
    private const string LayoutChars = ".RGYB";

    public static void Main()
    {
        // The cell prefab: kept under an inactive root, so it never runs.
        var prefabs = new GameObject("prefabs");
        prefabs.SetActive(false);
        var cellObject = new GameObject("cell");
        cellObject.transform.SetParent(prefabs.transform);
        cellObject.AddComponent<SpriteRenderer>();
        var cell = cellObject.AddComponent<GameCell>();
        Set(cell, "connector", Child(cellObject, "connector").AddComponent<SpriteRenderer>());
        Set(cell, "joinPoint", Child(cellObject, "point").AddComponent<SpriteRenderer>());
        Set(cell, "joinEdge", Child(cellObject, "edge").AddComponent<SpriteRenderer>());

        var area = new GameObject("area").AddComponent<GameArea>();
        Set(area, "gameCellPrefab", cell);

        // The dialog starts hidden; Show() activates it.
        var dialogObject = new GameObject("confirmDialog");
        dialogObject.SetActive(false);
        var dialog = dialogObject.AddComponent<ConfirmDialog>();
        Set(dialog, "confirmMessageText", Child(dialogObject, "message").AddComponent<Text>());

        Engine.Step();

        bool hasLayout = false;
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0)
            {
                continue;
            }
            if (Console.IsInputRedirected)
            {
                Console.WriteLine("> " + line);
            }

            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (line.Length == 25 && line.Trim(LayoutChars.ToCharArray()).Length == 0)
            {
                var layout = new GameCell.CellType[25];
                for (int i = 0; i < 25; i++)
                {
                    layout[i] = (GameCell.CellType)LayoutChars.IndexOf(line[i]);
                }
                area.Init(layout);
                hasLayout = true;
            }
            else if (!hasLayout)
            {
                Console.WriteLine("first give a layout: 25 characters of . R G Y B");
                continue;
            }
            else if (words[0] == "path")
            {
                Drag(area, words);
            }
            else if (line == "reset")
            {
                area.Reset();
            }
            else if (line == "clear")
            {
                area.Clear();
            }
            else if (words[0] == "confirm")
            {
                dialog.ConfirmMessage = line.Substring("confirm".Length).Trim();
                dialog.Show();
                Console.WriteLine("message: " + dialog.ConfirmMessage);
                Console.WriteLine("shown: " + (dialogObject.activeInHierarchy ? "yes" : "no"));
            }
            else
            {
                Console.WriteLine("commands: a layout of 25 characters, path i j k ..., reset, clear, confirm TEXT");
                continue;
            }

            Engine.Step();
            Print(area);
        }
    }

    // One drag over the cells: CreatePath on the first, AddPath on each next, FinishPath.
    private static void Drag(GameArea area, string[] words)
    {
        var cells = Get<List<GameCell>>(area, "cells");
        for (int i = 1; i < words.Length; i++)
        {
            int index;
            bool taken = int.TryParse(words[i], out index) && index >= 0 && index < cells.Count
                && (i == 1 ? area.CreatePath(cells[index]) : area.AddPath(cells[index]));
            if (!taken)
            {
                Console.WriteLine("refused: " + words[i]);
                if (i == 1)
                {
                    return;
                }
            }
        }
        area.FinishPath();
    }

    // Capital letter: an end; small letter: a cell of that colour's path; '.': empty.
    private static void Print(GameArea area)
    {
        var cells = Get<List<GameCell>>(area, "cells");
        var paths = Get<List<GameCell>[]>(area, "paths");
        for (int i = 0; i < 25; i++)
        {
            char letter = '.';
            if (i < cells.Count)
            {
                letter = LayoutChars[(int)cells[i].Type];
                for (int c = 0; c < paths.Length; c++)
                {
                    if (letter == '.' && paths[c].Contains(cells[i]))
                    {
                        letter = char.ToLower(LayoutChars[c + 1]);
                    }
                }
            }
            Console.Write(letter);
            if (i % 5 == 4)
            {
                Console.WriteLine();
            }
        }
        Console.WriteLine("completed: " + (area.isCompleted ? "yes" : "no"));
    }

    private static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    private static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    private static T Get<T>(object target, string field)
    {
        return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    }
}
