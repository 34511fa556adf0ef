/*
 * Base for a problem read from an input file; its stored path also names the result file that TVNS
 * writes.
 */
namespace topMetaCore {
    public abstract class TargetProblem {

        protected internal string path;

        public TargetProblem(string inputFile) {
            this.path = inputFile;
        }

        protected abstract void LoadFromFile();

        public abstract int Dimension();

        public override string ToString() {
            return "Input file: " + this.path;
        }
    }
}
