/*
 * Merges several IProgress sources into one ProgressData for display. Sources are queued or
 * removed only before LockProgress, which sets the combined Maximum to the sum of their maxima.
 * After that, each Update sums their values in queue order and copies the texts of the first
 * unfinished source. Once the combined data is done, Update clears the started flag, and
 * ResetProgress empties the queue for the next run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBase : UIBase
{
    public virtual void Update()
    {
        if (this._progressData.IsDone)
        {
            this.ReleaseProgress();
        }
        if (!this._start)
        {
            return;
        }
        int i = 0;
        int count = this._progressList.Count;
        // Running sum in queue order: with sources at 5/5, 2/4 and 0/3 the total becomes 7 and the
        // texts come from the second source, the first not done. The last source supplies the
        // texts even when it is done.
        for (int j = 0; j < count; j++)
        {
            IProgress progress = this._progressList[j];
            if (progress == null || progress.Progress == null)
            {
                continue;
            }
            i += progress.Progress.Value;
            this._progressData.Value = i;
            if (progress.Progress.IsDone && j != count - 1)
            {
                continue;
            }
            this._progressData.PrefixText = progress.Progress.PrefixText;
            this._progressData.ProgressText = progress.Progress.ProgressText;
            break;
        }
    }

    public void LockProgress()
    {
        if (this._start)
        {
            return;
        }
        this._start = true;
        int num = 0;
        foreach (IProgress progress in this._progressList)
        {
            if (progress != null)
            {
                if (progress.Progress != null)
                {
                    num += progress.Progress.Maximum;
                }
            }
        }
        // If every source is null or has Maximum 0, the sum is 0 and the Maximum setter ignores
        // it, keeping the previous Maximum.
        this._progressData.Maximum = num;
        this._progressData.Value = 0;
    }

    public void CountProgress(IProgress progress)
    {
        if (progress == null)
        {
            return;
        }
        progress.CountProgress();
    }

    public void EnqueueProgress(IProgress progress)
    {
        if (this._start)
        {
            return;
        }
        if (progress == null)
        {
            return;
        }
        // CountProgress is called before Progress is checked, so Progress is read only after that
        // call; a source already queued is not added twice.
        progress.CountProgress();
        if (progress.Progress == null)
        {
            return;
        }
        if (this._progressList.Contains(progress))
        {
            return;
        }
        this._progressList.Add(progress);
    }

    public void RemoveProgress(IProgress progress)
    {
        if (this._start)
        {
            return;
        }
        if (progress == null)
        {
            return;
        }
        if (progress.Progress == null)
        {
            return;
        }
        int num = this._progressList.IndexOf(progress);
        if (num == -1)
        {
            return;
        }
        this._progressList.RemoveAt(num);
    }

    public void ReleaseProgress()
    {
        this._start = false;
    }

    public void ResetProgress()
    {
        this._progressList.Clear();
        this._progressData.Reset();
        this.ReleaseProgress();
    }

    protected bool _start;

    [SerializeField]
    protected ProgressData _progressData = new ProgressData();

    [SerializeField]
    protected List<IProgress> _progressList = new List<IProgress>();
}
