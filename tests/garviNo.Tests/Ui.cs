using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using garviNo.Classes.Assets;
using garviNo.Classes.Game;
using garviNo.Forms;
using garviNo.Helpers;
using Xunit;

// The game keeps its state in static classes, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace garviNo.Tests
{
    /// <summary>
    /// Drives the game's windows the way a user does: waits with the message loop running, presses
    /// buttons once a window has faded in.
    /// </summary>
    internal static class Ui
    {
        /// <summary>
        /// Runs a test's body on a thread of its own, as a program's UI thread with no
        /// synchronization context of the test runner's, and passes on what it throws.
        /// </summary>
        public static void Run(Action body)
        {
            Exception failure = null;
            var thread = new Thread(() =>
            {
                try
                {
                    body();
                }
                catch (Exception e)
                {
                    failure = e;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            if (!thread.Join(TimeSpan.FromMinutes(2))) throw new TimeoutException("The test's window thread did not end.");
            if (failure != null) throw new TargetInvocationException(failure);
        }

        /// <summary>
        /// Loads the shipped graphics and sounds once, as the loading screen does.
        /// </summary>
        public static void Data()
        {
            if (GamePlayData.MasterCards.Count > 0) return;
            GamePlayData.Initialize();
            XmlSerialize<Classes.Sound.Sounds>.Load(AppUtils.AppPath(@"\data\sounds.xml"), ref Classes.Sound.SoundManager.SoundVoiceEffect);
        }

        /// <summary>
        /// Starts the game as Program.cs does: the main window, then the loading screen over it.
        /// </summary>
        public static FrmMain StartMain()
        {
            // As in a new process, the loading screen fills the card and chip lists afresh.
            GamePlayData.MasterCards.Clear();
            GamePlayData.Cards.Clear();
            GamePlayData.MasterChips.Clear();
            var main = new FrmMain();
            AppUtils.MainForm = main;
            Application.Run(new FrmLoading(main));
            return main;
        }

        public static void WaitUntil(Func<bool> condition, int seconds = 30)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end) throw new TimeoutException("The game did not get there in time.");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Runs the action once a window of type T has faded in, also inside a modal loop.
        /// </summary>
        public static void WhenShown<T>(Action<T> action) where T : Form
        {
            var timer = new System.Windows.Forms.Timer {Interval = 50};
            timer.Tick += (s, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Opacity >= 1);
                if (form == null) return;
                timer.Dispose();
                action(form);
            };
            timer.Start();
        }

        public static void Click(Control parent, string text)
        {
            parent.Controls.OfType<Button>().First(b => b.Visible && b.Text == text).PerformClick();
        }

        public static T Open<T>() where T : Form
        {
            T form = null;
            WaitUntil(() => (form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Opacity >= 1)) != null);
            return form;
        }

        public static object Call(object target, string method)
        {
            Type type = target.GetType();
            MethodInfo info = null;
            for (; info == null; type = type.BaseType)
                info = type.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance);
            return info.Invoke(target, null);
        }

        public static object Field(Type type, string name)
        {
            return type.GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }

        /// <summary>
        /// A card of the given value; 11 is an ace.
        /// </summary>
        public static Card Card(int value)
        {
            return new Card {Index = value == 11 ? 0 : value - 1, Value = value};
        }

        /// <summary>
        /// Puts cards of the given values on top of the playing deck, in that order.
        /// </summary>
        public static void StackDeck(params int[] values)
        {
            var deck = GamePlayData.PlayingDeck;
            for (int i = 0; i < values.Length; i++)
            {
                int found = deck.FindIndex(i, c => c.Value == values[i]);
                Card top = deck[i];
                deck[i] = deck[found];
                deck[found] = top;
            }
        }
    }
}
