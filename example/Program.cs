// The start: the stand-in game server on a free port, the title scene (the "main" scene is built when the title
// loads it), then the frame loop driven by typed lines: a path taps that object, "back" presses the back key,
// "quit" ends; an empty line lets the frames run on. After each line the changes on the screen are printed.
using System;
using System.Collections.Generic;
using GameServer;
using SollavoTitle;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        private static int _urlsShown;

        public static void Main(string[] args)
        {
            Server server = MainScene.StartServer();
            Application.RegisterScene("main", delegate() { MainScene.Build(); });
            TitleScene.Build();
            Title2 title = UnityEngine.Object.FindObjectOfType<Title2>();
            // The pre-load and the logo movie run by themselves up to the title.
            do
            {
                Host.Settle();
                Print(Host.Changes());
            } while (title.CurrentTitleScene < SollavoTitle.TitleScene.Title);

            string line;
            while (!Application.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                line = line.Trim();
                try
                {
                    if (line == "back")
                    {
                        Host.Back();
                    }
                    else if (line.Length > 0)
                    {
                        Host.Tap(line);
                    }
                    else
                    {
                        Host.Settle();
                    }
                }
                catch (InvalidOperationException e)
                {
                    Console.WriteLine(e.Message);
                }
                Print(Host.Changes());
            }
            if (Application.QuitRequested)
            {
                Console.WriteLine("the game quit");
            }
            server.Stop();
        }

        private static void Print(List<string> changes)
        {
            foreach (string change in changes)
            {
                Console.WriteLine(change);
            }
            for (; _urlsShown < Application.OpenedUrls.Count; _urlsShown++)
            {
                Console.WriteLine("open url " + Application.OpenedUrls[_urlsShown]);
            }
            Console.WriteLine(">");
        }
    }
}
