/*
 * Checks the module's startup state after first use and the effect of its domain-unload handler,
 * then drives the atexit helper that grows an encoded exit list. The first test reads static
 * fields set by the module's static constructor, then calls DomainUnload twice to show that the
 * count drops only once. The second test builds a 32-entry list in unmanaged memory and adds 33
 * entries, so the list has to grow.
 */
using System;
using System.Runtime.InteropServices;
using b;
using Xunit;

namespace b.Tests
{
    /// <summary>
    /// The module's start (its static constructor) and unload.
    /// </summary>
    public unsafe class StartTests
    {
        /// <summary>
        /// This is registered 33 times but never run, because the list is only grown and freed. A
        /// call would throw and fail the test.
        /// </summary>
        private static void NeverCalled()
        {
            throw new InvalidOperationException("an exit list entry was called");
        }

        [Fact]
        public void FirstUseStartsTheModuleAndUnloadRunsOnce()
        {
            Assert.Equal(1, Module1.domainInitialized);
            Assert.True(Module1.isDefaultDomain);
            Assert.Equal(32u, Module1.__exit_list_size_m);
            Assert.Equal(32u, Module1.__exit_list_size_app_domain);
            Assert.True(Module1.processExitListInitialized && Module1.nativeInitialized && Module1.nativeStartedHere);
            Assert.Equal(__enative_startup_state.__initialized, Module1.__native_startup_state);
            Assert.Equal(Progress.State.Finished, Module1.fourthInitState);
            // The count is read before unloading so the decrement can be checked relative to it.
            int domains = Module1.domainCount;

            Module1.DomainUnload(null, EventArgs.Empty);
            Assert.Equal(domains - 1, Module1.domainCount);
            Assert.Equal(0u, Module1.__exit_list_size_app_domain);
            Assert.Equal(0u, Module1.__exit_list_size_m);
            Assert.False(Module1.processExitListInitialized || Module1.nativeInitialized || Module1.nativeStartedHere);
            Assert.Equal(__enative_startup_state.__uninitialized, Module1.__native_startup_state);

            // A second unload must leave the count unchanged.
            Module1.DomainUnload(null, EventArgs.Empty);
            Assert.Equal(domains - 1, Module1.domainCount);
        }

        [Fact]
        public void AtexitHelperGrowsAListFrom32To64Entries()
        {
            // 128 bytes hold 32 four-byte entries, matching the starting size of 32.
            IntPtr block = Marshal.AllocHGlobal(128);
            uint size = 32u;
            // begin and end hold encoded pointers, and the list is empty while they are equal.
            void* begin = Module1.EncodePointer(block.ToPointer());
            void* end = begin;
            Module1.AcquireLockReference();

            for (int i = 0; i < 33; i++)
            {
                Assert.Equal(0, Module1._atexit_helper(&NeverCalled, &size, &end, &begin));
            }
            // The 33rd entry does not fit in 32 slots, so the size doubles to 64.
            Assert.Equal(64u, size);
            byte* first = (byte*)Module1.DecodePointer((void*)*(int*)&begin);
            byte* last = (byte*)Module1.DecodePointer((void*)*(int*)&end);
            // 33 entries of 4 bytes give 132 bytes between the decoded begin and end.
            Assert.Equal(33 * 4, (int)(last - first));
            Assert.Equal(-1, Module1._atexit_helper(null, &size, &end, &begin));

            // The block is freed through the decoded begin pointer rather than block, because
            // growing the list may have moved it.
            Marshal.FreeHGlobal((IntPtr)first);
            Module1.ReleaseLock();
        }
    }
}
