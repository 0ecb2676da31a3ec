using System;
using System.IO;
using SSOBaseFunctionality;
using Xunit;

namespace Security.Tests
{
    [CollectionDefinition("Process state", DisableParallelization = true)]
    public class ProcessStateCollection
    {
    }

    /// <summary>
    /// Points SSO_STORE and the current folder at a new temporary folder and empties the
    /// process-wide cache, so each test starts as a fresh process on an empty store.
    /// </summary>
    [Collection("Process state")]
    public abstract class StoreTest : IDisposable
    {
        private readonly string oldFolder = Environment.CurrentDirectory;
        protected readonly string Folder = Path.Combine(Path.GetTempPath(), "sso-test-" + Guid.NewGuid().ToString("N"));

        protected StoreTest()
        {
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("SSO_STORE", Path.Combine(Folder, "store"));
            Environment.CurrentDirectory = Folder;
            ConfigCache.Instance.ClearCache();
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = oldFolder;
            Environment.SetEnvironmentVariable("SSO_STORE", null);
            Directory.Delete(Folder, true);
        }
    }
}
