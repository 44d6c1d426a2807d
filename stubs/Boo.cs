// Stand-in for the Boo language runtime (Boo.Lang), which no registry serves: the two helpers that
// the compiled scripts call.
namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static string op_Addition(string left, object right) => left + right;
        public static bool EqualityOperator(object left, object right) => Equals(left, right);
    }
}
