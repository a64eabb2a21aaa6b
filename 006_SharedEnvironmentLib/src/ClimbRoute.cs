/*
 * Steps a cursor through an ordered list of ClimbRouteEntry items. The index starts at -1, before
 * the first entry, and only AdvanceToNextEntry moves it forward. CurrentEntry, NextEntry,
 * IsFirstEntry and IsLastEntry all read that index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ClimbRoute
{
    [SerializeField]
    private int m_CurrentIndex;

    public List<ClimbRouteEntry> m_ClimbRouteEntries;

    public int CurrentIndex
    {
        get { return m_CurrentIndex; }
        private set { m_CurrentIndex = value; }
    }

    public List<ClimbRouteEntry> ClimbRouteEntries
    {
        get { return m_ClimbRouteEntries; }
        private set { m_ClimbRouteEntries = value; }
    }

    public ClimbRoute(List<ClimbRouteEntry> _climbRouteEntries)
    {
        CurrentIndex = -1;
        // A null list becomes an empty one, so Count is always safe to read and every accessor
        // then reports no entry.
        ClimbRouteEntries = _climbRouteEntries ?? new List<ClimbRouteEntry>();
    }

    public bool AdvanceToNextEntry()
    {
        bool hasEntry = false;

        // With 3 entries the index goes -1, 0, 1, 2; at 2 the test fails, the index stays and
        // false is returned.
        if (CurrentIndex < ClimbRouteEntries.Count - 1)
        {
            CurrentIndex++;
            hasEntry = true;
        }

        return hasEntry;
    }

    public ClimbRouteEntry CurrentEntry
    {
        get
        {
            if (CurrentIndex < 0 || CurrentIndex >= ClimbRouteEntries.Count)
                return null;
            return ClimbRouteEntries[CurrentIndex];
        }
    }

    public ClimbRouteEntry NextEntry
    {
        get
        {
            // At -1 this yields entry 0, so the first entry can be looked at before advancing; at
            // the last index it returns null.
            if (CurrentIndex < -1 || CurrentIndex >= ClimbRouteEntries.Count - 1)
                return null;
            return ClimbRouteEntries[CurrentIndex + 1];
        }
    }

    public bool IsFirstEntry
    {
        get { return CurrentIndex == 0; }
    }

    public bool IsLastEntry
    {
        get { return ClimbRouteEntries.Count > 0 && CurrentIndex == ClimbRouteEntries.Count - 1; }
    }

    public ClimbRoute Clone()
    {
        // The new route receives the same list instance and a fresh index of -1.
        return new ClimbRoute(ClimbRouteEntries);
    }
}
