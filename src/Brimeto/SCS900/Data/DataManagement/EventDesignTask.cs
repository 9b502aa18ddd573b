/*
 * Holds an optional time span and a list of design names with value equality. Two tasks match when
 * both times match and the design arrays hold equal names in the same order, or when both arrays
 * are null.
 */
using System;
using System.Linq;

namespace Brimeto.SCS900.Data.DataManagement
{
	public struct EventDesignTask
	{
		public DateTime? StartTime;

		public DateTime? EndTime;

		public string[] Designs;

		public static bool operator ==(EventDesignTask c1, EventDesignTask c2)
		{
			return c1.Equals(c2);
		}

		public static bool operator !=(EventDesignTask c1, EventDesignTask c2)
		{
			return !c1.Equals(c2);
		}

		public bool Equals(EventDesignTask other)
		{
			return object.Equals(other, this);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj))
			{
				return false;
			}
			if (GetType() != obj.GetType())
			{
				return false;
			}
			EventDesignTask eventDesignTask = (EventDesignTask)obj;
			if (eventDesignTask.StartTime == StartTime && eventDesignTask.EndTime == EndTime)
			{
				if (eventDesignTask.Designs == null || Designs == null)
				{
					return eventDesignTask.Designs == Designs;
				}
				return eventDesignTask.Designs.SequenceEqual(Designs);
			}
			return false;
		}

		public override int GetHashCode()
		{
			if (!StartTime.HasValue && !EndTime.HasValue && Designs == null)
			{
				return 0;
			}
			// The hash comes from the first set field only: StartTime, then EndTime, then the
			// first design name. Equal tasks share that field, so they hash alike.
			if (StartTime.HasValue)
			{
				return StartTime.Value.GetHashCode();
			}
			if (EndTime.HasValue)
			{
				return EndTime.Value.GetHashCode();
			}
			if (Designs.Length > 0 && Designs[0] != null)
			{
				return Designs[0].GetHashCode();
			}
			return Designs.GetHashCode();
		}
	}
}
