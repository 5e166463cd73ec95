using System.Collections.Generic;
using System.Drawing;

namespace ImagesCPP
{
    /// <summary>
    /// Holds one image per ImageEnum name, made on first use. The art is missing: every image is
    /// a blank, transparent 16x16 placeholder.
    /// </summary>
    public sealed class ImageContainer
    {
        private static readonly ImageContainer _instance = new ImageContainer();
        private readonly Dictionary<ImageEnum, Image> _images = new Dictionary<ImageEnum, Image>();

        private ImageContainer()
        {
        }

        public static ImageContainer Instance
        {
            get { return _instance; }
        }

        public Image this[ImageEnum name]
        {
            get
            {
                lock (_images)
                {
                    Image image;
                    if (!_images.TryGetValue(name, out image))
                    {
                        // A new 32bpp ARGB bitmap is fully transparent.
                        image = new Bitmap(16, 16, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                        _images[name] = image;
                    }
                    return image;
                }
            }
        }
    }
}
