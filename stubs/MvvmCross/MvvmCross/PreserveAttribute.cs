// Stands in for MvvmCross: the linker hint the AutoMapper profiles carry; nothing links here.
using System;

namespace MvvmCross
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers { get; set; }
    }
}
