/*
 * Checks the city tree that Model builds: GetData makes a new tree on each call, GetCurrentData
 * hands back the latest one, and its roots are India and USA. ExpandSuperclasses expands only the
 * nodes strictly above a target, and CollapseAll clears the expanded and selected flags of a whole
 * subtree.
 */
using System.Linq;
using Xunit;

namespace AutoCompleteTextBox.Tests
{
    public class ModelTests
    {
        [Fact]
        public void GetDataBuildsANewTreeEachTimeAndGetCurrentDataReturnsTheLatest()
        {
            var first = Model.GetData();
            var second = Model.GetData();
            Assert.NotSame(first, second);
            Assert.Same(second, Model.GetCurrentData());
            Assert.Equal(new[] { "India", "USA" }, second.Select(city => city.CityName));
        }

        [Fact]
        public void ExpandSuperclassesExpandsOnlyTheAncestorsOfAnItemBelow()
        {
            // Mixing GetData and GetCurrentData here works because GetCurrentData returns the tree
            // that GetData has just built.
            HierarchicalCity india = Model.GetData()[0], usa = Model.GetCurrentData()[1];
            HierarchicalCity gujarat = india.SubClass[0], maharastra = india.SubClass[1];
            HierarchicalCity bombay = maharastra.SubClass[0], bandra = bombay.SubClass[3];

            // A node passed itself returns true, yet it is not expanded, because it is not above
            // itself.
            Assert.True(india.ExpandSuperclasses(india));
            Assert.False(india.IsExpanded);
            // The call returns false when the target is not under the node, and the node stays
            // collapsed.
            Assert.False(usa.ExpandSuperclasses(bandra));
            Assert.False(usa.IsExpanded);
            Assert.True(india.ExpandSuperclasses(bandra));
            Assert.True(india.IsExpanded && maharastra.IsExpanded && bombay.IsExpanded);
            // The target and branches off its path, such as Gujarat, stay collapsed.
            Assert.False(bandra.IsExpanded || gujarat.IsExpanded);
        }

        [Fact]
        public void CollapseAllCollapsesAndDeselectsTheWholeSubtree()
        {
            HierarchicalCity india = Model.GetData()[0];
            HierarchicalCity bombay = india.SubClass[1].SubClass[0], bandra = bombay.SubClass[3];
            india.ExpandSuperclasses(bandra);
            bandra.IsSelected = true;
            india.IsSelected = true;

            india.CollapseAll();
            Assert.False(india.IsExpanded || india.IsSelected || bombay.IsExpanded || bandra.IsSelected);
        }
    }
}
