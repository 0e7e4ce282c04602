// Stand-in for CRI ADX2's CriAtomSource (audio middleware). Written from how src/ calls it, not from the
// maker's code. Plain: keeps the cue, volume, pause and status; plays nothing.
using UnityEngine;

public class CriAtomSource : MonoBehaviour
{
    public enum Status { Prep, Playing, PlayEnd, Stop, Error }

    bool paused;

    public string cueName { get; set; } = "";
    public float volume { get; set; } = 1f;
    public Status status { get; private set; } = Status.Stop;

    public void Play(string cueName)
    {
        this.cueName = cueName;
        paused = false;
        status = Status.Playing;
    }

    public void Stop()
    {
        paused = false;
        status = Status.Stop;
    }

    /// <summary>Pausing keeps the status (as the real one does); IsPaused tells.</summary>
    public void Pause(bool sw) { paused = sw; }

    public bool IsPaused() { return paused; }
}
