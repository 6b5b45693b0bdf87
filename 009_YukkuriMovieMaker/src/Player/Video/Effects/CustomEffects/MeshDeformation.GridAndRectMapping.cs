/*
 * Supplies the remaining point-offset properties, the grid layout settings and the rectangle
 * mapping for a Direct2D pixel shader effect driven by a grid of displaced points. Each property
 * setter writes into the shared constants struct and then resends the whole struct to the shader
 * through UpdateConstants. Direct2D calls MapInputRectsToOutputRect to learn the output size. That
 * method builds every displaced grid point with GetPoints and takes their bounding box.
 * MapOutputRectToInputRects works the other way, padding a requested output region by one grid
 * step plus the largest offset on each axis.
 */
using System;
using System.Linq;
using System.Numerics;
using Vortice;
using Vortice.Direct2D1;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video;

namespace YukkuriMovieMaker.Player.Video.Effects.CustomEffects
{
	partial class MeshDeformation : D2D1CustomShaderEffectBase
	{
		partial class EffectImpl : D2D1CustomShaderEffectImplBase<EffectImpl>
		{
			/// <summary>
			/// Each DeltaPoint property below follows one pattern: the attribute number is the
			/// Direct2D property index and matches the P field it reads and writes in constants.
			/// The setter stores the value and then calls UpdateConstants, so setting many points
			/// in a row resends the full buffer once per point.
			/// </summary>
			[CustomEffectProperty(PropertyType.Vector2, 948)]
			public Vector2 DeltaPoint948 { get => constants.P948; set { constants.P948 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 949)]
			public Vector2 DeltaPoint949 { get => constants.P949; set { constants.P949 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 950)]
			public Vector2 DeltaPoint950 { get => constants.P950; set { constants.P950 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 951)]
			public Vector2 DeltaPoint951 { get => constants.P951; set { constants.P951 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 952)]
			public Vector2 DeltaPoint952 { get => constants.P952; set { constants.P952 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 953)]
			public Vector2 DeltaPoint953 { get => constants.P953; set { constants.P953 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 954)]
			public Vector2 DeltaPoint954 { get => constants.P954; set { constants.P954 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 955)]
			public Vector2 DeltaPoint955 { get => constants.P955; set { constants.P955 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 956)]
			public Vector2 DeltaPoint956 { get => constants.P956; set { constants.P956 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 957)]
			public Vector2 DeltaPoint957 { get => constants.P957; set { constants.P957 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 958)]
			public Vector2 DeltaPoint958 { get => constants.P958; set { constants.P958 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 959)]
			public Vector2 DeltaPoint959 { get => constants.P959; set { constants.P959 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 960)]
			public Vector2 DeltaPoint960 { get => constants.P960; set { constants.P960 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 961)]
			public Vector2 DeltaPoint961 { get => constants.P961; set { constants.P961 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 962)]
			public Vector2 DeltaPoint962 { get => constants.P962; set { constants.P962 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 963)]
			public Vector2 DeltaPoint963 { get => constants.P963; set { constants.P963 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 964)]
			public Vector2 DeltaPoint964 { get => constants.P964; set { constants.P964 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 965)]
			public Vector2 DeltaPoint965 { get => constants.P965; set { constants.P965 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 966)]
			public Vector2 DeltaPoint966 { get => constants.P966; set { constants.P966 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 967)]
			public Vector2 DeltaPoint967 { get => constants.P967; set { constants.P967 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 968)]
			public Vector2 DeltaPoint968 { get => constants.P968; set { constants.P968 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 969)]
			public Vector2 DeltaPoint969 { get => constants.P969; set { constants.P969 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 970)]
			public Vector2 DeltaPoint970 { get => constants.P970; set { constants.P970 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 971)]
			public Vector2 DeltaPoint971 { get => constants.P971; set { constants.P971 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 972)]
			public Vector2 DeltaPoint972 { get => constants.P972; set { constants.P972 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 973)]
			public Vector2 DeltaPoint973 { get => constants.P973; set { constants.P973 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 974)]
			public Vector2 DeltaPoint974 { get => constants.P974; set { constants.P974 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 975)]
			public Vector2 DeltaPoint975 { get => constants.P975; set { constants.P975 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 976)]
			public Vector2 DeltaPoint976 { get => constants.P976; set { constants.P976 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 977)]
			public Vector2 DeltaPoint977 { get => constants.P977; set { constants.P977 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 978)]
			public Vector2 DeltaPoint978 { get => constants.P978; set { constants.P978 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 979)]
			public Vector2 DeltaPoint979 { get => constants.P979; set { constants.P979 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 980)]
			public Vector2 DeltaPoint980 { get => constants.P980; set { constants.P980 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 981)]
			public Vector2 DeltaPoint981 { get => constants.P981; set { constants.P981 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 982)]
			public Vector2 DeltaPoint982 { get => constants.P982; set { constants.P982 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 983)]
			public Vector2 DeltaPoint983 { get => constants.P983; set { constants.P983 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 984)]
			public Vector2 DeltaPoint984 { get => constants.P984; set { constants.P984 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 985)]
			public Vector2 DeltaPoint985 { get => constants.P985; set { constants.P985 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 986)]
			public Vector2 DeltaPoint986 { get => constants.P986; set { constants.P986 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 987)]
			public Vector2 DeltaPoint987 { get => constants.P987; set { constants.P987 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 988)]
			public Vector2 DeltaPoint988 { get => constants.P988; set { constants.P988 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 989)]
			public Vector2 DeltaPoint989 { get => constants.P989; set { constants.P989 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 990)]
			public Vector2 DeltaPoint990 { get => constants.P990; set { constants.P990 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 991)]
			public Vector2 DeltaPoint991 { get => constants.P991; set { constants.P991 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 992)]
			public Vector2 DeltaPoint992 { get => constants.P992; set { constants.P992 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 993)]
			public Vector2 DeltaPoint993 { get => constants.P993; set { constants.P993 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 994)]
			public Vector2 DeltaPoint994 { get => constants.P994; set { constants.P994 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 995)]
			public Vector2 DeltaPoint995 { get => constants.P995; set { constants.P995 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 996)]
			public Vector2 DeltaPoint996 { get => constants.P996; set { constants.P996 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 997)]
			public Vector2 DeltaPoint997 { get => constants.P997; set { constants.P997 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 998)]
			public Vector2 DeltaPoint998 { get => constants.P998; set { constants.P998 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 999)]
			public Vector2 DeltaPoint999 { get => constants.P999; set { constants.P999 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 1000)]
			public Vector2 DeltaPoint1000 { get => constants.P1000; set { constants.P1000 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 1001)]
			public Vector2 DeltaPoint1001 { get => constants.P1001; set { constants.P1001 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 1002)]
			public Vector2 DeltaPoint1002 { get => constants.P1002; set { constants.P1002 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 1003)]
			public Vector2 DeltaPoint1003 { get => constants.P1003; set { constants.P1003 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 1004)]
			public Vector2 DeltaPoint1004 { get => constants.P1004; set { constants.P1004 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 1005)]
			public Vector2 DeltaPoint1005 { get => constants.P1005; set { constants.P1005 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 1006)]
			public Vector2 DeltaPoint1006 { get => constants.P1006; set { constants.P1006 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 1007)]
			public Vector2 DeltaPoint1007 { get => constants.P1007; set { constants.P1007 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 1008)]
			public Vector2 DeltaPoint1008 { get => constants.P1008; set { constants.P1008 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 1009)]
			public Vector2 DeltaPoint1009 { get => constants.P1009; set { constants.P1009 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 1010)]
			public Vector2 DeltaPoint1010 { get => constants.P1010; set { constants.P1010 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 1011)]
			public Vector2 DeltaPoint1011 { get => constants.P1011; set { constants.P1011 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 1012)]
			public Vector2 DeltaPoint1012 { get => constants.P1012; set { constants.P1012 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 1013)]
			public Vector2 DeltaPoint1013 { get => constants.P1013; set { constants.P1013 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 1014)]
			public Vector2 DeltaPoint1014 { get => constants.P1014; set { constants.P1014 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 1015)]
			public Vector2 DeltaPoint1015 { get => constants.P1015; set { constants.P1015 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 1016)]
			public Vector2 DeltaPoint1016 { get => constants.P1016; set { constants.P1016 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 1017)]
			public Vector2 DeltaPoint1017 { get => constants.P1017; set { constants.P1017 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 1018)]
			public Vector2 DeltaPoint1018 { get => constants.P1018; set { constants.P1018 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 1019)]
			public Vector2 DeltaPoint1019 { get => constants.P1019; set { constants.P1019 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 1020)]
			public Vector2 DeltaPoint1020 { get => constants.P1020; set { constants.P1020 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 1021)]
			public Vector2 DeltaPoint1021 { get => constants.P1021; set { constants.P1021 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 1022)]
			public Vector2 DeltaPoint1022 { get => constants.P1022; set { constants.P1022 = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Vector2, 1023)]
			public Vector2 DeltaPoint1023 { get => constants.P1023; set { constants.P1023 = value; UpdateConstants(); } }
			/// <summary>
			/// DeltaPoint1024 is the last offset index here; the grid layout properties continue
			/// from index 1025.
			/// </summary>
			[CustomEffectProperty(PropertyType.Vector2, 1024)]
			public Vector2 DeltaPoint1024 { get => constants.P1024; set { constants.P1024 = value; UpdateConstants(); } }
			/// <summary>
			/// GetPoints uses Horizontal as the number of points per row and Vertical as the number
			/// of rows. The point array holds Horizontal*Vertical entries, and the step divisors
			/// are Horizontal-1 and Vertical-1, so both values must be at least 2.
			/// </summary>
			[CustomEffectProperty(PropertyType.Int32, 1025)]
			public int Horizontal { get => constants.Horizontal; set { constants.Horizontal = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Int32, 1026)]
			public int Vertical { get => constants.Vertical; set { constants.Vertical = value; UpdateConstants(); } }
			/// <summary>
			/// Width and Height are the pixel span from the first to the last grid line on each
			/// axis; GetPoints spreads them over the gaps by integer division.
			/// </summary>
			[CustomEffectProperty(PropertyType.Int32, 1027)]
			public int Width { get => constants.Width; set { constants.Width = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Int32, 1028)]
			public int Height { get => constants.Height; set { constants.Height = value; UpdateConstants(); } }
			/// <summary>
			/// Left and Top give the pixel position of the grid's first point before its offset is
			/// added.
			/// </summary>
			[CustomEffectProperty(PropertyType.Int32, 1029)]
			public int Left { get => constants.Left; set { constants.Left = value; UpdateConstants(); } }
			[CustomEffectProperty(PropertyType.Int32, 1030)]
			public int Top { get => constants.Top; set { constants.Top = value; UpdateConstants(); } }

