/*
 * Sets up what every test stands on: a print server started once in-process on a free loopback
 * port, and a fresh agent install per test in its own settings folder. Tests build on it in
 * layers: a new install, then a signed-in one with a printer, then jobs posted over HTTP as a web
 * client would, then an lp command swapped on PATH. AppRun runs the app's entry point on a thread,
 * feeds it typed commands through Console.In and hands back what each command printed.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using PrintAgent.Core;
using PrintAgent.Models;
using PrintServer;
using Xunit;

namespace PrintAgent.Tests
{
    /// <summary>The server stand-in on a loopback port, and installs of the agent in new settings folders.</summary>
    static class Harness
    {
        /// <summary>
        /// These are credentials the test server accepts; Registered fails at once if it does not.
        /// </summary>
        public const string User = "dispatch@example.com", Password = "labels123";
        public static readonly string ServerUrl;
        public static readonly ServerState Server;

        static Harness()
        {
            // Port 0 lets the system choose a free port; the address actually bound is read from
            // Urls once the server has started.
            var app = Program.Create(new[] { "--urls", "http://127.0.0.1:0" });
            app.StartAsync().Wait();
            // The URL ends in a slash so relative paths such as api/printqueue can be appended.
            ServerUrl = app.Urls.First() + "/";
            // This is the server's own state object, so tests can change its jobs in place.
            Server = app.Services.GetRequiredService<ServerState>();
        }

        public static void NewInstall()
        {
            // Each install gets a new, empty temp folder as XDG_CONFIG_HOME.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateTempSubdirectory().FullName);
            Settings.Init();
            Settings.ServerUrl = ServerUrl;
            Settings.SaveChanges();
            // The settings are saved, then read back by a second Init, so the install starts from
            // the saved file as a later start would.
            Settings.Init();
        }

        /// <summary>A new install, signed in and saved, with a printer on a CUPS queue.</summary>
        public static PrintAgentPrinter Registered(string queue)
        {
            NewInstall();
            Assert.True(Settings.Proxy.ValidateUser(User, Password));
            Settings.UserName = User;
            Settings.Password = Password;
            Settings.SaveChanges();
            // The printer is added on the server, then RefreshPrinters runs so Settings has it
            // too; the returned printer carries the server's id.
            var printer = Settings.Proxy.Post_AddPrinter(new PrintAgentPrinter { PrinterPath = queue, Name = queue, LabelType = PrintAgentPrinter.LabelTypeEnum.ZPL_GK420D });
            Settings.RefreshPrinters();
            return printer;
        }

        /// <summary>Queues a job as the service's web app does; returns its id.</summary>
        public static int Queue(string text, int printerId = 0)
        {
            var body = JsonConvert.SerializeObject(new QueueRequest { AgentId = Settings.Agent.Id, PrinterId = printerId, Connote = text, Consignee = "Kiwi Books", SuburbState = "Te Aro, WGN", Parts = 2, QueuedBy = "Ann@Example.com", FileBinary = Encoding.ASCII.GetBytes(text) });
            using var client = new HttpClient();
            var response = client.PostAsync(ServerUrl + "api/printqueue", new StringContent(body, Encoding.UTF8, "application/json")).Result;
            // The server answers with the new job's id as text; EnsureSuccessStatusCode throws on
            // an error status, failing the test.
            return int.Parse(response.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
        }

        public static string Printed(string queue)
        {
            // Gives an empty string when nothing has written the queue's file yet.
            var file = Path.Combine("/tmp/printagent-printers", queue);
            return File.Exists(file) ? File.ReadAllText(file) : string.Empty;
        }

        /// <summary>Runs the action with an lp of the given shell script first on PATH.</summary>
        public static void WithLp(string script, Action action)
        {
            var folder = Directory.CreateTempSubdirectory().FullName;
            File.WriteAllText(Path.Combine(folder, "lp"), "#!/bin/sh\n" + script + "\n");
            // Read and execute for the owner is enough for the shell to run the script.
            File.SetUnixFileMode(Path.Combine(folder, "lp"), UnixFileMode.UserRead | UnixFileMode.UserExecute);
            var path = Environment.GetEnvironmentVariable("PATH");
            // Putting the folder first on PATH means this lp is found before the system's; the old
            // PATH comes back even if the action throws.
            Environment.SetEnvironmentVariable("PATH", folder + ":" + path);
            try { action(); }
            finally { Environment.SetEnvironmentVariable("PATH", path); }
        }

        public static void WaitFor(Func<bool> condition)
        {
            // Polls up to 200 times 100 ms, about 20 seconds, then asserts once more so a timeout
            // fails the test.
            for (var i = 0; i < 200 && !condition(); i++)
                Thread.Sleep(100);
            Assert.True(condition());
        }
    }

    /// <summary>The app started from its entry point, typed commands going in as standard input.</summary>
    sealed class AppRun : TextReader
    {
        /// <summary>
        /// Each wait for the app fails the test after this long.
        /// </summary>
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(60);
        readonly BlockingCollection<string> lines = new BlockingCollection<string>();
        /// <summary>
        /// Released each time the app reads a line, that is, each time it is ready for the next
        /// command.
        /// </summary>
        readonly SemaphoreSlim asked = new SemaphoreSlim(0);
        readonly StringWriter output = new StringWriter();
        readonly Thread thread;

        public AppRun()
        {
            // Console input and output are replaced for the whole process, so a new AppRun takes
            // them over from any earlier one.
            Console.SetIn(this);
            Console.SetOut(output);
            // Runs the app assembly's entry point on its own thread, which ends when the app
            // quits.
            thread = new Thread(() => typeof(PrintAgent2.AppDelegate).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] }));
            thread.Start();
        }

        public override string ReadLine()
        {
            asked.Release();
            return lines.Take();
        }

        /// <summary>Runs one command and returns what it printed.</summary>
        public string Do(string command)
        {
            // Waits until the app asks for a line, then notes where this command's output starts.
            Assert.True(asked.Wait(Timeout));
            var start = output.GetStringBuilder().Length;
            lines.Add(command);
            // The app reads again only after the command has run, because its reader waits for
            // each command to finish; releasing gives that signal back for the next Do or Quit.
            Assert.True(asked.Wait(Timeout));
            asked.Release();
            return output.ToString().Substring(start);
        }

        public void Quit()
        {
            Assert.True(asked.Wait(Timeout));
            lines.Add("quit");
            // Waits for the entry point to return.
            Assert.True(thread.Join(Timeout));
        }
    }
}
