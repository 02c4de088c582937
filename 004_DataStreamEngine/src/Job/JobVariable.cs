using System;

namespace DataStream.Engine.Job
{
    /// <summary>A named value of a Job; rule settings refer to it as "&lt;%Name%&gt;" and the command line can override it.</summary>
    public class JobVariable
    {
        public String Name { get; set; }

        public String Value { get; set; }
    }
}
