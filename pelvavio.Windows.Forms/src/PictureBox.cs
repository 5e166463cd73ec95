/*
 * Paints an Image onto a plain Control, placing it according to a PictureBoxSizeMode value.
 * Setting Image or SizeMode stores the value and forces a repaint, and OnPaint reads both fields
 * to decide where and how large to draw. With a null image, nothing beyond the base painting
 * appears.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace pelvavio.Windows.Forms
{
    /// <summary>
    /// Image control drawing in four size modes; AutoSize and unknown modes draw nothing.
    /// </summary>
    public class PictureBox : Control
    {
        public PictureBox()
        {
            // UserPaint hands all drawing to OnPaint, and ResizeRedraw repaints on every resize,
            // which CenterImage and StretchImage need because their positions depend on the
            // current size.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.DoubleBuffer, true);
        }

        private Image _image;
        public Image Image
        {
            get { return _image; }
            set
            {
                _image = value;
                // Refresh repaints immediately on each assignment.
                this.Refresh();
            }
        }
        /// <summary>
        /// Starts as the enum's zero value, Normal.
        /// </summary>
        private PictureBoxSizeMode _sizeMode;
        public PictureBoxSizeMode SizeMode
        {
            get { return _sizeMode; }
            set 
            {
                _sizeMode = value;
                this.Refresh();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (_image != null)
            {
                switch (_sizeMode)
                {
                    case PictureBoxSizeMode.AutoSize:
                        break;
                    case PictureBoxSizeMode.CenterImage:
                        // Integer division centres the image; a larger image gets negative offsets
                        // and is cropped evenly. Example: 100x50 control and 60x20 image draw at
                        // (20,15).
                        e.Graphics.DrawImage(_image,
                            (this.Width - _image.Width) / 2,
                            (this.Height - _image.Height) / 2);
                        break;
                    case PictureBoxSizeMode.Normal:
                        // Anchored at the top-left corner, so any part past the client edge is
                        // clipped.
                        e.Graphics.DrawImage(_image, 0, 0);
                        break;
                    case PictureBoxSizeMode.StretchImage:
                        Rectangle source = new Rectangle(0, 0, _image.Width, _image.Height);
                        double scale;
                        // Uses the smaller of the two ratios so the whole image fits while keeping
                        // its aspect ratio. Example: 200x100 client, 50x50 image gives ratios 4
                        // and 2, scale 2, drawn at 100x100 from x 50.
                        if ((double)this.ClientRectangle.Width / _image.Width < (double)this.ClientRectangle.Height / _image.Height)
                            scale = (double)this.ClientRectangle.Width / _image.Width;
                        else
                            scale = (double)this.ClientRectangle.Height / _image.Height;
                        // Width and height are rounded once scaled, and the leftover space on the
                        // other axis is split evenly by integer division.
                        Rectangle target = new Rectangle(
                            this.ClientRectangle.X + (this.ClientRectangle.Width - (int)Math.Round(_image.Width * scale)) / 2,
                            this.ClientRectangle.Y + (this.ClientRectangle.Height - (int)Math.Round(_image.Height * scale)) / 2,
                            (int)Math.Round(_image.Width * scale),
                            (int)Math.Round(_image.Height * scale));
                        // The source rectangle covers the whole image in pixels, so the target
                        // rectangle alone sets the scaling.
                        e.Graphics.DrawImage(_image, target, source, GraphicsUnit.Pixel);
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
