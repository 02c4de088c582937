/*
 * Holds the working directory given to operation executors; it starts as an empty string, and any
 * value can be assigned.
 */
namespace DataTools.Engine.Operation
{
    public class OperationContext
    {
        private string _strWorkingDirectory;

        public OperationContext ( )
        {
            _strWorkingDirectory = string.Empty;
        }

        public string WorkingDirectory
        {
            get { return _strWorkingDirectory; }
            set { _strWorkingDirectory = value; }
        }
    }
}
