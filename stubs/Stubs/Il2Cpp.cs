/*
 * Stand-in for the IL2CPP interop types the add-on uses: Il2CppSystem.Object (made from a string)
 * and Il2CppSystem.Action<T> (made from a managed delegate).
 */
namespace Il2CppSystem
{
    public class Object
    {
        private readonly string text;
        private Object(string text) { this.text = text; }
        public static explicit operator Object(string text) => new Object(text);
        public override string ToString() => text;
    }

    public class Action<T>
    {
        private readonly System.Action<T> action;
        private Action(System.Action<T> action) { this.action = action; }
        public static implicit operator Action<T>(System.Action<T> action) => new Action<T>(action);
        public void Invoke(T arg) => action(arg);
    }
}
