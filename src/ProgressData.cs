/*
 * Holds one progress counter with two text labels, serialized by Unity so it can be edited in the
 * Inspector. The setters keep Value within 0..Maximum and keep Maximum and Step positive, so
 * Normalized and IsDone can be read at any time. PerformStep advances Value through the same
 * clamping setter, and Reset returns every field to its initial value.
 */
using System;
using UnityEngine;

[Serializable]
public class ProgressData
{
    public ProgressData()
    {
    }

    public string PrefixText
    {
        get
        {
            return this._prefixText;
        }
        set
        {
            // Null is stored as an empty string, so this setter never stores null.
            this._prefixText = ((value == null) ? string.Empty : value);
        }
    }

    public string ProgressText
    {
        get
        {
            return this._progressText;
        }
        set
        {
            this._progressText = ((value == null) ? string.Empty : value);
        }
    }

    public int Value
    {
        get
        {
            return this._value;
        }
        set
        {
            // Negative values are ignored, leaving the old Value, while values above Maximum are
            // clamped: Maximum 10 and a value of 15 give 10.
            if (value >= 0)
            {
                this._value = Mathf.Clamp(value, 0, this._maximum);
            }
        }
    }

    public int Maximum
    {
        get
        {
            return this._maximum;
        }
        set
        {
            // Zero or less is ignored, so Normalized never divides by zero. Lowering Maximum
            // re-clamps the current Value.
            if (value > 0)
            {
                this._maximum = value;
                this._value = Mathf.Min(this._value, this._maximum);
            }
        }
    }

    public int Step
    {
        get
        {
            return this._step;
        }
        set
        {
            if (value > 0)
            {
                this._step = value;
            }
        }
    }

    public float Normalized
    {
        get
        {
            // Example: Value 3 and Maximum 4 give 0.75.
            return (float)this._value / (float)this._maximum;
        }
    }

    public bool IsDone
    {
        get
        {
            // PerformStep reaches this exactly because the Value setter clamps an overshoot: Value
            // 9, Step 2 and Maximum 10 give 10.
            return this._value == this._maximum;
        }
    }

    public void PerformStep()
    {
        this.Value += this._step;
    }

    public void Reset()
    {
        this._prefixText = string.Empty;
        this._progressText = string.Empty;
        this._value = 0;
        this._maximum = 1;
        this._step = 1;
    }

    public override string ToString()
    {
        return string.Format("(PrefixText=\"{0}\",ProgressText=\"{1}\",Value={2},Maximum={3},Step={4})", new object[]
        {
            this._prefixText,
            this._progressText,
            this._value,
            this._maximum,
            this._step
        });
    }

    [SerializeField]
    private string _prefixText = string.Empty;

    [SerializeField]
    private string _progressText = string.Empty;

    [SerializeField]
    private int _value;

    [SerializeField]
    private int _maximum = 1;

    [SerializeField]
    private int _step = 1;
}
