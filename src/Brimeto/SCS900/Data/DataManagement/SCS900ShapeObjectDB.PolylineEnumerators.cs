/*
 * Two lazy polyline searches that act as both sequence and enumerator, each driven by an integer
 * state field. A search walks a polyline list, skips shapes that are not visible, and converts
 * each remaining shape with ConvertToPolySeg. It yields the original shape only when the converted
 * one reports IsSelected for the stored coordinates. FilteredPolylineEnumerator also filters each
 * shape by its DataGroup attribute against a bit mask. Both keep the list enumerator in a field
 * between MoveNext calls and dispose it on completion, on exception or on Dispose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Brimeto.SCS900.Framework.Data;

namespace Brimeto.SCS900.Data.DataManagement
{
	public partial class SCS900ShapeObjectDB : IShapeObjectDB
	{
		private sealed partial class PolylineSearchState : IEnumerator, IEnumerable<IGCPolyline>, IEnumerator<IGCPolyline>, IDisposable, IEnumerable
		{
			/// <summary>
			/// The instance returns itself only on its first request from the thread that built it
			/// (state -2); any other request gets a new instance starting at state 0, so parallel
			/// or repeated enumerations never share a cursor.
			/// </summary>
			[DebuggerHidden]
			IEnumerator<IGCPolyline> IEnumerable<IGCPolyline>.GetEnumerator()
			{
				PolylineSearchState enumerator;
				if (Thread.CurrentThread.ManagedThreadId == initialThreadId && state == -2)
				{
					state = 0;
					enumerator = this;
				}
				else
				{
					enumerator = new PolylineSearchState(0);
					enumerator.Database = Database;
				}
				// The search inputs SelectedPolylines, MinY, MaxY and OffsetY are copied into
				// Polylines, MinX, MaxX and OffsetX, which are what MoveNext reads.
				enumerator.Polylines = SelectedPolylines;
				enumerator.MinX = MinY;
				enumerator.MaxX = MaxY;
				enumerator.OffsetX = OffsetY;
				return enumerator;
			}

			[DebuggerHidden]
			IEnumerator IEnumerable.GetEnumerator()
			{
				return ((IEnumerable<IGCPolyline>)this).GetEnumerator();
			}

			/// <summary>
			/// State 0 starts the list walk, state 2 resumes after the last yielded shape, and any
			/// other state (-1 after release) returns false at once.
			/// </summary>
			bool IEnumerator.MoveNext()
			{
				bool finished = false;
				try
				{
					switch (state)
					{
					case 0:
						// Setting -1 before GetEnumerator means that if that call throws, Dispose
						// in the finally block sees -1 and does not touch an enumerator that was
						// never assigned.
						state = -1;
						PolylineListEnumerator = Polylines.GetEnumerator();
						state = 1;
						break;
					case 2:
						state = 1;
						break;
					default:
						finished = true;
						return false;
					}
					while (PolylineListEnumerator.MoveNext())
					{
						CandidatePolyline = PolylineListEnumerator.Current;
						if (!CandidatePolyline.IsVisible() || CandidatePolyline == null)
						{
							continue;
						}
						ResultPolyline = CandidatePolyline.ConvertToPolySeg();
						if (ResultPolyline == null || !ResultPolyline.IsSelected(MinX, MaxX, OffsetX))
						{
							continue;
						}
						currentPolyline = CandidatePolyline;
						// State 2 marks a suspended walk, so the next MoveNext continues with the
						// following list item and Dispose knows the enumerator is still open.
						state = 2;
						finished = true;
						return true;
					}
					ReleaseEnumerator();
					finished = true;
					return false;
				}
				finally
				{
					// The flag is false only when an exception escapes mid-walk, so the list
					// enumerator is released before the exception propagates.
					if (!finished)
					{
						((IDisposable)this).Dispose();
					}
				}
			}

			IGCPolyline IEnumerator<IGCPolyline>.Current
			{
				[DebuggerHidden]
				get
				{
					return currentPolyline;
				}
			}

			[DebuggerHidden]
			void IEnumerator.Reset()
			{
				throw new NotSupportedException();
			}

			/// <summary>
			/// Only states 1 and 2 hold an open list enumerator; in every other state there is
			/// nothing to release, so calling Dispose again is harmless.
			/// </summary>
			void IDisposable.Dispose()
			{
				switch (state)
				{
				case 1:
				case 2:
					try
					{
					}
					finally
					{
						ReleaseEnumerator();
					}
					break;
				}
			}

			object IEnumerator.Current
			{
				[DebuggerHidden]
				get
				{
					return currentPolyline;
				}
			}

			[DebuggerHidden]
			public PolylineSearchState(int initialState)
			{
				state = initialState;
				initialThreadId = Thread.CurrentThread.ManagedThreadId;
			}

			/// <summary>
			/// Setting state -1 here makes every later MoveNext return false and every later
			/// Dispose do nothing.
			/// </summary>
			private void ReleaseEnumerator()
			{
				state = -1;
				PolylineListEnumerator.Dispose();
			}
		}

		private sealed class FilteredPolylineEnumerator : IEnumerator, IEnumerable<IGCPolyline>, IEnumerator<IGCPolyline>, IDisposable, IEnumerable
		{
			private IGCPolyline currentPolyline;

			private int state;

			private int ownerThreadId;

			public SCS900ShapeObjectDB database;

			public double pickX;

			public double sourcePickX;

			public double pickY;

			public double sourcePickY;

			public double pickZ;

			public double sourcePickZ;

			public uint filterFlags;

			public uint sourceFilterFlags;

			public IGCPolyline currentShape;

			public IGCPolyline candidate;

			public object dataGroupValue;

			public jobDataGroup dataGroup;

			public SCS900Polyline polySeg;

			public IEnumerator<IGCPolyline> listEnumerator;

			[DebuggerHidden]
			IEnumerator<IGCPolyline> IEnumerable<IGCPolyline>.GetEnumerator()
			{
				FilteredPolylineEnumerator enumerator;
				if (Thread.CurrentThread.ManagedThreadId == ownerThreadId && state == -2)
				{
					state = 0;
					enumerator = this;
				}
				else
				{
					enumerator = new FilteredPolylineEnumerator(0);
					enumerator.database = database;
				}
				enumerator.pickX = sourcePickX;
				enumerator.pickY = sourcePickY;
				enumerator.pickZ = sourcePickZ;
				enumerator.filterFlags = sourceFilterFlags;
				return enumerator;
			}

			[DebuggerHidden]
			IEnumerator IEnumerable.GetEnumerator()
			{
				return ((IEnumerable<IGCPolyline>)this).GetEnumerator();
			}

			bool IEnumerator.MoveNext()
			{
				bool finished = false;
				try
				{
					switch (state)
					{
					case 0:
						state = -1;
						listEnumerator = database.StoredPolylines.GetEnumerator();
						state = 1;
						break;
					case 2:
						state = 1;
						break;
					default:
						finished = true;
						return false;
					}
					while (listEnumerator.MoveNext())
					{
						currentShape = listEnumerator.Current;
						if (!currentShape.IsVisible())
						{
							continue;
						}
						candidate = null;
						// A mask of all ones accepts a shape whatever its group. Otherwise bit 8
						// accepts AsBuilt, 4 Design, 2 Control and 1 Background. For example, a
						// mask of 6 yields Design and Control shapes only.
						if (filterFlags == uint.MaxValue)
						{
							candidate = currentShape;
						}
						dataGroupValue = currentShape[PolylineAttributes.DataGroup];
						// A shape with no DataGroup attribute is treated as the enum's zero value
						// and matches whichever flag selects that value.
						dataGroup = default(jobDataGroup);
						if (dataGroupValue != null)
						{
							dataGroup = (jobDataGroup)dataGroupValue;
						}
						if ((filterFlags & 8) != 0 && dataGroup == jobDataGroup.AsBuilt)
						{
							candidate = currentShape;
						}
						if ((filterFlags & 4) != 0 && dataGroup == jobDataGroup.Design)
						{
							candidate = currentShape;
						}
						if ((filterFlags & 2) != 0 && dataGroup == jobDataGroup.Control)
						{
							candidate = currentShape;
						}
						if ((filterFlags & 1u) != 0 && dataGroup == jobDataGroup.Background)
						{
							candidate = currentShape;
						}
						if (candidate != null && (polySeg = candidate.ConvertToPolySeg()) != null && polySeg.IsSelected(pickX, pickY, pickZ))
						{
							currentPolyline = candidate;
							state = 2;
							finished = true;
							return true;
						}
					}
					ReleaseFilteredEnumerator();
					finished = true;
					return false;
				}
				finally
				{
					if (!finished)
					{
						((IDisposable)this).Dispose();
					}
				}
			}

			IGCPolyline IEnumerator<IGCPolyline>.Current
			{
				[DebuggerHidden]
				get
				{
					return currentPolyline;
				}
			}

			[DebuggerHidden]
			void IEnumerator.Reset()
			{
				throw new NotSupportedException();
			}

			void IDisposable.Dispose()
			{
				switch (state)
				{
				case 1:
				case 2:
					try
					{
					}
					finally
					{
						ReleaseFilteredEnumerator();
					}
					break;
				}
			}

			object IEnumerator.Current
			{
				[DebuggerHidden]
				get
				{
					return currentPolyline;
				}
			}

			[DebuggerHidden]
			public FilteredPolylineEnumerator(int initialState)
			{
				state = initialState;
				ownerThreadId = Thread.CurrentThread.ManagedThreadId;
			}

			private void ReleaseFilteredEnumerator()
			{
				state = -1;
				// The null check covers a release that happens before the list enumerator was ever
				// assigned.
				if (listEnumerator != null)
				{
					listEnumerator.Dispose();
				}
			}
		}
	}
}
