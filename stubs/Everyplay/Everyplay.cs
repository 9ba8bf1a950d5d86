// Stand-in for the Everyplay SDK (gameplay video recording and sharing, global class Everyplay): it is
// ready for recording from the start, so a handler added to ReadyForRecording is told so at once.
// Recording starts and stops with their events; the face cam gets the microphone when it asks.
// Sharing and face-cam calls print what a player would see.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Keeps all recording and face-cam state in static fields, so StartRecording, StopRecording and
/// ShowSharingModal share one recording; unlike the SDK, no video is captured or shown, and the
/// preview setters only store values that FaceCamStartSession prints.
/// </summary>
public static class Everyplay
{
    public enum FaceCamPreviewOrigin
    {
        TopLeft = 0,
        TopRight = 1,
        BottomLeft = 2,
        BottomRight = 3
    }

    public delegate void ReadyForRecordingDelegate(bool enabled);

    public delegate void RecordingStartedDelegate();

    public delegate void RecordingStoppedDelegate();

    public delegate void FaceCamRecordingPermissionDelegate(bool granted);

    public delegate void FaceCamSessionStartedDelegate();

    public delegate void FaceCamSessionStoppedDelegate();

    private static bool _recording;
    private static bool _recorded;
    private static readonly Dictionary<string, object> Metadata = new Dictionary<string, object>();
    private static bool _permission;
    private static bool _faceCamRunning;
    private static bool _previewVisible;
    private static FaceCamPreviewOrigin _previewOrigin;
    private static int _previewX;
    private static int _previewY;

    public static event ReadyForRecordingDelegate ReadyForRecording
    {
        add
        {
            // The handler is called during subscription and never stored, so removing it does
            // nothing; an SDK event keeps its handlers instead.
            value(true);
        }
        remove
        {
        }
    }

    public static event RecordingStartedDelegate RecordingStarted;
    public static event RecordingStoppedDelegate RecordingStopped;
    public static event FaceCamRecordingPermissionDelegate FaceCamRecordingPermission;
    public static event FaceCamSessionStartedDelegate FaceCamSessionStarted;
    public static event FaceCamSessionStoppedDelegate FaceCamSessionStopped;

    public static bool IsRecording()
    {
        return _recording;
    }

    /// <summary>A new recording drops the metadata of the last one.</summary>
    public static void StartRecording()
    {
        if (!_recording)
        {
            _recording = true;
            Metadata.Clear();
            if (RecordingStarted != null)
            {
                RecordingStarted();
            }
        }
    }

    public static void StopRecording()
    {
        if (_recording)
        {
            _recording = false;
            _recorded = true;
            if (RecordingStopped != null)
            {
                RecordingStopped();
            }
        }
    }

    /// <summary>Data kept with the last recording, shown when it is shared.</summary>
    public static void SetMetadata(string key, object val)
    {
        Metadata[key] = val;
    }

    public static void ShowWithPath(string path)
    {
        Debug.Log("[Everyplay] opens " + path);
    }

    public static void ShowSharingModal()
    {
        if (!_recorded)
        {
            Debug.Log("[Everyplay] share: no video recorded yet");
            return;
        }
        var line = new StringBuilder("[Everyplay] share the last video");
        foreach (var pair in Metadata)
        {
            line.Append(' ').Append(pair.Key).Append('=').Append(System.Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
        }
        Debug.Log(line);
    }

    public static void FaceCamSetPreviewOrigin(FaceCamPreviewOrigin origin)
    {
        _previewOrigin = origin;
    }

    public static void FaceCamSetPreviewPositionX(int x)
    {
        _previewX = x;
    }

    public static void FaceCamSetPreviewPositionY(int y)
    {
        _previewY = y;
    }

    public static void FaceCamSetPreviewVisible(bool visible)
    {
        _previewVisible = visible;
    }

    public static bool FaceCamIsRecordingPermissionGranted()
    {
        return _permission;
    }

    /// <summary>The player allows the microphone.</summary>
    public static void FaceCamRequestRecordingPermission()
    {
        Debug.Log("[Everyplay] asks to use the microphone: allowed");
        _permission = true;
        if (FaceCamRecordingPermission != null)
        {
            FaceCamRecordingPermission(true);
        }
    }

    public static bool FaceCamIsSessionRunning()
    {
        return _faceCamRunning;
    }

    public static void FaceCamStartSession()
    {
        if (_faceCamRunning)
        {
            return;
        }
        _faceCamRunning = true;
        Debug.Log(_previewVisible
            ? "[Everyplay] face cam on, preview at " + _previewOrigin + " (" + _previewX + ", " + _previewY + ")"
            : "[Everyplay] face cam on");
        if (FaceCamSessionStarted != null)
        {
            FaceCamSessionStarted();
        }
    }

    public static void FaceCamStopSession()
    {
        if (!_faceCamRunning)
        {
            return;
        }
        _faceCamRunning = false;
        Debug.Log("[Everyplay] face cam off");
        if (FaceCamSessionStopped != null)
        {
            FaceCamSessionStopped();
        }
    }

    /// <summary>Stand-in only: drops the handlers and the state of the last run (EngineLoop.Reset).</summary>
    internal static void ResetState()
    {
        RecordingStarted = null;
        RecordingStopped = null;
        FaceCamRecordingPermission = null;
        FaceCamSessionStarted = null;
        FaceCamSessionStopped = null;
        _recording = _recorded = _permission = _faceCamRunning = _previewVisible = false;
        _previewOrigin = FaceCamPreviewOrigin.TopLeft;
        _previewX = _previewY = 0;
        Metadata.Clear();
    }
}
