/*
 * Exercises Settings, PrintConnection and PrintManager directly against the test server from
 * Harness, without the app's windows. Each test first makes a fresh install, usually signed in
 * with a printer. It then changes settings, server data or the lp on PATH, and checks stored
 * values, the server's pending jobs, raised events and traced text. The Reconnect test restores
 * the server URL and removes its handler at the end, because PrintConnection's event is static and
 * later tests share it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using PrintAgent.Core;
using PrintAgent.Models;
using Xunit;

namespace PrintAgent.Tests
{
    /// <summary>Rules and error paths of the Core that the app's jobs rest on.</summary>
    public class CoreTests
    {
        [Fact]
        public void Init_KeepsStoredValues_AndTracesAnUnreachableServer()
        {
            Harness.Registered("Label_Printer");
            var uid = Settings.UId;
            Settings.StartMinimised = true;
            // Port 1 on loopback gives a server that can't be reached, so the next Init's sign-in
            // with the stored user fails.
            Settings.ServerUrl = "http://localhost:1/";
            Settings.SaveChanges();

            Settings.Init();
            // Values saved to the settings file survive the failed sign-in; only the signed-in
            // state and the printer are lost.
            Assert.Equal(uid, Settings.UId);
            Assert.True(Settings.StartMinimised);
            Assert.Equal(Harness.User, Settings.UserName);
            Assert.False(Settings.IsRegistered);
            Assert.Null(Settings.Printer);
            Assert.Contains("Failed to sign in with the stored user", File.ReadAllText(Path.Combine(Settings.Folder, "trace.log")));
        }

        [Fact]
        public void Server_RefusesASiteOfAnotherUser_AndCallsWithoutSignIn()
        {
            Harness.Registered("Label_Printer");
            Settings.CurrentSiteId = 20;
            // The server rejects a site the user doesn't own with an error status, and the agent's
            // site stays 10.
            Assert.Throws<HttpRequestException>(() => Settings.SaveChanges_Site());
            Assert.Equal(10, Settings.Agent.SiteId);

            Harness.NewInstall();
            // With no user signed in, the server call throws instead of returning an empty list.
            Assert.Throws<HttpRequestException>(() => Settings.Proxy.Get_UserSites());
        }

        [Fact]
        public void PrintQueued_KeepsAFailedJobPending_AndLogsIt()
        {
            var good = Harness.Registered("Label_Printer");
            // This printer is on a CUPS queue that doesn't exist, so lp fails for its job.
            var missing = Settings.Proxy.Post_AddPrinter(new PrintAgentPrinter { PrinterPath = "No_Such_Queue", Name = "gone" });
            Settings.RefreshPrinters();
            var events = new List<string>();
            Settings.EventLogsChanged += list => events.Add(list.Last().Message);
            // The failing job is queued first, so the good one still printing shows that a failure
            // doesn't end the run.
            var failed = Harness.Queue("lost-" + Guid.NewGuid(), missing.Id);
            var printed = Harness.Queue("kept-" + Guid.NewGuid(), good.Id);

            new PrintManager().PrintQueued();
            // Only the failed job is left pending.
            Assert.Equal(new[] { failed }, Settings.Proxy.Get_PendingPrintJobs().Select(j => j.Id));
            Assert.Contains(events, e => e.StartsWith("Failed to print lost-"));
            Assert.Contains(events, e => e.StartsWith("Printed kept-"));
        }

        [Fact]
        public void PrintQueued_SendsLabelsRaw_AndDocumentsWithTheirOrientation()
        {
            Harness.Registered("Label_Printer");
            var log = Path.Combine(Directory.CreateTempSubdirectory().FullName, "lp.log");
            // Each row holds a label type, an orientation, a rotate flag and the lp option
            // expected. The raw label type ignores orientation and rotate. The others get the IPP
            // orientation-requested values 3 for portrait and 4 for landscape, or with rotate 5
            // for reverse landscape and 6 for reverse portrait.
            var jobs = new[] {
                (PrintAgentPrinter.LabelTypeEnum.EPL_LP2844, PrintAgentPrinter.OrientationEnum.Potrait, true, "raw"),
                (PrintAgentPrinter.LabelTypeEnum.PDF, PrintAgentPrinter.OrientationEnum.Potrait, false, "orientation-requested=3"),
                (PrintAgentPrinter.LabelTypeEnum.PNG, PrintAgentPrinter.OrientationEnum.Landscape, false, "orientation-requested=4"),
                (PrintAgentPrinter.LabelTypeEnum.A5A4, PrintAgentPrinter.OrientationEnum.Landscape, true, "orientation-requested=5"),
                (PrintAgentPrinter.LabelTypeEnum.PDF, PrintAgentPrinter.OrientationEnum.Potrait, true, "orientation-requested=6"),
            };
            foreach (var (type, orientation, rotate, _) in jobs)
            {
                var printer = Settings.Proxy.Post_AddPrinter(new PrintAgentPrinter { PrinterPath = "Label_Printer", LabelType = type, Orientation = orientation, Rotate = rotate });
                Harness.Queue("job", printer.Id);
            }
            Settings.RefreshPrinters();

            // The lp script appends its arguments as one line per call, so the log holds one line
            // per job in queue order, for example "-d Label_Printer -o raw".
            Harness.WithLp("echo \"$@\" >> " + log, () => new PrintManager().PrintQueued());
            Assert.Equal(jobs.Select(j => "-d Label_Printer -o " + j.Item4), File.ReadAllLines(log));
        }

        [Fact]
        public void Reconnect_ReportsAFailure_ThenConnectsOnce()
        {
            Harness.Registered("Label_Printer");
            var changes = new List<string>();
            // Records every state change as from>to.
            StatusChangingHandler handler = (from, to) => changes.Add(from + ">" + to);
            PrintConnection.StatusChanging += handler;
            try
            {
                Settings.ServerUrl = "http://localhost:1/";
                // A forced reconnect to the unreachable port ends Disconnected.
                PrintConnection.Reconnect(true);
                Assert.Equal("Disconnected", PrintConnection.CurrentConnectionState);
                Assert.Equal("Connecting>Disconnected", changes.Last());

                Settings.ServerUrl = Harness.ServerUrl;
                PrintConnection.Reconnect(false);
                Assert.Equal("Connected", PrintConnection.CurrentConnectionState);
                Assert.Equal(new[] { "Disconnected>Connecting", "Connecting>Connected" }, changes.Skip(changes.Count - 2));
                PrintConnection.Reconnect(false);
                // 4 changes: two for each of the first two reconnects, while the third, made while
                // connected, changes nothing.
                Assert.Equal(4, changes.Count);
            }
            finally
            {
                PrintConnection.StatusChanging -= handler;
            }
        }
    }
}
