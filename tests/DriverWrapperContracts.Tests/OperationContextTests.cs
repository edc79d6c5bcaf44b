/*
 * Checks that creating an OperationContext subclass makes it Current on the creating thread only,
 * and that Dispose clears it there.
 */
using System.Threading;
using DriverWrapperContracts;
using Xunit;

namespace DriverWrapperContracts.Tests
{
    public class OperationContextTests
    {
        [Fact]
        public void ContextIsCurrentOnItsOwnThreadUntilDisposed()
        {
            using (var context = new ProgressContext())
            {
                Assert.Same(context, OperationContext.Current);
                // Starting from the context itself, rather than null, means a null afterwards
                // proves the other thread really saw null.
                OperationContext onOtherThread = context;
                var thread = new Thread(() => onOtherThread = OperationContext.Current);
                thread.Start();
                thread.Join();
                Assert.Null(onOtherThread);
            }
            Assert.Null(OperationContext.Current);
        }

        private sealed class ProgressContext : OperationContext
        {
            public override void NotifyProgressChanged(string report)
            {
            }
        }
    }
}
