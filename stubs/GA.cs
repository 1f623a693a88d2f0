// Stand-in for the analytics SDK (GA, GAConfig; not the real library), written from its callers:
// it logs what is tracked and keeps it for the run to read. Nothing leaves the machine.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GAConfig {
    public string ApplicationId { get; private set; }
    public string UserId { get; private set; }
    public string IDFA { get; private set; }
    public string ApplicationVersion { get; private set; }

    public void SetApplicationId(string id) => ApplicationId = id;
    public void SetUserId(string id) => UserId = id;
    public void SetIDFA(string idfa) => IDFA = idfa;
    public void SetApplicationVersion(string version) => ApplicationVersion = version;
}

public static class GA {
    public static GAConfig Config { get; private set; }
    public static List<KeyValuePair<string, Dictionary<string, string>>> Events =
        new List<KeyValuePair<string, Dictionary<string, string>>>();

    public static void Init(GAConfig config) => Config = config;

    public static void TrackEvent(string name, Dictionary<string, string> parameters) {
        Dictionary<string, string> copy = new Dictionary<string, string>(parameters);
        Events.Add(new KeyValuePair<string, Dictionary<string, string>>(name, copy));
        Debug.Log("GA event " + name + " {" + string.Join(", ", copy.Select(p => p.Key + "=" + p.Value)) + "}");
    }
}
