/*
 * Derives elapsed time, remaining time and a progress fraction from start, end and current
 * DateTime inputs. The current time is capped at the end time first. RemainingTime is always
 * written, but ElapsedTime and ProgressAmount are written only when StartTime is set.
 */
using UnityEngine;
using System;

namespace Galroza.UI.Binding.Nodes
{
	[AddComponentMenu ("")]
	[AddNodeMenu("Time/Progress", int.MaxValue)]
	public class Progress : BinderNode
	{
		[NodeInput, RestrictType(typeof(DateTime))] public BindReference StartTime = new BindReference();
		[NodeInput, RestrictType(typeof(DateTime))] public BindReference EndTime = new BindReference();
		[NodeInput, RestrictType(typeof(DateTime))] public BindReference CurrentTime = new BindReference();
		
		[NodeOutput] public readonly Bindable<TimeSpan> ElapsedTime = new Bindable<TimeSpan>();
		[NodeOutput] public readonly Bindable<TimeSpan> RemainingTime = new Bindable<TimeSpan>();
		[NodeOutput] public readonly Bindable<float> ProgressAmount = new Bindable<float>();
		
		public Progress ()
		{
		}
		
		public override void Refresh()
		{
			var endTime = EndTime.GetValue<DateTime>();
			var currentTime = CurrentTime.GetValue<DateTime>();

			// The cap holds the remaining time at zero once the end has passed. For example, with
			// an end of 11:00 and a current time of 11:30, boundedTime is 11:00. The cap applies
			// only at the end, not at the start.
			var boundedTime = currentTime > endTime? endTime : currentTime;
			RemainingTime.Value = endTime - boundedTime;
			
			// Without a start time, ElapsedTime and ProgressAmount keep whatever values they held
			// before.
			if (StartTime.IsSet)
			{
				var startTime = StartTime.GetValue<DateTime>();

				var elapsed = boundedTime - startTime;
				var fullDuration = endTime - startTime;

				ElapsedTime.Value = elapsed;
				// This gives elapsed seconds over total seconds. For example, a start of 10:00, an
				// end of 11:00 and a current time of 10:15 give 900/3600 = 0.25, and any current
				// time at or past the end gives 1. When start equals end, the float division
				// yields NaN or infinity.
				ProgressAmount.Value = (float)(elapsed.TotalSeconds / fullDuration.TotalSeconds);
			}
		}
	}
}
