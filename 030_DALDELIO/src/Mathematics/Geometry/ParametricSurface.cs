using System;
using DALDELIO.Collections;

namespace DALDELIO.Mathematics.Geometry
{
  /// <summary>
  /// Parametric surface definition and mesh generator
  /// </summary>
  public partial class ParametricSurface : ObjectMesh
  {
    /// <summary>
    /// Vertices array
    /// </summary>
    public override CoordXYZ[] Vertices
    {
      get
      {
        // Vertices and faces are built together on first access. CreateMesh replaces both, so X,
        // Y, Z and the ranges must be set before the first read.
        if (_Vertices == null)
        {
          CreateMesh();
        }
        return _Vertices;
      }
      set
      {
        _Vertices = value;
      }
    }
    private CoordXYZ[] _Vertices;

    /// <summary>
    /// Faces array
    /// </summary>
    public override Tuplet[] Faces
    {
      get
      {
        if (_Faces == null)
        {
          CreateMesh();
        }
        return _Faces;
      }
      set
      {
        _Faces = value;
      }
    }
    private Tuplet[] _Faces;

    /// <summary>
    /// Number of mesh items per dimension (number of faces will be ParametricSurface.MeshItems * ParametricSurface.MeshItems).
    /// </summary>
    public int MeshItems { get; set; }

    /// <summary>
    /// Gets or sets surface scale 
    /// </summary>
    public double Scale { get; set; }

    /// <summary>
    /// Gets or sets parametric coordinate minimum
    /// </summary>
    public double TMin { get; set; }

    /// <summary>
    /// Gets or sets parametric coordinate maximum
    /// </summary>
    public double TMax { get; set; }

    /// <summary>
    /// Gets or sets parametric coordinate minimum
    /// </summary>
    public double SMin { get; set; }

    /// <summary>
    /// Gets or sets parametric coordinate maximum
    /// </summary>
    public double SMax { get; set; }

    /// <summary>
    /// Gets or sets parametric function for the X axis 
    /// </summary>
    public RealFunction3D X { get; set; }

    /// <summary>
    /// Gets or sets parametric function for the Y axis
    /// </summary>
    public RealFunction3D Y { get; set; }

    /// <summary>
    /// Gets or sets parametric function for the Z axis
    /// </summary>
    public RealFunction3D Z { get; set; }

    /// <summary>
    /// Constructs parametric surface object
    /// </summary>
    /// <param name="name">Object name</param>
    public ParametricSurface(string name) : base(name, "")
    {
      // 20 cells per side gives 400 quads over a 21 x 21 vertex grid.
      MeshItems = 20;
      Scale = 1;
    }

    /// <summary>
    /// Constructs mesh object based on object data
    /// </summary>
    public void CreateMesh()
    {
      // The faces index a grid with MeshItems + 1 vertices per row, which CreateVertices has to
      // produce.
      CreateVertices();
      Faces = new Tuplet[MeshItems * MeshItems];
      for (int i = 0; i < MeshItems; i++)
      {
        int ii = i * MeshItems;
        for (int j = 0; j < MeshItems; j++)
        {
          Tuplet face = new Tuplet(4);
          // The quad runs from (i,j) to (i+1,j) to (i+1,j+1) to (i,j+1). With MeshItems 20, cell
          // (0,0) is {0,21,22,1}.
          face[0] = i * (MeshItems + 1) + j;
          face[1] = (i + 1) * (MeshItems + 1) + j;
          face[2] = (i + 1) * (MeshItems + 1) + (j + 1);
          face[3] = i * (MeshItems + 1) + (j + 1);
          Faces[ii + j] = face;
        }
      }
    }
  }
}
