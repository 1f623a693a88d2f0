// Stand-in for the engine's Android bridge (not the real library), written from its caller
// (UserProvider). There is no Java VM here, so every call gives the default value.
namespace UnityEngine {
    public class AndroidJavaObject {
        public T Call<T>(string methodName, params object[] args) => default(T);
        public T GetStatic<T>(string fieldName) => default(T);
        public T CallStatic<T>(string methodName, params object[] args) => default(T);
    }

    public class AndroidJavaClass : AndroidJavaObject {
        public AndroidJavaClass(string className) { }
    }
}
