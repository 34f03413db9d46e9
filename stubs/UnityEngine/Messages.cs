// Stands in for part of the Unity engine: calling the scripts' messages (Awake, Start, Update, ...)
// by reflection whatever their access, and logging what they throw as Unity's console does.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();
        internal static readonly System.Reflection.Assembly engineAssembly = typeof(Object).Assembly;

        /// <summary>A method of the script's class or its bases (not the engine's) with that many parameters.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int paramCount)
        {
            (Type, string, int) key = (type, name, paramCount);
            MethodInfo found;
            if (cache.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t.Assembly != engineAssembly; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                    if (m.Name == name && m.GetParameters().Length == paramCount && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
                if (found != null) break;
            }
            cache[key] = found;
            return found;
        }

        internal static bool Has(Component c, string message)
        {
            MethodInfo m = FindMethod(c.GetType(), message, 0);
            return m != null && m.ReturnType == typeof(void);
        }

        internal static void Send(Component c, string message)
        {
            MethodInfo m = FindMethod(c.GetType(), message, 0);
            // A message that returns a value is skipped here, so an IEnumerator Start is never
            // run, whereas Unity runs it as a coroutine.
            if (m == null || m.ReturnType != typeof(void)) return;
            Call(c, m, null, message);
        }

        internal static object Call(object target, MethodInfo m, object[] args, string context)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException ?? e, target, context);
            }
            catch (Exception e)
            {
                LogException(e, target, context);
            }
            return null;
        }

        internal static void LogException(Exception e, object target, string context)
        {
            string where = target == null ? context : context + " of " + target.GetType().Name;
            Object o = target as Object;
            if (!ReferenceEquals(o, null) && o.name != null) where += " on '" + o.name + "'";
            string top = "";
            if (e.StackTrace != null)
            {
                string[] lines = e.StackTrace.Split('\n');
                // Only the top frame of the stack trace is printed, whereas Unity's console keeps
                // the whole trace.
                top = lines[0].Trim();
            }
            Console.Error.WriteLine("[exception] " + e.GetType().Name + ": " + e.Message + " (" + where + ") " + top);
        }
    }
}
