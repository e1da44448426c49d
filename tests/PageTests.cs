/*
 * Runs the whole App through PlugIn, which takes a script of typed text and bracketed commands
 * such as [click name], [Enter] or [Down], and then reads named elements of the root page. Each
 * test calls Start, which builds a new App, so each test gets a fresh page. Row finds the tree row
 * of a city through Model's current tree. CaptureErrors reads what an unhandled error writes to
 * Console.Error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Xml.Linq;
using Silverlight;
using Xunit;

// The focus, the Dispatcher, Model's tree and the current folder are shared, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AutoCompleteTextBox.Tests
{
    /// <summary>
    /// Each test starts App as the example does and types into it.
    /// </summary>
    public class PageTests
    {
        /// <summary>
        /// Set by Start; later Input calls in the same test go to this same plug-in and page.
        /// </summary>
        private PlugIn plugIn;
        private FrameworkElement page;

        private void Start(string input)
        {
            App app = new App();
            plugIn = new PlugIn(app);
            page = (FrameworkElement)app.RootVisual;
            plugIn.Input(input);
        }

        private TextBox CityBox => (TextBox)page.FindName("txtCity");

        private Popup Popup => (Popup)page.FindName("PopupControl");

        private TreeView Tree => (TreeView)page.FindName("tvData");

        private static IEnumerable<HierarchicalCity> Nodes(IEnumerable<HierarchicalCity> cities)
        {
            // Flattens the tree in pre-order: each city comes before its subtree, so joined names
            // come out in tree order.
            return cities.SelectMany(city => Nodes(city.SubClass).Prepend(city));
        }

        private TreeViewItem Row(string name)
        {
            // Single throws if the name is absent or appears twice. The lookup also assumes the
            // current tree is the one bound to tvData.
            return Tree.ContainerFromItem(Nodes(Model.GetCurrentData()).Single(city => city.CityName == name));
        }

        private static string CaptureErrors(Action action)
        {
            // The old writer is restored in the finally block even if the action throws, so later
            // output is not lost.
            TextWriter before = Console.Error;
            StringWriter errors = new StringWriter();
            Console.SetError(errors);
            try
            {
                action();
            }
            finally
            {
                Console.SetError(before);
            }
            return errors.ToString();
        }

        [Fact]
        public void StartShowsTheRootsAndTheCityFileNames()
        {
            Start("");
            Assert.Equal(new[] { "India", "USA" }, Tree.Items.Cast<HierarchicalCity>().Select(city => city.CityName));
            // The second box lists the CityName of every Row element in City.xml, in file order.
            Assert.Equal(XDocument.Load("City.xml").Descendants("Row").Select(row => (string)row.Attribute("CityName")),
                         ((AutoCompleteBox)page.FindName("inputBox")).ItemsSource.Cast<string>());
            Assert.Equal("", CityBox.Text);
            Assert.False(Popup.IsOpen);
        }

        [Theory]
        [InlineData("ba", "Bandra", "India Gujarat Maharastra Bombay")]
        [InlineData("sur", "Surat", "India Gujarat Maharastra Bombay")]
        [InlineData("t", "Texas", "India Maharastra Bombay USA")]
        [InlineData("in", "India", "")]
        public void TypingSelectsTheLastMatchAndExpandsTheRowsAboveEachMatch(string typed, string selected, string expanded)
        {
            // For "t" Texas is chosen, the last match in tree order. Every row above any match is
            // expanded, and a root match such as India expands nothing.
            Start("[click txtCity]" + typed);
            Assert.Equal(selected, ((HierarchicalCity)Tree.SelectedItem).CityName);
            Assert.Equal(selected, string.Join(" ", Nodes(Model.GetCurrentData()).Where(city => city.IsSelected).Select(city => city.CityName)));
            // Reads IsExpanded from the rows themselves, not from the model flags.
            Assert.Equal(expanded, string.Join(" ", Nodes(Model.GetCurrentData()).Where(city => Row(city.CityName).IsExpanded).Select(city => city.CityName)));
            Assert.True(Popup.IsOpen);
            // The popup offset is the same for every match.
            Assert.Equal((31.0, 49.0), (Popup.HorizontalOffset, Popup.VerticalOffset));
        }

        [Theory]
        [InlineData("zz")]
        [InlineData("ba[Back][Back]")]
        public void NoMatchOrAnEmptyBoxClosesThePopup(string typed)
        {
            Start("[click txtCity]" + typed);
            Assert.False(Popup.IsOpen);
        }

        [Fact]
        public void EnterInTheBoxTakesTheMatchAndEscapeKeepsTheText()
        {
            Start("[click txtCity]ba[Enter]");
            Assert.Equal("Bandra", CityBox.Text);
            Assert.False(Popup.IsOpen);
            // Enter copies the match into the box, collapses and deselects every node and clears
            // the tree selection.
            Assert.DoesNotContain(Nodes(Model.GetCurrentData()), city => city.IsExpanded || city.IsSelected);
            Assert.Null(Tree.SelectedItem);

            // A second Start builds a fresh App, so this part does not depend on the first.
            Start("[click txtCity]ba[Escape]");
            Assert.Equal("ba", CityBox.Text);
            Assert.False(Popup.IsOpen);
        }

        [Fact]
        public void ArrowKeysFocusTheMatchAndEnterOrEscapeReturnToTheBox()
        {
            Start("[click txtCity]ba[Down]");
            // Down moves focus from the box to the selected row.
            Assert.Same(Row("Bandra"), FocusManager.GetFocusedElement());
            Assert.True(Popup.IsOpen);
            plugIn.Input("[Enter]");
            Assert.Equal("Bandra", CityBox.Text);
            Assert.False(Popup.IsOpen);
            Assert.Same(CityBox, FocusManager.GetFocusedElement());

            Start("[click txtCity]ba[Up][Escape]");
            Assert.Equal("ba", CityBox.Text);
            Assert.False(Popup.IsOpen);
            Assert.Same(CityBox, FocusManager.GetFocusedElement());
        }

        [Fact]
        public void ClickTakesARowAndADoubleClickClosesThePopup()
        {
            // A single click copies the row's name into the box but leaves the popup open.
            Start("[click txtCity]s[click Surat]");
            Assert.Equal("Surat", CityBox.Text);
            Assert.True(Popup.IsOpen);
            // A second click on the same row counts as a double click: the popup closes and focus
            // returns to the box.
            plugIn.Input("[click Surat]");
            Assert.Equal("Surat", CityBox.Text);
            Assert.False(Popup.IsOpen);
            Assert.Same(CityBox, FocusManager.GetFocusedElement());
        }

        [Fact]
        public void FocusLeavingForAnotherBoxClosesThePopup()
        {
            Start("[click txtCity]ba[click inputBox]");
            Assert.False(Popup.IsOpen);
        }

        [Fact]
        public void TheSecondBoxSuggestsTheNamesThatStartWithItsText()
        {
            Start("[click inputBox]a");
            // Screen gives a text view of the page, where the second box suggests names that start
            // with "a", in order, and holds the focus.
            Assert.Contains("AutoCompleteBox inputBox \"a\" suggests Ahmedabad, Andheri <focus>", plugIn.Screen());
        }

        [Fact]
        public void AMissingCityFileIsReportedToThePageAndTheProgramRunsOn()
        {
            // Moves City.xml aside next to the built assembly. The finally block puts it back even
            // when an assertion fails, so later tests find the file.
            string file = Path.Combine(Path.GetDirectoryName(typeof(App).Assembly.Location), "City.xml");
            File.Move(file, file + ".away");
            try
            {
                string errors = CaptureErrors(() => Start("[click txtCity]ba"));
                Assert.StartsWith("throw new Error(\"Unhandled Error in Silverlight Application Could not find file '" + file + "'.", errors);
                // Start returns without throwing, but the error report holds the missing file's
                // path and the page shows nothing.
                Assert.Equal("", plugIn.Screen());
            }
            finally
            {
                File.Move(file + ".away", file);
            }
        }

        [Fact]
        public void TheReportMakesDoubleQuotesSingleAndCrlfAnEscapedNewline()
        {
            Start("[click txtCity]");
            // The handler throws on the next key, so typing "x" makes the page report the error.
            CityBox.KeyDown += (sender, e) => throw new InvalidOperationException("a \"b\"\r\nc");
            string errors = CaptureErrors(() => plugIn.Input("x"));
            // In the report, double quotes become single quotes and CRLF becomes a backslash
            // followed by n.
            Assert.StartsWith("throw new Error(\"Unhandled Error in Silverlight Application a 'b'\\nc", errors);
        }

        [Fact]
        public void ItemFromContainerGivesTheItemOfARowAndNullForARowNotInTheTree()
        {
            Start("");
            TreeViewItem bandra = Row("Bandra");
            Assert.Same(bandra.DataContext, Tree.ItemFromContainer(bandra));
            Assert.Equal("Bandra", ((HierarchicalCity)Tree.ItemFromContainer(bandra)).CityName);
            // A row that was never added to the tree has no item, so the result is null.
            Assert.Null(Tree.ItemFromContainer(new SilverlightTreeViewItem()));
        }
    }
}
