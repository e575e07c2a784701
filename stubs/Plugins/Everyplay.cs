// Stand-in for the Everyplay SDK (gameplay video recording and sharing): recording is supported
// and ready; start, stop, pause, resume, playback and share keep their state; sharing completes an
// upload at once.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Everyplay
{
    static bool recording, paused;
    static int uploads;
    static Action<bool> readyForRecording;
    static readonly Dictionary<string, object> metadata = new Dictionary<string, object>();

    static Everyplay() { Host.Resets.Add(() => { recording = paused = false; uploads = 0; RecordingStarted = RecordingStopped = null; readyForRecording = null; UploadDidComplete = null; metadata.Clear(); }); }

    public static event Action RecordingStarted, RecordingStopped;
    public static event Action<int> UploadDidComplete;

    /// <summary>The recorder is ready from the start, so a new listener hears so at once.</summary>
    public static event Action<bool> ReadyForRecording
    {
        add { readyForRecording += value; value(true); }
        remove { readyForRecording -= value; }
    }

    public static bool IsRecordingSupported() { return true; }
    public static bool IsReadyForRecording() { return true; }
    public static bool IsRecording() { return recording; }
    public static bool IsPaused() { return paused; }

    public static void StartRecording() { recording = true; paused = false; if (RecordingStarted != null) RecordingStarted(); }

    public static void StopRecording()
    {
        if (!recording) return;
        recording = paused = false;
        if (RecordingStopped != null) RecordingStopped();
    }

    public static void PauseRecording() { paused = recording; }
    public static void ResumeRecording() { paused = false; }
    public static void SetMetadata(string key, object value) { metadata[key] = value; }
    public static void PlayLastRecording() { Console.WriteLine("Everyplay: playing the last recording"); }

    public static void ShowSharingModal()
    {
        uploads++;
        if (UploadDidComplete != null) UploadDidComplete(uploads);
    }
}
