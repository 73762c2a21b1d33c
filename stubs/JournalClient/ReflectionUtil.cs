// Stands in for the host's add-in journal client: ReflectionUtil, calls a method of an object by name, public or not (replay of clicks).
using System.Reflection;

namespace AddInJournalClient
{
    public static class ReflectionUtil
    {
        public static object Invoke(object target, string methodName, params object[] args)
        {
            MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return method.Invoke(target, args);
        }
    }
}
