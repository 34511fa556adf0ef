/*
 * Holds a candidate labeling in which each vertex of the graph gets a label 0, 1 or 2, and
 * provides the moves used by the TVNS search. The list w names vertices, and a vertex listed twice
 * carries label 2 in y; FillYValues rebuilds y from w, so moves that edit w must resync y.
 * NotGuardedCount counts the vertices that have label 0 and no neighbor with label 2, and it also
 * scores candidate moves that LocalSearch uses to drop or relocate entries of w. The static
 * bestGlobalSolution and the scratch arrays are shared by every instance, and the Randomize
 * methods perturb a copy so it lands at a set distance from given solutions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using topMetaCore;
using topMetaCore.algorithms.tvns;

namespace romanDomination {

    class RomanDominationSolution : TargetSolution, ITargetSolutionTVNS {

        /// <summary>
        /// nw is the number of live entries in w; w has room for 2·NV entries, enough for every
        /// vertex to be listed twice.
        /// </summary>
        private int nw;
        int[] w;
        /// <summary>
        /// nm caches the uncovered count of the current state, and LocalSearch compares relocation
        /// moves against it.
        /// </summary>
        int nm;


        /// <summary>
        /// can lists the vertices an entry of w may move to, canm[i] is the uncovered count
        /// predicted if that move targets can[i], and mincan is the index of the smallest canm;
        /// NotGuardedCount fills all three.
        /// </summary>
        int ncan;
        int[] can;
        int[] canm;
        int mincan;

        int[] y;
        string yString;
        RomanDominationProblem problem;

        // tvns
        static RomanDominationSolution bestGlobalSolution = null;

        /// <summary>
        /// Scratch buffers shared by all instances, allocated on first use with the NV of the
        /// problem at hand.
        /// </summary>
        static int[] yTemp;
        static bool[] dTemp;

        /// <summary>
        /// Starts with nw and ncan at zero, so the solution holds no labels until RandomInit or
        /// CopyTo fills it.
        /// </summary>
        public RomanDominationSolution(RomanDominationProblem targetProblem) {
            this.problem = targetProblem;
            this.y = new int[this.problem.NV];
            w = new int[2 * this.problem.NV];
            can = new int[2 * this.problem.NV];
            canm = new int[2 * this.problem.NV];
        }

        private void CopyY(TargetSolution destination) {
            RomanDominationSolution rds = (RomanDominationSolution)destination;

            for (int i = 0; i < problem.NV; i++) {
                rds.y[i] = this.y[i];
            }
        }

        /// <summary>
        /// Allocates fresh arrays for the destination, so later edits to either solution do not
        /// affect the other; only the problem reference is shared.
        /// </summary>
        public override void CopyTo(TargetSolution destination) {
            base.CopyTo(destination);
            RomanDominationSolution rds = (RomanDominationSolution)destination;
            rds.problem = this.problem;

            rds.y = new int[this.y.Length];
            rds.w = new int[this.w.Length];
            rds.can = new int[this.can.Length];
            rds.canm = new int[this.canm.Length];

            for (int i = 0; i < this.y.Length; i++) {
                rds.y[i] = this.y[i];
            }
            for (int i = 0; i < this.w.Length; i++) {
                rds.w[i] = this.w[i];
            }
            for (int i = 0; i < this.can.Length; i++) {
                rds.can[i] = this.can[i];
            }
            for (int i = 0; i < this.canm.Length; i++) {
                rds.canm[i] = this.canm[i];
            }

            rds.yString = this.yString;
            rds.nw = this.nw;
            rds.nm = this.nm;
            rds.ncan = this.ncan;
            rds.mincan = this.mincan;
        }

        public override TargetSolution Copy() {
            RomanDominationSolution copy = new RomanDominationSolution(problem);
            CopyTo(copy);
            return copy;
        }

        /// <summary>
        /// Counts the vertices left uncovered when the w entry at index iw is left out, where -1
        /// leaves none out. A vertex is covered when it has a label of its own or a neighbor with
        /// label 2: on the path 0-1-2 with w = [1, 1], vertex 1 gets label 2 and both ends are
        /// covered, which gives 0. As a side effect it refills canm and mincan for the current can
        /// list.
        /// </summary>
        private int NotGuardedCount(int iw) {
            int u, j, k, l, i;
            int nm = 0;
            if (yTemp == null) {
                yTemp = new int[problem.NV];
                dTemp = new bool[problem.NV];
            }
            // Clear the scratch state, because the buffers persist across calls and instances.
            for (i = 0; i < problem.NV; i++) {
                yTemp[i] = 0;
                dTemp[i] = false;
            }

            i = 0;
            for (; i < nw; i++) {
                if (i != iw) {
                    yTemp[w[i]]++;
                    dTemp[w[i]] = true;
                }
            }

            // dTemp now marks the labeled vertices, and the loop below also marks vertices covered
            // by a neighbor with label 2, so dTemp ends as the covered set.
            i = 0;
            for (; i < problem.NV; i++) {
                if (!dTemp[i]) {
                    // i se ne nalazi u skupu D
                    bool bGuardingNeighbor = false;
                    for (j = 0; j < problem.NeighborIndices(i).Count; j++) {
                        u = problem.NeighborIndices(i)[j];
                        if (yTemp[u] == 2) {
                            bGuardingNeighbor = true;
                            break;
                        }
                    }

                    if (!bGuardingNeighbor) {
                        nm++;
                    } else {
                        dTemp[i] = true;
                    }
                }
            }

            // can
            i = 0;
            // canm[i] predicts the uncovered count after adding one label unit at can[i]: the
            // candidate itself becomes covered, and if it already has label 1 it turns to 2 and
            // also covers each of its uncovered neighbors. Because nm leaves out entry iw, this
            // scores moving that entry to can[i].
            for (; i < ncan; i++) {
                u = can[i];
                canm[i] = nm;
                if (!dTemp[u]) {
                    canm[i] -= 1;
                }

                if (yTemp[u] == 1) {
                    for (k = 0; k < problem.NeighborIndices(u).Count; k++) {
                        l = problem.NeighborIndices(u)[k];
                        if (!dTemp[l]) {
                            canm[i] -= 1;
                        }
                    }
                }
            }

            // tvns min canm[mincan]
            int mincan = 0;
            // Ties keep the earliest index, and with ncan of 0 mincan stays 0.
            for (i = 1; i < ncan; i++) {
                if (canm[i] < canm[mincan]) {
                    mincan = i;
                }
            }
            this.mincan = mincan;

            return nm;
        }

        // bolja minimizacijom
        public override double FitnessFunction() {
            // Passing -1 leaves no entry out, so this counts the uncovered vertices of the full
            // solution and also refreshes canm and mincan.
            int nm = NotGuardedCount(-1);
            // The second term lies between 0 and 1, so the uncovered count leads and the label
            // total mostly breaks ties. With NV = 10, nm = 0 and nw = 6 give 0.3, while nm = 1 and
            // nw = 4 give 1.2.
            this.fitnessValue = nm + this.nw / 2.0 / this.problem.NV;
            this.objectiveValue = this.nw;
            this.feasible = (nm == 0);
            this.nm = nm;
            return (double)fitnessValue;
        }

        public override void OverrideSolution() {
            // Needs bestGlobalSolution to be set, which RandomInit does for the first solution it
            // builds.
            bestGlobalSolution.CopyTo(this);
        }

        public override double[] SolutionDoubleArray() {
            return y.Select(x => (double)x).ToArray();
        }

        /// <summary>
        /// Kod resenja, string
        /// </summary>
        public override string SolutionCode() {
            // Returns the cached string, which stays stale after y changes until
            // RecalculateSolutionCode runs.
            return yString;
        }

        /// <summary>
        /// Kod resenja se racuna pre evaluacije
        /// </summary>
        public override void RecalculateSolutionCode() {
            yString = Encode(y);
        }

        /// <summary>
        /// Nasumicno generisanje resenja
        /// </summary>
        public override void RandomInit() {
            // Draws vertices without replacement from a pool that holds each vertex twice and
            // appends them to w until no vertex is uncovered or the pool is empty; local search
            // then trims the result.
            int i = 0;
            int at;
            int u;
            bool nmZero = false;

            // random
            int[] potentialW = new int[2 * problem.NV];
            int npw = 0;

            for (i = 0; i < problem.NV; i++) {
                potentialW[npw++] = i;
                potentialW[npw++] = i;
                this.y[i] = 0;
            }

            i = 0;
            while (!nmZero && i < 2 * problem.NV) {
                // Pick a random pool slot, take its vertex, then shift the later slots left by one
                // to remove it from the pool.
                at = RandomNumbers.NextInteger(npw);
                this.w[i] = potentialW[at];

                u = at + 1;
                while (u < npw) {
                    potentialW[u - 1] = potentialW[u];
                    u++;
                }

                this.nw = i + 1;
                npw--;
                // Stop as soon as the partial w leaves no vertex uncovered; at worst all 2·NV
                // entries are used and every vertex gets label 2.
                nmZero = NotGuardedCount(-1) == 0;
                i++;
            }

            FillYValues();
            Evaluate();

            LocalSearch(); // locals

            // The first solution built in the process seeds the shared global best.
            if (bestGlobalSolution == null) {
                bestGlobalSolution = (RomanDominationSolution)Copy();
            }
        }

        /// <summary>
        /// Rebuilds y as the number of times each vertex occurs in the first nw entries of w, so w
        /// = [3, 0, 3] gives y[3] = 2 and y[0] = 1.
        /// </summary>
        private void FillYValues() {
            int i = 0;
            for (i = 0; i < problem.NV; i++) {
                this.y[i] = 0;
            }

            i = 0;
            for (; i < nw; i++) {
                y[w[i]]++;
            }
        }

        /// <summary>
        /// Lokalna pretaga, promenljiva str
        /// </summary>
        public override void LocalSearch() {
            // Applies single moves on w in a random order until none applies: drop an entry whose
            // removal leaves nothing uncovered, relocate an entry to the best candidate when that
            // covers everything, or relocate it when that lowers the uncovered count below nm.
            // Each entry is scored by NotGuardedCount(i), which also sets the canm and mincan used
            // by the tests below.
            int i, ym;
            bool bImproved = false;
            double tempFitness;
            // copy receives the state each time a new global best is recorded.
            RomanDominationSolution copy = (RomanDominationSolution)Copy();

            if (bestGlobalSolution == null) {
                bestGlobalSolution = (RomanDominationSolution)Copy();
            }

            // Sync y with w before the candidate list is built from it.
            FillYValues();

            // can
            int nCan = 0;
            // The candidates are the vertices not yet labeled 2, the only ones that can take
            // another unit.
            for (i = 0; i < problem.NV; i++) {
                if (y[i] != 2) {
                    can[nCan++] = i;
                }
            }
            ncan = nCan;

            while (true) {
                bImproved = false;


                // Visit the entries of w in a fresh random order on each pass.
                int[] candw = new int[nw];
                for (i = 0; i < nw; i++) {
                    candw[i] = i;
                }
                Utils.Shuffle(candw, nw);

                for (int ti = 0; ti < nw; ti++) {
                    i = candw[ti];
                    ym = this.w[i];

                    // Removing entry i leaves every vertex covered.
                    if (NotGuardedCount(i) == 0) {
                        NotGuardedCount(i);
                        // uklanja se element w 
                        bImproved = true;

                        // Remove entry i by moving the last entry into its slot.
                        this.w[i] = this.w[nw - 1];
                        this.nw--;

                        this.y[ym]--;

                        // With fewer entries than the global best, record this state there and in
                        // copy.
                        if (this.nw < RomanDominationSolution.bestGlobalSolution.nw) {
                            tempFitness = (double)RomanDominationSolution.bestGlobalSolution.fitnessValue;
                            this.CopyTo(RomanDominationSolution.bestGlobalSolution);
                            this.CopyTo(copy);
                            RomanDominationSolution.bestGlobalSolution.Evaluate();

                            Console.Out.WriteLine("Best global " + RomanDominationSolution.bestGlobalSolution.fitnessValue + " previous was " + tempFitness);
                            if (RomanDominationSolution.bestGlobalSolution.nm != 0) {
                                Console.Out.WriteLine("GRESKA1");
                            }
                        }

                        //korekcija pretrage

                        this.y[w[nw - 1]]--;
                        // The last entry of w has just been taken off y; its vertex and the
                        // removed vertex both go back to the candidate list, and nw drops once
                        // more, so the search resumes with one entry fewer than the covered state
                        // just found.
                        can[ncan++] = ym;
                        can[ncan++] = w[nw - 1];

                        this.nw--;
                        this.nm = int.MaxValue;

                        break;
                    } else if (canm[mincan] == 0) {
                        // azuriranje skupa D
                        bImproved = true;

                        // Moving entry i to can[mincan] covers every vertex, so relocate it and
                        // adjust both labels.
                        this.w[i] = can[mincan];

                        this.y[ym]--;
                        this.y[can[mincan]]++;

                        //korekcija pretrage

                        if (this.nw < RomanDominationSolution.bestGlobalSolution.nw) {
                            tempFitness = (double)RomanDominationSolution.bestGlobalSolution.fitnessValue;
                            this.CopyTo(RomanDominationSolution.bestGlobalSolution);
                            this.CopyTo(copy);
                            RomanDominationSolution.bestGlobalSolution.Evaluate();
                            Console.Out.WriteLine("Best global " + RomanDominationSolution.bestGlobalSolution.fitnessValue + " previous was " + tempFitness);
                            if (RomanDominationSolution.bestGlobalSolution.nm != 0) {
                                Console.Out.WriteLine("GRESKA2");
                            }
                        }

                        // apdejt can i w skupa
                        this.y[w[nw - 1]]--;
                        // The vertex given up by entry i takes the used candidate's slot, and the
                        // dropped last entry's vertex is appended to the list.
                        can[mincan] = ym;

                        can[ncan++] = w[nw - 1];

                        this.nw--;

                        this.nm = int.MaxValue;

                        break;
                    } else if (canm[mincan] < this.nm) {
                        //azuriranje skupa D
                        bImproved = true;

                        // This relocation lowers the uncovered count: apply it, swap the vertices
                        // in the candidate slot and keep the new count in nm.
                        this.y[ym]--;
                        this.y[can[mincan]]++;

                        this.w[i] = can[mincan];
                        can[mincan] = ym;

                        this.nm = canm[mincan];
                    }
                    if (bImproved) break;
                }
                // A pass with no move ends the search.
                if (!bImproved) break;

                Evaluate();

                // While the solution is fully covered, record it if it beats the global best and
                // drop the last entry of w to try a smaller set.
                while (this.nm == 0) {
                    if (this.nw < RomanDominationSolution.bestGlobalSolution.nw) {
                        this.CopyTo(RomanDominationSolution.bestGlobalSolution);
                    }
                    this.y[w[nw - 1]]--;
                    this.nw--;
                    this.nm = int.MaxValue;
                    Evaluate();
                }
            }

            // Refresh the cached code because y has changed.
            RecalculateSolutionCode();
        }

        /// <summary>
        /// Enkodiranje vektora y u string
        /// </summary>
        /// <param name="y"></param>
        /// <returns></returns>
        private string Encode(int[] y) {
            // Writes each label followed by a comma, so y = [2, 0, 1] gives "2,0,1,".
            StringBuilder encodedY = new StringBuilder();

            for (int i = 0; i < y.Length; i++) {
                encodedY.Append(y[i] + ",");
            }

            return encodedY.ToString();
        }

        /// <summary>
        /// Dekodiranje vektora
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        private int[] Decode(string code) {
            // RemoveEmptyEntries drops the empty piece after the trailing comma, so this inverts
            // Encode.
            return code.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(x => int.Parse(x)).ToArray();
        }

        /// <summary>
        /// Rastojanje
        /// </summary>
        public override double SolutionCodeDistance(TargetSolution solution) {
            RomanDominationSolution rdsSolution = (RomanDominationSolution)solution;

            // The distance is half the sum of label differences, because moving one w entry from
            // vertex a to vertex b changes two labels by 1 each and should count as 1. For example
            // [2, 0, 1] against [1, 1, 1] sums to 2 and gives 1.
            double diff = 0;
            for (int i = 0; i < y.Length; i++) {
                diff += Math.Abs(y[i] - rdsSolution.y[i]);
            }
            diff = diff / 2.0;
            return diff;
        }

        public override double DistanceNormalizer() {
            // Distances are scaled by the vertex count.
            return this.problem.Dimension();
        }

        public override string RawSolutionCode() {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < y.Count(); i++) {
                sb.Append(y[i] + ",");
            }
            // Same format as Encode without the trailing comma, for example "2,0,1"; there must be
            // at least one vertex so there is a comma to remove.
            sb.Remove(sb.Length - 1, 1);
            return sb.ToString();
        }

        // ITargetSolutionTVNS

        public bool RandomizeOk(int k, TargetSolution[] restrictingSolutions) {
            // Rejected when k exceeds nw, or when k appended entries could overflow the 2·NV slots
            // of w, since each round below may add one entry.
            if (k > this.nw) {
                return false;
            }
            if (this.nw + k > 2 * this.problem.NV) {
                return false;
            }

            // All changes go to a copy, and this solution is overwritten only on success.
            RomanDominationSolution working = (RomanDominationSolution)Copy();

            int i, u, index, curY, advY;
            int indexCurY, indexAdvY;

            int nv = problem.NV;

            // Each vertex may change at most once per call.
            bool[] alreadyChanged = new bool[nv];
            double[] d = new double[restrictingSolutions.Length];
            double[] dc = new double[restrictingSolutions.Length];

            double fitness;
            double fitnessCalc;


            // Each round greedily changes one vertex label by one step, picking the change that
            // brings every distance to the restricting solutions closest to k, and it succeeds as
            // soon as all those distances equal k exactly.
            for (u = 1; u <= k; u++) {
                for (i = 0; i < restrictingSolutions.Length; i++) {
                    d[i] = working.SolutionCodeDistance(restrictingSolutions[i]);
                }

                index = -1;
                indexCurY = -1;
                indexAdvY = -1;
                fitness = Double.MaxValue;
                // Scan every vertex once from a random start, wrapping around, so ties do not
                // always go to low indices.
                int startIndex = RandomNumbers.NextInteger(nv);

                for (int offset = 0; offset < nv; offset++) {
                    i = (startIndex + offset) % nv;

                    if (alreadyChanged[i]) {
                        continue;
                    }

                    for (int j = 0; j < d.Length; j++) {
                        dc[j] = d[j];
                    }

                    curY = working.y[i];
                    // Labels 0 and 2 move to 1, and label 1 moves to 0 or 2 at random.
                    if (curY == 0) {
                        advY = 1;
                    } else if (curY == 1) {
                        if (RandomNumbers.NextBool()) {
                            advY = 0;
                        } else {
                            advY = 2;
                        }
                    } else {
                        advY = 1;
                    }

                    // Update each distance for this vertex's change alone instead of recomputing
                    // the whole vector.
                    for (int restIndex = 0; restIndex < restrictingSolutions.Length; restIndex++) {
                        RomanDominationSolution restrictingSol = (RomanDominationSolution)restrictingSolutions[restIndex];
                        dc[restIndex] -= Math.Abs(curY - restrictingSol.y[i]);
                        dc[restIndex] += Math.Abs(advY - restrictingSol.y[i]);
                    }

                    // Skip any change that would bring the distance to some restricting solution
                    // down to zero.
                    if (dc.Min() == 0) {
                        continue;
                    }

                    // The score is the total gap to k, so k = 2 with distances [2, 3] scores 1,
                    // and the lowest score wins.
                    fitnessCalc = 0;

                    foreach (double o in dc) {
                        fitnessCalc += Math.Abs(o - k);
                    }

                    if (fitnessCalc < fitness) {
                        fitness = fitnessCalc;
                        index = i;
                        indexAdvY = advY;
                        indexCurY = curY;
                    }
                }

                if (index != -1) {
                    alreadyChanged[index] = true;

                    working.y[index] = indexAdvY;

                    // Keep w in line with y: a lowered label removes one occurrence of the vertex
                    // from w, and a raised one appends it.
                    if (indexAdvY < indexCurY) {
                        for (int wIndex = 0; wIndex < working.nw; wIndex++) {
                            if (working.w[wIndex] == index) {
                                working.w[wIndex] = working.w[working.nw - 1];
                                working.nw--;
                                break;
                            }
                        }
                    } else {
                        working.w[working.nw++] = index;
                    }

                    working.RecalculateSolutionCode();

                    // A zero score means every distance equals k, so evaluate the copy and adopt
                    // it.
                    if (fitness == 0) {
                        working.Evaluate();

                        if (bestGlobalSolution == null) {
                            bestGlobalSolution = (RomanDominationSolution)working.Copy();
                        }

                        working.CopyTo(this);

                        return true;
                    }
                }
            }

            // No round reached a zero score, so this solution is unchanged.
            return false;
        }

        public bool Randomize(int k, TargetSolution[] restrictingSolutions) {
            if (k > this.nw) {
                return false;
            }
            if (this.nw + k > 2 * this.problem.NV) {
                return false;
            }

            RomanDominationSolution working = (RomanDominationSolution)this.Copy();

            int i, u, index, curY, advY;


            double fitness;
            double fitnessCalc;

            double[] d = new double[restrictingSolutions.Length];
            double[] dc = new double[restrictingSolutions.Length];

            // Each round pairs entries of w with free label slots, where a move takes one unit
            // from an entry's vertex and gives it to a free slot's vertex, and it picks the pair
            // that brings the distances closest to k.
            for (u = 1; u <= k; u++) {
                for (i = 0; i < restrictingSolutions.Length; i++) {
                    d[i] = working.SolutionCodeDistance(restrictingSolutions[i]);
                }

                index = -1;

                fitness = Double.MaxValue;

                // A vertex with label 0 offers two free slots and a vertex with label 1 offers
                // one, so with y in sync with w the pool size is exactly 2·NV − nw.
                int[] potentialW = new int[2 * this.problem.NV - working.nw];

                int npw = 0;
                for (i = 0; i < this.problem.NV; i++) {
                    if (working.y[i] == 0) {
                        potentialW[npw++] = i;
                        potentialW[npw++] = i;
                    } else if (working.y[i] == 1) {
                        potentialW[npw++] = i;
                    }
                }

                // Randomize both orders so that index i pairs a random entry with a random free
                // slot.
                Utils.Shuffle(working.w, working.nw);
                Utils.Shuffle(potentialW, npw);

                int comparableIndexLength = Math.Min(working.nw, npw);

                for (i = 0; i < comparableIndexLength; i++) {
                    for (int j = 0; j < d.Length; j++) {
                        dc[j] = d[j];
                    }

                    // curY and advY hold vertex indices here: the vertex that loses a unit and the
                    // vertex that gains one.
                    curY = working.w[i]; // curY sam oduzmi
                    advY = potentialW[i];

                    int yOldPrivremeno = working.y[curY];
                    int yOldHeuristika = yOldPrivremeno - 1;

                    int yNewPrivremeno = working.y[advY];
                    int yNewHeuristika = yNewPrivremeno + 1;


                    // A move must keep both labels within 0..2.
                    if (yOldHeuristika < 0 || yNewHeuristika > 2) {
                        throw new Exception("Error in randomization.");
                    }

                    // The halved terms match SolutionCodeDistance, so a move between two different
                    // vertices changes each distance by at most 1.
                    for (int restIndex = 0; restIndex < restrictingSolutions.Length; restIndex++) {
                        RomanDominationSolution restrictingSol = (RomanDominationSolution)restrictingSolutions[restIndex];
                        dc[restIndex] -= Math.Abs(yOldPrivremeno - restrictingSol.y[curY]) / 2.0;
                        dc[restIndex] += Math.Abs(yOldHeuristika - restrictingSol.y[curY]) / 2.0;

                        dc[restIndex] -= Math.Abs(yNewPrivremeno - restrictingSol.y[advY]) / 2.0;
                        dc[restIndex] += Math.Abs(yNewHeuristika - restrictingSol.y[advY]) / 2.0;

                    }

                    if (dc.Min() == 0) {
                        continue;
                    }

                    fitnessCalc = 0;
                    foreach (double o in dc) {
                        fitnessCalc += Math.Abs(o - k);
                    }
                    if (fitnessCalc < fitness) {
                        fitness = fitnessCalc;
                        index = i;
                    }
                }

                if (index != -1) {
                    // Apply the best pair to w and rebuild y from it, so the next round's pool
                    // reflects the new labels.
                    working.w[index] = potentialW[index];
                    working.FillYValues();

                    if (fitness == 0) {
                        working.Evaluate();

                        if (bestGlobalSolution == null) {
                            bestGlobalSolution = (RomanDominationSolution)working.Copy();
                        }

                        working.CopyTo(this);

                        return true;
                    }
                }
            }

            // No round reached a zero score, so this solution is unchanged.
            return false;

        }

        public bool Randomize(int k) {
            // The guards make sure w has at least k entries to replace and that the free-slot
            // pool, of size 2·NV − nw, holds at least k slots.
            if (k > this.nw) {
                return false;
            }
            if (this.nw + k > 2 * this.problem.NV) {
                return false;
            }

            RomanDominationSolution working = (RomanDominationSolution)this.Copy();
            // For example NV = 3, y = [2, 0, 1] and nw = 3 give the pool [1, 1, 2], of size 6 − 3.
            int[] potentialW = new int[2 * this.problem.NV - working.nw];

            int index = 0;
            for (int i = 0; i < this.problem.NV; i++) {
                if (working.y[i] == 0) {
                    potentialW[index++] = i;
                    potentialW[index++] = i;
                } else if (working.y[i] == 1) {
                    potentialW[index++] = i;
                }
            }

            Utils.Shuffle(working.w, working.nw);
            Utils.Shuffle(potentialW, index);

            // Replace k entries of the shuffled w with k shuffled free slots, a random move of up
            // to k label units.
            for (int i = 0; i < k; i++) {
                working.w[i] = potentialW[i];
            }

            working.FillYValues();
            working.RecalculateSolutionCode();
            working.Evaluate();

            if (bestGlobalSolution == null) {
                bestGlobalSolution = (RomanDominationSolution)working.Copy();
            }

            working.CopyTo(this);

            // Always succeeds once past the guards.
            return true;
        }

        public override double SolutionDoubleArrayDistance(double[] arr1, double[] arr2) {
            double diff = 0;
            // The same half-L1 measure as SolutionCodeDistance applied to double arrays, with the
            // length taken from this solution's vertex count.
            for (int i = 0; i < y.Length; i++) {
                diff += Math.Abs(arr1[i] - arr2[i]);
            }
            return diff / 2.0;
        }
    }
}
