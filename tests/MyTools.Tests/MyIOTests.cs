/*
 * Exercises MyIO in a fresh temp folder, which the constructor creates and Dispose deletes with
 * its contents. xUnit builds a new instance for each test, so each test starts with an empty
 * folder.
 */
using System;
using System.IO;
using Xunit;

namespace MyTools.Tests
{
    public class MyIOTests : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public MyIOTests() { Directory.CreateDirectory(folder); }

        public void Dispose() { Directory.Delete(folder, true); }

        [Fact]
        public void FreeSpace2AgreesWithDriveInfo()
        {
            long expected = new DriveInfo(folder).AvailableFreeSpace;
            ulong free = MyIO.FreeSpace2(folder);
            Assert.True(free > 0);
            // Free space can change between the two reads, so 8 MiB (8 << 20 bytes) either way is
            // allowed.
            Assert.InRange((long)free, expected - (8 << 20), expected + (8 << 20));
            // A path that does not exist gives 0 rather than an exception.
            Assert.Equal(0UL, MyIO.FreeSpace2(Path.Combine(folder, "fehlt")));
        }

        [Fact]
        public void SaveAppendAndLoadFiles()
        {
            string name = Path.Combine(folder, "a.txt");
            string text;
            Assert.True(MyIO.Save(name, "eins"));
            Assert.True(MyIO.Append(name, "zwei"));
            Assert.True(MyIO.Load(name, out text));
            // The file ends with one Environment.NewLine after eins and zwei. LoadZeilenWeise
            // below does not return it as an extra empty line.
            Assert.Equal("einszwei" + Environment.NewLine, text);
            string[] lines;
            Assert.True(MyIO.LoadZeilenWeise(name, out lines));
            Assert.Equal(new[] { "einszwei" }, lines);
            // The size matches the string length only because the text is plain ASCII.
            Assert.Equal((ulong)text.Length, MyIO.GetFileSize(name));

            byte[] bytes = { 0, 1, 255, 13, 10 }, back;
            Assert.True(MyIO.Save(name, bytes));
            Assert.True(MyIO.Load(name, out back));
            Assert.Equal(bytes, back);

            string missing = Path.Combine(folder, "fehlt.txt");
            Assert.Equal(0UL, MyIO.GetFileSize(missing));
            Assert.False(MyIO.Load(missing, out back));
            Assert.Null(back);
        }
    }
}
