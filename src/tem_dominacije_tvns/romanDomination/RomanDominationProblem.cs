/*
 * Loads an undirected graph from a text file and gives the solution code its vertex count, edge
 * count, adjacency matrix and per-vertex neighbor lists. The constructor reads the file at once,
 * so every accessor works right after construction.
 */
using System;
using System.Collections.Generic;
using System.IO;
using topMetaCore;

namespace romanDomination {
    class RomanDominationProblem : TargetProblem {

        int nv, ne;
        bool[,] a;
        List<int>[] neighborIndices;

        public RomanDominationProblem(string inputFile) : base(inputFile) {
            LoadFromFile();
        }

        internal int NV {
            get {
                return this.nv;
            }
        }

        internal int NE {
            get {
                return this.ne;
            }
        }

        internal bool A(int i, int j) {
            return a[i, j];
        }

        internal List<int> NeighborIndices(int i) {
            return neighborIndices[i];
        }

        /// <summary>
        /// The first line holds the vertex and edge counts, and each of the next ne lines holds one
        /// edge as two 1-based vertex numbers, which are turned into 0-based indices here. Lines
        /// past ne are ignored, too few lines or a vertex outside 1..nv throws, and a repeated edge
        /// adds the neighbor to the list twice.
        /// </summary>
        protected override void LoadFromFile() {
            string[] lines = File.ReadAllLines(path);
            string[] parts = lines[0].Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            nv = Convert.ToInt32(parts[0].Trim());
            ne = Convert.ToInt32(parts[1].Trim());
            a = new bool[nv, nv];

            neighborIndices = new List<int>[nv];
            for (int i = 0; i < nv; i++) {
                neighborIndices[i] = new List<int>();
            }

            for (int i = 1; i <= ne; i++) {
                parts = lines[i].Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                int v1 = Convert.ToInt32(parts[0].Trim());
                int v2 = Convert.ToInt32(parts[1].Trim());
                v1--;
                v2--;
                a[v1, v2] = true;
                a[v2, v1] = true;

                neighborIndices[v1].Add(v2);
                neighborIndices[v2].Add(v1);
            }
        }

        public override string ToString() {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.AppendLine(base.ToString());
            sb.AppendLine("Vertex count: " + nv);
            sb.Append("Edge count: " + ne);
            return sb.ToString();
        }

        /// <summary>
        /// The vertex count serves as the problem size, and the solution uses it as its distance
        /// normalizer.
        /// </summary>
        public override int Dimension() {
            return nv;
        }

    }
}
