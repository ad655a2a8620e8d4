/*
 * A WinForms control draws a 3D mesh as filled, outlined polygons and lets the user spin it with
 * the mouse. Painting goes through GetDrawingData, which copies the mesh into a cache, adds
 * optional box and axis faces, and sorts faces by distance. DoPaint then fills and outlines the
 * faces in that order with colours from GetColors. Property setters, resizing and mouse moves
 * clear the cache or colours, or set a zoom flag, so the next paint rebuilds what is stale.
 * CreateImage reuses the same path to draw into a bitmap.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using DALDELIO.Mathematics;
using DALDELIO.Mathematics.Algebra;
using DALDELIO.Mathematics.Geometry;
using DALDELIO.Collections;

namespace DALDELIO.Windows.Forms.Widgets {

	/// <summary>
	/// Four fields act as caches: _CachedMesh, _CacheCenters and _Colors are rebuilt lazily when
	/// null, and _UpdateZoom is read once and cleared. Every path that changes geometry must clear
	/// the matching one, or stale faces or colours get drawn.
	/// </summary>
	public class ObjectMeshDrawer : UserControl {

		private EventHandler changedHandlers;  // EventHandler Delegates for the Changed event

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(true)]
		[Browsable(true)]
		public bool AutoZoom {
			get {return _AutoZoom;}
			// AutoZoom only raises Changed; the zoom itself is recomputed on the next paint after
			// a resize.
			set { _AutoZoom = value; OnChanged(); }
		}
		private bool _AutoZoom = true;
		[Browsable(true)]
		[DefaultValue(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public bool ShowBox {
			get { return _ShowBox; }
			// Reset the cache because the box is baked into the cached mesh as extra faces.
			set { _ShowBox = value; ResetCache();  OnChanged(); }
		}
		private bool _ShowBox;
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Browsable(true)]
		[DefaultValue(false)]
		public bool ShowAxis {
			get { return _ShowAxis; }
			set { _ShowAxis = value; ResetCache();  OnChanged(); }
		}
		private bool _ShowAxis;
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(typeof(Color),"Gray")]
		public Color MeshLineColor {
			get { return _MeshLineColor; }
			set { _MeshLineColor = value; OnChanged(); }
		}
		Color _MeshLineColor = Color.Gray;

		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(true)]
		public bool ShowMeshLines {
			get { return _ShowMeshLines; }
			set { _ShowMeshLines = value; OnChanged(); }
		}
		private bool _ShowMeshLines = true;
		[Browsable(true)]
		[DefaultValue(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public bool FillSurfaces {
			get {return _FillSurfaces;}
			set { _FillSurfaces=value; OnChanged(); }
		}
		private bool _FillSurfaces = true;
		[DefaultValue(false)]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]

		public bool RandomColors {
			get { return _RandomColors; }
			// Clearing the colours without raising Changed or invalidating means the new palette
			// appears on the next paint.
			set { _RandomColors=value; _Colors=null; }
		}
		private bool _RandomColors;
		[DefaultValue(false)]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public bool ThemeColors {
			get { return _ThemeColors; }
			set { _ThemeColors=value; _Colors = null; }
		}
		private bool _ThemeColors;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Projector3D Projector { get; private set;}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ObjectMesh Mesh {
			get { return _Mesh; }
			// A null mesh is stored without resetting anything; OnPaint then skips drawing.
			set {
				_Mesh = value; 
				if(value != null) {
					Projector.Phi  = value.PreferredPhi;
					Projector.Theta = value.PreferredTheta;
					Projector.FLen = value.PreferredFLen;
					Projector.Zoom = value.PreferredZoom;

					_Colors = null;
					ResetCache();
					OnChanged();
				}
			}
		}
		private ObjectMesh _Mesh;

		public ObjectMeshDrawer() {
			// Projector must exist before Mesh is assigned below, because the Mesh setter writes
			// the preferred view into it.
			Projector = new Projector3D();
			ResizeRedraw = true;
			DoubleBuffered = true;
			InitializeComponent();
			Mesh = new ObjectMesh();
		}

		public event System.EventHandler Changed {
			// Lock-free add: if another thread swaps the delegate between the read and the
			// exchange, CompareExchange returns a different value and the combine is retried.
			add { EventHandler d, d2;
				do { d = this.changedHandlers; d2 = (EventHandler)System.Delegate.Combine(d, value); }
				while (System.Threading.Interlocked.CompareExchange(ref this.changedHandlers, d2, d) != d); }
			remove { EventHandler d3, d4;
				do { d3 = this.changedHandlers; d4 = (EventHandler)System.Delegate.Remove(d3, value); }
				while (System.Threading.Interlocked.CompareExchange(ref this.changedHandlers, d4, d3) != d3);
	} }

		public Image CreateImage(ObjectMesh mesh) {
			// The caller owns the returned bitmap, which has the control's current size and view.
			// Another mesh is drawn through a cache and colours of its own; the control's are put
			// back after.
			Bitmap b = new Bitmap(Width, Height);
			b.MakeTransparent();
			ObjectMesh shown = _Mesh;
			UserMesh cached = _CachedMesh;
			CoordXYZ[] centers = _CacheCenters;
			Color[] colors = _Colors;
			// When the same mesh is passed, the current cache and colours are reused as they are.
			if (mesh != shown) {
				_Mesh = mesh;
				ResetCache();
				_Colors = null;
			}
			// The finally restores the snapshot even if painting throws, and the exception still
			// reaches the caller.
			try {
				using(Graphics g = Graphics.FromImage(b)) {
					DoPaint(g, mesh);
				}
			} finally {
				_Mesh = shown;
				_CachedMesh = cached;
				_CacheCenters = centers;
				_Colors = colors;
			}
			return b;
		}

		protected override void OnResize (EventArgs e)  {
			base.OnResize (e);
			ResetCache();

			// Raise the zoom flag so the next paint refits the zoom to the new size.
			AutoZoomFactorChanged();
			// Integer division: a width of 301 gives a centre X of 150.
			Projector.PCenter.X = Width / 2;
			Projector.PCenter.Y = Height / 2;
			Invalidate();
			Refresh();
		}
		protected override void OnPaint(PaintEventArgs e) {
			Graphics g = e.Graphics;
			try {
				ObjectMesh mesh = Mesh;
				if (mesh != null) {
					DoPaint(g, mesh);
				}
			} catch(Exception ex) {
				// Painting errors are logged and swallowed so base.OnPaint still runs and the
				// control stays usable.
				Shared.Tracer.Diagnostic(ex, "DoPaint");
			}
			base.OnPaint (e);
		}

		protected virtual void OnChanged() {
			// The handler is copied to a local so a concurrent removal can't null it between the
			// check and the call.
			EventHandler eh = changedHandlers;
			if (eh != null)
				eh(this, null);
		}

		/// <summary>
		/// Faces are drawn in the order sorted by GetDrawingData, so where polygons overlap, the
		/// one drawn later covers the earlier one.
		/// </summary>
		private void DoPaint(Graphics g, ObjectMesh mesh) {
			Tuplet[] faces;
			CoordXY[] distances;
			CoordXY[] cpoints;
			GetDrawingData(out faces, out distances, out cpoints);
			var len = mesh.Faces.Length;
			var colors = GetColors(mesh);
			g.SmoothingMode = SmoothingMode.AntiAlias;
			for (var i = 0; i < faces.Length; i++) {
				// The Y of each sorted entry carries the face index, so sorting keeps the link to
				// the face.
				var index = (int)distances[i].Y;
				var t = (int[])faces[index];
				var poly = new Point[t.Length];
				for (var j = 0; j < t.Length; j++) {
					poly[j] = new Point();
					poly[j].X =(int)cpoints[t[j]].X;
					poly[j].Y =(int)cpoints[t[j]].Y;
				}
				// Indexes at or past the mesh's own face count are the box and axis faces added to
				// the cache; they get a crimson outline only.
				if (index < len) {
					if (FillSurfaces) {
						using (var brush = new SolidBrush(colors[index])) {
							g.FillPolygon(brush, poly);
						}
					}
					// Without mesh lines, the outline uses the fill colour, so neighbouring faces
					// show no visible edge.
					var penColor = ShowMeshLines ? MeshLineColor : colors[index];
					using (var pen = new Pen(penColor, 1)) {
						g.DrawPolygon(pen, poly);
					}
				} else {
					var penColor = System.Drawing.Color.Crimson;
					using (var pen = new Pen(penColor, 1)) {
						g.DrawPolygon(pen, poly);
					}
				}
			}
		}
		/// <summary>
		/// Shared by all instances and created on first use; it compares the distance only.
		/// </summary>
		private static Comparison<CoordXY> distanceComparison;

		private void GetDrawingData(out Tuplet[] faces, out CoordXY[] distances, out CoordXY[] points) {
			var mesh = GetCachedMesh();
			// The || skips CheckToggleAutoZoom when zoom is zero, so the resize flag is not
			// consumed then.
			if (MathLib.IsZero(Projector.Zoom) || CheckToggleAutoZoom()) {
				var x = Width / 2.0;
				var y = Height / 2.0;
				// The zoom fits three quarters of the smaller half-size: a 400x300 control gives
				// min(200,150)=150 and a zoom of 112.5. A zero-size control gives 0, which is not
				// applied.
				var zoom = 3 * Math.Min(x, y) / 4;
				if (zoom >0) {
					Projector.Zoom = zoom;
				}
			}
			var vertices = Projector.Rotate(mesh.Vertices);
			var cc = Projector.Rotate(_CacheCenters);
			var len = mesh.Faces.Length;
			distances = new CoordXY[len];
			for (int i = 0; i < len; ++i) {
				var vc = cc[i];
				// The norm is the distance of the rotated face centre from the point (FLen,0,0).
				var gc = new CoordXYZ(Projector.FLen - vc.X, vc.Y, vc.Z);
				// For example, distances (5,0) and (2,1) sort to (2,1),(5,0), so face 1 is drawn
				// before face 0.
				distances[i] = new CoordXY(gc.Norm, i);
			}
			var xy = distances;
			if (distanceComparison == null) { distanceComparison = (a, b) => a.X < b.X ? -1 : a.X > b.X ? 1 : 0; }
			// Array.Sort is unstable, so faces at equal distance may be drawn in either order.
			Array.Sort(xy, distanceComparison);
			points = Projector.ProjectYZ(vertices);
			faces = mesh.Faces; 
		}

		protected override void OnMouseClick(MouseEventArgs e) {
			// Each click toggles rotation mode; storing the position makes the first move's delta
			// start from the click point.
			Rotating = !Rotating;
			PrevMouseX = e.X;
			PrevMouseY = e.Y;
			base.OnMouseClick(e);
		}
		protected override void OnMouseLeave(EventArgs e) {
			base.OnMouseLeave(e);
		}
		protected override void OnMouseMove(MouseEventArgs e) {
			var prevMouseX = PrevMouseX;
			var prevMouseY = PrevMouseY;
			if (Rotating) {
				PrevMouseX = e.X;
				PrevMouseY = e.Y;
				// One unit of angle per pixel moved: moving 10 px right adds 10 to Theta, and
				// vertical motion changes Phi.
				Projector.Theta += PrevMouseX - prevMouseX;
				Projector.Phi += PrevMouseY - prevMouseY;
				Invalidate();
				OnChanged();
			}
			base.OnMouseMove(e);
		}
		private void AutoZoomFactorChanged() {
			_UpdateZoom = true;
		}
		private bool CheckToggleAutoZoom() {
			// This reads and clears the flag in one step, so auto-zoom fires once per resize and
			// not on every paint.
			var b = AutoZoom && _UpdateZoom;
			_UpdateZoom = false;
			return b;
		}

		private ObjectMesh GetCachedMesh() {
			if (_CachedMesh == null) {
				CreateCache();
			}
			return _CachedMesh;
		}
		private void ResetCache() {
			_CachedMesh = null;
		}
		/// <summary>
		/// The box is added before the axis, so MinPoint and MaxPoint span only the mesh's own
		/// vertices and not the axis points.
		/// </summary>
		private void CreateCache() {
			var m = Mesh;
			if (m == null) return;
			_CachedMesh = new UserMesh(m);
			if (ShowBox)
				AddBoxToCache(_CachedMesh);
			if (ShowAxis)
				AddAxisToCache(_CachedMesh);
			// Centres are computed after the extras are added, so _CacheCenters stays aligned
			// index for index with the cached faces.
			_CacheCenters = ComputeCachesCenters(_CachedMesh);
		}
		private void AddAxisToCache(UserMesh umesh) {
			var vlen = umesh.LVertices.Count;
			// The origin plus one point at 1.5 on each axis; the three faces below are two-vertex
			// segments from the origin.
			var vertices = new List<CoordXYZ> {new CoordXYZ(0.0, 0, 0), new CoordXYZ(1.5, 0, 0), new CoordXYZ(0, 1.5, 0), new CoordXYZ(0, 0, 1.5) };
			umesh.LVertices.AddRange(vertices);
			var flen = umesh.LFaces.Count;
			var faces = new List<Tuplet> { new Tuplet(new int[] { vlen, vlen + 1 }), new Tuplet(new int[] { vlen, vlen + 2 }), new Tuplet(new int[] { vlen, vlen + 3 }) };
			umesh.LFaces.AddRange(faces);
		}
		private void AddBoxToCache(UserMesh umesh) {
			var vlen = umesh.LVertices.Count;
			var min = umesh.MinPoint;
			var max = umesh.MaxPoint;
			// The first four corners lie at max Z and the last four at min Z, so vlen+0..3 and
			// vlen+4..7 are the top and bottom rings.
			var vertices = new List<CoordXYZ> {
				new CoordXYZ(max.X, min.Y, max.Z),
				new CoordXYZ(max.X, max.Y, max.Z),
				new CoordXYZ(min.X, max.Y, max.Z),
				new CoordXYZ(min.X, min.Y, max.Z),
				new CoordXYZ(max.X, min.Y, min.Z),
				new CoordXYZ(max.X, max.Y, min.Z),
				new CoordXYZ(min.X, max.Y, min.Z),
				new CoordXYZ(min.X, min.Y, min.Z)
			};
			umesh.LVertices.AddRange(vertices);
			var flen = umesh.LFaces.Count;
			// Four side quads join the two rings, followed by the min-Z face and the max-Z face.
			var faces = new List<Tuplet> {
				new Tuplet(new int[] {vlen + 0,vlen + 4,vlen + 5,vlen + 1}),
				new Tuplet(new int[] {vlen + 1,vlen + 5,vlen + 6,vlen + 2}),
				new Tuplet(new int[] {vlen + 2,vlen + 6,vlen + 7,vlen + 3}),
				new Tuplet(new int[] {vlen + 3,vlen + 7,vlen + 4,vlen + 0}),
				new Tuplet(new int[] {vlen + 4,vlen + 5,vlen + 6,vlen + 7}),
				new Tuplet(new int[] {vlen + 0,vlen + 1,vlen + 2,vlen + 3})
			};
			umesh.LFaces.AddRange(faces);
		}
		private CoordXYZ[] ComputeCachesCenters(UserMesh umesh) {
			var len = umesh.LFaces.Count;
			var centers = new CoordXYZ[len];
			// Each centre is the plain average of its face's vertices; a triangle's centre is the
			// sum of its three vertices divided by 3.
			for (int i = 0; i < len; i++) {
				Tuplet t = umesh.Faces[i];
				int count = t.Count;
				var v = new CoordXYZ(0.0, 0.0, 0.0);
				for (var j = 0; j < count; ++j) {
					v.X += umesh.Vertices[(int)t[j]].X;
					v.Y += umesh.Vertices[(int)t[j]].Y;
					v.Z += umesh.Vertices[(int)t[j]].Z;
				}
				v.X /= count;
				v.Y /= count;
				v.Z /= count;
				centers[i]=v;
			}
			return centers;
		}
		private Color[] GetColors(ObjectMesh mesh) {
			// Colours are reused only while their count matches the face count, so a mesh with a
			// different face count forces a rebuild.
			if (_Colors != null && _Colors.Length == mesh.Faces.Length) return _Colors;
			var len = mesh.Centers.Length;
			if (RandomColors) {
				_Colors = new Color[len];
				for (int i = 0; i < len; i++) {
					// A random value fills the low 24 bits and is ORed with a fixed constant.
					_Colors[i] = Color.FromArgb(-939524096 | Shared.RandomNumbers.Next(0, 1 << 24));
				}
			} else if (ThemeColors) {
				_Colors = Drawing.ColorSchemes.GetAutumn(200,len).Colors;
			} else {
				CreateDefaultColorSet(mesh);
			}
			return _Colors;
		}
		/// <summary>
		/// Each centre coordinate is mapped linearly from its [min,max] range onto 0..255, with Z
		/// setting red, Y green and X blue at alpha 200.
		/// </summary>
		private void CreateDefaultColorSet(ObjectMesh mesh) {
			double z1;
			double z2;
			if (MathLib.AreEqual(mesh.MaxCenterPoint.Z, mesh.MinCenterPoint.Z)) {
				// When all centres share one Z, the slope is 0 and every face gets the middle
				// value, 128.
				z1 = 0;
				z2 = 128;
			} else {
				// For a Z range from -1 to 1, z1=127.5 and z2=127.5, so a centre at Z=0 maps to
				// 127.
				z1 = 255 / (mesh.MaxCenterPoint.Z - mesh.MinCenterPoint.Z);
				z2 = -z1 * mesh.MinCenterPoint.Z;
			}
			double y1;
			double y2;
			if (MathLib.AreEqual(mesh.MaxCenterPoint.Y, mesh.MinCenterPoint.Y)) {
				y1 = 0;
				y2 = 128;
			} else {
				y1 = 255 / (mesh.MaxCenterPoint.Y - mesh.MinCenterPoint.Y);
				y2 = -y1 * mesh.MinCenterPoint.Y;
			}
			double x1;
			double x2;
			if (MathLib.AreEqual(mesh.MaxCenterPoint.X , mesh.MinCenterPoint.X)) {
				x1 = 0;
				x2 = 128;
			} else {
				x1 = 255 / (mesh.MaxCenterPoint.X - mesh.MinCenterPoint.X);
				x2 = -x1 * mesh.MinCenterPoint.X;
			}
			_Colors = new Color[mesh.Centers.Length];
			for (int i = 0; i < mesh.Centers.Length; i++) {
				int z = (int)(z1 * mesh.Centers[i].Z + z2);
				if (RandomColors) z = Shared.RandomNumbers.Next(0, 256);
				int y = (int)(y1 * mesh.Centers[i].Y + y2);
				if (RandomColors) y = Shared.RandomNumbers.Next(0, 256);
				int x = (int)(x1 * mesh.Centers[i].X + x2);
				if (RandomColors) x = Shared.RandomNumbers.Next(0, 256);
				// Clamping keeps each value in 0..255, the range Color.FromArgb accepts.
				z = Math.Max(0, Math.Min(255, z));
				y = Math.Max(0, Math.Min(255, y));
				x = Math.Max(0, Math.Min(255, x));
				_Colors[i] = Color.FromArgb(200, (int)z, (int)y, (int)x);
			}
		}
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// Holds a copy of the mesh plus any box or axis faces; null means it is rebuilt on the
		/// next paint.
		/// </summary>
		private UserMesh _CachedMesh;
		private CoordXYZ[] _CacheCenters;
		bool Rotating = false;
		int PrevMouseX;
		int PrevMouseY;
		/// <summary>
		/// True at start so the first paint fits the zoom when AutoZoom is on.
		/// </summary>
		bool _UpdateZoom = true;
		Color[] _Colors;

		#region Component Designer generated code
		private System.ComponentModel.IContainer components;

		private void InitializeComponent() {
			components = new System.ComponentModel.Container();
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}
		#endregion
	}

}
