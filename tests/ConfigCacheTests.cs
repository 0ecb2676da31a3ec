/*
 * Tests the registry-marker cache of SSOBaseFunctionality and the standalone SSOConfigCache cache
 * against a temporary store. A marker changed from outside forces a reload from the store, and
 * deleting one item flushes every item and rotates the marker. Concurrent writers lose no items,
 * and the standalone cache keeps its lookup, add and delete rules. The marker tests need the
 * registry key under HKLM Software\SSOBaseFunctionality\Settings to exist and be writable.
 */
using System;
using System.Threading;
using Microsoft.Win32;
using Samples;
using SSOBaseFunctionality;
using Xunit;

namespace Security.Tests
{
    public class ConfigCacheTests : StoreTest
    {
        private static RegistryKey SettingsKey(bool writable)
        {
            RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\SSOBaseFunctionality\Settings", writable);
            Assert.True(key != null, "The registry key of the README's setup is missing.");
            return key;
        }

        [Fact]
        public void AMarkerWrittenByAnotherProcessMakesLoadReadTheStoreAgain()
        {
            SampleTracingData tracing = new SampleTracingData("Marked");
            tracing.TraceLevel = 7;
            tracing.CreateApplication(true);
            tracing.Save(true);
            // The test relies on Save(true) leaving the application's entry in the cache. Its
            // payload, holding TraceLevel 7, is kept here so it can be put back later.
            string stalePayload = ConfigCache.Instance.GetCachedItem("Marked").PropertyData;
            tracing.TraceLevel = 1023;
            tracing.Save(true);
            // The cache now holds older data than the store, as after another process's save.
            ConfigCache.Instance.GetCachedItem("Marked").PropertyData = stalePayload;

            SampleTracingData cached = new SampleTracingData();
            cached.Load("Marked", true);
            // Getting 7 rather than the stored 1023 shows that Load(..., true) was served from the
            // cache.
            Assert.Equal(7, cached.TraceLevel);

            using (RegistryKey key = SettingsKey(true))
            {
                // Rotating the marker here acts like another process's ClearCache. The next
                // GetCachedItem sees the mismatch, empties the cache and returns null, so the
                // following Load has to read 1023 from the store.
                key.SetValue("CacheGuid", Guid.NewGuid().ToString());
            }
            Assert.Null(ConfigCache.Instance.GetCachedItem("Marked"));
            SampleTracingData reloaded = new SampleTracingData();
            reloaded.Load("Marked", true);
            Assert.Equal(1023, reloaded.TraceLevel);
        }

        [Fact]
        public void DeleteCachedItemFlushesEverythingAndWritesANewMarker()
        {
            ConfigCache.Instance.AddItemToCache(new CachedItem { ApplicationName = "One" });
            ConfigCache.Instance.AddItemToCache(new CachedItem { ApplicationName = "Two" });
            object before;
            using (RegistryKey key = SettingsKey(false))
            {
                before = key.GetValue("CacheGuid");
            }

            // Both items are gone afterwards because DeleteCachedItem calls ClearCache. The marker
            // changes only if the registry write in setGuid succeeds.
            ConfigCache.Instance.DeleteCachedItem("One");

            Assert.Null(ConfigCache.Instance.GetCachedItem("Two"));
            using (RegistryKey key = SettingsKey(false))
            {
                Assert.NotEqual(before, key.GetValue("CacheGuid"));
            }
        }

        [Fact]
        public void ThreadsWritingAtOnceKeepEveryItem()
        {
            // Each of four threads adds 10000 uniquely prefixed names to both caches, so Add never
            // sees a duplicate. In the standalone cache it also removes the previous name; at i =
            // 0 that name ends in ":-1" and the remove does nothing.
            SSOConfigCache.ConfigCache standalone = SSOConfigCache.ConfigCache.Instance;
            Exception failure = null;
            Thread[] writers = new Thread[4];
            for (int t = 0; t < writers.Length; t++)
            {
                string prefix = "Writer " + t + ":";
                writers[t] = new Thread(() =>
                {
                    try
                    {
                        for (int i = 0; i < 10000; i++)
                        {
                            standalone.AddItemToCache(new SSOConfigCache.CachedItem { ApplicationName = prefix + i });
                            standalone.DeleteCachedItem(prefix + (i - 1));
                            ConfigCache.Instance.AddItemToCache(new CachedItem { ApplicationName = prefix + i });
                        }
                    }
                    catch (Exception ex)
                    {
                        // The first failure on any thread is caught here; the check after the
                        // joins only needs to know that some thread failed.
                        failure = ex;
                    }
                });
                // Background threads keep a hung writer from holding the test process open after
                // the join times out.
                writers[t].IsBackground = true;
                writers[t].Start();
            }
            foreach (Thread writer in writers)
            {
                Assert.True(writer.Join(TimeSpan.FromSeconds(30)), "A writer hangs in the cache.");
            }
            Assert.Null(failure);
            for (int t = 0; t < writers.Length; t++)
            {
                // In the standalone cache only ":9999" survives for each writer, since every later
                // add deleted the name before it.
                Assert.NotNull(standalone.GetCachedItem("Writer " + t + ":9999"));
                Assert.Null(standalone.GetCachedItem("Writer " + t + ":9998"));
                // The SSOBaseFunctionality cache keeps all 10000 names per writer because nothing
                // rotates the marker during this test.
                Assert.NotNull(ConfigCache.Instance.GetCachedItem("Writer " + t + ":0"));
                Assert.NotNull(ConfigCache.Instance.GetCachedItem("Writer " + t + ":9999"));
            }
        }

        [Fact]
        public void StandaloneCacheRules()
        {
            SSOConfigCache.ConfigCache cache = SSOConfigCache.ConfigCache.Instance;
            Assert.Null(cache.GetCachedItem("Never added"));

            cache.AddItemToCache(new SSOConfigCache.CachedItem { ApplicationName = "Standalone", PropertyData = "data" });
            // Hashtable.Add throws ArgumentException for a key that is already present.
            Assert.Throws<ArgumentException>(() => cache.AddItemToCache(new SSOConfigCache.CachedItem { ApplicationName = "Standalone" }));
            Assert.Equal("data", cache.GetCachedItem("Standalone").PropertyData);

            // Deleting at the end also frees the name for later runs. StoreTest's ClearCache
            // empties only the SSOBaseFunctionality cache, not this standalone singleton.
            cache.DeleteCachedItem("Standalone");
            // The second delete of an absent name must not throw.
            cache.DeleteCachedItem("Standalone");
            Assert.Null(cache.GetCachedItem("Standalone"));
        }
    }
}
