/*
 * Win32 dialog and window style bits used in dialog templates; each is a single bit, so they
 * combine with bitwise OR.
 */
namespace pelvavio.Windows.Forms
{
    internal class DlgStyle
    {
        public const int DsSetFont = 0x0040;
        public const int Ds3dLook = 0x0004;
        public const int DsControl = 0x0400;
        public const int WsChild = 0x40000000;
        public const int WsClipSiblings = 0x04000000;
        public const int WsVisible = 0x10000000;
        public const int WsGroup = 0x00020000;
        public const int SsNotify = 0x00000100;
    }
}
