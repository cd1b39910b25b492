using System;
using Xunit;

namespace Torritix.FlashUtility.GUI.Tests
{
    /// <summary>
    /// A test whose code reaches MainViewModel. Its fields hold PresentationFramework types, and Mono,
    /// which has no PresentationFramework, lays out every field of a class when any of its members is
    /// first used; so such a test is skipped under Mono and runs under the .NET Framework.
    /// </summary>
    public sealed class MainViewModelFactAttribute : FactAttribute
    {
        public MainViewModelFactAttribute()
        {
            if (Type.GetType("Mono.Runtime") != null)
            {
                Skip = "MainViewModel needs PresentationFramework, which Mono lacks.";
            }
        }
    }
}
