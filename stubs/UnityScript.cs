// Stand-in for UnityScript's Array (UnityScript.Lang), which no registry serves: a number of empty
// slots handed back as an array of one type.
namespace UnityScript.Lang
{
    public class Array
    {
        readonly object[] slots;
        public Array(int length) { slots = new object[length]; }

        public System.Array ToBuiltin(System.Type type)
        {
            var builtin = System.Array.CreateInstance(type, slots.Length);
            System.Array.Copy(slots, builtin, slots.Length);
            return builtin;
        }
    }
}
