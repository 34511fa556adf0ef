namespace topMetaCore {
    public static class Utils {

        /// <summary>
        /// Uniform shuffle (Fisher-Yates) of the first n entries of a
        /// </summary>
        public static void Shuffle(int[] a, int n) {
            // Entries at index n and beyond are never touched. An n of 0 or 1 leaves the array
            // unchanged.
            for (int i = n - 1; i > 0; i--) {
                // j lies in [0, i], so an entry may stay where it is.
                int j = RandomNumbers.NextInteger(i + 1);
                int temp = a[i];
                a[i] = a[j];
                a[j] = temp;
            }
        }
    }
}
