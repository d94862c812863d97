// Stand-in for the Wwise sound engine's AkSoundEngine. It plays nothing: it records each event
// posted and each RTPC value set, for a host or test to read back.
using System.Collections.Generic;
using UnityEngine;

public static class AkSoundEngine
{
    public static readonly List<(string eventName, GameObject gameObject)> posted = new List<(string, GameObject)>();

    // Keyed by RTPC name and game object; a null game object holds the global value.
    public static readonly Dictionary<(string name, GameObject gameObject), float> rtpcValues = new Dictionary<(string, GameObject), float>();

    public static void PostEvent(string eventName, GameObject gameObject) => posted.Add((eventName, gameObject));

    public static void SetRTPCValue(string name, float value, GameObject gameObject) => rtpcValues[(name, gameObject)] = value;
}
