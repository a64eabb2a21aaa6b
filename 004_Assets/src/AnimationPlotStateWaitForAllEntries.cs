/*
 * A plot state that starts all of its entries at once and reports to its sequence only when every
 * entry has finished. The constructor makes itself the owner of each entry so that their
 * completion calls land here.
 */
using System.Collections.Generic;

public class AnimationPlotStateWaitForAllEntries : AnimationPlotStateBase
{
    private List<AnimationPlotEntryBase> m_entries;

    public AnimationPlotStateWaitForAllEntries(List<AnimationPlotEntryBase> _entries)
	{
        this.m_entries = _entries;

        for (int i = 0; i < this.m_entries.Count; i++)
		{
            this.m_entries[i].Owner = this;
		}
    }

    public override void OnEntryFinished(AnimationPlotEntryBase _entry) 
	{
        // Finished prevents a second report to the sequence if more entry events arrive. With an
        // empty list nothing ever calls this, so the state never finishes.
        if (!this.Finished)
		{
            if (CheckIsFinished())
			{
                this.Finished = true;
                this.Owner.OnStateFinished(this);
            }
		}
    }

    /// <summary>
    /// Checks if all of the assigned animation entries are finished.
    /// </summary>
    private bool CheckIsFinished()
    {
        bool _isFinished = true;
        for (int i = 0; i < this.m_entries.Count; i++)
		{
            if (!this.m_entries[i].Finished)
			{
                _isFinished = false;
                break;
            }
        }
        return _isFinished;
    }

	/// <summary>
	/// Start all animation entries.
	/// </summary>
	public override void OnStart() 
	{
        base.OnStart();

        for (int i = 0; i < this.m_entries.Count; i++)
        {
            this.m_entries[i].OnStart();
        }
    }
}
