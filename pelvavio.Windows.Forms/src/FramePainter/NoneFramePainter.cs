using System;
using System.Windows.Forms;
using pelvavio.Win32;

namespace pelvavio.Windows.Forms.FramePainter
{
	/// <summary>
	/// Frame painter that paints no frame at all.
	/// </summary>
	internal class NoneFramePainter : FramePainterBase
	{
        /// <summary>
		/// Constructor: Creates new NoneFramePainter-object
		/// </summary>
        internal NoneFramePainter()
		{			
		}

        /// <summary>
        /// Frame thickness in pixels.
        /// </summary>
        internal override int FrameThickness
        {
            get
            {
                // No border is drawn, so the frame adds zero pixels on each side and the client
                // area fills the whole window.
                return 0;
            }
        }

        /// <summary>
        /// Should be only true for the classic Mercury frame.
        /// </summary>
        protected override bool ThreeDFrame
        {
            get
            {
                // Without a frame there is no 3D edge, so the base class has no raised border to
                // allow for.
                return false;
            }
        }

        /// <summary>
        /// Paints the caption and frame of the form
        /// </summary>
        /// <param name="hdc">Device context to be painted</param>
        /// <param name="rect">Form's rectangle to be painted</param>
        /// <param name="active">The form is active</param>
        internal override void Paint(IntPtr hdc, RECT rect, bool active)
        {
        }
	}
}
