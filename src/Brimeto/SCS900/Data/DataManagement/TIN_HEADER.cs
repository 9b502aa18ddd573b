/*
 * Holds the header values read from a TIN file: the north and east coordinate offsets, the north
 * and east extents, and the vertex, seed and edge-list counts. Every property has a private
 * setter, so the values cannot change once the constructor has run.
 */
using System;

namespace Brimeto.SCS900.Data.DataManagement
{
	public class TIN_HEADER
	{
		public double northOffset
		{
			private set;
			get;
		}
		public double eastOffset
		{
			private set;
			get;
		}
		public double northMin
		{
			private set;
			get;
		}
		public double eastMin
		{
			private set;
			get;
		}
		public double northMax
		{
			private set;
			get;
		}
		public double eastMax
		{
			private set;
			get;
		}
		public UInt32 vertexCount
		{
			private set;
			get;
		}
		public UInt32 edgelistCount
		{
			private set;
			get;
		}
		public UInt32 seedCount
		{
			private set;
			get;
		}
		/// <summary>
		/// The parameters go east before north and seed count before edge-list count, which is the
		/// order OpenTTMFile passes them in. Swapping two same-typed arguments would compile but
		/// silently mix up axes or counts.
		/// </summary>
		public TIN_HEADER(
					double eastOffset, double northOffset,
					double eastMin, double eastMax, double northMin, double northMax,
					uint vertexCount, uint seedCount, uint edgelistCount)
		{
			this.northOffset = northOffset;
			this.eastOffset = eastOffset;
			this.northMin = northMin;
			this.eastMin = eastMin;
			this.northMax = northMax;
			this.eastMax = eastMax;
			this.vertexCount = vertexCount;
			this.edgelistCount = edgelistCount;
			this.seedCount = seedCount;
		}
	}
}
