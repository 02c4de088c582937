/*
 * Runs the command-line program inside the test process and returns what it printed. It finds
 * Program.Main by reflection, points Console.Out at a StringWriter for the call, and puts the old
 * writer back afterwards. Console.Out is shared by the whole process, so the assembly turns off
 * parallel test runs.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DataStream.Tests
{
    /// <summary>Runs the command line's Program.Main in this process and gives what it printed.</summary>
    internal static class CommandLineRunner
    {
        public static String Run(params String[] args)
        {
            // The binding flags find Main whether it is declared public or not.
            MethodInfo main = Assembly.Load("DataStream.Command").GetType("DataStream.Command.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            TextWriter original = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                main.Invoke(null, new Object[] { args });
            }
            finally
            {
                // This runs in finally so that an exception thrown out of Main still leaves the
                // console as it was.
                Console.SetOut(original);
            }
            return output.ToString();
        }
    }
}
