/*
 * Exposes a profiling API whose public calls return fixed values. isEnabled reads false and
 * discards writes, and Start, the Stop overloads, Clear, LimitSamples, GetSamples, DumpLastFrame
 * and DumpAll have empty bodies. Each instance reports zero self time under a fixed name.
 * DumpMemoryStats formats the managed heap size and hands it to Log, where only verbosities above
 * Info enter the switch. BeginSample and EndSample share one static counter that moves only while
 * Unity's Profiler is enabled.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System;
using SharedBaseLib.Core;

using SolraDor.Logging;
using SolraDor.Utils;

namespace SolraDor.Debug
{
public class Profiling
{
    static readonly StringBuilder s_dumpBuilder = new StringBuilder();

    public static bool isEnabled
    {
        get { return false; }
        set {  }
    }

    /// <summary>
    /// Open-sample count: BeginSample raises it and EndSample lowers it, so balanced pairs return
    /// it to zero. While Profiler.enabled is false neither call moves it, and both return false.
    /// </summary>
    static int m_outStandingSampled = 0;
    static bool BeginSample(string _name)
    {
        if (Profiler.enabled)
        {
            m_outStandingSampled++;
            return true;
        }
        return false;
    }

    static void EndSampleInt()
    {
    }

    static bool EndSample()
    {
        if (Profiler.enabled)
        {
            EndSampleInt();
            m_outStandingSampled--;
            return true;
        }
        return false;
    }

    static int FrameCount
    {
        get
        {
            // Reads 0 whenever the Timer is unavailable, without touching Timer.Instance.
            return Timer.IsAvailable ? Timer.Instance.frameCount : 0;

        }
    }

    // Start Function

    public static void Start(string _name, float _threshold = float.MaxValue, params object[] _args) //start
    {
    }

    // Stop Function

    public static void Stop(ref bool  aboveThreshold)
    {
    }

    public static void Stop()
    {
    }
    
    public static void StopAndLogBreach(ChannelLogger.EVerbosity _level = ChannelLogger.EVerbosity.Warning)
    {
    }

    // Log Function

	public static void Clear()
	{
	}

	public static void LimitSamples(int _count)
    {
	}

	public static void GetSamples(ref BBList<Profiling> resultList)
    {
	}

	public static void DumpLastFrame(ref string _output)
    {
	}

	public static void DumpLastFrame(ChannelLogger.EVerbosity _level = ChannelLogger.EVerbosity.Info)
    {
	}

	public static void DumpAll(ChannelLogger.EVerbosity _level = ChannelLogger.EVerbosity.Info)
    {
	}

	public static void GetTopSelfForFrame(ref List<Profiling> _result, int _frame, int _count) 
    {
		// Emptying the caller's list is the only effect, so every frame and count yields zero
		// entries.
		_result.Clear();
	}

	public double selfms
	{
		get { return 0;}
	}

	public string name
	{
		get {return "profiler disabled";}
	}

	// Log Function

	static void Log(string _value, ChannelLogger.EVerbosity _verbosity)
	{
        if (_verbosity > ChannelLogger.EVerbosity.Info)
        {
            switch (_verbosity)
            {
              case ChannelLogger.EVerbosity.Warning:
                break;
              case ChannelLogger.EVerbosity.Error:
                  break;
            }

        }
	}

    static string GetMemoryStats()
    {
        // Passing false returns the current estimate without first forcing a collection.
        return System.String.Format("GC Memory: {0}", GC.GetTotalMemory(false));
    }

    public static void DumpMemoryStats(ChannelLogger.EVerbosity _level = ChannelLogger.EVerbosity.Info)
    {
        Log(GetMemoryStats(), _level);
    }
}

}
