namespace DataEdit.Engine.DataEnhancement.Constant
{
    // Dictates the type of exchange
    public enum Dialect { JSON = 0, XLM = 1, HTML = 2 };
}
