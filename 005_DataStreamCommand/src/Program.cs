/*
 * Runs one Job from the command line: it loads the Job file named by the first argument, applies
 * /Name:Value options as Job variables, and opens every enabled Cleaner. It then discovers the
 * files to process, refuses to run if any file conflicts, and queues and polls the tasks until
 * they finish before printing each file's message. RegisterServices must run first, because the
 * license, environment and log objects used later come from the services it registers.
 * UnRegisterServices runs in the finally block, so services and the log file are released after
 * early returns and exceptions too.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using DataApp.Shared.Engine.AsyncOperations.JobExecution;
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.Engine.Exchange.Model;
using DataStream.Command.Services;
using DataStream.Engine.Actions.Process;
using DataStream.Engine.Job;
using DataStream.Engine.Job.CleanerManagement;
using DataStream.Engine.Scripting.Script;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.ApplicationCore.Boot.Local;
using WelmeLio.ApplicationCore.Boot.Product.Licensing.Constants;
using WelmeLio.ApplicationCore.Boot.Services;
using static WelmeLio.Core.Architecture.Background;
using WelmeLio.Core.Architecture.Logging;
using WelmeLio.Core.Architecture.Logging.Components;
using WelmeLio.Core.Architecture.Logging.Direct;
using WelmeLio.Core.Architecture.Logging.Direct.Listener;
using WelmeLio.Core.Architecture.Logging.LogSinks;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.Text.Splitter;

namespace DataStream.Command
{
    class Program
    {
        /// <summary>
        /// Cap on discovered files when the license mode is not Full. Full mode passes null
        /// instead, which means no cap.
        /// </summary>
        private const Int32 MAXIMUM_TASKS_FOR_LITE = 3;

        /// <summary>
        /// Set at the end of RegisterServices and read in Main only after the Job and Cleaners are
        /// open.
        /// </summary>
        static IAppLicenseService _licenseService;

        /// <summary>
        /// Backs the AppLog file sink. UnRegisterServices closes it and sets it back to null.
        /// </summary>
        static LogFile _lfAppLog;
        static ListenerLogging _tllfListener;

        static void Main(string[] args)
        {
            // The Windows code pages (windows-1252, IBM437, ...) that a Job's encodings may name.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

            // Entries[0] is taken as the Job path; the options are used for /? and are handed
            // whole to ApplyJobVariables.
            CommandLineParsed cmdLine = new CommandLineParsed(args);

            // Overwritten from the license service before its first use.
            Boolean isFullVersion = true;

            // Any exception is printed to the console rather than rethrown; the finally block
            // still unregisters services.
            try
            {
                // Register services for boot processing
                RegisterServices();

                // Show usage when no Job is given or help is requested
                if (cmdLine.Entries.Count < 1 || cmdLine.HasOption(@"?"))
                {
                    PrintCommandArgs();
                    return;
                }
                else
                {
                    // FindJob returns null when neither the current directory nor the given path
                    // holds the file.
                    String fullPathName = FindJob(cmdLine.Entries[0]);
                    if (fullPathName == null)
                    {
                        Console.WriteLine(String.Format(@"Job '{0}' not found", cmdLine.Entries[0]));
                        return;
                    }
                    else
                    {
                        Console.WriteLine(String.Format(@"Opening Job '{0}'", fullPathName));
                        JobRules jobRules = JobRules.FromFile(fullPathName);

                        // Override variables
                        ApplyJobVariables(jobRules, cmdLine);

                        // Holds the opened Cleaners in reference order; the list is later passed
                        // as one array to StartProcessing.
                        List<DataCleanRules> cleanTasks = new List<DataCleanRules>();

                        // Disabled references are skipped. A reference that is neither embedded
                        // nor external adds nothing.
                        foreach (CleanerReference cref in jobRules.CleanerReferences.Where(cref => cref.Enabled == true))
                        {
                            CleanerReferenceEmbedded crefEmbedded = cref as CleanerReferenceEmbedded;
                            if (crefEmbedded != null)
                            {
                                cleanTasks.Add(crefEmbedded.Open());
                                Console.WriteLine(@"Opening embedded Cleaner");
                            }

                            CleanerReferenceExternal crefExternal = cref as CleanerReferenceExternal;
                            if (crefExternal != null)
                            {
                                // A missing external Cleaner only prints a message; the Job still
                                // runs without it.
                                String cleanerFullPath = FindCleaner(jobRules, crefExternal);
                                if (cleanerFullPath == null)
                                {
                                    Console.WriteLine(String.Format(@"Could not fine Cleaner '{0}'", crefExternal.FileName));
                                }
                                else
                                {
                                    Console.WriteLine(String.Format(@"Opening Cleaner '{0}'", cleanerFullPath));
                                    cleanTasks.Add(DataCleanRules.FromFile(cleanerFullPath));
                                }
                            }
                        }

                        JobExecutor jobExecutor = jobRules.CreateExecutor();

                        // Any mode other than Full is treated as Lite here, both for the file cap
                        // and for the execute manager flag.
                        isFullVersion = (_licenseService.ApplicationMode == ApplicationMode.Full);

                        Console.WriteLine(String.Format(@"Discovering files for '{0}'", jobRules.FileName));
                        if (!isFullVersion)
                        {
                            Console.WriteLine(String.Format(@" - maximum {0} files for Lite version", MAXIMUM_TASKS_FOR_LITE));
                        }
                        FileCleanConflictCheck fileCleanConflictCheck = new FileCleanConflictCheck();
                        // In Lite mode the cap is 3, so at most three descriptors reach the
                        // conflict check; in Full mode the cap is null. ToList enumerates the
                        // whole result before HasConflicts is asked, and the same list is reused
                        // for queueing and for the report.
                        List<FileCleanTask> fileCleanTasks = fileCleanConflictCheck.ProcessTasks(GetDescriptors(jobExecutor, (isFullVersion) ? (Int32?)null : MAXIMUM_TASKS_FOR_LITE)).ToList();
                        // A single conflict stops the whole Job; no task is queued.
                        if (fileCleanConflictCheck.HasConflicts() == false)
                        {
                            // Disposing the manager at the end of the using block happens only
                            // after the polling loop sees it inactive.
                            using (JobExecuteManager jobExecuteManager = new JobExecuteManager(!isFullVersion))
                            {
                                foreach (FileCleanTask fileCleanTask in fileCleanTasks)
                                {
                                    fileCleanTask.QueueTask(jobExecuteManager);
                                }

                                if (cleanTasks.Count == 0)
                                {
                                    Console.WriteLine(String.Format(@"Processing {0} files for '{1}'", jobExecuteManager.TasksQueued, jobRules.FileName));
                                }
                                else
                                {
                                    Console.WriteLine(String.Format(@"Processing {0} files for '{1}' with Cleaners '{2}'", jobExecuteManager.TasksQueued, jobRules.FileName, String.Join(@", ", cleanTasks.Select(cref => cref.Name))));
                                }

                                // All opened Cleaners go to the manager together, as one array.
                                jobExecuteManager.StartProcessing(cleanTasks.ToArray());

                                // Blocks the main thread, checking every 150 ms until the manager
                                // reports it is no longer active.
                                while (jobExecuteManager.IsActive() == true)
                                {
                                    Thread.Sleep(150);
                                }
                            }

                            // The count comes from the task list, not from TasksQueued.
                            Console.WriteLine(String.Format(@"Processed {0} files:", fileCleanTasks.Count()));

                            NewLineSplitter newLineSplitter = new NewLineSplitter();
                            foreach (FileCleanTask fileCleanTask in fileCleanTasks)
                            {
                                // The first message line follows the target name; later lines get
                                // two tabs so they sit under it. For example, the message
                                // "Done\nSkipped 2 rows" prints "\tname - Done" and then
                                // "\t\tSkipped 2 rows".
                                Int32 lineIndex = 0;

                                Console.Write("\t" + fileCleanTask.TargetName + " - ");
                                foreach (String newLine in newLineSplitter.Split(fileCleanTask.Message))
                                {
                                    if (lineIndex > 0)
                                    {
                                        Console.Write("\t\t");
                                    }

                                    Console.WriteLine(newLine);
                                    lineIndex++;
                                }
                            }
                        }
                        else
                        {
                            Console.WriteLine(String.Format(@"Cannot complete the Job because there are {0} file conflicts", fileCleanConflictCheck.ConflictCount));
                        }      
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            finally
            {
                UnRegisterServices();
            }
        }

        /// <summary>
        /// Wraps the executor and the cap into parameters and runs the descriptor action through
        /// Messenger. A null maximumTasks leaves discovery uncapped.
        /// </summary>
        static List<FileCleanTask> GetDescriptors(JobExecutor jobExecutor, Int32? maximumTasks)
        {
            CreateDescriptorTasksParams @params = new CreateDescriptorTasksParams
            {
                ProcessorExecutor = jobExecutor,
                MaximumTasks = maximumTasks
            };

            CreateDescriptorTasksResult result = Messenger.Run<CreateDescriptorTasksAction, CreateDescriptorTasksParams, CreateDescriptorTasksResult>(@params);

            return result.TaskList;
        }

        /// <summary>
        /// The directory part is dropped for the first check, so a file of the same name in the
        /// current directory wins over the given path. For example, for "C:\jobs\a.job" the result
        /// is the current directory's a.job if it exists, otherwise "C:\jobs\a.job" if that exists,
        /// otherwise null.
        /// </summary>
        private static String FindJob(String fileName)
        {
            String justFileName = Path.GetFileName(fileName);

            String jobPath = Path.Combine(Environment.CurrentDirectory, justFileName);
            if (File.Exists(jobPath) == true)
            {
                return jobPath;
            }

            if (File.Exists(fileName) == true)
            {
                return fileName;
            }

            return null;
        }

        /// <summary>
        /// Tries, in order, the path as written, the current directory, the Job's own directory and
        /// the user's Cleaners subdirectory. The first existing file wins; null means none was
        /// found.
        /// </summary>
        private static String FindCleaner(JobRules jobRules, CleanerReferenceExternal cleanerReference)
        {
            if (File.Exists(cleanerReference.FileName) == true)
            {
                return cleanerReference.FileName;
            }

            IAppEnvironmentService appEnvironmentService = ZoneApplication.Current.Services.Locate<IAppEnvironmentService>();

            String filenameOnly = Path.GetFileName(cleanerReference.FileName);

            // Look in the current directory
            String cleanerPath = Path.Combine(Environment.CurrentDirectory, filenameOnly);
            if (File.Exists(cleanerPath) == true)
            {
                return cleanerPath;
            }

            // Look in the JobRules directory
            cleanerPath = jobRules.FilePath + Path.DirectorySeparatorChar + filenameOnly;
            if (File.Exists(cleanerPath) == true)
            {
                return cleanerPath;
            }

            // Look in the user Cleaners directory
            cleanerPath = appEnvironmentService.MakeUserSubDirectory(@"Cleaners") + Path.DirectorySeparatorChar + filenameOnly;
            if (File.Exists(cleanerPath) == true)
            {
                return cleanerPath;
            }

            return null;
        }

        /// <summary>
        /// Does nothing without options. Otherwise it prints the count returned by ApplyVariables
        /// against the number of options given.
        /// </summary>
        private static void ApplyJobVariables(JobRules jobRules, CommandLineParsed cmdLine)
        {
            if (cmdLine.OptionCount > 0)
            {
                Int32 modifiedVariables = ScriptJob.ApplyVariables(jobRules, cmdLine.AllOptions());

                Console.WriteLine(String.Format(@"{0} of {1} variables applied", modifiedVariables, cmdLine.OptionCount));
            }
        }

        private static void PrintCommandArgs()
        {
            // Needs the environment service, so it relies on RegisterServices having run.
            IAppEnvironmentService appEnvironmentService = ZoneApplication.Current.Services.Locate<IAppEnvironmentService>();

            Console.Write(@"'");
            Console.Write(appEnvironmentService.ExeName.ToUpper());
            Console.WriteLine(@"' usage:");
            Console.WriteLine();

            // Prints the executable name in upper case, followed by the argument pattern.
            Console.Write(appEnvironmentService.ExeName.ToUpper());
            Console.Write(@" [Job Path] /{Name}:{Value} /{Name}:{Value} ...");
            Console.WriteLine();

            Console.WriteLine("  [Job Path]\t\tThe location of the Job file to execute.");
            Console.WriteLine("  /{Name}:{Value}\tList of variables to apply to the Job before execution.");
        }

        /// <summary>
        /// Register boot services.
        /// </summary>
        private static void RegisterServices()
        {
            // The environment service must be registered before the log file is created below,
            // because the log path comes from it.
            ZoneApplication.Current.Services.RegisterService<IAppProductService, AppProductDataStreamService>(false);
            ZoneApplication.Current.Services.RegisterService<IAppFacilitiesService, AppFacilitiesService>(false);
            ZoneApplication.Current.Services.RegisterService<IAppEnvironmentService, AppEnvironmentLocalService>(false);
            ZoneApplication.Current.Services.RegisterService<IAppLicenseService, AppLicenseService>(false);
            ZoneApplication.Current.Services.RegisterService<IAppOnlineService, AppOnlineService>(false);

            // Create AppLog with File Sink
            _lfAppLog = new LogFile(ZoneApplication.Current.Services.Locate<IAppEnvironmentService>().UserDataPath);
            // The file sink takes every listed message type from Debug to Exception and writes
            // arguments and stack traces with them.
            AppLog.Output.Sinks.Add(new LogFileSink((MessageType.Debug | MessageType.Milestone | MessageType.Note | MessageType.Warning | MessageType.Error | MessageType.Issue | MessageType.Exception), (AdditionalInfo.Arguments | AdditionalInfo.Stacktrace), _lfAppLog));

            // Cached here so Main can read the license mode without locating the service again.
            _licenseService = ZoneApplication.Current.Services.Locate<IAppLicenseService>();
        }

        /// <summary>
        /// Also runs when RegisterServices failed partway, which is why the log file is checked for
        /// null before it is closed.
        /// </summary>
        private static void UnRegisterServices()
        {
            // Close AppLog Sinks
            AppLog.Output.Sinks.Clear(true);
            if (_lfAppLog != null)
            {
                _lfAppLog.Close();
                _lfAppLog = null;
            }

            // Removes the same five service interfaces that RegisterServices registered.
            ZoneApplication.Current.Services.Remove<IAppProductService>();
            ZoneApplication.Current.Services.Remove<IAppFacilitiesService>();
            ZoneApplication.Current.Services.Remove<IAppEnvironmentService>();
            ZoneApplication.Current.Services.Remove<IAppLicenseService>();
            ZoneApplication.Current.Services.Remove<IAppOnlineService>();
        }
    }
}
