// Stand-in for the Xamarin.Android binding attributes and marker interface (Android.Runtime.RegisterAttribute,
// IJavaObject, Java.Interop.JavaTypeParametersAttribute): here they only carry their text; no Java runtime reads them.
using System;

namespace Android.Runtime
{
    /// <summary>
    /// Names the Java type or method a .NET member binds to.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name, string signature, string connector)
        {
            Name = name;
            Signature = signature;
            Connector = connector;
        }

        public string Name { get; }

        public string Signature { get; }

        public string Connector { get; }
    }

    /// <summary>
    /// Marks a type that stands for a Java object.
    /// </summary>
    public interface IJavaObject
    {
    }
}

namespace Java.Interop
{
    /// <summary>
    /// Names the Java generic type parameters erased in the binding.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method, AllowMultiple = false)]
    public sealed class JavaTypeParametersAttribute : Attribute
    {
        public JavaTypeParametersAttribute(string[] typeParameters) => TypeParameters = typeParameters;

        public string[] TypeParameters { get; }
    }
}
