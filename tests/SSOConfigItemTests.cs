/*
 * Checks how SSOConfigItem reports failures: each operation returns false and LastKnownException
 * names the cause. The cases are null and empty application names, creating an application twice,
 * loading a missing or deleted application, and loading stored fields into a class whose
 * properties differ.
 */
using Samples;
using SSOBaseFunctionality;
using SSOCommandLine;
using Xunit;

namespace Security.Tests
{
    public class SSOConfigItemTests : StoreTest
    {
        [Fact]
        public void SaveAndLoadRejectNullAndEmptyNames()
        {
            // A null name and the parameterless constructor's empty name give two different error
            // types, for both Save and Load.
            SampleTracingData unnamed = new SampleTracingData(null);
            Assert.False(unnamed.Save());
            Assert.Equal(SSOErrorTypes.ApplicationNameCannotBeNull, unnamed.LastKnownException());
            Assert.False(unnamed.Load());
            Assert.Equal(SSOErrorTypes.ApplicationNameCannotBeNull, unnamed.LastKnownException());

            SampleTracingData empty = new SampleTracingData();
            Assert.False(empty.Save());
            Assert.Equal(SSOErrorTypes.AplicationNameIsEmptyString, empty.LastKnownException());
            Assert.False(empty.Load());
            Assert.Equal(SSOErrorTypes.AplicationNameIsEmptyString, empty.LastKnownException());
        }

        [Fact]
        public void CreatingAnApplicationTwiceFails()
        {
            // CreateApplication() succeeds the first time, and a second object with the same name
            // then gets ApplicationAlreadyExists.
            Assert.True(new SampleTracingData("Twice").CreateApplication());
            SampleTracingData second = new SampleTracingData("Twice");
            Assert.False(second.CreateApplication());
            Assert.Equal(SSOErrorTypes.ApplicationAlreadyExists, second.LastKnownException());
        }

        [Fact]
        public void LoadingAMissingApplicationFails()
        {
            SampleTracingData missing = new SampleTracingData();
            Assert.False(missing.Load("Never created"));
            Assert.Equal(SSOErrorTypes.ApplicationDoesNotExist, missing.LastKnownException());

            SampleTracingData deleted = new SampleTracingData("Deleted");
            deleted.CreateApplication(true);
            deleted.Save(true);
            Assert.True(deleted.DeleteApplication());
            // After DeleteApplication the same object can no longer load its own application.
            Assert.False(deleted.Load());
            Assert.Equal(SSOErrorTypes.ApplicationDoesNotExist, deleted.LastKnownException());
        }

        [Fact]
        public void StoredPropertiesThatDoNotMatchTheClassAreAMismatch()
        {
            SampleTracingData tracing = new SampleTracingData("Tracing");
            tracing.TraceLevel = 3;
            tracing.CreateApplication(true);
            tracing.Save(true);
            // Clearing the cache makes the next Load read the fields stored for SampleTracingData
            // from the store.
            ConfigCache.Instance.ClearCache();

            SSOCommandlineItem other = new SSOCommandlineItem();
            // SSOCommandlineItem's properties do not match those fields, so Load returns false
            // with ItemMismatchException instead of throwing.
            Assert.False(other.Load("Tracing"));
            Assert.Equal(SSOErrorTypes.ItemMismatchException, other.LastKnownException());
        }
    }
}
