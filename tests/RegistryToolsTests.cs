/*
 * Checks RegistryTools against the current user's real registry: a written setting reads back, an
 * unwritten one reads null, and the program's Run entry can be added, seen, deleted, and deleted
 * again without error.
 */
using System;
using Microsoft.Win32;
using Xunit;

namespace YoutubeProject.Tests
{
    public class RegistryToolsTests
    {
        private RegistryTools regTools = new RegistryTools();

        [Fact]
        public void WrittenValueReadsBackAndUnwrittenReadsNull()
        {
            // The GUID makes a name that no real setting or earlier run uses.
            string name = "Test" + Guid.NewGuid().ToString("N");
            try
            {
                regTools.Write(name, "C:\\Videos\\");

                Assert.Equal("C:\\Videos\\", regTools.Read(name));
                Assert.Null(regTools.Read(name + "Never"));
            }
            finally
            {
                // The finally block removes the test value whether or not an assertion failed.
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Renvovo YouTube to iPad Converter", true))
                {
                    key.DeleteValue(name, false);
                }
            }
        }

        [Fact]
        public void RunAtStartUpIsAddedAndDeleted()
        {
            // This writes the real Run key of the current user under the program's name.
            regTools.AddRunAtStartUp();
            Assert.True(regTools.RunAtStartUpStatus());

            regTools.DeleteRunAtStartUp();
            Assert.False(regTools.RunAtStartUpStatus());

            // Deleting a value that is not there is no error.
            regTools.DeleteRunAtStartUp();
        }
    }
}
