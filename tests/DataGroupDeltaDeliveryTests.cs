/*
 * Runs the built program and checks its output: each group's first commit arrives as a full event
 * with id 0, then a second round arrives with id 1. AUD and GBP come back as deltas holding only
 * the changed properties, and EUR comes back in full. Without arguments, the program must print
 * its usage and exit with 1.
 */
namespace com.lanritro.nirvana.apps
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using Xunit;

    /// <summary>
    /// Runs the built program in its own process, as a user runs it, and reads its output and exit code.
    /// </summary>
    public class DataGroupDeltaDeliveryTests
    {
        private static (int exitCode, String output) run(params String[] args)
        {
            ProcessStartInfo info = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
            info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "DataGroupDeltaDelivery.dll"));
            foreach (String arg in args)
            {
                info.ArgumentList.Add(arg);
            }
            using Process process = Process.Start(info);
            // Standard output is read to its end before WaitForExit, so the child cannot block on
            // a full pipe while the test waits for it to exit.
            String output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return (process.ExitCode, output);
        }

        [Fact]
        public void commitsFullEventsThenDeltas()
        {
            (int exitCode, String output) = run("nsp://localhost:9000", "1");
            Assert.Equal(0, exitCode);
            // Each event printed starts with its group's line.
            String[] events = output.Split("Group : ").Skip(1).ToArray();
            // Six events means three groups committed twice each; the first piece of the split is
            // the text before the first group line and was skipped.
            Assert.Equal(6, events.Length);
            String[] groups = { "AUDGroup", "GBPGroup", "EURGroup" };
            for (int i = 0; i < 3; i++)
            {
                // The group names are checked in order: the first round is AUD, GBP, EUR with id
                // 0, and the second round repeats that order with id 1.
                Assert.StartsWith(groups[i] + "\nEvent id : 0\n", events[i]);
                Assert.StartsWith(groups[i] + "\nEvent id : 1\n", events[i + 3]);
                Assert.Contains("Is Delta : False", events[i]);
                foreach (String name in new[] { "bid", "offer", "desc", "time" })
                {
                    Assert.Contains("\n" + name + " : ", events[i]);
                }
            }
            Assert.Contains("Is Delta : True", events[3]);
            // The AUD delta holds just bid and name, and this exact sequence also shows that no
            // other property sits between them.
            Assert.Contains("\nbid : 0.7999\nname : Jordan\n", events[3]);
            Assert.DoesNotContain("desc : ", events[3]);
            Assert.DoesNotContain("offer : ", events[3]);
            Assert.Contains("Is Delta : True", events[4]);
            Assert.Contains("\nbid : 1.67888\noffer : 1.567\ntime : ", events[4]);
            Assert.DoesNotContain("desc : ", events[4]);
            // EUR's second event is not a delta, so it carries desc again even though desc was not
            // changed.
            Assert.Contains("Is Delta : False", events[5]);
            Assert.Contains("\ndesc : Euro\n", events[5]);
        }

        [Fact]
        public void printsUsageWithoutArguments()
        {
            (int exitCode, String output) = run();
            Assert.Equal(1, exitCode);
            Assert.Contains("DataGroupDeltaDelivery <rname> [count]", output);
        }
    }
}
