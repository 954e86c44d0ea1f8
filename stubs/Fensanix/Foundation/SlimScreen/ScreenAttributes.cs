// Stand-in for the Fensanix WMS Slim-screen markers: a screen interface, its initialization properties and its reply channel.
using System;

namespace Fensanix.Foundation.SlimScreen
{
    /// <summary>Marks an interface as a Slim screen.</summary>
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class)]
    public sealed class ScreenAttribute : Attribute
    {
    }

    /// <summary>Marks a screen property that the device sets from the screen's parameters.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ScreenInitializationAttribute : Attribute
    {
    }

    /// <summary>Marks the screen property that takes the reply interface.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ScreenReplyInterfaceAttribute : Attribute
    {
    }
}
