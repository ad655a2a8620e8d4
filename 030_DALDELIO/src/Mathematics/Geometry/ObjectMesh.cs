using System;
using System.Collections.Generic;
using DALDELIO.Collections;

namespace DALDELIO.Mathematics.Geometry
{
  /// <summary>
  /// Single Conway string parsed action.
  /// </summary>
  /// <remarks>
  /// Conway string consists of series of encoded polyhedra transformation
  /// actions (i.e. "kC" encodes kis transformation of cube).
  /// This class stores single transformation decoded from Conway string.
  /// </remarks>
  public class PolyhedronConwayAction
  {
    /// <summary>
    /// Transformation action ("C" is for Cube for example)
    /// </summary>
    public string Action { get; internal set; }

    /// <summary>
    /// Transformation action parameter if present (parameter of "P6" is "6" for example)
    /// </summary>
    public string Parameter { get; internal set; }

    internal PolyhedronConwayAction(string action) : this(action, "")
    {
    }

    internal PolyhedronConwayAction(string action, string arg)
    {
      Action = action.ToString();
      Parameter = arg;
    }
  }

  /// <summary>
  /// Basic 3D object mesh definition
  /// </summary>
  public class ObjectMesh
  {
    /// <summary>
    /// Gets or sets preferred zoom applied to view
    /// </summary>
    public double PreferredZoom { get; set; }

    /// <summary>
    /// Gets or sets preferred phi applied to view
    /// </summary>
    public double PreferredPhi { get; set; }

    /// <summary>
    /// Gets or sets preferred theta applied to view
    /// </summary>
    public virtual double PreferredTheta { get; set; }

    /// <summary>
    /// Gets or sets prefared focal length applied to preview render
    /// </summary>
    public virtual double PreferredFLen { get; set; }

    /// <summary>
    /// Object mesh name
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Object mesh category
    /// </summary>
    public string Category { get; set; }

    /// <summary>
    /// Vertices array
    /// </summary>
    public virtual CoordXYZ[] Vertices
    {
      // The base mesh is a fixed cube from -1 to 1, rebuilt on every get. Assignments are ignored,
      // so subclasses override both accessors to hold data.
      get
      {
        List<CoordXYZ> vertices = new List<CoordXYZ>()
        {
          new CoordXYZ(+1,-1,+1),
          new CoordXYZ(+1,+1,+1),
          new CoordXYZ(-1,+1,+1),
          new CoordXYZ(-1,-1,+1),
          new CoordXYZ(+1,-1,-1),
          new CoordXYZ(+1,+1,-1),
          new CoordXYZ(-1,+1,-1),
          new CoordXYZ(-1,-1,-1),
        };
        return vertices.ToArray();
      }
      set
      {
      }
    }

    /// <summary>
    /// Faces array
    /// </summary>
    public virtual Tuplet[] Faces
    {
      get
      {
        // Each face lists indices into Vertices; the cube has 6 quads.
        List<Tuplet> faces = new List<Tuplet>()
        {
          new Tuplet(new int[] { 0, 4, 5, 1 }),
          new Tuplet(new int[] { 1, 5, 6, 2 }),
          new Tuplet(new int[] { 2, 6, 7, 3 }),
          new Tuplet(new int[] { 3, 7, 4, 0 }),
          new Tuplet(new int[] { 4, 5, 6, 7 }),
          new Tuplet(new int[] { 0, 1, 2, 3 }),
        };
        return faces.ToArray();
      }
      set
      {
      }
    }

    /// <summary>
    /// Gets or sets mesh coordinates minimal constraint
    /// </summary>
    public CoordXYZ MinPoint
    {
      get
      {
        // The bounds are computed lazily. After the vertices change, ResetMinMax has to be called
        // or stale bounds are returned.
        if (_MinPoint == null)
        {
          ComputeMinMax();
        }
        return _MinPoint;
      }
      protected set { _MinPoint = value; }
    }
    private CoordXYZ _MinPoint;

    /// <summary>
    /// Gets or sets mesh coordinates maximal constraint
    /// </summary>
    public CoordXYZ MaxPoint
    {
      get
      {
        if (_MaxPoint == null)
        {
          ComputeMinMax();
        }
        return _MaxPoint;
      }
      protected set { _MaxPoint = value; }
    }
    private CoordXYZ _MaxPoint;

    /// <summary>
    /// Face centers coordinates array
    /// </summary>
    public CoordXYZ[] Centers
    {
      get
      {
        if (_Centers == null)
        {
          ComputeCenters();
        }
        return _Centers;
      }
      private set { _Centers = value; }
    }
    private CoordXYZ[] _Centers;

