/*
 * Common-dialog message id: GetFilePath is 1024 + 100 + 1 = 1125.
 */
namespace pelvavio.Windows.Forms
{
    internal class CommonDlgMessage
    {
        private const uint User = 1024;
        private const uint First = User + 100;
        public const uint GetFilePath = First + 0x1;
    }
}
