// Stand-in for the NuGet package WebActivatorEx (not served here): [assembly: PreApplicationStartMethod(type,
// method)] in an application assembly makes that static method run before Application_Start.
using System;
using System.Linq;
using System.Reflection;
using System.Web.Compilation;

[assembly: System.Web.PreApplicationStartMethod(typeof(WebActivatorEx.ActivationManager), "Run")]

namespace WebActivatorEx
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class PreApplicationStartMethodAttribute : Attribute
    {
        public PreApplicationStartMethodAttribute(Type type, string methodName)
        {
            Type = type;
            MethodName = methodName;
        }

        public Type Type { get; private set; }
        public string MethodName { get; private set; }

        public void InvokeMethod()
        {
            Type.GetMethod(MethodName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, new object[0]);
        }
    }

    public static class ActivationManager
    {
        private static bool hasRun;

        public static void Run()
        {
            if (hasRun)
                return;
            hasRun = true;
            // Only pre-start methods run here, unlike WebActivatorEx, which also runs post-start
            // and shutdown methods and orders them by each attribute's Order.
            foreach (Assembly assembly in BuildManager.GetReferencedAssemblies().Cast<Assembly>())
                foreach (PreApplicationStartMethodAttribute attribute in assembly.GetCustomAttributes(typeof(PreApplicationStartMethodAttribute), false))
                    attribute.InvokeMethod();
        }
    }
}