			/// <summary>
			/// Loads the pixel shader resource registered under the MeshDeformation name.
			/// </summary>
			public EffectImpl() : base(ShaderResourceUri.Get("MeshDeformation")) { }

			protected override void UpdateConstants()
			{
				// Sends the entire constants struct to the pixel shader. While drawInformation is
				// still null, the ?. skips the call and the change lives only in constants.
				drawInformation?.SetPixelShaderConstantBuffer(ref constants);
			}

			/// <summary>
			/// Reports the output bounds as the axis-aligned box around every displaced grid point
			/// rather than around the input. Moving points outward therefore grows the output, and
			/// moving them all inward shrinks it.
			/// </summary>
			public override void MapInputRectsToOutputRect(RawRect[] inputRects, RawRect[] inputOpaqueSubRects, out RawRect outputRect, out RawRect outputOpaqueSubRect)
			{
				// Keeps the first input's rectangle in the inputRect field; only input 0 is read
				// here.
				inputRect = inputRects[0];

				var points = GetPoints();

				// When Horizontal*Vertical is 0 the point array is empty, and Min and Max throw
				// InvalidOperationException.
				var minX = points.Min(p => p.X);
				var minY = points.Min(p => p.Y);
				var maxX = points.Max(p => p.X);
				var maxY = points.Max(p => p.Y);

				// The (int) casts truncate toward zero, so a point at x = 10.9 gives a right edge
				// of 10, and one at x = -3.7 gives a left edge of -3.
				outputRect = new RawRect(
					(int)minX,
					(int)minY,
					(int)maxX,
					(int)maxY
				);
				// An empty rectangle declares no part of the output opaque, so Direct2D treats all
				// of it as possibly transparent.
				outputOpaqueSubRect = new RawRect();
			}
			/// <summary>
			/// Tells Direct2D which part of input 0 a requested output region needs. It grows the
			/// region on every side by a margin that covers the farthest any grid point can have
			/// moved plus one cell of grid spacing.
			/// </summary>
			public override void MapOutputRectToInputRects(RawRect outputRect, RawRect[] inputRects)
			{
				var deltas = constants.GetDeltas();
				// Taking absolute values makes the margin symmetric: an offset of -30 on X widens
				// both the left and the right side by 30.
				var maxXAbsDelta = deltas.Max(d => Math.Abs(d.X));
				var maxYAbsDelta = deltas.Max(d => Math.Abs(d.Y));
				// This is the same integer step as in GetPoints, with the same requirement that
				// Horizontal and Vertical exceed 1.
				var stepX = Width / (Horizontal - 1);
				var stepY = Height / (Vertical - 1);

				// Example: an outputRect of (0, 0, 100, 100), steps of 50 and largest offsets of
				// 12.5 on X and 4 on Y give (-62, -54, 162, 154) once the casts truncate -62.5 and
				// 162.5.
				inputRects[0] = new RawRect(
					(int)(outputRect.Left - stepX - maxXAbsDelta),
					(int)(outputRect.Top - stepY - maxYAbsDelta),
					(int)(outputRect.Right + stepX + maxXAbsDelta),
					(int)(outputRect.Bottom + stepY + maxYAbsDelta)
				);
			}
			/// <summary>
			/// Builds the displaced grid. Each node's undisplaced position is Left and Top plus
			/// whole multiples of the step, and the delta with the same index is added on top.
			/// </summary>
			private Vector2[] GetPoints()
			{
				// Holds one point per grid node; the indexing below assumes GetDeltas returns at
				// least this many entries.
				var points = new Vector2[Horizontal * Vertical];
				var deltas = constants.GetDeltas();
				// These are integer divisions: a Width of 101 with a Horizontal of 3 gives a stepX
				// of 50, so the last column lands at Left + 100, not Left + 101. A Horizontal or
				// Vertical of 1 divides by zero and throws.
				var stepX = Width / (Horizontal - 1);
				var stepY = Height / (Vertical - 1);

				// Despite the names, y walks the Horizontal points in a row and x walks the
				// Vertical rows. Because y scales stepX and x scales stepY, the loop bounds and
				// the position formula agree.
				for (int y = 0; y < Horizontal; y++)
				{
					for (int x = 0; x < Vertical; x++)
					{
						// This is a row-major index with Horizontal points per row: for a
						// Horizontal of 3, the node at y = 2, x = 1 is index 2 + 1*3 = 5.
						int i = y + x * Horizontal;

						var delta = deltas[i];
						// Continuing that example with a Width of 200, a Height of 100, a Vertical
						// of 2 and Left and Top at 0, both steps are 100, so node 5 starts at
						// (200, 100) before its delta is added.
						var p = new Vector2(Left + y * stepX, Top + x * stepY) + delta;
						points[i] = p;
					}
				}
				// Points are stored in the same order as the deltas, so index i refers to the same
				// grid node in both arrays.
				return points;
			}
		}
	}
}
