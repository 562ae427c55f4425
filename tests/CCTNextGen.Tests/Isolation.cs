using System;

namespace CCTNextGen.Tests
{
    // The converters keep their lists, names and request ids in static fields, as in a program that converts
    // once: each conversion test runs in an application domain of its own.
    static class Isolation
    {
        public static void Run(CrossAppDomainDelegate work)
        {
            // Uses the current setup, so the new domain loads the test assembly and its
            // dependencies from the same base folder.
            AppDomain domain = AppDomain.CreateDomain("conversion", null, AppDomain.CurrentDomain.SetupInformation);
            // Unloading in finally drops the domain's static state even when the work throws.
            try { domain.DoCallBack(work); } finally { AppDomain.Unload(domain); }
        }
    }
}