    /// <summary>
    /// Gets or sets mesh center coordinates minimal constraint
    /// </summary>
    public CoordXYZ MinCenterPoint
    {
      get
      {
        if (_MinCenterPoint == null)
        {
          ComputeCenters();
        }
        return _MinCenterPoint;
      }
      protected set { _MinCenterPoint = value; }
    }
    private CoordXYZ _MinCenterPoint;

    /// <summary>
    /// Gets or sets mesh center coordinates maximal constraint
    /// </summary>
    public CoordXYZ MaxCenterPoint
    {
      get
      {
        if (_MaxCenterPoint == null)
        {
          ComputeCenters();
        }
        return _MaxCenterPoint;
      }
      protected set { _MaxCenterPoint = value; }
    }
    private CoordXYZ _MaxCenterPoint;

    /// <summary>
    /// Constructs default cube mesh object.
    /// </summary>
    public ObjectMesh() : this("Cube", "")
    {
    }

    /// <summary>
    /// Constructs named mesh object
    /// </summary>
    public ObjectMesh(string name, string category = "")
    {
      Name = name;
      Category = category;
      PreferredZoom = 1.0;
      PreferredPhi = 70;
      PreferredTheta = 20;
      PreferredFLen = 6000;
    }

    /// <summary>
    /// Returns name as object string representaion
    /// </summary>
    public override string ToString()
    {
      return Name;
    }

    /// <summary>
    /// Resets mesh minimal and maimal coordinates
    /// </summary>
    public void ResetMinMax()
    {
      _MinPoint = null;
      _MaxPoint = null;
    }

    /// <summary>
    /// Computes mesh minimal and maimal coordinates
    /// </summary>
    public void ComputeMinMax()
    {
      // With no vertices the bounds stay null, and every later get tries again.
      if (Vertices.Length == 0)
      {
        return;
      }
      // Copies are taken so that updating the bounds does not change the source vertex.
      CoordXYZ minPoint = new CoordXYZ(Vertices[0]);
      CoordXYZ maxPoint = new CoordXYZ(Vertices[0]);
      // Vertices is read on each pass; in the base class and UserMesh that builds a new array
      // every time.
      for (int i = Vertices.Length - 1; i >= 0; i--)
      {
        CoordXYZ v = Vertices[i];
        if (minPoint.X > v.X) minPoint.X = v.X;
        if (minPoint.Y > v.Y) minPoint.Y = v.Y;
        if (minPoint.Z > v.Z) minPoint.Z = v.Z;
        if (maxPoint.X < v.X) maxPoint.X = v.X;
        if (maxPoint.Y < v.Y) maxPoint.Y = v.Y;
        if (maxPoint.Z < v.Z) maxPoint.Z = v.Z;
      }
      MinPoint = minPoint;
      MaxPoint = maxPoint;
    }

    /// <summary>
    /// Computes centers of all facets in object
    /// </summary>
    protected void ComputeCenters()
    {
      CoordXYZ[] centers = new CoordXYZ[Faces.Length];
      // The starting values are the extremes, so the first center replaces them. With no faces,
      // min stays MaxValue and max stays MinValue.
      CoordXYZ minC = new CoordXYZ(double.MaxValue, double.MaxValue, double.MaxValue);
      CoordXYZ maxC = new CoordXYZ(double.MinValue, double.MinValue, double.MinValue);
      for (int nf = 0; nf < Faces.Length; nf++)
      {
        Tuplet face = Faces[nf];
        int n = face.Count;
        CoordXYZ c = new CoordXYZ(0, 0, 0);
        for (int index = 0; index < n; index++)
        {
          c.X += Vertices[face[index]].X;
          c.Y += Vertices[face[index]].Y;
          c.Z += Vertices[face[index]].Z;
        }
        // A face with no indices divides by zero here and gives NaN centers.
        c.X /= n;
        c.Y /= n;
        c.Z /= n;
        centers[nf] = c;
        minC.X = Math.Min(minC.X, c.X);
        minC.Y = Math.Min(minC.Y, c.Y);
        minC.Z = Math.Min(minC.Z, c.Z);
        maxC.X = Math.Max(maxC.X, c.X);
        maxC.Y = Math.Max(maxC.Y, c.Y);
        maxC.Z = Math.Max(maxC.Z, c.Z);
      }
      Centers = centers;
      MaxCenterPoint = maxC;
      MinCenterPoint = minC;
    }
  }
}
