using System;

namespace SOLTALIX.App.Core.Attributes
{
    /// <summary>
    /// Marks a class whose text file (AppResources/Text/&lt;ResourceName or class name&gt;.json)
    /// the text provider loads; Exclude leaves it out.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TextResourceAttribute : Attribute
    {
        public bool Exclude { get; set; }
        public string ResourceName { get; set; }
    }
}
