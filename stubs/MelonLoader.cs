// Stand-in for MelonLoader, the host's mod loader.
using System;
using System.Collections;

namespace MelonLoader
{
    public class MelonInfoAttribute : Attribute
    {
        public MelonInfoAttribute(Type type, string name, string version, string author) => SystemType = type;

        public Type SystemType { get; }
    }

    public class MelonLogger
    {
        public void Msg(string text) => Console.WriteLine(text);

        public void Warning(string text) => Console.WriteLine("[Warning] " + text);
    }

    public abstract class MelonMod
    {
        public MelonLogger LoggerInstance { get; } = new MelonLogger();

        public virtual void OnInitializeMelon() { }

        public virtual void OnUpdate() { }
    }

    public static class MelonCoroutines
    {
        public static void Start(IEnumerator routine)
        {
            // Runs the whole routine at once, unlike MelonLoader, which resumes it across frames.
            while (routine.MoveNext()) { }
        }
    }
}
