// Replacement for the framework's open-with-product message (WelmeLio.ApplicationCore.WPF.Messages); called members only.
namespace WelmeLio.ApplicationCore.WPF.Messages
{
    /// <summary>Asks the host to open a file with a sibling product, named by its product code (e.g. "DATA-EDIT").</summary>
    public class MsgOpenWithProduct
    {
        public MsgOpenWithProduct(string productCode, string fileName)
        {
            ProductCode = productCode;
            FileName = fileName;
        }

        public string ProductCode { get; }

        public string FileName { get; }
    }
}
