/*
 * Draws a single image on a control with a transparent background, placed by an alignment value
 * fixed at construction. OnPaint works out a target rectangle from the control's current size and
 * the image's size, then draws the image into it. Every alignment except the scaling one draws the
 * image at its own size. The scaling one is also the fallback for any unlisted value, and it fits
 * the image inside the control while keeping its aspect ratio.
 */
using System.Windows.Forms;
using System.Drawing;

namespace pelvavio.Windows.Forms
{
    public class ImageLabel : Control
    {
        private Image _image;
        private ImageLabelAlignment _alignment;

        public ImageLabel(Image image, ImageLabelAlignment align) : base()
        {
            // The style must be enabled before BackColor is set to Transparent, because Windows
            // Forms rejects a transparent back color on a control that does not support it.
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.BackColor = Color.Transparent;
            _image = image;
            _alignment = align;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Graphics g = e.Graphics;

            // With no image, only the base painting happens and the control shows its background.
            if(_image == null) {
                return;
            }

            Size imageSize = _image.Size;
            Size outSize = this.Size;
            Rectangle rect = new Rectangle(0,0, outSize.Width, outSize.Height);

            switch(_alignment)
            {
                case ImageLabelAlignment.IMAGEALIGN_CENTER:
                {
                    // The offsets split the spare space evenly, so a 40x20 image in a 100x60
                    // control lands at (30, 20); an image larger than the control gets negative
                    // offsets and is clipped equally on both sides.
                    rect = new Rectangle((outSize.Width - imageSize.Width)/2, (outSize.Height - imageSize.Height)/2, imageSize.Width, imageSize.Height);
                    break;
                }
                case ImageLabelAlignment.IMAGEALIGN_LEFT:
                {
                    rect = new Rectangle(0, (outSize.Height - imageSize.Height)/2, imageSize.Width, imageSize.Height);
                    break;
                }
                case ImageLabelAlignment.IMAGEALIGN_RIGHT:
                {
                    rect = new Rectangle(outSize.Width - imageSize.Width, (outSize.Height - imageSize.Height)/2, imageSize.Width, imageSize.Height);
                    break;
                }
                case ImageLabelAlignment.IMAGEALIGN_TOP:
                {
                    rect = new Rectangle((outSize.Width - imageSize.Width)/2, 0, imageSize.Width, imageSize.Height);
                    break;
                }
                case ImageLabelAlignment.IMAGEALIGN_BOTTOM:
                {
                    rect = new Rectangle((outSize.Width - imageSize.Width)/2, outSize.Height - imageSize.Height, imageSize.Width, imageSize.Height);
                    break;
                }
                // Any alignment value not listed above also falls here and is scaled.
                case ImageLabelAlignment.IMAGEALIGN_SCALE_KEEP_RATIO:
                default:
                {
                    // Both ratios are taken in floating point so that fractional scale factors are
                    // not truncated by integer division.
                    float ratioW = (float)outSize.Width / imageSize.Width;
                    float ratioH = (float)outSize.Height / imageSize.Height;
                    // The smaller ratio fits both dimensions: a 100x100 image in a 200x100 control
                    // gives ratioW 2 and ratioH 1, so the else branch draws it 100x100 at x =
                    // (200-100)/2 = 50.
                    if(ratioW <= ratioH) {
                        rect = new Rectangle(0, (int)((outSize.Height-imageSize.Height * ratioW)/2), outSize.Width, (int)(imageSize.Height * ratioW));
                    } else {
                        rect = new Rectangle((int)((outSize.Width-imageSize.Width * ratioH)/2), 0, (int)(imageSize.Width * ratioH), outSize.Height);
                    }
                    break;
                }
            }
            g.DrawImage(this._image, rect);
        }
    }
}
