using System;

namespace DataStream.Engine
{
    /// <summary>The engine's texts shown to the user (the progress messages of its actions).</summary>
    public static class Strings
    {
        public static String Processing => "Processing";

        public static String Processed => "Processed";
    }
}
