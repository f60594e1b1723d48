/*
 * End-to-end tests that write a word list into a temporary folder, start the built Dictionary.dll
 * through the dotnet host with that folder as its working directory, and check the files it leaves
 * under WordsByLength and Metrics. Each test either gets a fresh folder from run or passes one
 * back in to test resuming, where complete.txt names the steps already finished. Metrics files are
 * sorted before comparing.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace Dictionary.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void SplitsWordsIntoOneFilePerLength()
        {
            string folder = run("cat\nmouse\ndog\nbird\nant\n");

            Assert.Equal(new[] { "cat", "dog", "ant" }, File.ReadAllLines(Path.Combine(folder, "WordsByLength", "03.txt")));
            Assert.Equal(new[] { "bird" }, File.ReadAllLines(Path.Combine(folder, "WordsByLength", "04.txt")));
            Assert.Equal(new[] { "mouse" }, File.ReadAllLines(Path.Combine(folder, "WordsByLength", "05.txt")));

            // Windows line endings
            folder = run("cat\r\ndog\r\n");

            // Only 03.txt appears, so the carriage return is not counted in a word's length;
            // otherwise "cat\r" would land in 04.txt.
            Assert.Equal(new[] { "03.txt" }, Directory.GetFiles(Path.Combine(folder, "WordsByLength")).Select(Path.GetFileName));
        }

        [Fact]
        public void CountsWordsByLength()
        {
            string folder = run("cat\nmouse\ndog\nant\n");

            Assert.Equal(new[] { "03: 3", "05: 1" }, sortedLines(folder, "WordCountByLength.txt"));
        }

        [Fact]
        public void OrdersLettersByFrequencyForEachLength()
        {
            // length 3: y 5 times, z 3 times, x once
            string folder = run("xyy\naa\nzyy\nzzy\n");

            Assert.Equal(new[] { "02: a", "03: yzx" }, sortedLines(folder, "OrderedFrequencyByLength.txt"));
        }

        [Fact]
        public void SecondRunSkipsCompletedSteps()
        {
            string folder = run("cat\ndog\n");
            // The second run adds mouse, but complete.txt already names the first two steps, so no
            // 05.txt or 05 count is produced.
            run("cat\ndog\nmouse\n", folder);

            Assert.Equal(new[] { "03.txt" }, Directory.GetFiles(Path.Combine(folder, "WordsByLength")).Select(Path.GetFileName));
            Assert.Equal(new[] { "03: 2" }, sortedLines(folder, "WordCountByLength.txt"));
            Assert.Equal("ExtractWordsByLength, DetermineWordCountsByLength", File.ReadAllText(Path.Combine(folder, "complete.txt")).Trim());
            // The ordering step yields one line, since only length 3 exists among the extracted
            // words.
            Assert.Single(sortedLines(folder, "OrderedFrequencyByLength.txt"));
        }

        [Fact]
        public void RunAfterInterruptedExtractionStartsItOver()
        {
            string folder = Directory.CreateTempSubdirectory("dictionary-").FullName;
            Directory.CreateDirectory(Path.Combine(folder, "WordsByLength"));
            File.WriteAllText(Path.Combine(folder, "WordsByLength", "03.txt"), "cat\n");
            // A leftover 03.txt with a complete.txt that does not name ExtractWordsByLength looks
            // like an interrupted extraction.
            File.WriteAllText(Path.Combine(folder, "complete.txt"), "0\n");
            run("cat\ndog\n", folder);

            // The file is rebuilt rather than appended to, so cat is not listed twice.
            Assert.Equal(new[] { "cat", "dog" }, File.ReadAllLines(Path.Combine(folder, "WordsByLength", "03.txt")));
        }

        // writes words.english.txt into the folder (a new temp folder if none) and runs the program there
        private static string run(string words, string folder = null)
        {
            if (folder == null)
            {
                folder = Directory.CreateTempSubdirectory("dictionary-").FullName;
            }

            File.WriteAllText(Path.Combine(folder, "words.english.txt"), words);

            ProcessStartInfo start = new ProcessStartInfo("dotnet");
            // The program is loaded from the test's own output folder.
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Dictionary.dll"));
            start.WorkingDirectory = folder;

            using (Process process = Process.Start(start))
            {
                process.WaitForExit();
                // A nonzero exit code fails the test here, before any output file is read.
                Assert.Equal(0, process.ExitCode);
            }

            return folder;
        }

        // Directory.GetFiles has no fixed order, so neither have the metrics lines
        private static string[] sortedLines(string folder, string metricsFile)
        {
            return File.ReadAllLines(Path.Combine(folder, "Metrics", metricsFile)).OrderBy(line => line, StringComparer.Ordinal).ToArray();
        }
    }
}
