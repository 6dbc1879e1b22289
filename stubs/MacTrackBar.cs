// Stand-in: the outside slider control libmactb.MacTrackBar is served by no package registry. This
// is a small replacement on the framework's TrackBar with only the members the game uses: the user
// drags it and ValueChanged reports the new value. The look properties are kept but not drawn.
using System.Drawing;
using System.Windows.Forms;

namespace libmactb
{
    /// <summary>
    /// Handles a change of the slider's value.
    /// </summary>
    public delegate void ValueChangedHandler(object sender, decimal value);

    /// <summary>
    /// Slider whose ValueChanged event carries the new value.
    /// </summary>
    public class MacTrackBar : TrackBar
    {
        public MacTrackBar()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            base.ValueChanged += (sender, e) =>
            {
                if (ValueChanged != null) ValueChanged(this, Value);
            };
        }

        /// <summary>
        /// Occurs when the value has changed, by the user or in code.
        /// </summary>
        public new event ValueChangedHandler ValueChanged;

        public Color BorderColor { get; set; }
        public int IndentHeight { get; set; }
        public TickStyle TextTickStyle { get; set; }
        public Color TickColor { get; set; }
        public int TickHeight { get; set; }
        public Color TrackerColor { get; set; }
        public Size TrackerSize { get; set; }
        public Color TrackLineColor { get; set; }
        public int TrackLineHeight { get; set; }
    }
}
