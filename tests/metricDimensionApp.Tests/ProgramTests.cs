/*
 * Tests the built program end to end. Run starts it under dotnet as a child process and returns
 * its exit code, stdout and stderr. WriteGraph writes a temporary input file, and Line reads a
 * labelled value from the output. The tests cover a TVNS run on a star graph, usage errors, and
 * graph-file parsing by RomanDominationProblem.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace metricDimensionApp.Tests {
    public class ProgramTests {

        /// <summary>
        /// Runs the built program in a process of its own (RomanDominationSolution keeps static state)
        /// </summary>
        static (int exitCode, string output, string error) Run(params string[] args) {
            ProcessStartInfo start = new ProcessStartInfo("dotnet");
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "metricDimensionApp.dll"));
            foreach (string arg in args) {
                start.ArgumentList.Add(arg);
            }
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            using (Process process = Process.Start(start)) {
                // Stderr is read asynchronously while stdout is drained, so a full error pipe
                // cannot stall the child while the test waits on stdout.
                System.Threading.Tasks.Task<string> error = process.StandardError.ReadToEndAsync();
                string output = process.StandardOutput.ReadToEndAsync().Result;
                process.WaitForExit();
                return (process.ExitCode, output, error.Result);
            }
        }

        static string WriteGraph(string text) {
            // A fresh GUID name keeps temporary files from clashing between tests.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            File.WriteAllText(path, text);
            return path;
        }

        static string Line(string output, string name) {
            // Takes the last line that begins with the name and a colon, then drops that prefix
            // and any trailing whitespace such as a carriage return.
            return output.Split('\n').Last(l => l.StartsWith(name + ": ")).Substring(name.Length + 2).Trim();
        }

        [Fact]
        public void TvnsFindsTheRomanDominationNumberOfTheStar() {
            // vertex 1 joined to 2..7: 2 on the centre is the optimum
            int[][] edges = Enumerable.Range(2, 6).Select(v => new[] { 1, v }).ToArray();
            // Vertex and edge counts come first, then one 1-based edge per line: here "7 6", then
            // "1 2" through "1 7".
            string path = WriteGraph("7 6\n" + string.Join("\n", edges.Select(e => e[0] + " " + e[1])));

            var (exitCode, output, error) = Run("tvns", "true", "200", "100000", "10", "0.3", "10", "5", "1", path);

            Assert.True(exitCode == 0, error);
            Assert.Equal("2", Line(output, "Objective"));
            // Asserting 200 expects the run to stop on its local-optimum limit before the
            // evaluation or time limits.
            Assert.Equal("200", Line(output, "Local optima"));
            int[] y = Line(output, "Solution").Split(',').Select(int.Parse).ToArray();
            // The labels must sum to the objective, for example 2 on vertex 1 and 0 everywhere
            // else.
            Assert.Equal(2, y.Sum());
            for (int v = 0; v < 7; v++) {
                // A vertex is guarded if its own label is positive or an edge joins it to a vertex
                // labelled 2; the edges are 1-based, hence the -1.
                bool guarded = y[v] > 0 || edges.Any(e => (e[0] - 1 == v && y[e[1] - 1] == 2) || (e[1] - 1 == v && y[e[0] - 1] == 2));
                Assert.True(guarded, "vertex " + (v + 1) + " is not guarded");
            }
            // The result file is named from the input path and seed 1.
            Assert.Contains("Objective: 2", File.ReadAllText(path + ".tvns.1.txt"));
        }

        [Theory]
        [InlineData(new string[0], "algorithm type is missing")]
        [InlineData(new[] { "tvns", "true" }, "Incorrect usage: *.exe tvns")]
        [InlineData(new[] { "tem" }, "Unrecognized algorithm tem")]
        public void UsageErrorsStopTheProgramWithTheirMessage(string[] args, string message) {
            var (exitCode, _, error) = Run(args);

            Assert.NotEqual(0, exitCode);
            Assert.Contains(message, error);
        }

        [Fact]
        public void ProblemReadsOneBasedEdgesSeparatedBySpacesOrTabs() {
            // A double space, a tab, a leading space and a trailing newline must all be accepted.
            string path = WriteGraph("4  3\n1 2\n2\t3\n 4 1\n");

            romanDomination.RomanDominationProblem problem = new romanDomination.RomanDominationProblem(path);

            Assert.Equal(4, problem.NV);
            Assert.Equal(3, problem.NE);
            Assert.True(problem.A(1, 2) && problem.A(2, 1));
            // Indices are 0-based here: the edge "1 2" becomes A(0, 1), so vertex 0 neighbours
            // only 1 and 3.
            Assert.False(problem.A(0, 2));
            Assert.Equal(new[] { 1, 3 }, problem.NeighborIndices(0));
            Assert.Contains("Vertex count: 4", problem.ToString());
        }
    }
}
