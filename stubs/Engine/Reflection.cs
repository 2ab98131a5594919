// Part of the stand-in for the game's engine (see README.md): creates the game's classes by name.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace Engine
{
    public static class CReflectionHelper
    {
        private static List<Assembly> sAssemblies = new List<Assembly> { typeof(CReflectionHelper).Assembly };

        /// <summary>
        /// Adds the calling assembly to those searched for class names.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AddCurrentAssembly()
        {
            Assembly assembly = Assembly.GetCallingAssembly();
            if (!sAssemblies.Contains(assembly))
            {
                sAssemblies.Add(assembly);
            }
        }

        /// <summary>
        /// Creates an object of the named class with the constructor that takes these arguments.
        /// </summary>
        internal static object Create(string className, params object[] args)
        {
            foreach (Assembly assembly in sAssemblies)
            {
                Type type = assembly.GetType(className);
                if (type != null)
                {
                    try
                    {
                        return Activator.CreateInstance(type, args);
                    }
                    catch (TargetInvocationException e)
                    {
                        ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    }
                }
            }
            throw new TypeLoadException("Class not found: " + className);
        }
    }
}
