using System.Collections.Generic;
using DALDELIO.Collections;

namespace DALDELIO.Mathematics.Geometry
{
  /// <summary>
  /// User-defined mesh
  /// </summary>
  public class UserMesh : ObjectMesh
  {
    /// <summary>
    /// Vertices array
    /// </summary>
    public override CoordXYZ[] Vertices
    {
      get
      {
        // Each get returns a new array copy, but the elements are shared with the list.
        return LVertices.ToArray();
      }
      set
      {
        // Null clears the list. The bounds cache is not reset here.
        LVertices.Clear();
        if (value != null)
        {
          LVertices.AddRange(value);
        }
      }
    }

    /// <summary>
    /// Faces array
    /// </summary>
    public override Tuplet[] Faces
    {
      get
      {
        return LFaces.ToArray();
      }
      set
      {
        LFaces.Clear();
        if (value != null)
        {
          LFaces.AddRange(value);
        }
      }
    }

    private List<CoordXYZ> _LVertices = new List<CoordXYZ>();
    /// <summary>
    /// Gets the vertices list
    /// </summary>
    public List<CoordXYZ> LVertices
    {
      get { return _LVertices; }
    }

    private List<Tuplet> _LFaces = new List<Tuplet>();
    /// <summary>
    /// Gets the faces list
    /// </summary>
    public List<Tuplet> LFaces
    {
      get { return _LFaces; }
    }

    /// <summary>
    /// Constructs unknown object
    /// </summary>
    public UserMesh() : this("unknown")
    {
    }

    /// <summary>
    /// Constructs named object
    /// </summary>
    public UserMesh(string name) : base(name, "")
    {
    }

    /// <summary>
    /// Clones given mesh 
    /// </summary>
    public UserMesh(ObjectMesh mesh) : base(mesh.Name, "")
    {
      // The source bounds are copied first, so they are not worked out again from the new
      // vertices.
      MaxPoint = mesh.MaxPoint;
      MinPoint = mesh.MinPoint;
      PreferredFLen = mesh.PreferredFLen;
      PreferredPhi = mesh.PreferredPhi;
      PreferredTheta = mesh.PreferredTheta;
      PreferredZoom = mesh.PreferredZoom;
      // The source Category is not copied; base sets it to "".
      Vertices = mesh.Vertices;
      Faces = mesh.Faces;
    }
  }
}
