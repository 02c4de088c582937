namespace DataApp.Shared.Engine.Scripting.Constant
{
    /// <summary>The kind of text a template writes, which decides how values are escaped in it.</summary>
    public enum ScriptDialect
    {
        PageTemplate,
        HTML,
        XML,
        JSON,
        CSV
    }
}
