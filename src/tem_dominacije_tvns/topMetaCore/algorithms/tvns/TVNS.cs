/*
 * Runs a variable neighbourhood search from the initial solution. Each round copies the current
 * solution, shakes it k units away from remembered local optima within mdMax where possible,
 * applies local search and stores the result in a memory of at most mMax solutions. An improvement
 * becomes current and resets k to 1; otherwise k cycles up to kMax. The loop ends on the
 * local-optimum, evaluation or time limit, and ToString and PrintToFile then report the final
 * solution.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace topMetaCore.algorithms.tvns {
    /// <summary>
    /// Variable neighbourhood search that shakes away from the local optima it remembers
    /// </summary>
    public class TVNS<T> : TSensitiveMetaheuristic where T : TargetSolution, ITargetSolutionTVNS {

        bool minimization;
        int maxEvaluation;
        int maxTime;
        double dMax;
        int mMax;
        int mdMax;
        int randomSeed;
        int maxLocalOptima;
        TargetProblem problem;

        T current;
        int localOptimaCount;
        double seconds;

        public TVNS(bool minimization, int maxEvaluation, int maxTime, double dMax, int mMax, int mdMax,
            int randomSeed, int maxLocalOptima, T init, TargetProblem problem) {
            this.minimization = minimization;
            this.maxEvaluation = maxEvaluation;
            this.maxTime = maxTime;
            this.dMax = dMax;
            this.mMax = mMax;
            this.mdMax = mdMax;
            this.randomSeed = randomSeed;
            this.maxLocalOptima = maxLocalOptima;
            this.current = init;
            this.problem = problem;
        }

        public override void Optimize() {
            Stopwatch stopwatch = Stopwatch.StartNew();
            List<T> memory = new List<T>();
            memory.Add((T)this.current.Copy());
            // At least 1; for example, a dMax of 0.3 and a normalizer of 7 give (int)2.1 = 2.
            int kMax = Math.Max(1, (int)(this.dMax * this.current.DistanceNormalizer()));
            int k = 1;
            this.localOptimaCount = 0;

            // The evaluation count is a static total, so evaluations made earlier in the same
            // process count toward maxEvaluation.
            while (this.localOptimaCount < this.maxLocalOptima
                && TargetSolution.evaluationCount < this.maxEvaluation
                && stopwatch.Elapsed.TotalSeconds < this.maxTime) {
                T candidate = (T)this.current.Copy();

                List<TargetSolution> restricting = new List<TargetSolution>();
                for (int i = 0; i < memory.Count; i++) {
                    // Only remembered optima within mdMax of the copy restrict the shake; the
                    // memory also holds the initial solution.
                    if (candidate.SolutionCodeDistance(memory[i]) <= this.mdMax) {
                        restricting.Add(memory[i]);
                    }
                }

                bool shaken = false;
                if (restricting.Count > 0) {
                    TargetSolution[] restrictingSolutions = restricting.ToArray();
                    // RandomizeOk runs only when Randomize returns false; if both fail or no
                    // memory entry is close enough, the unrestricted shake below is used and its
                    // result ignored.
                    shaken = candidate.Randomize(k, restrictingSolutions)
                        || candidate.RandomizeOk(k, restrictingSolutions);
                }
                if (!shaken) {
                    candidate.Randomize(k);
                }

                candidate.LocalSearch();
                // Every round counts as one local optimum, whether it improves or not.
                this.localOptimaCount++;
                memory.Add((T)candidate.Copy());
                // Dropping the oldest entry keeps the memory at mMax solutions once it is full.
                if (memory.Count > this.mMax) {
                    memory.RemoveAt(0);
                }

                // Ties keep the current solution and advance k.
                if (IsBetter(candidate, this.current)) {
                    this.current = candidate;
                    k = 1;
                } else {
                    // Cycles k through 1..kMax; with kMax 3, repeated failures give 2, 3, 1, 2.
                    k = k % kMax + 1;
                }
            }

            this.current.OverrideSolution();
            this.seconds = stopwatch.Elapsed.TotalSeconds;
        }

        private bool IsBetter(T a, T b) {
            if (this.minimization) {
                // Lifted nullable comparison: if either fitness is null, the result is false.
                return a.fitnessValue < b.fitnessValue;
            }
            return a.fitnessValue > b.fitnessValue;
        }

        public override void PrintToFile() {
            // The name is the input path plus .tvns.<seed>.txt, so runs with different seeds write
            // separate files.
            File.WriteAllText(this.problem.path + ".tvns." + this.randomSeed + ".txt", ToString());
        }

        public override string ToString() {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Algorithm: TVNS");
            sb.AppendLine("Minimization: " + this.minimization);
            sb.AppendLine("Max local optima: " + this.maxLocalOptima);
            sb.AppendLine("Max evaluation: " + this.maxEvaluation);
            sb.AppendLine("Max time (s): " + this.maxTime);
            sb.AppendLine("dMax: " + this.dMax);
            sb.AppendLine("mMax: " + this.mMax);
            sb.AppendLine("mdMax: " + this.mdMax);
            sb.AppendLine("Random seed: " + this.randomSeed);
            sb.AppendLine(this.problem.ToString());
            sb.AppendLine("Objective: " + this.current.objectiveValue);
            sb.AppendLine("Feasible: " + this.current.feasible);
            sb.AppendLine("Fitness: " + this.current.fitnessValue);
            sb.AppendLine("Solution: " + this.current.RawSolutionCode());
            sb.AppendLine("Local optima: " + this.localOptimaCount);
            sb.AppendLine("Evaluations: " + TargetSolution.evaluationCount);
            sb.Append("Time (s): " + this.seconds);
            return sb.ToString();
        }
    }
}
