/*
 * Base for candidate solutions that holds fitness, objective and feasibility, and counts
 * evaluations in one static total shared by all instances. Encoding, distances, random start,
 * shaking support and local search are left to subclasses. TVNS copies solutions through Copy and
 * stops on the shared count.
 */
namespace topMetaCore {
    public abstract class TargetSolution {

        /// <summary>
        /// Evaluations of all solutions so far: the count that an algorithm stops on
        /// </summary>
        internal static int evaluationCount = 0;

        /// <summary>
        /// Null until a fitness is set; the lifted comparisons in TVNS.IsBetter treat a null
        /// fitness as never better.
        /// </summary>
        protected internal double? fitnessValue = null;
        protected internal double objectiveValue;
        protected internal bool feasible;

        public void Evaluate() {
            // Counted before FitnessFunction runs, whose return value is discarded here; nothing
            // in this class resets the total.
            evaluationCount++;
            FitnessFunction();
        }

        public virtual void CopyTo(TargetSolution destination) {
            destination.fitnessValue = this.fitnessValue;
            destination.objectiveValue = this.objectiveValue;
            destination.feasible = this.feasible;
        }

        public abstract TargetSolution Copy();

        public abstract double FitnessFunction();

        public abstract void OverrideSolution();

        public abstract double[] SolutionDoubleArray();

        public abstract double SolutionDoubleArrayDistance(double[] arr1, double[] arr2);

        public abstract string SolutionCode();

        public abstract void RecalculateSolutionCode();

        public abstract string RawSolutionCode();

        public abstract void RandomInit();

        public abstract void LocalSearch();

        public abstract double SolutionCodeDistance(TargetSolution solution);

        public abstract double DistanceNormalizer();
    }
}
