// Stand-in for the maker's Solribex.UI library, which can't be had: only the members that
// Solribex.Testing uses.
using System;

namespace Solribex.UI
{
    [Flags]
    public enum TargetPlatform
    {
        WindowsComputer = 1,
        WindowsRT = 2,
        WindowsPhone = 4,
        AndroidPhone = 8
    }

    /// <summary>
    /// The name a class or member is shown under on the Target platforms.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class DisplayAttribute : Attribute
    {
        public string Name { get; }
        public TargetPlatform Target { get; set; }

        public DisplayAttribute(string name)
        {
            Name = name;
        }
    }

    /// <summary>
    /// Puts a member into the UnitProperty group of Type on the Target platforms.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class AssociationAttribute : Attribute
    {
        public Type Type { get; }
        public string UnitProperty { get; set; }
        public TargetPlatform Target { get; set; }

        public AssociationAttribute(Type type)
        {
            Type = type;
        }
    }
}
