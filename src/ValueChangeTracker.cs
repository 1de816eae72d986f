using System.Collections.Generic;

/// <summary>
/// A value's history, kept as its changes with their times.
/// </summary>
public class ValueChangeTracker<T>
{
    private readonly T initialValue;
    private readonly List<KeyValuePair<float, T>> changes = new List<KeyValuePair<float, T>>();

    public ValueChangeTracker(T initialValue)
    {
        this.initialValue = initialValue;
    }

    public void AddChange(float time, T value)
    {
        changes.Add(new KeyValuePair<float, T>(time, value));
    }

    /// <summary>
    /// The value of the last change at or before the time, else the initial value. A rewind steps
    /// back in time, so the changes after the time are dropped and the history goes on from there.
    /// </summary>
    public T GetValue(float time)
    {
        changes.RemoveAll(change => change.Key > time);
        return changes.Count > 0 ? changes[changes.Count - 1].Value : initialValue;
    }

    /// <summary>
    /// Takes the history back to the time: drops the changes at or after it.
    /// </summary>
    public void RemoveToTime(float time)
    {
        changes.RemoveAll(change => change.Key >= time);
    }
}
