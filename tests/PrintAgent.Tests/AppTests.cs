/*
 * Drives the whole app as a user would. Each test makes a fresh settings folder through Harness
 * and starts the app's entry point with AppRun. It then sends typed commands such as show, type,
 * select, check and click, and checks the text that show prints for the visible windows. Every
 * test ends with Quit, which waits for the app thread to end, and tests that start the app a
 * second time do so only after that. Jobs are posted to the test server over HTTP, and printing is
 * checked through the per-queue output files that Harness.Printed reads or through an lp script
 * put first on PATH.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using PrintAgent.Core;
using Xunit;

namespace PrintAgent.Tests
{
    /// <summary>The app's jobs, driven through its windows as the typed commands do.</summary>
    public class AppTests
    {
        /// <summary>
        /// A new install has no user, so the sign-in window runs modally over the main window; show
        /// marks it "(sheet)" because it is on the stack that RunModalForWindow pushes.
        /// </summary>
        [Fact]
        public void FirstStart_SignsInOnTheSheet_ListsSites_AndReconnects()
        {
            Harness.NewInstall();
            var app = new AppRun();
            Assert.Contains("== Sign in (sheet)", app.Do("show"));
            app.Do("type SignInText " + Harness.User);
            app.Do("type PasswordText wrong");
            // The argument is the action's selector, colon included; click finds the visible
            // button wired to exactly that selector and calls the target's method exported under
            // it.
            app.Do("click SignInButton:");
            Assert.Contains("ProgressText: \"Failed. Email/Password invalid\"", app.Do("show"));
            // The rejected password must leave the install unregistered.
            Assert.False(Settings.IsRegistered);

            app.Do("type PasswordText " + Harness.Password);
            app.Do("click SignInButton:");
            var shown = app.Do("show");
            // The good password closes the sheet, and the main window fills from the server with
            // two sites, two printers and an event saying settings were opened.
            Assert.DoesNotContain("(sheet)", shown);
            Assert.Contains("comboBoxSites: \"Auckland Depot\" (selected 0) items [Auckland Depot | Wellington Store]", shown);
            Assert.Contains("items [Label_Printer | Office_Printer]", shown);
            Assert.Contains("Opened settings", shown);
            Assert.Contains("textConnectionState: \"Connected\"", shown);

            // Reconnecting adds no second set of handlers: a change of state is traced as often as before.
            var trace = Path.Combine(Settings.Folder, "trace.log");
            // Counts the Connecting-to-Connected transitions written to trace.log; it gives 0
            // while no trace file exists yet.
            int Traced() => File.Exists(trace) ? Regex.Matches(File.ReadAllText(trace), "Connecting - > Connected").Count : 0;
            var start = Traced();
            PrintConnection.Reconnect(true);
            var once = Traced() - start;
            Assert.True(once > 0);
            app.Do("click btnReconnect:");
            app.Do("click btnReconnect:");
            PrintConnection.Reconnect(true);
            // Expects 2 × once. The first and the last forced reconnect each trace once, and the
            // two clicks, made while connected, trace nothing; handlers added twice would trace
            // the last reconnect twice.
            Assert.Equal(2 * once, Traced() - start);
            Assert.Contains("textConnectionState: \"Connected\"", app.Do("show"));
            app.Quit();
            Assert.True(Settings.IsRegistered);
        }

        [Fact]
        public void CancelOnTheSheet_ClosesTheMainWindow()
        {
            Harness.NewInstall();
            var app = new AppRun();
            // The selector is matched exactly as the button's action was wired, so this string has
            // to stay as it is.
            app.Do("click CanceButton:");
            // show lists only visible windows, so the main window's title is missing once the
            // window has closed along with the sheet.
            Assert.DoesNotContain("Print Agent 2", app.Do("show"));
            app.Quit();
        }

        [Fact]
        public void Save_SendsSiteAndPrinter_AndARestartShowsThem()
        {
            // The printer starts on Office_Printer, so choosing printer 0, Label_Printer, is a
            // change the save has to send.
            Harness.Registered("Office_Printer");
            var app = new AppRun();
            app.Do("select comboBoxSites 1");
            app.Do("select comboBoxPrinters 0");
            app.Do("type textPrinterName Front desk");
            app.Do("select comboBoxOrientations 1");
            app.Do("check cbRotate on");
            app.Do("click btnSave:");
            // Quit joins the app thread, so the Settings read below hold what btnSave stored.
            app.Quit();
            Assert.Equal(11, Settings.Agent.SiteId);
            Assert.Equal("Label_Printer", Settings.Printer.PrinterPath);

            // This run is in the same process with the same XDG_CONFIG_HOME, so it starts from
            // what the first run saved: no sheet, and every choice restored.
            app = new AppRun();
            var shown = app.Do("show");
            app.Quit();
            Assert.DoesNotContain("(sheet)", shown);
            Assert.Contains("comboBoxSites: \"Wellington Store\" (selected 1)", shown);
            Assert.Contains("comboBoxPrinters: \"Label_Printer\" (selected 0)", shown);
            Assert.Contains("textPrinterName: \"Front desk\"", shown);
            Assert.Contains("comboBoxOrientations: \"Potrait\" (selected 1)", shown);
            Assert.Contains("cbRotate [x]", shown);
        }

        [Fact]
        public void PrintRequest_PrintsTheJobAndShowsTheEvent()
        {
            Harness.Registered("Label_Printer");
            // The connection is made before the app starts, and no button is clicked below, so the
            // running agent has to print the queued job on its own.
            PrintConnection.Reconnect(true);
            var app = new AppRun();
            var before = app.Do("show");
            Assert.Contains("textConnectionState: \"Connected\"", before);
            // A new Guid makes the label unique, so a match in the queue's output file can only
            // come from this job.
            var label = "^XA^FD" + Guid.NewGuid() + "^FS^XZ";
            Harness.Queue(label);
            Harness.WaitFor(() => Harness.Printed("Label_Printer").Contains(label));
            // wait runs any work posted to the main thread for half a second, so a posted event
            // row is in place before show.
            app.Do("wait 0.5");
            var after = app.Do("show");
            Assert.Contains("Printed " + label + " on Label_Printer", after);
            // The count is taken relative to the rows shown before, so earlier events don't
            // matter: 5 rows before means 6 after.
            var rows = int.Parse(Regex.Match(before, "tableViewEvents: (\\d+) rows").Groups[1].Value);
            Assert.Contains("tableViewEvents: " + (rows + 1) + " rows", after);
            app.Quit();
            Assert.Empty(Settings.Proxy.Get_PendingPrintJobs());
        }

        [Fact]
        public void Refresh_ShowsTheQueue_AndPrintPrintsIt()
        {
            Harness.Registered("Label_Printer");
            var label = "N\nA50,50,0,4,1,1,N,\"" + Guid.NewGuid() + "\"\nP1\n";
            var id = Harness.Queue(label);
            // Setting the queued time on the server's own job record makes the row's date column
            // exact: 24-Mar 14:05.
            Harness.Server.Jobs.Single(j => j.Job.Id == id).Summary.QueuedDT = new DateTime(2026, 3, 24, 14, 5, 0);
            var app = new AppRun();
            app.Do("click btnRefresh:");
            Assert.Contains("Kiwi Books | " + label + " | Te Aro, WGN | 2 | 24-Mar 14:05 | ann@example.com", app.Do("show"));
            app.Do("click btnPrint:");
            Harness.WaitFor(() => Harness.Printed("Label_Printer").Contains(label));
            // Once printed, the job must no longer be listed after a refresh.
            app.Do("click btnRefresh:");
            Assert.DoesNotContain("Kiwi Books | " + label, app.Do("show"));

            // Print pressed while another run is printing: the app waits for that run, then goes on.
            Harness.Queue(label);
            var started = Path.Combine(Settings.Folder, "lp-started");
            // The lp script marks that it started, then sleeps a second before calling the real
            // lp, so the click below lands while the first PrintQueued run is still printing.
            Harness.WithLp("touch " + started + "\nsleep 1\nexec /usr/bin/lp \"$@\"", () =>
            {
                var run = new Thread(() => new PrintManager().PrintQueued());
                run.Start();
                Harness.WaitFor(() => File.Exists(started));
                app.Do("click btnPrint:");
                run.Join();
            });
            // Both runs have ended here, and whichever printed the job, none may be left pending.
            Assert.Empty(Settings.Proxy.Get_PendingPrintJobs());
            app.Quit();
        }
    }
}
