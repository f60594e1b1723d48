/*
 * Splits the word list in words.english.txt into one file per word length under WordsByLength,
 * then writes per-length metrics into the Metrics folder. One metric is the word count, the other
 * is the characters ordered by frequency. Finished steps are recorded as enum flags in
 * complete.txt, which is loaded at startup, so a rerun skips steps already done. setDefaults must
 * run before anything else because it turns the relative paths into absolute ones and creates
 * complete.txt with "0" for loadCompletionStatus to parse. The metric steps read the per-length
 * files, so extraction has to run before them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Dictionary
{
    class Program
    {
        static string metricsDirectory = @"/Metrics/";
        static string wordCountByLength = "WordCountByLength.txt";
        static string orderedFrequencyByLength = "OrderedFrequencyByLength.txt";

        static string wordByLengthDirectory = @"/WordsByLength/";
        /// <summary>
        /// Format pattern for the per-length file name; setDefaults prefixes it with the words
        /// folder.
        /// </summary>
        static string wordByLength = @"{0}.txt";
        static string completeFile = @"/complete.txt";
        static CompletionState completionState = CompletionState.None;

        /// <summary>
        /// Flags are ORed together, so the stored state can name several finished steps at once.
        /// </summary>
        [Flags]
        public enum CompletionState : int
        {
            None = 0,
            ExtractWordsByLength = 1,
            DetermineWordCountsByLength = 2,
            OrderedFrequencyByLength = 4,
        }

        static void Main(string[] args)
        {
            setDefaults();
            loadCompletionStatus();

            extractWordsByLength();

            determineWordCountsByLength();

            determineOrderedFrequencyByLength();
        }

        private static void determineOrderedFrequencyByLength()
        {
            // The output is rebuilt from scratch because appendFile only appends.
            if ((completionState & CompletionState.OrderedFrequencyByLength) != CompletionState.OrderedFrequencyByLength)
            {
                if (File.Exists(orderedFrequencyByLength))
                {
                    File.Delete(orderedFrequencyByLength);
                }

                foreach (string file in Directory.GetFiles(wordByLengthDirectory))
                {
                    // Counters are kept per file, so each length gets its own frequency ranking.
                    List<CharacterCounter> letterCounters = new List<CharacterCounter>();
                    int length = 0;

                    using (StreamReader stream = new StreamReader(file))
                    {
                        string content = stream.ReadToEnd().Trim().Replace("\r\n", "\n");
                        string[] words = content.Split(new char[] { '\n' });

                        if (length == 0)
                        {
                            // The length is taken from the first word, since each file holds words
                            // of a single length.
                            length = words[0].Length;
                        }

                        foreach (string word in words)
                        {
                            char[] characters = word.ToCharArray();
                            foreach (char character in characters)
                            {
                                // Each character of every word is counted, with a linear search
                                // for its existing counter.
                                CharacterCounter counter = letterCounters.Find(d => d.Character == character);
                                if (counter == null)
                                {
                                    counter = new CharacterCounter();
                                    counter.Character = character;
                                    counter.Count = 1;

                                    letterCounters.Add(counter);
                                }
                                else
                                {
                                    counter.Count = counter.Count + 1;
                                }
                            }
                        }
                    }

                    // Sorts descending by Count; the order of tied characters is not defined by
                    // List.Sort.
                    letterCounters.Sort(delegate(CharacterCounter cc0, CharacterCounter cc1)
                    {
                        return cc1.Count.CompareTo(cc0.Count);
                    });

                    string result = string.Empty;
                    foreach (CharacterCounter letterCounter in letterCounters)
                    {
                        // Concatenates characters from most to least frequent, e.g. counts e:5,
                        // a:3, t:1 give "eat".
                        result = result + letterCounter.Character;
                    }

                    // Writes lines such as "05: eat"; PadLeft turns 5 into "05" and leaves 12
                    // unchanged.
                    appendFile(orderedFrequencyByLength, length.ToString().PadLeft(2, '0') + ": " + result);
                }
            }
        }

        private static void determineWordCountsByLength()
        {
            if ((completionState & CompletionState.DetermineWordCountsByLength) != CompletionState.DetermineWordCountsByLength)
            {
                // Deleted first so reruns don't append duplicate lines to the existing counts.
                if (File.Exists(wordCountByLength))
                {
                    File.Delete(wordCountByLength);
                }

                foreach (string file in Directory.GetFiles(wordByLengthDirectory))
                {
                    using (StreamReader stream = new StreamReader(file))
                    {
                        string content = stream.ReadToEnd().Trim().Replace("\r\n", "\n");
                        string[] words = content.Split(new char[] { '\n' });
                         
                        // all files are broken down based on length of the word,
                        // therefore all words have the same length
                        int length = words[0].Length;
                        // Writes lines such as "03: 1234", the number of lines in that file.
                        appendFile(wordCountByLength, length.ToString().PadLeft(2, '0') + ": " + words.Length);
                    }
                }

                // Persists the flag so this step is skipped on the next run.
                updateCompletionState(CompletionState.DetermineWordCountsByLength);
            }
        }

        private static void extractWordsByLength()
        {
            if ((completionState & CompletionState.ExtractWordsByLength) != CompletionState.ExtractWordsByLength)
            {
                // An existing folder is emptied because appendWord appends, and leftover files
                // would duplicate words.
                if (!Directory.Exists(wordByLengthDirectory))
                {
                    Directory.CreateDirectory(wordByLengthDirectory);
                }
                else
                {
                    if ((completionState & CompletionState.ExtractWordsByLength) != CompletionState.ExtractWordsByLength)
                    {
                        // delete all files in this folder.
                        foreach (string file in Directory.GetFiles(wordByLengthDirectory))
                        {
                            File.Delete(file);
                        }
                    }
                    else
                    {
                        // we've already completed this step.
                        return;
                    }
                }

                // Read relative to the current working directory.
                using (StreamReader stream = new StreamReader("words.english.txt"))
                {
                    // Trim drops the trailing newline so Split yields no empty last entry, and
                    // CRLF is normalised to LF.
                    string content = stream.ReadToEnd().Trim().Replace("\r\n", "\n");
                    string[] words = content.Split(new char[] { '\n' });

                    // split by length first
                    foreach (string word in words)
                    {
                        // Each word is appended to the file for its length; a blank line would go
                        // to "00.txt".
                        appendWord(word);
                    }
                }

                updateCompletionState(CompletionState.ExtractWordsByLength);
            }
        }

        private static void setDefaults()
        {
            // Concatenation yields paths such as "<cwd>/Metrics/", so the leading slash is
            // intended to follow the directory.
            metricsDirectory = Environment.CurrentDirectory + metricsDirectory;
            wordCountByLength = metricsDirectory + wordCountByLength;
            orderedFrequencyByLength = metricsDirectory + orderedFrequencyByLength;

            wordByLengthDirectory = Environment.CurrentDirectory + wordByLengthDirectory;
            // The pattern becomes "<cwd>/WordsByLength/{0}.txt".
            wordByLength = wordByLengthDirectory + wordByLength;
            completeFile = Environment.CurrentDirectory + completeFile;

            if (!Directory.Exists(metricsDirectory))
            {
                Directory.CreateDirectory(metricsDirectory);
            }


            if (!File.Exists(completeFile))
            {
                // Seeds the file with "0", which Enum.Parse reads as None.
                appendFile(completeFile, "0");
            }
        }

        public static void appendWord(string word)
        {
            // Routes a word by padded length, e.g. "cat" goes to "03.txt".
            appendFile(String.Format(wordByLength, word.Length.ToString().PadLeft(2, '0')), word);
        }

        public static void updateCompletionState(CompletionState addedCompletionState)
        {
            completionState = completionState | addedCompletionState;
            if (File.Exists(completeFile))
            {
                // Deleted before writing because appendFile would otherwise add a second line.
                File.Delete(completeFile);
            }

            if (!File.Exists(completeFile))
            {
                // Writes the enum name list, e.g. value 3 becomes "ExtractWordsByLength,
                // DetermineWordCountsByLength".
                appendFile(completeFile, String.Format("{0}", completionState));
            }
        }

        private static void loadCompletionStatus()
        {
            using (StreamReader complete = new StreamReader(completeFile))
            {
                // Trim removes the newline that WriteLine added.
                string content = complete.ReadToEnd().Trim();

                // this is the ToString();
                completionState = (CompletionState) Enum.Parse(typeof(CompletionState), content, true);
            }
        }

        public static void appendFile(string file, string text)
        {
            // AppendText creates the file if it is missing, and each call adds one line.
            using (StreamWriter stream = File.AppendText(file))
            {
                stream.WriteLine(text);
                stream.Flush();
            }
        }
    }
}
