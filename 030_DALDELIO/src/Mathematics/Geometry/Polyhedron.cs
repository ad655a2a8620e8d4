/*
 * Builds polyhedra as a vertex array plus faces that list vertex indices, and derives new solids
 * from them with the operators named by Conway notation letters. Seed solids come either from
 * fixed coordinates or from ring formulas for prisms, antiprisms and pyramids. Most operators are
 * compositions of truncate, dual, gyro and kis. Each derivation returns a new object through
 * PartialClone, which copies the view settings and records the operator letter in ConwayActions,
 * where letter pairs are rewritten to shorter equivalents. Dual output, and AdjustVertices, move
 * vertices to normalized face centers of the opposite solid, which relaxes positions without
 * changing the faces.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using DALDELIO.Collections;
using DALDELIO.Mathematics.Algebra;
using DALDELIO.Mathematics.UnitSystems;

namespace DALDELIO.Mathematics.Geometry
	{
	/// <summary>
	/// Mesh whose faces are stored as index lists into the vertex array, so every derivation method
	/// rebuilds both arrays together and keeps indices valid.
	/// </summary>
	public class Polyhedron : ObjectMesh
		{
		private CoordXYZ[] _Vertices;
		/// <summary>
		/// Each Tuplet gives the vertex indices of one face in walking order around its boundary;
		/// edges are consecutive entries plus the closing pair from last to first.
		/// </summary>
		private Tuplet[] _Faces;

		/// <summary>
		/// Uses the four cube corners whose coordinate product is +1, so all six edges have the
		/// same length (2√2); each of the four faces is a triangle.
		/// </summary>
		public static Polyhedron Tetrahedron
			{
			get
				{
				Polyhedron poly = new Polyhedron("Tetrahedron (4 faces)", "Platonic solid");
				poly.PreferredZoom = 40;
				poly.ConwayActions = "T";

				poly.Vertices = new CoordXYZ[]
					{
					new CoordXYZ(1, 1, 1),
					new CoordXYZ(1, -1, -1),
					new CoordXYZ(-1, 1, -1),
					new CoordXYZ(-1, -1, 1)
					};
				poly.Faces = new Tuplet[]
					{
					new Tuplet(new int[] { 0, 1, 2 }),
					new Tuplet(new int[] { 0, 2, 3 }),
					new Tuplet(new int[] { 0, 3, 1 }),
					new Tuplet(new int[] { 1, 3, 2 })
					};
				return poly;
				}
			}

		/// <summary>
		/// Corners sit at ±0.707 on each axis, so every vertex is about 1.22 from the origin; each
		/// face lists four corner indices in ring order.
		/// </summary>
		public static Polyhedron Cube
			{
			get
				{
				return new Polyhedron("Cube (6 faces)", "Platonic solid")
					{
					PreferredZoom = 50,
					ConwayActions = "C",
					Vertices = new CoordXYZ[]
						{
                        new CoordXYZ(0.707, 0.707, 0.707),
                        new CoordXYZ(-0.707, 0.707, 0.707),
                        new CoordXYZ(-0.707, -0.707, 0.707),
						new CoordXYZ(0.707, -0.707, 0.707),
                        new CoordXYZ(0.707, -0.707, -0.707),
						new CoordXYZ(0.707, 0.707, -0.707),
                        new CoordXYZ(-0.707, 0.707, -0.707),
                        new CoordXYZ(-0.707, -0.707, -0.707)
						},
					Faces = new Tuplet[]
						{
						new Tuplet(new int[] { 3, 0, 1, 2 }),
						new Tuplet(new int[] { 3, 4, 5, 0 }),
						new Tuplet(new int[] { 0, 5, 6, 1 }),
						new Tuplet(new int[] { 1, 6, 7, 2 }),
						new Tuplet(new int[] { 2, 7, 4, 3 }),
						new Tuplet(new int[] { 5, 4, 7, 6 })
						}
					};
				}
			}

		/// <summary>
		/// Six vertices on the coordinate axes at distance 1.414; vertex 0 is the +z pole and 5 the
		/// −z pole, and each face joins a pole to two neighbouring equator points.
		/// </summary>
		public static Polyhedron Octahedron
			{
			get
				{
				Polyhedron poly = new Polyhedron("Octahedron (8 faces)", "Platonic solid");
				poly.PreferredZoom = 50;
				poly.ConwayActions = "O";

				poly.Vertices = new CoordXYZ[]
					{
					new CoordXYZ(0, 0, 1.414),
					new CoordXYZ(1.414, 0, 0),
					new CoordXYZ(0, 1.414, 0),
					new CoordXYZ(-1.414, 0, 0),
					new CoordXYZ(0, -1.414, 0),
					new CoordXYZ(0, 0, -1.414)
					};
				poly.Faces = new Tuplet[]
					{
					new Tuplet(new int[] { 0, 1, 2 }),
					new Tuplet(new int[] { 0, 2, 3 }),
					new Tuplet(new int[] { 0, 3, 4 }),
					new Tuplet(new int[] { 0, 4, 1 }),
					new Tuplet(new int[] { 1, 4, 5 }),
					new Tuplet(new int[] { 1, 5, 2 }),
					new Tuplet(new int[] { 2, 5, 3 }),
					new Tuplet(new int[] { 3, 5, 4 })
					};
				return poly;
				}
			}

		/// <summary>
		/// Pentagonal bipyramid: five equator points 72° apart on the unit circle, with poles at z
		/// = ±1 as vertices 5 and 6.
		/// </summary>
		public static Polyhedron Deltohedron
			{
			get
				{
				Polyhedron poly = new Polyhedron("Deltohedron (10 faces)");
				poly.PreferredZoom = 50;
				poly.ConwayActions = "E";

				poly.Vertices = new CoordXYZ[7];
				for (int i = 0; i < 5; i++)
					{
					double a = UomAngleConverter.DegreesToRadians(72 * i);
					poly.Vertices[i] = new CoordXYZ(Math.Cos(a), Math.Sin(a), 0);
					}
				poly.Vertices[5] = new CoordXYZ(0, 0, 1);
				poly.Vertices[6] = new CoordXYZ(0, 0, -1);

				poly.Faces = new Tuplet[10];
				for (int i = 0; i < 5; i++)
					{
					// The modulo closes the ring: for i = 4 the upper face is {4, 0, 5} and the
					// lower one is {4, 0, 6}.
					poly.Faces[i] = new Tuplet(new int[] { i, (i + 1) % 5, 5 });
					poly.Faces[i + 5] = new Tuplet(new int[] { i, (i + 1) % 5, 6 });
					}
				return poly;
				}
			}

		/// <summary>
		/// Fixed table of 20 vertices and 12 pentagonal faces, each face listing five indices in
		/// ring order.
		/// </summary>
		public static Polyhedron Dodecahedron
			{
			get
				{
				return new Polyhedron("Dodecahedron (12 faces)", "Platonic solid")
					{
					PreferredZoom = 50,
					ConwayActions = "D",
					Vertices = new CoordXYZ[]
						{
						new CoordXYZ(0, 0, 1.07047),
						new CoordXYZ(0.713644, 0, 0.797878),
						new CoordXYZ(-0.356822, 0.618, 0.797878),
						new CoordXYZ(-0.356822, -0.618, 0.797878),
						new CoordXYZ(0.797878, 0.618034, 0.356822),
						new CoordXYZ(0.797878, -0.618, 0.356822),
						new CoordXYZ(-0.934172, 0.381966, 0.356822),
						new CoordXYZ(0.136294, 1, 0.356822),
						new CoordXYZ(0.136294, -1, 0.356822),
						new CoordXYZ(-0.934172, -0.381966, 0.356822),
						new CoordXYZ(0.934172, 0.381966, -0.356822),
						new CoordXYZ(0.934172, -0.381966, -0.356822),
						new CoordXYZ(-0.797878, 0.618, -0.356822),
						new CoordXYZ(-0.136294, 1, -0.356822),
						new CoordXYZ(-0.136294, -1, -0.356822),
						new CoordXYZ(-0.797878, -0.618034, -0.356822),
						new CoordXYZ(0.356822, 0.618, -0.797878),
						new CoordXYZ(0.356822, -0.618, -0.797878),
						new CoordXYZ(-0.713644, 0, -0.797878),
						new CoordXYZ(0, 0, -1.07047)
						},
					Faces = new Tuplet[]
						{
						new Tuplet(new int[] { 0, 1, 4, 7, 2 }),
						new Tuplet(new int[] { 0, 2, 6, 9, 3 }),
						new Tuplet(new int[] { 0, 3, 8, 5, 1 }),
						new Tuplet(new int[] { 1, 5, 11, 10, 4 }),
						new Tuplet(new int[] { 2, 7, 13, 12, 6 }),
						new Tuplet(new int[] { 3, 9, 15, 14, 8 }),
						new Tuplet(new int[] { 4, 10, 16, 13, 7 }),
						new Tuplet(new int[] { 5, 8, 14, 17, 11 }),
						new Tuplet(new int[] { 6, 12, 18, 15, 9 }),
						new Tuplet(new int[] { 10, 11, 17, 19, 16 }),
						new Tuplet(new int[] { 12, 13, 16, 19, 18 }),
						new Tuplet(new int[] { 14, 15, 18, 19, 17 })
						}
					};
				}
			}

		/// <summary>
		/// Fixed table of 12 vertices, with poles 0 and 11 at z = ±1.176 and two rings of five
		/// between them; 20 triangular faces.
		/// </summary>
		public static Polyhedron Icosahedron
			{
			get
				{
				Polyhedron poly = new Polyhedron("Icosahedron (20 faces)", "Platonic solid");
				poly.PreferredZoom = 50;
				poly.ConwayActions = "I";

				poly.Vertices = new CoordXYZ[]
					{
					new CoordXYZ(0, 0, 1.176),
					new CoordXYZ(1.051, 0, 0.526),
					new CoordXYZ(0.324, 1, 0.525),
					new CoordXYZ(-0.851, 0.618, 0.526),
					new CoordXYZ(-0.851, -0.618, 0.526),
					new CoordXYZ(0.325, -1, 0.526),
					new CoordXYZ(0.851, 0.618, -0.526),
					new CoordXYZ(0.851, -0.618, -0.526),
					new CoordXYZ(-0.325, 1, -0.526),
					new CoordXYZ(-1.051, 0, -0.526),
					new CoordXYZ(-0.325, -1, -0.526),
					new CoordXYZ(0, 0, -1.176)
					};
				poly.Faces = new Tuplet[]
					{
					new Tuplet(new int[] { 0, 1, 2 }),
					new Tuplet(new int[] { 0, 2, 3 }),
					new Tuplet(new int[] { 0, 3, 4 }),
					new Tuplet(new int[] { 0, 4, 5 }),
					new Tuplet(new int[] { 0, 5, 1 }),
					new Tuplet(new int[] { 1, 5, 7 }),
					new Tuplet(new int[] { 1, 7, 6 }),
					new Tuplet(new int[] { 1, 6, 2 }),
					new Tuplet(new int[] { 2, 6, 8 }),
					new Tuplet(new int[] { 2, 8, 3 }),
					new Tuplet(new int[] { 3, 8, 9 }),
					new Tuplet(new int[] { 3, 9, 4 }),
					new Tuplet(new int[] { 4, 9, 10 }),
					new Tuplet(new int[] { 4, 10, 5 }),
					new Tuplet(new int[] { 5, 10, 7 }),
					new Tuplet(new int[] { 6, 7, 11 }),
					new Tuplet(new int[] { 6, 11, 8 }),
					new Tuplet(new int[] { 7, 10, 11 }),
					new Tuplet(new int[] { 8, 11, 9 }),
					new Tuplet(new int[] { 9, 11, 10 })
					};
				return poly;
				}
			}

		/// <summary>
		/// Builds 2n vertices (top ring 0..n-1, bottom ring n..2n-1) and n + 2 faces: two caps
		/// followed by n quadrilateral sides.
		/// </summary>
		public static Polyhedron Prism(int n)
			{
			Polyhedron poly = new Polyhedron(String.Format("Prism ({0} faces)", n), 2 * n, n + 2);
			poly.PreferredZoom = 50;
			poly.ConwayActions = String.Format(CultureInfo.InvariantCulture, "P{0}", n);

			double a = UomAngleConverter.DegreesToRadians(360d / n);
			// Half the height equals sin(a/2), so the height 2h matches the ring's side length
			// 2·sin(a/2) and the sides come out square; for n = 4, h = 0.707 and both lengths are
			// 1.414.
			double h = Math.Sin(a / 2);
			for (int i = 0; i < n; i++)
				{
				poly.Vertices[i] = new CoordXYZ(Math.Cos(i * a), Math.Sin(i * a), h);
				poly.Vertices[n + i] = new CoordXYZ(Math.Cos(i * a), Math.Sin(i * a), -h);
				}

			// The cap runs pass start and end to CreateSequence in opposite order for the two
			// rings.
			poly.Faces[0] = MathLib.CreateSequence(n - 1, 0);
			poly.Faces[1] = MathLib.CreateSequence(n, 2 * n - 1);

			for (int i = 0; i < n; i++)
				poly.Faces[i + 2] = new Tuplet(new int[] { i, (i + 1) % n, (i + 1) % n + n, i + n });
			return poly;
			}

		/// <summary>
		/// Builds 2n vertices and 2n + 2 faces: two caps followed by 2n triangles, with the bottom
		/// ring turned half a step against the top.
		/// </summary>
		public static Polyhedron Antiprism(int n)
			{
			Polyhedron poly = new Polyhedron(String.Format("Antiprism ({0} faces)", n), 2 * n, 2 * n + 2);
			poly.PreferredZoom = 50;
			poly.ConwayActions = String.Format(CultureInfo.InvariantCulture, "A{0}", n);

			double a = UomAngleConverter.DegreesToRadians(360d / n);
			double h = Math.Sqrt(1 - 4 / (4 + 2 * Math.Cos(a / 2) - 2 * Math.Cos(a)));
			// r is chosen so that (r, h) lies on the unit circle.
			double r = Math.Sqrt(1 - h * h);
			// l is the distance from the origin to the midpoint of a top-ring edge, whose radial
			// distance is r·cos(a/2); dividing r and h by l puts those edge midpoints at distance
			// 1.
			double l = Math.Sqrt(h * h + Math.Pow(r * Math.Cos(a / 2), 2));
			r /= l;
			h /= l;
			for (int i = 0; i < n; i++)
				{
				poly.Vertices[i] = new CoordXYZ(r * Math.Cos(i * a), r * Math.Sin(i * a), h);
				poly.Vertices[i + n] = new CoordXYZ(r * Math.Cos((i + 0.5) * a), r * Math.Sin((i + 0.5) * a), -h);
				}

			poly.Faces[0] = MathLib.CreateSequence(n - 1, 0);
			poly.Faces[1] = MathLib.CreateSequence(n, 2 * n - 1);

			for (int i = 0; i < n; i++)
				{
				poly.Faces[2 * i + 2] = new Tuplet(new int[] { i, (i + 1) % n, i + n });
				// Each top vertex gets one triangle pointing down to its own bottom vertex and one
				// reaching back to the previous bottom vertex; adding n before "% n" keeps i = 0
				// non-negative, so for n = 3 the triangles are {0, 1, 3} and {0, 3, 5}.
				poly.Faces[2 * i + 3] = new Tuplet(new int[] { i, i + n, (n + i - 1) % n + n });
				}
			return poly;
			}

		/// <summary>
		/// Base ring of n points on the unit circle at z = 0.2 with the apex at (0, 0, −2) as
		/// vertex n; face 0 is the base and faces 1..n are triangles {i, i+1 mod n, n}.
		/// </summary>
		public static Polyhedron Pyramid(int n)
			{
			Polyhedron poly = new Polyhedron(String.Format("Pyramid ({0} faces)", n), n + 1, n + 1);
			poly.PreferredZoom = 50;
			poly.ConwayActions = String.Format(CultureInfo.InvariantCulture, "Y{0}", n);
			double a = UomAngleConverter.DegreesToRadians(360d / n);
			for (int i = 0; i < n; i++)
				{
				poly.Vertices[i] = new CoordXYZ(Math.Cos(i * a), Math.Sin(i * a), 0.2);
				}
			poly.Vertices[n] = new CoordXYZ(0, 0, -2);

			poly.Faces[0] = MathLib.CreateSequence(n - 1, 0);

			for (int i = 0; i < n; i++)
				poly.Faces[i + 1] = new Tuplet(new int[] { i, (i + 1) % n, n });
			return poly;
			}

		/// <summary>
		/// Stores and returns the array reference itself, so changes made through a shared array
		/// show up in this object.
		/// </summary>
		public override CoordXYZ[] Vertices
			{
			get { return _Vertices; }
			set { _Vertices = value; }
			}

		public override Tuplet[] Faces
			{
			get { return _Faces; }
			set { _Faces = value; }
			}

		public string ConwayActions { get; set; }

		public int NVertices { get { return Vertices.Length; } }

		/// <summary>
		/// For this one-dimensional array, GetLength(0) is the same value as Length.
		/// </summary>
		public int NFaces { get { return Faces.GetLength(0); } }

		public Polyhedron()
			{
			ConwayActions = "";
			}

		public Polyhedron(string name, string category = "")
			: base(name, category)
			{
			ConwayActions = "";
			}

		/// <summary>
		/// Allocates arrays of the given sizes with every entry null; the caller must fill each
		/// slot before any geometry method reads it.
		/// </summary>
		public Polyhedron(string name, int vertices, int faces)
			: this(name, "")
			{
			Vertices = new CoordXYZ[vertices];
			Faces = new Tuplet[faces];
			}

		/// <summary>
		/// Leaves ConwayActions null, which AddConwayActions handles by taking the new actions
		/// unchanged.
		/// </summary>
		public Polyhedron(int vertices, int faces)
			{
			Vertices = new CoordXYZ[vertices];
			Faces = new Tuplet[faces];
			}

		public Polyhedron GetAmbo()
			{
			// With n = d = 1 the cut fraction is 0.5, so both cut points of an edge merge into its
			// midpoint and the label is "a".
			return GetTruncate(1, 1);
			}

		public Polyhedron GetBevel()
			{
			// Labels compose by prefixing: ambo on "C" gives "aC", then truncating gives "taC",
			// which the "ta" rule turns into "bC".
			return GetAmbo().GetTruncate();
			}

		/// <summary>
		/// Dual vertices are this solid's normalized face centers, one per face; each dual face
		/// collects the faces around one original vertex, ordered into a cycle by
		/// FindDualFaceEdges.
		/// </summary>
		public Polyhedron GetDual()
			{
			Polyhedron dp = PartialClone("d");
			dp.Vertices = GetNormalizedFaceCenters();
			dp.Faces = GetVerticesFaces();
			for (int i = 0; i < dp.Faces.Length; i++)
				{
				// A vertex used by no face yields an empty list, which is kept as it is.
				if (dp.Faces[i].Count > 0)
					dp.Faces[i] = FindDualFaceEdges(this, dp.Faces[i]);
				}
			return dp;
			}

		public Polyhedron GetExpand()
			{
			return GetAmbo().GetAmbo();
			}

		/// <summary>
		/// New vertices are the old vertices ("v"+i), the face centers ("f"+i), and for each
		/// directed edge a~b a point one third of the way from a to b. Each face corner b, with
		/// predecessor a and successor c, becomes one pentagon.
		/// </summary>
		public Polyhedron GetGyro()
			{
			Polyhedron gp = PartialClone("g");
			Dictionary<string, int> lookup = new Dictionary<string, int>();
			List<CoordXYZ> vertices = new List<CoordXYZ>();
			int idx;

			for (idx = 0; idx < NVertices; idx++)
				lookup["v" + idx] = AddVertex(vertices, Vertices[idx]);

			for (idx = 0; idx < NFaces; idx++)
				{
				Tuplet face = Faces[idx];
				lookup["f" + idx] = AddVertex(vertices, GetFaceCenter(face));
				}

			List<Dictionary<string, string>> queues = new List<Dictionary<string, string>>();
			for (int f = 0; f < NFaces; f++)
				{
				Tuplet face = Faces[f];
				// Starting with the last two entries makes the first triple (a, b, c) the corner
				// at the face's last vertex, with c = face[0], so the loop visits every corner
				// exactly once.
				int a = face[face.Count - 2];
				int b = face[face.Count - 1];
				for (int i = 0; i < face.Count; i++)
					{
					int c = face[i];
					int key = a;
					int key1 = b;
					CoordXYZ v1 = Vertices[key];
					CoordXYZ v2 = Vertices[key1];
					CoordXYZ v3 = CreateOneThirdVertex(v1, v2);
					lookup[a + "~" + b] = AddVertex(vertices, v3);
					// Each dictionary is a closed linked list for one pentagon: a~b → b~a → v b →
					// b~c → f f → a~b, and FIRST marks where the walk starts.
					Dictionary<string, string> ql = new Dictionary<string, string>();
					queues.Add(ql);
					ql["FIRST"] = a + "~" + b;
					ql["f" + f] = a + "~" + b;
					ql[a + "~" + b] = b + "~" + a;
					ql[b + "~" + a] = "v" + b;
					ql["v" + b] = b + "~" + c;
					ql[b + "~" + c] = "f" + f;
					a = b;
					b = c;
					}
				}
			gp.Vertices = vertices.ToArray();

			List<Tuplet> faces = new List<Tuplet>();
			foreach (Dictionary<string, string> ql in queues)
				{
				List<int> face = new List<int>();
				string first = ql["FIRST"];
				string v = first;
				do
					{
					if (lookup.ContainsKey(v))
						{
						face.Add(lookup[v]);
						}
					else
						{
						// b~a exists only if the neighbouring face walked the edge in the other
						// direction; otherwise the walk falls back to the a~b point of the same
						// edge.
						string[] n = v.Split(new char[] { '~' });
						if (n.Length == 2)
							{
							string key = n[1] + "~" + n[0];
							face.Add(lookup[key]);
							}
						}

					v = ql[v];
					}
				while (v != first);
				faces.Add(new Tuplet(face));
				}
			gp.Faces = faces.ToArray();
			// Three relaxation rounds even out the positions of the new vertices before the result
			// is returned.
			gp.AdjustVertices(3);
			return gp;
			}

		public Polyhedron GetJoin()
			{
			// The labels compose to "dad", which AddConwayActions rewrites to "j".
			return GetDual().GetAmbo().GetDual();
			}

		/// <summary>
		/// Appends one center vertex per face at index NVertices + f and replaces each face by a
		/// fan of triangles {face[i], center, face[i+1]}.
		/// </summary>
		public Polyhedron GetKis()
			{
			Polyhedron kp = PartialClone("k");
			kp.Vertices = new CoordXYZ[NVertices + NFaces];
			int i;
			for (i = 0; i < NVertices; i++)
				kp.Vertices[i] = Vertices[i];
			int o = NVertices;
			for (i = 0; i < NFaces; i++)
				kp.Vertices[o + i] = GetFaceCenter(Faces[i]);
			List<Tuplet> lt = new List<Tuplet>();
			for (int f = 0; f < NFaces; f++)
				{
				Tuplet face = Faces[f];
				int np = NVertices + f;
				for (int i1 = 0; i1 < face.Count; i1++)
					lt.Add(new Tuplet(new int[3] { face[i1], np, face[(i1 + 1) % face.Count] }));
				}
			kp.Faces = lt.ToArray();
			// The two dual passes cancel in the label ("dd" is removed) but replace the vertex
			// positions with normalized face centers of the dual.
			return kp.GetDual().GetDual();
			}

		public Polyhedron GetMeta()
			{
			return GetBevel().GetDual();
			}

		public Polyhedron GetOrtho()
			{
			return GetExpand().GetDual();
			}

		public Polyhedron GetRectified()
			{
			return GetTruncate(1, 1);
			}

		public Polyhedron GetSnub()
			{
			return GetGyro().GetDual();
			}

		public Polyhedron GetTruncate()
			{
			// n = 3, d = 4 gives a cut fraction of 0.375 from each end, labelled "t".
			return GetTruncate(3, 4);
			}

		/// <summary>
		/// Each face is replaced by a face through the cut points on its edges, and each original
		/// vertex by a new face through the cut points nearest to it. Cut points are shared between
		/// the two faces of an edge through the directed key "i-j".
		/// </summary>
		public Polyhedron GetTruncate(int n, int d)
			{
			List<CoordXYZ> vertices = new List<CoordXYZ>();
			List<Tuplet> faces = new List<Tuplet>();
			Dictionary<string, List<int>> toList = new Dictionary<string, List<int>>();
			Dictionary<int, List<int>> fromList = new Dictionary<int, List<int>>();

			double f = (double)n / (double)d;
			// The fraction is halved so that n = d puts both cuts at the midpoint; n = 3, d = 4
			// places them at 37.5% and 62.5% along the edge.
			f /= 2;
			foreach (Tuplet face in Faces)
				{
				List<int> polygonFace = new List<int>();
				int a = 0;
				int b = 1;
				while (a < face.Count)
					{
					if (b >= face.Count)
						b = 0;
					int i = face[a];
					int j = face[b];
					string key = String.Format("{0}-{1}", i, j);
					string key1 = String.Format("{1}-{0}", i, j);
					List<int> pair;
					if (!toList.TryGetValue(key, out pair))
						{
						// The neighbouring face already cut this edge in the other direction;
						// swapping the pair keeps pair[0] as the point nearer to i.
						if (toList.TryGetValue(key1, out pair))
							pair = new List<int>() { pair[1], pair[0] };
						else
							{
							CoordXYZ a1 = Vertices[i];
							CoordXYZ a2 = Vertices[j];
							CoordXYZ n1 = a1 - (a1 - a2) * f;
							CoordXYZ n2 = a2 - (a2 - a1) * f;
							int toVertex1 = AddVertex(vertices, n1);
							int toVertex2 = toVertex1;
							// When n equals d both points coincide, so only one vertex is created
							// and each edge adds a single entry to the face.
							if (n != d)
								toVertex2 = AddVertex(vertices, n2);
							pair = new List<int>() { toVertex1, toVertex2 };
							toList[key] = pair;

							// fromList records, for each original vertex, the cut points nearest
							// to it; these later form the face that replaces that vertex.
							List<int> fList;
							if (!fromList.TryGetValue(i, out fList))
								{
								fList = new List<int>() { toVertex1 };
								fromList[i] = fList;
								}
							else
								fList.Add(toVertex1);

							// A degenerate edge from a vertex to itself is recorded only once.
							if (j != i)
								{
								if (!fromList.TryGetValue(j, out fList))
									{
									fList = new List<int>() { toVertex2 };
									fromList[j] = fList;
									}
								else
									fList.Add(toVertex2);
								}
							}
						}

					polygonFace.Add(pair[0]);
					if (n != d)
						polygonFace.Add(pair[1]);
					a++; b++;
					}
				faces.Add(new Tuplet(polygonFace));
				}

			foreach (List<int> idxs in fromList.Values)
				{
				CoordXYZ[] coords = new CoordXYZ[idxs.Count];
				for (int i = 0; i < idxs.Count; i++)
					coords[i] = vertices[idxs[i]];
				// The points collected around a vertex arrive in edge-visit order, so they are
				// sorted by angle around their center before forming a face.
				Tuplet ps = SortFace(coords);
				Tuplet lt = new Tuplet(idxs.Count);
				for (int i = 0; i < idxs.Count; i++)
					lt[i] = idxs[ps[i]];
				faces.Add(lt);
				}

			string gp1;
			// Chooses the operator label; for example GetTruncate(1, 3) gives "t3" and
			// GetTruncate(2, 5) gives "t2,5".
			if (n == d)
				gp1 = "a";
			else if (n == 1)
				gp1 = string.Format("t{0}", d);
			else if (n == 3 && d == 4)
				gp1 = string.Format("t");
			else
				gp1 = string.Format("t{0},{1}", n, d);

			Polyhedron gp = PartialClone(gp1);
			gp.Vertices = vertices.ToArray();
			gp.Faces = faces.ToArray();
			return gp;
			}

		public Pair[] GetEgdes()
			{
			List<Pair> lp = new List<Pair>();
			foreach (Tuplet face in Faces)
				{
				// Merges each face's edges into one list through Pair.AddPair.
				Pair.AddPair(lp, GetEdges(face));
				}
			return lp.ToArray();
			}

		/// <summary>
		/// Pairs consecutive entries and closes the ring; {0, 1, 2} gives (0,1), (1,2), (2,0).
		/// </summary>
		public Pair[] GetEdges(Tuplet face)
			{
			List<Pair> lp = new List<Pair>();
			for (int i = 0; i < face.Count - 1; i++)
				{
				lp.Add(new Pair(face[i], face[i + 1]));
				}
			lp.Add(new Pair(face[face.Count - 1], face[0]));

			return lp.ToArray();
			}

		/// <summary>
		/// Looks up the vertex by exact equality and returns the face objects that contain its
		/// index, or an empty array if the vertex is absent.
		/// </summary>
		public Tuplet[] FindFaces(CoordXYZ vertex)
			{
			List<Tuplet> lt = new List<Tuplet>();
			int idx = FindVertexIndex(vertex);
			if (idx == -1)
				return new Tuplet[0];
			foreach (Tuplet face in Faces)
				{
				if (face.Contains(idx))
					lt.Add(face);
				}
			return lt.ToArray();
			}

		public override void Normalize()
			{
			AdjustVertices();
			}

		public void AdjustVertices()
			{
			AdjustVertices(1);
			}

		/// <summary>
		/// dp shares this solid's faces by index, and only the positions change in each round: dual
		/// vertices become this solid's normalized face centers, then this solid's vertices become
		/// the dual's. The faces are never changed, and the ComputeMinMax call afterwards refreshes
		/// the bounds.
		/// </summary>
		public void AdjustVertices(int steps)
			{
			Polyhedron dp = GetDual();
			for (int i = 0; i < steps; i++)
				{
				dp.Vertices = GetNormalizedFaceCenters();
				Vertices = dp.GetNormalizedFaceCenters();
				}
			ComputeMinMax();
			}

		/// <summary>
		/// Divides each center by its Norm2 value and skips centers whose value is zero, which
		/// would otherwise divide by zero.
		/// </summary>
		public CoordXYZ[] GetNormalizedFaceCenters()
			{
			CoordXYZ[] centers = GetFaceCenters();
			double d;
			foreach (CoordXYZ c in centers)
				{
				d = c.Norm2;
				if (!MathLib.IsZero(d))
					c.DivideBy(d);
				}
			return centers;
			}

		public CoordXYZ[] GetFaceCenters()
			{
			List<CoordXYZ> list = new List<CoordXYZ>();
			foreach (Tuplet face in Faces)
				list.Add(GetFaceCenter(face));
			return list.ToArray();
			}

		/// <summary>
		/// Arithmetic mean of the face's vertices; for tetrahedron face {0, 1, 2} it is (1/3, 1/3,
		/// −1/3).
		/// </summary>
		public CoordXYZ GetFaceCenter(Tuplet face)
			{
			CoordXYZ centroid = new CoordXYZ(0, 0, 0);
			for (int i = 0; i < face.Count; i++)
				{
				centroid.X += Vertices[face[i]].X;
				centroid.Y += Vertices[face[i]].Y;
				centroid.Z += Vertices[face[i]].Z;
				}
			return centroid / face.Count;
			}

		/// <summary>
		/// Prefixes the new letters and then applies the first matching rewrite rule, repeating
		/// until none applies; rule order decides which applies first. Examples: "d" + "dC" = "ddC"
		/// becomes "C", and "a" + "aC" becomes "eC".
		/// </summary>
		public void AddConwayActions(string actions)
			{
			string ca = ConwayActions;
			if (ca == null)
				{
				ConwayActions = actions;
				return;
				}
			actions += ca;
			while (true)
				{
				if (actions.Contains("dd"))
					actions = actions.Replace("dd", "");
				else if (actions.Contains("dkd"))
					actions = actions.Replace("dkd", "t");
				else if (actions.Contains("dad"))
					actions = actions.Replace("dad", "j");
				else if (actions.Contains("aa"))
					actions = actions.Replace("aa", "e");
				else if (actions.Contains("dgd"))
					actions = actions.Replace("dgd", "s");
				else if (actions.Contains("ds"))
					actions = actions.Replace("ds", "g");
				else if (actions.Contains("de"))
					actions = actions.Replace("de", "o");
				else if (actions.Contains("ta"))
					actions = actions.Replace("ta", "b");
				else if (actions.Contains("bd"))
					actions = actions.Replace("bd", "m");
				else
					break;
				}
			ConwayActions = actions;
			}

		/// <summary>
		/// Returns an object with no vertices or faces and an empty category; the caller must
		/// assign both arrays.
		/// </summary>
		public Polyhedron PartialClone(string action)
			{
			Polyhedron poly = new Polyhedron(Name, "");
			poly.PreferredFLen = PreferredFLen;
			poly.PreferredZoom = PreferredZoom;
			poly.PreferredPhi = PreferredPhi;
			poly.PreferredTheta = PreferredTheta;
			poly.ConwayActions = ConwayActions;
			poly.AddConwayActions(action);
			return poly;
			}

		/// <summary>
		/// Entry i lists the faces that contain vertex i in ascending face order, not in ring
		/// order; GetDual reorders these lists.
		/// </summary>
		public Tuplet[] GetVerticesFaces()
			{
			Tuplet[] tp = new Tuplet[NVertices];
			for (int i = 0; i < NVertices; i++)
				tp[i] = GetVertexFaces(i);
			return tp;
			}

		public Tuplet GetVertexFaces(int v)
			{
			List<int> list = new List<int>();
			for (int i = 0; i < NFaces; i++)
				{
				Tuplet face = Faces[i];
				for (int j = 0; j < face.Count; j++)
					{
					if (face[j] == v)
						{
						list.Add(i);
						// Stops at the first match so a face is listed once even if it repeats the
						// vertex.
						break;
						}
					}
				}
			return new Tuplet(list);
			}

		/// <summary>
		/// Returns the index of an equal coordinate already in the list, so shared points get one
		/// index; otherwise appends the coordinate.
		/// </summary>
		private int AddVertex(List<CoordXYZ> list, CoordXYZ vertex)
			{
			int idx = list.IndexOf(vertex);
			if (idx != -1)
				return idx;
			list.Add(vertex);
			return list.Count - 1;
			}

		/// <summary>
		/// Two faces around the vertex form a dual edge when they share any edge, in either
		/// direction. A vertex with k faces must produce exactly k such pairs; for a cube corner,
		/// faces 0, 1 and 2 pair as (0,1), (0,2) and (1,2).
		/// </summary>
		private Tuplet FindDualFaceEdges(Polyhedron poly, Tuplet face)
			{
			List<Pair> list = new List<Pair>();
			for (int i = 0; i < face.Count; i++)
				{
				for (int j = i + 1; j < face.Count; j++)
					{
					int a = face[i];
					int b = face[j];
					Pair[] e1 = poly.GetEdges(poly.Faces[a]);
					Pair[] e2 = poly.GetEdges(poly.Faces[b]);

					bool found = false;
					for (int m = 0, dim = e1.Length; m < dim && !found; m++)
						{
						Pair p1 = e1[m];
						foreach (Pair p2 in e2)
							{
							if (p1.IsPermutationOf(p2))
								{
								found = true;
								break;
								}
							}
						}
					if (found)
						list.Add(new Pair(a, b));
					}
				}
			if (list.Count != face.Count)
				throw new Exception("Invalid number of computed dual edges!");
			return JoinEdges(list);
			}

		public int FindVertexIndex(CoordXYZ vertex)
			{
			for (int i = 0; i < NVertices; i++)
				{
				if (Vertices[i] == vertex)
					return i;
				}
			return -1;
			}

		/// <summary>
		/// Returns the index of the first entry equal to the midpoint of a and b, or −1.
		/// </summary>
		private int FindMidpointVertex(List<CoordXYZ> list, CoordXYZ a, CoordXYZ b)
			{
			CoordXYZ midpoint = (a + b) / 2;
			for (int i = 0; i < list.Count; i++)
				{
				if (midpoint == list[i])
					return i;
				}
			return -1;
			}

		private CoordXYZ CreateOneThirdVertex(CoordXYZ a, CoordXYZ b)
			{
			// Point one third of the way from a toward b; a = (0,0,0), b = (3,0,0) gives (1,0,0).
			return (2 * a + b) / 3;
			}

		/// <summary>
		/// Chains the undirected edges into a vertex ring, removing edges from the caller's list as
		/// it goes. For (0,1), (2,0), (1,2) it writes 0, moves on through (1,2) to write 1, then
		/// through (2,0) to write 2, giving {0, 1, 2}.
		/// </summary>
		private Tuplet JoinEdges(List<Pair> edges)
			{
			Tuplet faceTVs = new Tuplet(edges.Count);
			int i = 0;
			int li = 0;
			int s = edges[0].A;
			int e = edges[0].B;
			while (true)
				{
				edges.RemoveAt(li);
				faceTVs[i] = s;

				if (i == faceTVs.Count - 1)
					break;

				s = -1;
				for (int j = 0; j < edges.Count; j++)
					{
					Pair p = edges[j];
					if (p.A == e)
						{
						li = j;
						s = e;
						e = p.B;
						break;
						}
					if (p.B == e)
						{
						li = j;
						s = e;
						e = p.A;
						break;
						}
					}
				if (s == -1)
					throw new Exception("Computed dual edge path is discontinued!");
				i++;
				}
			return faceTVs;
			}

		/// <summary>
		/// Returns the permutation that orders the points by angle around their center; with fewer
		/// than four points the identity order is returned.
		/// </summary>
		private static Tuplet SortFace(CoordXYZ[] coords)
			{
			Tuplet p = new Tuplet(coords.Length);
			int i;
			for (i = 0; i < coords.Length; i++)
				p[i] = i;
			if (coords.Length < 4)
				return p;

			CoordXYZ center = CoordXYZ.Center(coords);
			CoordXYZ v1 = coords[0] - center;
			CoordXYZ v2 = new CoordXYZ();
			CoordXYZ nn = new CoordXYZ();
			// Picks the first point whose product with v1 is non-zero, then rebuilds v2 from that
			// product so the three vectors form the basis used below.
			for (i = 1; i < coords.Length; i++)
				{
				v2 = coords[i] - center;
				nn = v1 * v2;
				if (!nn.IsZero)
					{
					v2 = nn * v1;
					break;
					}
				}
			Matrix MatrxXYZ = Matrix3D.CreateFromVectors(v1, v2, nn);

			double[] angles = new double[coords.Length];
			for (int j = 0; j < coords.Length; j++)
				{
				Matrix VectorXYZ = Matrix3D.CreateFromVector(coords[j] - center);
				// Solving against the basis matrix gives each point's coordinates in that basis;
				// only the first two are used for the angle.
				Matrix re = MatrxXYZ.Solve(VectorXYZ);
				double x = re[0, 0];
				double y = re[1, 0];
				double n = Math.Sqrt(x * x + y * y);
				double angle = 0;
				if (!MathLib.IsZero(n))
					{
					double q = x / n;
					double r = y / n;
					angle = UomAngleConverter.RadiansToDegrees(Math.Acos(q));
					// Acos covers only 0..180, so a negative y reflects the angle: x = 0, y = −1
					// gives 90, then 270. A point at the center keeps angle 0.
					if (r < 0)
						angle = 360 - angle;
					}
				angles[j] = angle;
				}
			return FindSortPermutation(angles);
			}

		/// <summary>
		/// Insertion sort of indices by value, ascending; with "&lt;=", a later index goes before
		/// an equal earlier one. For {30, 10, 20} it builds [0], then [1, 0], then [1, 2, 0].
		/// </summary>
		private static Tuplet FindSortPermutation(double[] d)
			{
			List<int> sorted = new List<int>();
			for (int i = 0; i < d.Length; i++)
				{
				bool found = false;
				for (int j = 0; j < sorted.Count; j++)
					{
					if (d[i] <= d[sorted[j]])
						{
						sorted.Insert(j, i);
						found = true;
						break;
						}
					}
				if (!found)
					sorted.Add(i);
				}
			return new Tuplet(sorted);
			}
		}
	}
