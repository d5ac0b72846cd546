using System.ComponentModel;
using Infragistics.Web.UI.NavigationControls;
using Xunit;

namespace Tests.Infragistics
{
    /// <summary>The data tree of 134: its node model, and the licence check its control makes when created.</summary>
    public class DataTreeTests
    {
        [Fact]
        public void Nodes_NestAndAreFoundByKeyTextAndPath()
        {
            // Nodes are built without the control (behind its licence check): a node not yet in a
            // tree makes its own child collection.
            var nodes = new DataTreeNodeCollection();
            DataTreeNode kiosks = nodes.Add("Kiosks", "k");
            DataTreeNode lobby = kiosks.Nodes.Add("Lobby");
            nodes.Add("Servers");

            Assert.Equal(2, nodes.Count);
            Assert.Same(kiosks, nodes.FindNodeByKey("k"));
            Assert.Equal("Servers", nodes.FindNodeByText("Servers").Text);
            Assert.Same(kiosks, lobby.ParentItem);
            Assert.Equal("Kiosks/Lobby", lobby.GetFullPath("/"));

            // such a node has no tree whose active node a collapse could hide
            kiosks.Expanded = true;
            kiosks.Expanded = false;
            Assert.False(kiosks.Expanded);
        }

        [Fact]
        public void CreatingTheTree_IsRefusedWithoutALicence()
        {
            Assert.Throws<LicenseException>(() => new WebDataTree());
        }
    }
}
