/*
 * Checks that Utils.Shuffle, seeded through RandomNumbers.Create, repeats its order for the same
 * seed, permutes only the first n entries and leaves the rest in place.
 */
using System.Linq;
using topMetaCore;
using Xunit;

namespace metricDimensionApp.Tests {
    public class FrameworkTests {

        [Fact]
        public void ShuffleIsRepeatedBySeedAndKeepsEntriesPastN() {
            int[][] runs = new int[2][];
            for (int run = 0; run < 2; run++) {
                // Reseeding inside the loop makes both runs draw the same numbers.
                RandomNumbers.Create(7);
                runs[run] = Enumerable.Range(0, 10).ToArray();
                Utils.Shuffle(runs[run], 6);
            }

            Assert.Equal(runs[0], runs[1]);
            Assert.Equal(Enumerable.Range(0, 6), runs[0].Take(6).OrderBy(x => x));
            Assert.Equal(new[] { 6, 7, 8, 9 }, runs[0].Skip(6));
        }
    }
}
