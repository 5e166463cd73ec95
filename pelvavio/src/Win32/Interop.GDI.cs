using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Security;

namespace pelvavio.Win32
{
    /// <summary>
    /// Interop declarations of GDI (Graphics Device Interface) - Possibly doubled with System.Drawing declarations
    /// ->No documentation here - See MSDN
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    public sealed class GDI
    {
        #region Enumerations

        /// <summary>
        /// Several names share a value: STRETCH_ANDSCANS is 1, STRETCH_ORSCAN is 2,
        /// STRETCH_DELETESCANS is 3 and MAXSTRETCHBLTMODE is 4. Enum.ToString on a shared value
        /// may therefore print either name. SetStretchBltMode takes an int, so cast the member when
        /// passing it.
        /// </summary>
        public enum STRETCHBLTMODE
        {
            BLACKONWHITE = 1,
            WHITEONBLACK = 2,
            COLORONCOLOR = 3,
            HALFTONE = 4,

            /// <summary>
            /// Aliases only. They add no modes, so code that switches over this enum must not list
            /// both an alias and its twin as separate cases.
            /// </summary>
            STRETCH_ANDSCANS = BLACKONWHITE,
            STRETCH_DELETESCANS = COLORONCOLOR,
            STRETCH_ORSCAN = WHITEONBLACK,
            /// <summary>
            /// Marks the highest valid mode and equals HALFTONE, so it is a bound rather than a
            /// mode of its own.
            /// </summary>
            MAXSTRETCHBLTMODE = 4
        }

        /// <summary>
        /// Backed by int so the value reaches SetICMMode as a 32-bit integer.
        /// </summary>
        public enum ICMMODE : int
        {
            ICM_OFF = 1,
            ICM_ON = 2,
            /// <summary>
            /// With ICM_QUERY, SetICMMode reports the current state and does not change it.
            /// </summary>
            ICM_QUERY = 3,
            ICM_DONEOUTSIDE = 4
        }

        /// <summary>
        /// Graphics mode of SetGraphicsMode. World transforms need GM_ADVANCED.
        /// </summary>
        public enum iMode : int
        {
            GM_COMPATIBLE = 1,
            GM_ADVANCED = 2
        }
        #endregion

        #region P/Invokes

        /// <summary>
        /// crColor is a COLORREF laid out as 0x00BBGGRR, so pure red is 0x000000FF. The caller owns
        /// the brush and frees it with DeleteObject.
        /// </summary>
        [DllImport("Gdi32", SetLastError = true)]
        public static extern IntPtr CreateSolidBrush(uint crColor);

        /// <summary>
        /// Lives in User32, not Gdi32, although it is declared here. The RECT goes by reference, so
        /// its sequential layout must match the native four ints. The brush is not consumed.
        /// </summary>
        [DllImport("User32", SetLastError = true)]
        public static extern int FrameRect(IntPtr hDC, ref RECT lprc, IntPtr hbr);

        /// <summary>
        /// Selects an object into the specified device context. The new object replaces the previous object of the same type.
        /// </summary>
        /// <param name="hdc">Handle to DC</param>
        /// <param name="hgdiobj">Handle to Object</param>
        /// <returns>If the selected object is not a region and the function succeeds, the return value is the handle of the object being replaced. If the selected object is a region and the function succeeds, the return value is one of the following values</returns>
        [DllImport("Gdi32", SetLastError = true)]
        public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

        /// <summary>
        /// Deletes a logical pen, brush, font, bitmap, region, or palette, freeing all system resources associated with the object. After the object is deleted, the specified handle is no longer valid.
        /// </summary>
        /// <param name="hObject">Handle to logical pen, brush, font, bitmap, region, or palette</param>
        /// <returns>True indicates success. False indicates that the specified handle is not valid or that the handle is currently selected into a device context.</returns>

        [DllImport("Gdi32", SetLastError = true)]
        public static extern uint DeleteObject(IntPtr hObject);

        /// <summary>
        /// Retrieves device-specific information about a specified device.
        /// </summary>
        /// <param name="hdc">Handle to DC</param>
        /// <param name="nIndex">Nameofdefine</param>
        [DllImport("Gdi32")]
        public static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

        /// <summary>
        /// Creates a memory device context (DC) compatible with the specified device.
        /// </summary>
        /// <param name="hdc">Handle to an existing DC. If this handle is NULL, the function creates a memory DC compatible with the application's current screen. </param>
        /// <returns>If the function succeeds, the return value is the handle to a memory DC.If the function fails, the return value is NULL.</returns>
        [DllImport("Gdi32", SetLastError = true)]
        public static extern IntPtr CreateCompatibleDC(IntPtr hdc);
        /// <summary>
        /// Deletes the specified device context (DC).
        /// </summary>
        /// <param name="hdc">Handle to the device context.</param>
        /// <returns>If the function succeeds, the return value is nonzero.If the function fails, the return value is zero.</returns>
        [DllImport("Gdi32", SetLastError = true)]
        public static extern uint DeleteDC(IntPtr hdc);
        /// <summary>
        /// Sets the current foreground mix mode. GDI uses the foreground mix mode to combine pens and interiors of filled objects with the colors already on the screen. The foreground mix mode defines how colors from the brush or pen and the colors in the existing image are to be combined.
        /// 
        /// </summary>
        /// <param name="hdc">Handle to the device context.</param>
        /// <param name="fnDrawMode">New mix mode.</param>
        /// <returns>If the function succeeds, the return value specifies the previous mix mode.
        /// If the function fails, the return value is zero.
        /// </returns>
        [DllImport("Gdi32", SetLastError = true)]
        public static extern int SetROP2(IntPtr hdc, int fnDrawMode);
        /// <summary>
        /// The SetDIBitsToDevice function sets the pixels in a rectangle on the specified device with data from a device-independent bitmap (DIB).
        /// 
        /// The source and destination colors is set with this function.
        /// </summary>
        /// <param name="hdc">Handle to a device context (DC).</param>
        /// <param name="XDest">Specifies the <b>x</b>-coordinate, in logical units, of the upper-left corner of the destination rectangle.</param>
        /// <param name="YDest">Specifies the <b>y</b>-coordinate, in logical units, of the upper-left corner of the destination rectangle.</param>
        /// <param name="dwWidth">Specifies the width, in logical units, of the DIB.</param>
        /// <param name="dwHeight">Specifies the height, in logical units, of the DIB.</param>
        /// <param name="XSrc">Specifies the <b>x</b>-coordinate, in logical units, of the lower-left corner of the DIB.</param>
        /// <param name="YSrc">Specifies the <b>y</b>-coordinate, in logical units, of the lower-left corner of the DIB.</param>
        /// <param name="uStartScan">Specifies the starting scan line in the DIB.</param>
        /// <param name="cScanLines">Specifies the number of DIB scan lines contained in the array pointed to by the <i>lpvBits</i> parameter.</param>
        /// <param name="lpvBits">Pointer to DIB color data</param>
        /// <param name="lpbmi">Pointer to a <see cref="BITMAPINFO"/> structure that contains information about the DIB.</param>
        /// <param name="fuColorUse">Specifies whether the <i>bmiColors</i> member of the <see cref="BITMAPINFO"/> structure was initialized and contains explicit red, green, blue (RGB) values.</param>
        /// <returns>
        /// If the function succeeds, the return value is the number of scan lines set.
        /// If the function fails, the return value is 0.
        /// </returns>
        [DllImport("Gdi32", SetLastError = true)]
        public static extern int SetDIBitsToDevice(IntPtr hdc, int XDest, int YDest, uint dwWidth, uint dwHeight, int XSrc, int YSrc, uint uStartScan, uint cScanLines, IntPtr lpvBits, IntPtr lpbmi, uint fuColorUse);

        /// <summary>
        /// The StretchDIBits function copies the color data for a rectangle of pixels in a DIB to the specified destination rectangle. If the destination rectangle is larger than the source rectangle, this function stretches the rows and columns of color data to fit the destination rectangle. If the destination rectangle is smaller than the source rectangle, this function compresses the rows and columns by using the specified raster operation. 
        /// </summary>
        /// <param name="hdc">Handle to the destination device context.</param>
        /// <param name="XDest">Specifies the <b>x</b>-coordinate, in logical units, of the upper-left corner of the destination rectangle.</param>
        /// <param name="YDest">Specifies the <b>y</b>-coordinate, in logical units, of the upper-left corner of the destination rectangle.</param>
        /// <param name="nDestWidth">Specifies the width, in logical units, of the destination rectangle.</param>
        /// <param name="nDestHeight">Specifies the height, in logical units, of the destination rectangle.</param>
        /// <param name="XSrc">Specifies the <b>x</b>-coordinate, in pixels, of the source rectangle in the DIB.</param>
        /// <param name="YSrc">Specifies the <b>y</b>-coordinate, in pixels, of the source rectangle in the DIB.</param>
        /// <param name="nSrcWidth">Specifies the width, in pixels, of the source rectangle in the DIB.</param>
        /// <param name="nSrcHeight">Specifies the height, in pixels, of the source rectangle in the DIB.</param>
        /// <param name="lpBits">Pointer to bitmap bits data</param>
        /// <param name="lpBitsInfo">Pointer to a <see cref="BITMAPINFO"/> structure that contains information about the DIB.</param>
        /// <param name="iUsage">Specifies whether the <i>bmiColors</i> member of the <see cref="BITMAPINFO"/> structure was initialized and contains explicit red, green, blue (RGB) values.</param>
        /// <param name="dwRop">Specifies the raster operation to be performed. Raster operation codes define how the system combines colors in output operations that involve a current brush, a possible source bitmap, and a destination bitmap.</param>
        /// <returns>
        /// If the function succeeds and the scan lines are set, the return value is the number of scan lines set.
        /// If the function fails or the scan lines are not set, the return value is GDI_ERROR (-1).
        /// </returns>
        [DllImport("Gdi32", SetLastError = true)]
        public static extern int StretchDIBits(IntPtr hdc, int XDest, int YDest, int nDestWidth, int nDestHeight, int XSrc, int YSrc, int nSrcWidth, int nSrcHeight, IntPtr lpBits, IntPtr lpBitsInfo, uint iUsage, uint dwRop);

        /// <summary>
        /// The BitBlt function performs a bit-block transfer of the color data corresponding to a rectangle of pixels from the specified source device context into a destination device context.
        /// </summary>
        /// <param name="hdcDest">Handle to the destination device context.</param>
        /// <param name="nXDest">The leftmost <b>x</b>-coordinate of the destination rectangle (in pixels).</param>
        /// <param name="nYDest">The topmost <b>y</b>-coordinate of the destination rectangle (in pixels).</param>
        /// <param name="nWidth">The width of the source and destination rectangles (in pixels).</param>
        /// <param name="nHeight">The height of the source and the destination rectangles (in pixels).</param>
        /// <param name="hdcSrc">Handle to the source device context.</param>
        /// <param name="nXSrc">The leftmost <b>x</b>-coordinate of the source rectangle (in pixels).</param>
        /// <param name="nYSrc">The topmost <b>y</b>-coordinate of the source rectangle (in pixels).</param>
        /// <param name="dwRop">A raster-operation code. These codes define how the color data for the source rectangle is to be combined with the color data for the destination rectangle to achieve the final color.</param>
        /// <returns>If the function succeeds, the return value is <b>true</b>.</returns>
        [DllImport("Gdi32", SetLastError = true)]
        public static extern uint BitBlt(IntPtr hdcDest, int nXDest, int nYDest, int nWidth, int nHeight, IntPtr hdcSrc, int nXSrc, int nYSrc, uint dwRop);

        /// <summary>
        /// The StretchBlt function copies a bitmap from a source rectangle into a destination rectangle, stretching or compressing the bitmap to fit the dimensions of the destination rectangle, if necessary. The system stretches or compresses the bitmap according to the stretching mode currently set in the destination device context. 
        /// </summary>
        /// <param name="hdcDest">Handle to the destination device context.</param>
        /// <param name="nXOriginDest">The leftmost <b>x</b>-coordinate of the destination rectangle (in pixels).</param>
        /// <param name="nYOriginDest">The topmost <b>y</b>-coordinate of the destination rectangle (in pixels).</param>
        /// <param name="nWidthDest">The width of the destination rectangle (in pixels).</param>
        /// <param name="nHeightDest">The height of the destination rectangle (in pixels).</param>
        /// <param name="hdcSrc">Handle to the source device context.</param>
        /// <param name="nXOriginSrc">The leftmost <b>x</b>-coordinate of the source rectangle (in pixels).</param>
        /// <param name="nYOriginSrc">The topmost <b>y</b>-coordinate of the source rectangle (in pixels).</param>
        /// <param name="nWidthSrc">The width of the source rectangle (in pixels).</param>
        /// <param name="nHeightSrc">The height of the source rectangle (in pixels).</param>
        /// <param name="dwRop">A raster-operation code. These codes define how the color data for the source rectangle is to be combined with the color data for the destination rectangle to achieve the final color.</param>
        /// <returns>If the function succeeds, the return value is true.</returns>
        [DllImport("Gdi32", SetLastError = true)]
        public static extern uint StretchBlt(IntPtr hdcDest, int nXOriginDest, int nYOriginDest, int nWidthDest, int nHeightDest, IntPtr hdcSrc, int nXOriginSrc, int nYOriginSrc, int nWidthSrc, int nHeightSrc, uint dwRop);

        /// <summary>
        /// The SetStretchBltMode function sets the bitmap stretching mode in the specified device context.
        /// </summary>
        /// <param name="hdc">Handle to the device context.</param>
        /// <param name="iStretchMode">The stretching mode.</param>
        /// <returns>If the function succeeds, the return value is the previous stretching mode; otherwise, it is zero.</returns>
        [DllImport("Gdi32")]
        public static extern int SetStretchBltMode(IntPtr hdc, int iStretchMode);

        /// <summary>
        /// SetWorldTransform fails unless the DC is first switched to advanced graphics mode, so
        /// call this first. The bool return marshals from a 4-byte BOOL.
        /// </summary>
        [DllImport("Gdi32")]
        public static extern bool SetGraphicsMode(IntPtr hdc, iMode iMode);

        /// <summary>
        /// xform points to a native XFORM of six floats, which the caller must pin or allocate.
        /// </summary>
        [DllImport("Gdi32")]
        public static extern bool SetWorldTransform(IntPtr hdc, IntPtr xform);

        /// <summary>
        /// The CreateDIBitmap function creates a device-dependent bitmap (DDB) from a DIB and, optionally, sets the bitmap bits.
        /// </summary>
        /// <param name="hdc">Handle to a device context.</param>
        /// <param name="lpbmih">e.g. Pointer to the Bitmap structure</param>
        /// <param name="fdwInit">Specifies how the system initializes the bitmap bits. This parameter can be any combination of the following values.</param>
        /// <param name="lpbInit">Pointer to an array of bytes containing the initial bitmap data. The format of the data depends on the biBitCount member of the BITMAPINFOHEADER structure.</param>
        /// <param name="lpbmi">Pointer to a BITMAPINFO structure that describes the dimensions and color format of the array pointed to by the lpbInit parameter.</param>
        /// <param name="fuUsage">Color table usage.</param>
        /// <returns>If the function succeeds, the return value is a handle to the compatible bitmap (DDB). If the function fails, the return value is NULL.</returns>
        [DllImport("Gdi32", SetLastError = true)]
        public static extern IntPtr CreateDIBitmap(IntPtr hdc, IntPtr lpbmih, uint fdwInit, IntPtr lpbInit, IntPtr lpbmi, uint fuUsage);

        /// <summary>
        /// The CreateCompatibleBitmap function creates a bitmap compatible with the device that is associated with the specified device context.
        /// 
        /// A compatible bitmap (DDB) can be selected into any memory device that is compatible with the original device.
        /// </summary>
        /// <param name="hdc">Handle to a device context.</param>
        /// <param name="nWidth">Specifies the bitmap width, in pixels.</param>
        /// <param name="nHeight">Specifies the bitmap height, in pixels.</param>
        /// <returns>If the function succeeds, the return value is a handle to the compatible bitmap (DDB). If the function fails, the return value is NULL.</returns>
        [DllImport("Gdi32", SetLastError = true)]
        public static extern IntPtr CreateCompatibleBitmap(IntPtr hdc, int nWidth, int nHeight);

        /// <summary>
        /// The SetBkColor function sets the current background color to the specified color value, or to the nearest physical color if the device cannot represent the specified color value.
        /// </summary>
        /// <param name="hdc">Handle to device context.</param>
        /// <param name="crColor">Background color to be set.</param>
        /// <returns>if the function succeeds, the return value specifies the previous background color as a COLORREF value; otherwise, it is CLR_INVALID (-1).</returns>
        [DllImport("Gdi32", SetLastError = true)]
        public static extern uint SetBkColor(IntPtr hdc, uint crColor);

        /// <summary>
        /// No CharSet is given, so the driver string goes as ANSI and the A entry point is bound.
        /// The other arguments may be IntPtr.Zero. Free the DC with DeleteDC.
        /// </summary>
        [DllImport("Gdi32", SetLastError = true)]
        public static extern IntPtr CreateDC(string lpszDriver, IntPtr lpszDevice, IntPtr lpszOutput, IntPtr lpInitData);

        /// <summary>
        /// The right and bottom edges are excluded, so (0,0,10,10) covers 10 by 10 pixels. Free the
        /// region with DeleteObject.
        /// </summary>
        [DllImport("Gdi32", SetLastError = true)]
        public static extern IntPtr CreateRectRgn(int left, int top, int right, int bottom);
        /// <summary>
        /// hrgnDest must already be an existing region, since it receives the result. The return is
        /// the region type, with 0 meaning error.
        /// </summary>
        [DllImport("Gdi32", SetLastError = true)]
        public static extern int CombineRgn(IntPtr hrgnDest, IntPtr hrgnSrc1, IntPtr hrgnSrc2, int fnCombineMode);
        /// <summary>
        /// The DC keeps its own copy, so the caller may delete hrgn afterwards. IntPtr.Zero removes
        /// clipping.
        /// </summary>
        [DllImport("Gdi32", SetLastError = true)]
        public static extern int SelectClipRgn(IntPtr hdc, IntPtr hrgn);
        /// <summary>
        /// Moves the region in place. There is no new handle to free.
        /// </summary>
        [DllImport("Gdi32", SetLastError = true)]
        public static extern int OffsetRgn(IntPtr hrgn, int nXOffset, int nYOffset);
        /// <summary>
        /// The brush stays owned by the caller and must be deleted separately.
        /// </summary>
        [DllImport("Gdi32", SetLastError = true)]
        public static extern int FillRgn(IntPtr hdc, IntPtr hrgn, IntPtr hbr);
        /// <summary>
        /// Returns the region type, 0 on failure. lpRect is only meaningful when the call succeeds.
        /// </summary>
        [DllImport("Gdi32", SetLastError = true)]
        public static extern int GetRgnBox(IntPtr hrgn, ref RECT lpRect);


        /// <summary>
        /// The caller owns the pen. Select it out of the DC before DeleteObject, because deletion
        /// fails while the pen is selected.
        /// </summary>
        [DllImport("Gdi32", SetLastError = true)]
        public static extern IntPtr CreatePen(int fnPenStyle, int nWidth, uint crColor);
        /// <summary>
        /// Pass IntPtr.Zero for prevPos when the old position is not needed.
        /// </summary>
        [DllImport("Gdi32", SetLastError = true)]
        public static extern bool MoveToEx(IntPtr hdc, int x, int y, IntPtr prevPos);
        /// <summary>
        /// Draws up to the given point but leaves that point itself undrawn, and then makes it the
        /// current position.
        /// </summary>
        [DllImport("Gdi32", SetLastError = true)]
        public static extern bool LineTo(IntPtr hdc, int x, int y);

        /// <summary>
        /// Same entry point as the overload above, but with an int raster code. Arguments typed int
        /// bind here without a cast.
        /// </summary>
        [DllImport("Gdi32", SetLastError = true)]
        public static extern int StretchDIBits(IntPtr hdc, int XDest, int YDest, int nDestWidth, int nDestHeight, int XSrc, int YSrc, int nSrcWidth, int nSrcHeight, IntPtr lpBits, IntPtr lpBitsInfo, uint iUsage, int dwRop);

        /// <summary>
        /// Returns nonzero on success. With ICM_QUERY it returns the current mode instead.
        /// </summary>
        [DllImport("Gdi32", SetLastError = true)]
        public static extern int SetICMMode(IntPtr hdc, GDI.ICMMODE iEnableICM);

        [DllImport("Gdi32", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int SetICMProfile(IntPtr hdc, [MarshalAs(UnmanagedType.LPTStr)] string lpFilename);

        /// <summary>
        /// lpcbName carries the buffer size in and the needed size out, so keep it in step with the
        /// StringBuilder's capacity.
        /// </summary>
        [DllImport("Gdi32", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int GetICMProfile(IntPtr hdc, ref uint lpcbName, [MarshalAs(UnmanagedType.LPTStr)] StringBuilder lpszFilename);
        #endregion
    }
}
