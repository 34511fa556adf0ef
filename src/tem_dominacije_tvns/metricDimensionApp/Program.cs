/*
 * Reads an algorithm name and its settings from the command line, loads a graph problem from a
 * file, builds a random initial solution and runs the TVNS search on it, then writes the result to
 * a file and to the console. Only "tvns" is accepted, and any other name or a wrong argument count
 * throws before any work is done.
 */
using System;
using topMetaCore;
using topMetaCore.algorithms;
using topMetaCore.algorithms.tvns;

namespace metricDimensionApp {
    class Program {
        static void Main(string[] args) {
            if (args.Length < 1) {
                throw new Exception("Incorrect usage, algorithm type is missing [tvns/tem/tsa]");
            }
            string type = args[0];

            TSensitiveMetaheuristic tm = null;

            switch (type) {
                case "tvns":
                    // Exactly ten arguments are needed: the algorithm name plus nine settings in
                    // the fixed order shown in the message below.
                    if (args.Length != 10) {
                        throw new Exception("Incorrect usage: *.exe tvns [minimization] [maxLocalOptima] [maxEvaluation] [maxTime] [dMax] [mMax] [mdMax] [randomSeed] [path]");
                    }

                    bool minimization = Convert.ToBoolean(args[1]);
                    int maxLocalOptima = Convert.ToInt32(args[2]);
                    int maxEvaluation = Convert.ToInt32(args[3]);
                    int maxTime = Convert.ToInt32(args[4]);
                    double dMax = Convert.ToDouble(args[5]);
                    int mMax = Convert.ToInt32(args[6]);
                    int mdMax = Convert.ToInt32(args[7]);
                    int randomSeed = Convert.ToInt32(args[8]);
                    string path = args[9];
                    // Seeding must come before RandomInit, which draws from RandomNumbers, so that
                    // a given seed reproduces the same run.
                    RandomNumbers.Create(randomSeed);

                    romanDomination.RomanDominationProblem tp = new romanDomination.RomanDominationProblem(path);
                    romanDomination.RomanDominationSolution init = new romanDomination.RomanDominationSolution(tp);

                    init.RandomInit();

                    tm = new TVNS<romanDomination.RomanDominationSolution>(
                        minimization, maxEvaluation, maxTime, dMax, mMax, mdMax, randomSeed, maxLocalOptima, init, tp);
                    break;
                default:
                    throw new Exception("Unrecognized algorithm " + type);
            }
            tm.Optimize();
            tm.PrintToFile();
            Console.WriteLine(tm.ToString());
        }
    }
}
