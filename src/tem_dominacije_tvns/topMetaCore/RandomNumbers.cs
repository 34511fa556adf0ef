using System;

namespace topMetaCore {
    /// <summary>
    /// The one source of randomness, so that a seed repeats a run
    /// </summary>
    public static class RandomNumbers {

        static Random random = new Random();

        /// <summary>
        /// Replaces the generator, so every later draw repeats for the same seed; call it before
        /// any random step.
        /// </summary>
        public static void Create(int seed) {
            random = new Random(seed);
        }

        /// <summary>
        /// Integer in [0, n)
        /// </summary>
        public static int NextInteger(int n) {
            return random.Next(n);
        }

        public static bool NextBool() {
            return random.Next(2) == 1;
        }
    }
}
