/*
 * Frame-counting scheduler: Update increments Tick once per frame and runs each registered job
 * whose Ticks value divides the count, so a Ticks of 60 means every 60th frame.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class TickJob
{
	public int Ticks;
	public Action Action;
}

public class TickService : Service<TickService>
{
	private readonly List<TickJob> tickJobs = new List<TickJob>();

	public uint Tick
	{
		get;
		private set;
	}
	
	#region Behaviours

	private void Start()
	{
		Tick = 0;
	}

	private void Update()
	{
		Tick++;

		if (tickJobs.Count == 0) return;
		for (int i = 0; i < tickJobs.Count; i++)
		{
			// Jobs without an Action are skipped but stay in the list.
			if (tickJobs[i].Action == null) continue;
			// Ticks must be non-zero, because a zero divisor makes the remainder throw.
			if ((Tick) % tickJobs[i].Ticks == 0)
			{
				tickJobs[i].Action();
			}
		}
	}
	#endregion

	public static void Add(TickJob job)
	{
		Instance.tickJobs.Add(job);
	}

	public static void Remove(TickJob job)
	{
		// Does nothing when no instance has been cached, instead of going through Instance.
		if (!Service<TickService>.IsInstanced) return;
		Instance.tickJobs.Remove(job);
	}
}
