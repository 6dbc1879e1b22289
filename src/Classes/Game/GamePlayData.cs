namespace garviNo.Classes.Game
{
    #region using directives

    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.ComponentModel;
    using System.Xml.Serialization;

    using garviNo.Classes.Assets;
    using garviNo.Classes.Player;
    using garviNo.Classes.Sound;
    using garviNo.Helpers;

    #endregion

    /// <summary>
    /// Defines the diffulcy levels of the game.
    /// </summary>
    public enum GameDifficulty
    {
        /// <summary>
        /// Beginner level - Novice: 2 decks, $1,000 cash, minimum $10 bet
        /// </summary>
        [Description("Beginner level - Novice: 2 decks, $1,000 cash, minimum $10 bet")]
        Novice = 1,

        /// <summary>
        /// Medium level - Average: 4 decks, $2,500 cash, minimum $50 bet
        /// </summary>
        [Description("Medium level - Average: 4 decks, $2,500 cash, minimum $50 bet")]
        Average = 2,

        /// <summary>
        /// King player! Experienced: 8 decks, $5,000 cash, minimum $100 bet
        /// </summary>
        [Description("King player! Experienced: 8 decks, $5,000 cash, minimum $100 bet")]
        King = 3
    }


    /// <summary>
    /// Defines the states of the play as the game progresses.
    /// </summary>
    public enum GamePlayState
    {
        None = 0, Welcome, RoundStarting,
        Betting, Insurance, Dealing, DealingEnded,
        PlayerBegin,
        PlayerHit, PlayerEndHit,
        PlayerSurrender,
        PlayerSplit,
        PlayerDouble,
        PlayerSit,
        PlayerBust,
        RoundEnded,
        PlayerWins, PlayerLoses, PlayerPush,
        InsurancePays, DealerWins,
        DeckReshuffle
    }

    /// <summary>
    /// Represents the playing area and some implementations.
    /// </summary>
    public sealed class GamePlayData
    {
        /// <summary>
        /// Index of the current player.
        /// </summary>
        public static int CurrentPlayer { get; set; }

        #region Fields, Members, Properties

        /// <summary>
        /// Random generator for computer name selection.
        /// </summary>
        private static readonly Random ComputerNameRandom = new Random();

        /// <summary>
        /// First names for computer players.
        /// </summary>
        public static string[] ComputerFirstName = new string[] { 
                "Sandy", "John", "Peter", "Meg", "Meghan", 
                "Megan", "Simon", "Pauline", "Andrea", "Shane", "Tom", "Xavier", "William", "Sandra", 
                "Jim", "James", "Tim", "Andres", "Bill", "Jayson", "Ryan", "Billy", "Anna", "Anne", 
                "Kim", "Jean", "Jeanie", "Joe", "Amy", "Ruby", "Shaun", "Sean", "Hank", "Dan", "Ray", 
                "Roy", "Raymond", "Greg", "Allie", "Allison", "Kevin", "Daena", "Angela", "Sam", 
                "Samantha", "Phobe", "Mark", "Simone", "Margot", "Paul", "Michael", "Jonathan", 
                "Kym", "Rita", "Shauna", "Shana", "Yvonne" };

        /// <summary>
        /// Last name initials for computer players.
        /// </summary>
        public static string[] ComputerLastName = new string[] { 
                "A.", "B.", "C.", "D.", "E.", "F.", "G.", 
            "H.", "I.", "J.", "K.", "L.", "M.", "N.", "O.", "P.", "R.", "S.", "T.", "W.", 
            "X.", "Y." };

        /// <summary>
        /// Gets or sets the playing background.
        /// </summary>
        public static Bitmap BackGround { get; set; }

        /// <summary>
        /// Gets or sets the card back used for dealing.
        /// </summary>
        public static Bitmap DeckBack { get; set; }

        /// <summary>
        /// Gets or sets the highlighting image.
        /// </summary>
        public static Bitmap Highlight { get; set; }

        /// <summary>
        /// Gets or sets the dealer's highlighting image.
        /// </summary>
        public static Bitmap DealerHighlight { get; set; }

        /// <summary>
        /// Gets or sets the dialog background image.
        /// </summary>
        public static Bitmap DialogBackground { get; set; }

        /// <summary>
        /// Gets or sets the dialog display image for betting.
        /// </summary>
        public static Bitmap BettingBackground { get; set; }

        /// <summary>
        /// Gets or sets the dialog display image for the playing buttons.
        /// </summary>
        public static Bitmap ButtonsBackground { get; set; }

        /// <summary>
        /// Gets or sets the global store for the cards images.
        /// </summary>
        public static List<CardDefinition> MasterCards = new List<CardDefinition>();

        /// <summary>
        /// Gets or sets all loaded game cards.
        /// </summary>
        public static List<Card> Cards = new List<Card>();

        /// <summary>
        /// Gets or sets the faced deck of cards.
        /// </summary>
        public static List<Card> PlayingDeck = new List<Card>();

        /// <summary>
        /// Gets or sets the thrown out cards.
        /// </summary>
        public static List<Card> ThrowOutDeck = new List<Card>();

        /// <summary>
        /// Gets or sets the global store for the chip images.
        /// </summary>
        public static List<ChipDefinition> MasterChips = new List<ChipDefinition>();

        /// <summary>
        /// Gets or sets the game limit on the minimum bet based on
        /// selected game difficulty.
        /// </summary>
        public static int TableMinimum { get; set; }

        /// <summary>
        /// Gets or sets the game limit on the maximum bet based on
        /// selected game difficulty.
        /// </summary>
        public static int TableMaximum { get; set; }

        /// <summary>
        /// Gets or sets the game graphics.
        /// </summary>
        public static GraphicsData GraphicsData = new GraphicsData();

        /// <summary>
        /// Is there a game playing?
        /// </summary>
        public static bool GamePlaying { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="garviNo.Classes.Player"/>s.
        /// </summary>
        public static List<IPlayer> Players = new List<IPlayer>();

        /// <summary>
        /// Gets or sets the state of the current play.
        /// </summary>
        public static GamePlayState GamePlayState { get; set; }

        #endregion

        #region Implementation

        /// <summary>
        /// Initialize all game data neede for play.
        /// </summary>
        public static void Initialize()
        {
           // Must run first: every step below reads the GraphicsData this call fills in.
           XmlSerialize<GraphicsData>.Load(AppUtils.AppPath(@"\data\graphics.xml"),
                ref GamePlayData.GraphicsData);

            foreach (var imageData in GamePlayData.GraphicsData.MainImages.ImageList)
                AppUtils.CheckPath(null, AppUtils.AppPath(
                    string.Format(@"\data\{0}", imageData.Source)));


            // GetImage returns null for an unknown name. graphics.xml must therefore define TABLE,
            // HIGHLIGHT, DEALER_HIGHLIGHT, WINDOW, BUTTONS, BETTING, CARDS and CHIPS, or the
            // Source access throws.
            BackGround = (Bitmap)Image.FromFile(AppUtils.AppPath(
                string.Format(@"\data\{0}", GamePlayData.GraphicsData.GetImage ("TABLE").Source)));

            var highlight = GamePlayData.GraphicsData.GetImage("HIGHLIGHT");
            Highlight = (Bitmap)Image.FromFile(AppUtils.AppPath(
                string.Format(@"\data\{0}", highlight.Source)));
            // Pixels matching the image's key colour become transparent, so the table shows
            // through around the border.
            Highlight.MakeTransparent(highlight.Key);

            highlight = GamePlayData.GraphicsData.GetImage("DEALER_HIGHLIGHT");
            DealerHighlight = (Bitmap)Image.FromFile(AppUtils.AppPath(
                string.Format(@"\data\{0}", highlight.Source)));
            DealerHighlight.MakeTransparent(highlight.Key);

            // load dialog background
            DialogBackground = (Bitmap)Image.FromFile(
                AppUtils.AppPath(string.Format(@"\data\{0}",
                GamePlayData.GraphicsData.GetImage("WINDOW").Source)));
            ButtonsBackground = (Bitmap)Image.FromFile(
                AppUtils.AppPath(string.Format(@"\data\{0}",
                GamePlayData.GraphicsData.GetImage("BUTTONS").Source)));
            BettingBackground = (Bitmap)Image.FromFile(
                AppUtils.AppPath(string.Format(@"\data\{0}",
                GamePlayData.GraphicsData.GetImage("BETTING").Source)));

            InitializeCards();
            InitializeChips();
        }

        /// <summary>
        /// Initialize the card <see cref="GamePlayData.Cards">resources</see>
        /// from the graphics <see cref="GamePlayData.GraphicsData">data</see>.
        /// </summary>
        private static void InitializeCards()
        {
            // ImageSize here is one card cell, not the whole sheet.
            var source = GamePlayData.GraphicsData.GetImage("CARDS");
            var cardsImage = Image.FromFile(AppUtils.AppPath(
                string.Format(@"\data\{0}", source.Source)));

            foreach (GraphicsData.Cards.CardData cd in
                GamePlayData.GraphicsData.MainResources.MainCards.CardList)
            {
                Suit suit;

                // Any value not listed, including "spades" itself, maps to Spades; a missing suit
                // attribute leaves Suit null and ToLower throws.
                switch (cd.Suit.ToLower())
                {
                    case "clubs":
                        suit = Suit.Clubs;
                        break;
                    case "diamonds":
                        suit = Suit.Diamonds;
                        break;
                    case "hearts":
                        suit = Suit.Hearts;
                        break;
                    case "card-back":
                        suit = Suit.DeckBack;
                        break;
                    default:
                        suit = Suit.Spades;
                        break;
                }


                // Cut Card("Back").
                if (suit == Suit.DeckBack)
                {
                    var image = new Bitmap(cardsImage, source.ImageSize);
                    using (var g = Graphics.FromImage(image))
                        g.DrawImage(cardsImage, new Rectangle(0, 0, source.ImageSize.Width,
                            source.ImageSize.Height), new Rectangle(0, cd.Location.Y,
                            source.ImageSize.Width, source.ImageSize.Height), GraphicsUnit.Pixel);
                    
                    image.MakeTransparent(source.Key);
                    DeckBack = image;
                }
                else
                {
                    // Thirteen ranks per row, left to right: column 0 is the ace and column 12 the
                    // last court card.
                    for (int i = 0; i < 13; i++)
                    {
                        var image = new Bitmap(cardsImage, source.ImageSize);
                        using (var g = Graphics.FromImage(image))
                            g.DrawImage(cardsImage, new Rectangle(0, 0, source.ImageSize.Width,
                                source.ImageSize.Height), new Rectangle(source.ImageSize.Width * i, cd.Location.Y,
                                          source.ImageSize.Width, source.ImageSize.Height), GraphicsUnit.Pixel);

                        image.MakeTransparent(source.Key);

                        var def = new CardDefinition
                        {
                            Image = image,
                            Suit = suit
                        };

                        // MasterCards and Cards grow together, so the same list position holds a
                        // card's image and its data.
                        MasterCards.Add(def);

                        Card c = new Card
                        {
                            Index = i + (int)suit * 13,
                            Suit = suit,
                            Value = i == 0 ? 11 : i + 1 < 11 ? i + 1 : 10
                        };

                        Cards.Add(c);
                    }
                }
            }

            cardsImage.Dispose();
        }

        /// <summary>
        /// Initialize the chip <see cref="GamePlayData.MasterChips">resources</see>
        /// from the graphics <see cref="GamePlayData.GraphicsData">data</see>.
        /// </summary>
        private static void InitializeChips()
        {
            var source = GamePlayData.GraphicsData.GetImage("CHIPS");
            var chipsImage = Image.FromFile(AppUtils.AppPath(
                string.Format(@"\data\{0}", source.Source)));

            // index walks ChipList in order while the grid is read row by row, so list order
            // decides which cell each chip gets.
            var index = 0;
            for (var line = 0; line < source.Lines; line++)
            {
                for (var cell = 0; cell < source.ImagesPerLine; cell++)
                {
                    // Stops once every listed chip has a cell. Chips beyond Lines times
                    // ImagesPerLine are never loaded.
                    if (index > GamePlayData.GraphicsData.MainResources.MainChips.ChipList.Count - 1)
                        break;

                    var cd = GamePlayData.GraphicsData.MainResources.MainChips.ChipList[index];
                    var image = new Bitmap(chipsImage, source.ImageSize);
                    using (var g = Graphics.FromImage(image))
                        g.DrawImage(chipsImage, new Rectangle(0, 0, source.ImageSize.Width,
                            source.ImageSize.Height), new Rectangle(source.ImageSize.Width*cell, cd.Location.Y,
                            source.ImageSize.Width, source.ImageSize.Height), GraphicsUnit.Pixel);

                    image.MakeTransparent(source.Key);

                    // Add image to masterchips list
                    var def = new ChipDefinition
                    {
                        Image = image,
                        Value = cd.Value,
                        YOffset = cd.YOffset
                    };

                    MasterChips.Add(def);
                    index++;
                }
            }

            chipsImage.Dispose();
        }
        #endregion
        #region Methods

        /// <summary>
        /// Generate a random name for a computer player.
        /// </summary>
        /// <returns>Random computer name.</returns>
        public static string GenerateComputerName()
        {
            // Next's upper bound is exclusive, so every entry can be chosen: 57 first names times
            // 22 initials gives 1,254 names. Two players can draw the same one.
            return string.Format("{0} {1}", ComputerFirstName[ComputerNameRandom.Next(0, ComputerFirstName.Length)],
                ComputerLastName[ComputerNameRandom.Next(0, ComputerLastName.Length)]);
        }

        /// <summary>
        /// Convert a given value into chip values.
        /// </summary>
        /// <param name="money">Money to convert.</param>
        /// <returns>List of chip values comprising of the total.</returns>
        public static List<int> TranslateMoneyToChips(int money)
        {
            // Greedy split, largest chip first; for example, 3,780 gives 2000, 1000, 500, 100,
            // 100, 50, 20, 10. Zero or a negative amount returns an empty list.
            List<int> moneyChips = new List<int>();
            while (money > 0)
            {
                if (money >= 5000)
                {
                    money -= 5000;
                    moneyChips.Add(5000);
                    continue;
                }

                if (money >= 2000 && money < 5000)
                {
                    money -= 2000;
                    moneyChips.Add(2000);
                    continue;
                }

                if (money >= 1000 && money < 2000)
                {
                    money -= 1000;
                    moneyChips.Add(1000);
                    continue;
                }

                if (money >= 500 && money < 1000)
                {
                    money -= 500;
                    moneyChips.Add(500);
                    continue;
                }

                if (money >= 100 && money < 500)
                {
                    money -= 100;
                    moneyChips.Add(100);
                    continue;
                }

                if (money >= 50 && money < 100)
                {
                    money -= 50;
                    moneyChips.Add(50);
                    continue;
                }

                if (money >= 20 && money < 50)
                {
                    money -= 20;
                    moneyChips.Add(20);
                    continue;
                }

                // Anything under 20 is paid in 10s until money reaches zero or less, so the chips
                // add up exactly only for multiples of 10.
                money -= 10;
                moneyChips.Add(10);
            }

            return moneyChips;
        }
        #endregion
    }
}
