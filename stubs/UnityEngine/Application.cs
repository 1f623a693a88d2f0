// Stand-in for the engine's Application, Debug, Time, Input and Touch (not the real library),
// written from the scripts that call them; the host sets the touches and the reachability.
using System;

namespace UnityEngine {
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application {
        public static int targetFrameRate { get; set; } = -1;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        // Sends OnApplicationQuit and asks the host to end the run; the process is not ended here.
        public static void Quit() {
            if (Engine.QuitRequested) return;
            Engine.QuitRequested = true;
            Engine.SendQuit();
        }
    }

    public static class Debug {
        public static void Log(object message) => Console.Out.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    // A frame is 1 / targetFrameRate seconds (30 frames a second when unset).
    public static class Time {
        public static float deltaTime => 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
        public static float time { get; internal set; }
    }

    public struct Touch {
        public Vector2 position { get; set; }
    }

    public static class Input {
        static Touch[] current = new Touch[0];

        public static int touchCount => current.Length;
        public static Touch[] touches => (Touch[])current.Clone();

        // Host: the touches (screen positions) that the scripts see until the next call.
        public static void SetTouches(params Vector2[] screenPositions) =>
            current = Array.ConvertAll(screenPositions, p => new Touch { position = p });
    }
}
