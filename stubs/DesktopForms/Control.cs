// Stand-in for the desktop forms library's control where no desktop is available: its text, place, size, visibility, child controls and events; nothing is painted.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace System.Windows.Forms
{
    public class Control : Component
    {
        private int m_Width, m_Height;

        public string Text { get; set; } = "";

        public int Left { get; set; }

        public int Top { get; set; }

        /// <summary>Changing the width raises SizeChanged.</summary>
        public int Width
        {
            get => m_Width;
            set { if (value != m_Width) { m_Width = value; SizeChanged?.Invoke(this, EventArgs.Empty); } }
        }

        /// <summary>Changing the height raises SizeChanged.</summary>
        public int Height
        {
            get => m_Height;
            set { if (value != m_Height) { m_Height = value; SizeChanged?.Invoke(this, EventArgs.Empty); } }
        }

        public Size Size => new Size(m_Width, m_Height);

        public bool Visible { get; set; } = true;

        public ControlCollection Controls { get; } = new ControlCollection();

        public void Hide() => Visible = false;

        public event EventHandler Click;

        /// <summary>Never raised here: nothing is painted without a desktop.</summary>
        public event PaintEventHandler Paint;

        public event EventHandler SizeChanged;

        /// <summary>The controls a control holds.</summary>
        public class ControlCollection
        {
            private readonly List<Control> m_Controls = new List<Control>();

            public void Add(Control value) => m_Controls.Add(value);
        }
    }
}
