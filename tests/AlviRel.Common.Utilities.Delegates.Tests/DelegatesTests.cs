/*
 * Checks that the marked delegates find private members by name on the class named in an
 * interface's RuntimeTarget attribute and call them through a Marker that wraps the owner. An
 * owner of another type, or a null owner, gives the default result. It also checks that
 * InstallationDirectory.Path is empty on a non-Windows host.
 */
using AlviRel.Common.Utilities;
using AlviRel.Common.Utilities.Delegates;
using AlviRel.Common.Utilities.TypeUtils;
using Xunit;

namespace AlviRel.Common.Utilities.Delegates.Tests
{
    /// <summary>
    /// Id and Describe are private, so tests can reach them only through the marked delegates.
    /// </summary>
    public class Order
    {
        private readonly string _id;

        public Order(string id)
        {
            _id = id;
        }

        private string Id => _id;

        private string Describe(int quantity) => _id + " x" + quantity;
    }

    /// <summary>
    /// Invoice has a private Id of the same name but is not the runtime target, so a lookup through
    /// IOrder must not use it.
    /// </summary>
    public class Invoice
    {
        private string Id => "invoice";
    }

    /// <summary>
    /// The string must match Order's full type name and assembly name exactly; renaming either
    /// breaks every lookup.
    /// </summary>
    [RuntimeTarget("AlviRel.Common.Utilities.Delegates.Tests.Order, AlviRel.Common.Utilities.Delegates.Tests")]
    public interface IOrder
    {
        string Id { get; }

        string Describe(int quantity);
    }

    public class DelegatesTests
    {
        [Fact]
        public void MarkedGetterAndMethodAreFoundOnTheRuntimeTarget()
        {
            var order = new Order("A-1");
            var id = new MarkedGetter<string, IOrder, object>((MarkedName)"Id");
            var describe = new MarkedOneParameterInstanceMethod<string, IOrder, object, int>((MarkedName)"Describe");

            Assert.Equal("A-1", id.Invoke(new Marker<IOrder, object>(order)));
            // Describe(3) gives "A-1" + " x" + 3, which is "A-1 x3".
            Assert.Equal("A-1 x3", describe.Invoke(new Marker<IOrder, object>(order), 3));
        }

        [Fact]
        public void OwnerThatIsNotTheMarkersTargetOrNullGivesTheDefault()
        {
            var id = new MarkedGetter<string, IOrder, object>((MarkedName)"Id");
            var describe = new MarkedOneParameterInstanceMethod<string, IOrder, object, int>((MarkedName)"Describe");

            // Invoice has an Id member, yet the result is still null, because it is not the target
            // type.
            Assert.Null(id.Invoke(new Marker<IOrder, object>(new Invoice())));
            Assert.Null(describe.Invoke(new Marker<IOrder, object>(null), 3));
        }

        [Fact]
        public void InstallationDirectoryIsEmptyOffWindows()
        {
            // Expects to run off Windows.
            Assert.Equal(string.Empty, InstallationDirectory.Path);
        }
    }
}
