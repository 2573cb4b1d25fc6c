/*
 * Checks the viewer's sample-file reader by reflection: each test writes tab-separated text into
 * its own temporary directory, invokes the reader's static load method and compares the header
 * parts and samples it returns. Other tests call the reader's usage-code mapping and its save
 * method directly. The constructor makes the directory and Dispose deletes it with all its files,
 * so f.txt and mod.txt never outlive one test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using TqData3DVis;
using Xunit;

namespace SuiteTests.TqData3DVis
{
    /// <summary>
    /// The sample file rules: reading (header checks, value columns, state codes, order) and the
    /// saving of the marked states.
    /// </summary>
    public class SampleFileRulesTests : IDisposable
    {
        /// <summary>
        /// The reader type is looked up by full name in Form1's assembly, and every call goes
        /// through GetMethod and Invoke, so a renamed type or method fails at run time here, not at
        /// compile time.
        /// </summary>
        private static readonly Type Rdr = typeof(Form1).Assembly.GetType("TqData3DVis.TsvFileRdr");
        /// <summary>
        /// A fresh GUID per test instance keeps the directories of separate tests apart.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "tqrules_" + Guid.NewGuid().ToString("N"));

        public SampleFileRulesTests()
        {
            Directory.CreateDirectory(m_dir);
        }

        public void Dispose()
        {
            Directory.Delete(m_dir, true);
        }

        /// <summary>
        /// As the tests read it, the first line holds the version, the count of header lines (5, so
        /// "extra header line" is the last one skipped) and the file title; then come the column
        /// titles, one type code per column and the category names. The codes make Cat the
        /// category, A and B values, Idx the index, Use the usage code and Name the title.
        /// </summary>
        private const string Header = "1.0\t5\tTitle\nCat\tA\tB\tIdx\tUse\tName\n0\t1\t2\t4\t5\t9\nc0\tc1\tc2\nextra header line\n";

        /// <summary>
        /// Reflection writes out values back into the args array, so titles, categories, title and
        /// samples are read from slots 2 to 5 after the call; slot 1 goes in as null and is not
        /// read.
        /// </summary>
        private List<CatSample> Load(string text, out string[] titles, out string[] categories, out string title)
        {
            string path = Path.Combine(m_dir, "f.txt");
            File.WriteAllText(path, text);
            object[] args = { path, null, null, null, null, null };
            try
            {
                Rdr.GetMethod("LoadTQSamplesFromTextFile").Invoke(null, args);
            }
            catch (TargetInvocationException e)
            {
                // Unwrapping lets Assert.Throws see the reader's own FormatException rather than
                // the reflection wrapper.
                throw e.InnerException;
            }
            titles = (string[])args[2];
            categories = (string[])args[3];
            title = (string)args[4];
            return (List<CatSample>)args[5];
        }

        private List<CatSample> Load(string text)
        {
            string[] t, c; string s;
            return Load(text, out t, out c, out s);
        }

        [Fact]
        public void ReadsHeaderValuesAndStatesInFileOrderWhenSorted()
        {
            string[] titles, categories; string title;
            // Rows already run by category, then index (1/1, 1/2, 2/1), so ordering keeps them as
            // written and their order indices are 0, 1, 2; the blank line takes no index.
            List<CatSample> samples = Load(Header + "1\t1.5\t2.5\t1\t21\tfirst\n\n1\t3.5\t4.5\t2\t23\tsecond\n2\t5\t6\t1\t7\tthird\n",
                                           out titles, out categories, out title);

            Assert.Equal("Title", title);
            Assert.Equal(new[] { "Cat", "A", "B", "Idx", "Use", "Name" }, titles);
            Assert.Equal(new[] { "c0", "c1", "c2" }, categories);
            Assert.Equal(3, samples.Count); // the line with an empty first field is no sample
            Assert.Equal(new[] { 1.5f, 2.5f }, samples[0].FpParameterVals);
            Assert.Equal(StandardStates.Validation, samples[0].SampleState);
            Assert.Equal(OrigUsageStates.Validation2, samples[0].OrigUsageState);
            Assert.Equal(StandardStates.Ignored, samples[1].SampleState);
            Assert.Equal(StandardStates.OtherFixed, samples[2].SampleState);
            Assert.Equal(new[] { 0, 1, 2 }, samples.ConvertAll(s => s.OrigOrderIndx));
            Assert.Equal("second", samples[1].StdTitle);
        }

        [Fact]
        public void UnsortedSamplesAreOrderedByCategoryThenIndexAndKeepTheirFileOrder()
        {
            // As category/index the rows are a 2/1, b 1/2, c 1/1, d 1/1. Ordering gives c and d
            // (tied, kept in file order), then b, then a, and their file positions 2, 3, 1, 0 go
            // with them.
            List<CatSample> samples = Load(Header + "2\t1\t1\t1\t0\ta\n1\t1\t1\t2\t0\tb\n1\t1\t1\t1\t0\tc\n1\t1\t1\t1\t0\td\n");

            Assert.Equal(new[] { "c", "d", "b", "a" }, samples.ConvertAll(s => s.StdTitle));
            Assert.Equal(new[] { 2, 3, 1, 0 }, samples.ConvertAll(s => s.OrigOrderIndx));
        }

        [Fact]
        public void WithoutAnIndexColumnSamplesAreNumberedFromOne()
        {
            // Four header lines and no title; with types 0, 1, 2 only, there is no index or usage
            // column, so indices count from 1 and the first sample starts as Calibration.
            List<CatSample> samples = Load("1\t4\nCat\tA\tB\n0\t1\t2\nc0\n0\t1\t2\n0\t3\t4\n");

            Assert.Equal(new uint[] { 1, 2 }, samples.ConvertAll(s => s.SampleIndx));
            Assert.Equal(StandardStates.Calibration, samples[0].SampleState);
        }

        [Theory]
        [InlineData("1.0\t3\n")]                      // fewer than the four header lines
        [InlineData("x\t4\n")]                        // no version
        [InlineData("1.0\t4\nA\tB\n0\t1\t2\nc\n")]    // two titles for three column types
        [InlineData("1.0\t4\nA\tB\n0\t1\nc\n0\t1\t2\n")] // a data line with a column too many
        public void MalformedFilesAreRefused(string text)
        {
            Assert.Throws<FormatException>(() => Load(text));
        }

        [Theory]
        [InlineData(OrigUsageStates.Calibration1, StandardStates.Calibration)]
        [InlineData(OrigUsageStates.Calibration2, StandardStates.Calibration)]
        [InlineData(OrigUsageStates.Validation1, StandardStates.Validation)]
        [InlineData(OrigUsageStates.Validation2, StandardStates.Validation)]
        [InlineData(OrigUsageStates.Ignored1, StandardStates.Ignored)]
        [InlineData(OrigUsageStates.Ignored2, StandardStates.Ignored)]
        [InlineData(OrigUsageStates.Correction1, StandardStates.OtherFixed)]
        [InlineData(OrigUsageStates.Target2, StandardStates.OtherFixed)]
        public void FileUsageCodesMapToViewerStates(OrigUsageStates code, StandardStates state)
        {
            Assert.Equal(state, (StandardStates)Rdr.GetMethod("UsageState2Internal").Invoke(null, new object[] { code }));
        }

        [Fact]
        public void SavingWritesFileOrderAndKeepsCodesOfTheSameState()
        {
            string path = Path.Combine(m_dir, "mod.txt");
            // Samples are listed out of file order, each pairing a file code with a current state;
            // the save must write them by their order field.
            CatSample[] samples = {
                Sample(2, 30, OrigUsageStates.Calibration2, StandardStates.Ignored),
                Sample(0, 10, OrigUsageStates.Ignored2, StandardStates.Ignored),
                Sample(1, 20, OrigUsageStates.Calibration2, StandardStates.Calibration),
                Sample(3, 40, OrigUsageStates.Calibration1, StandardStates.Validation),
                Sample(4, 50, OrigUsageStates.Validation2, StandardStates.Calibration),
                Sample(5, 60, OrigUsageStates.Target1, StandardStates.OtherFixed),
            };
            Rdr.GetMethod("SaveModTQSamplesToTextFile").Invoke(null, new object[] { path, samples });

            // Rows whose state still matches their code keep it (10 keeps Ignored2 as 23, 20 keeps
            // Calibration2 as 20); rows whose state changed get another code, so 30, also
            // Calibration2 but now Ignored, is written with 3.
            Assert.Equal(new[] { "10\t1\t23", "20\t1\t20", "30\t1\t3", "40\t1\t1", "50\t1\t0", "60\t1\t7" }, File.ReadAllLines(path));

            File.WriteAllText(path, "old");
            // An empty array writes nothing: the "old" content survives.
            Rdr.GetMethod("SaveModTQSamplesToTextFile").Invoke(null, new object[] { path, new CatSample[0] });
            Assert.Equal("old", File.ReadAllText(path));
        }

        private static CatSample Sample(int order, uint index, OrigUsageStates code, StandardStates state)
        {
            // No values, zero for the second argument and empty strings, so samples differ only in
            // order, index, state and code.
            return new CatSample(order, 0, index, new float[0], StandardTypes.Transfer, state, code, "", "");
        }
    }
}
