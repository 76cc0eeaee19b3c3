using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Umashi
{
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.MenuStrip | ToolStripItemDesignerAvailability.ContextMenuStrip)]
    public class ToolStripScaleSelector : ToolStripControlHost
    {
        public ScaleSelector Form { get { return Control as ScaleSelector; } }

        /// <summary>
        /// Throws if the hosted control is not a ScaleSelector, since Form is then null.
        /// </summary>
        public int Value { 
            get { return Form.trackBarScale.Value; }
            set { Form.trackBarScale.Value = value; }
        }

        // Call the base constructor passing in a ScaleSelector instance.
        public ToolStripScaleSelector() : base(CreateControl()) { }

        private static Control CreateControl()
        {
            // Create the ScaleSelector control.
            var c = new ScaleSelector();

            // A Form must be made non-top-level before it can sit inside a ToolStripControlHost.
            c.TopLevel = false;
            // Return the control reference.
            c.CreateControl();
            return c;
        }

        // Create event handler properties.
        public event EventHandler ValueChanged;

        // Subscribe and Unsubscribe events.
        protected override void OnSubscribeControlEvents(Control control)
        {
            base.OnSubscribeControlEvents(control);
            // Cast the control to a ScaleSelector control.
            Form.trackBarScale.ValueChanged += new EventHandler(TrackBarScale_OnValueChanged);
        }
        protected override void OnUnsubscribeControlEvents(Control control)
        {
            base.OnUnsubscribeControlEvents(control);
            // Cast the control to a ScaleSelector control.
            Form.trackBarScale.ValueChanged -= new EventHandler(TrackBarScale_OnValueChanged);
        }

        // Raise the ValueChanged event.
        private void TrackBarScale_OnValueChanged(object sender, System.EventArgs e)
        {
            if (ValueChanged != null)
                ValueChanged(this, e);
        }
    }
}
