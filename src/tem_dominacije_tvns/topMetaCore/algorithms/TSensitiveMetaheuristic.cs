namespace topMetaCore.algorithms {
    public abstract class TSensitiveMetaheuristic {

        /// <summary>
        /// Call this before PrintToFile, which reports the state it leaves.
        /// </summary>
        public abstract void Optimize();

        /// <summary>
        /// Writes the result (ToString) to a file beside the input
        /// </summary>
        public abstract void PrintToFile();
    }
}
