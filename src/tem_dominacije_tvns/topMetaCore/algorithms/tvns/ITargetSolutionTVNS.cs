namespace topMetaCore.algorithms.tvns {
    public interface ITargetSolutionTVNS {

        /// <summary>
        /// Shakes k units away from the restricting solutions; true where it changed the solution
        /// </summary>
        bool RandomizeOk(int k, TargetSolution[] restrictingSolutions);

        /// <summary>
        /// TVNS tries this first and calls RandomizeOk only when this returns false.
        /// </summary>
        bool Randomize(int k, TargetSolution[] restrictingSolutions);

        /// <summary>
        /// Moves k units at random; true where it changed the solution
        /// </summary>
        bool Randomize(int k);
    }
}
