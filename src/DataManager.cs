using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;

namespace NewEC
{
    /// <summary>
    /// Saves and loads configurations: XML files "name.xml" in the folder "configurations" beside
    /// the program. The name "" stands for "default", which ships with the program.
    /// </summary>
    public static class DataManager
    {
        private static string Folder
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "configurations"); }
        }

        private static string GetPath(string name)
        {
            return Path.Combine(Folder, (name == "" ? "default" : name) + ".xml");
        }

        /// <summary>
        /// The player on turn is written first, so it is on turn again after loading.
        /// </summary>
        public static void SaveGame(Board board, Player player, Player opponent, string name)
        {
            var game = new XElement("Game",
                from p in new[] { player, opponent }
                select new XElement("Player",
                    new XAttribute("Name", p.Name),
                    new XAttribute("Color", p.Color.ToString()),
                    new XAttribute("StartingRow", p.StartingRow),
                    new XAttribute("Lives", p.Lives),
                    new XAttribute("Money", p.Money),
                    from x in p.Pieces
                    select new XElement("Piece",
                        new XAttribute("ResourceName", x.ResourceName),
                        new XAttribute("Col", x.Col),
                        new XAttribute("Row", x.Row),
                        new XAttribute("IsDamaged", x.IsDamaged),
                        new XAttribute("Direction", x.Direction)),
                    from x in p.LimitedResources
                    select new XElement("Resource",
                        new XAttribute("Name", x.Name),
                        new XAttribute("Number", x.Number))),
                from Field f in board.Children
                where f.HasTrench
                select new XElement("Trench",
                    new XAttribute("Col", f.Col),
                    new XAttribute("Row", f.Row)));

            Directory.CreateDirectory(Folder);
            game.Save(GetPath(name));
        }

        /// <summary>
        /// The first player of the file goes into player1, the second into player2. Lives, money
        /// and the limited numbers are set after the pieces, whose creation charges them.
        /// </summary>
        public static void LoadGame(Board board, Player player1, Player player2, bool preservePlayerNames, string name)
        {
            XElement game = XElement.Load(GetPath(name));
            var players = new[] { player1, player2 };
            int i = 0;
            foreach (XElement element in game.Elements("Player"))
            {
                Player player = players[i++];
                if (!preservePlayerNames)
                    player.Name = (string)element.Attribute("Name");
                player.SolidBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString((string)element.Attribute("Color")));
                player.StartingRow = (int)element.Attribute("StartingRow");

                foreach (XElement piece in element.Elements("Piece"))
                {
                    TestPositions.CreatePiece(board, player, (string)piece.Attribute("ResourceName"),
                        (int)piece.Attribute("Col"), (int)piece.Attribute("Row"),
                        (bool)piece.Attribute("IsDamaged"), ((string)piece.Attribute("Direction"))[0]);
                }

                player.Lives = (int)element.Attribute("Lives");
                player.Money = (int)element.Attribute("Money");
                foreach (XElement resource in element.Elements("Resource"))
                {
                    player.LimitedResources.First(x => x.Name == (string)resource.Attribute("Name")).Number
                        = (int)resource.Attribute("Number");
                }
            }

            foreach (XElement trench in game.Elements("Trench"))
            {
                board.GetField((int)trench.Attribute("Col"), (int)trench.Attribute("Row")).HasTrench = true;
            }
        }

        /// <summary>
        /// The win situation test: player 1's General one row from its goal line.
        /// </summary>
        public static void LoadWST()
        {
            Activator.Instance.GameWindow.Restart("", true, TestPositions.SynolinWins);
        }

        // the names of the saved configurations, for the main menu
        public static List<string> GetConfigurationNames()
        {
            if (!Directory.Exists(Folder))
                return new List<string>();
            return Directory.GetFiles(Folder, "*.xml").Select(Path.GetFileNameWithoutExtension).ToList();
        }
    }
}
