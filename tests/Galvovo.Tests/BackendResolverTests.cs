using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AlviRel.Agent.Galvovo.Model;
using AlviRel.Agent.Galvovo.UI.Views;
using AlviRel.Properties;
using ControllerStub;
using Xunit;
using static Galvovo.Tests.GuiDriver;

namespace Galvovo.Tests
{
    /// <summary>
    /// "-b": log on to the controller stand-in, list an application's backends and resolve one to
    /// a tier, which is no longer listed as unresolved when the application is chosen again.
    /// </summary>
    public class BackendResolverTests
    {
        [Fact]
        public void ResolverLogsOnListsUnresolvedBackendsAndSendsTheResolution()
        {
            using (var machine = new Machine())
            using (var controller = new ControllerServer(machine.Port, "acme", "key-1"))
            {
                StubApplication shop = controller.AddApplication("Shop");
                shop.AddTier("Web", "DOT_NET_APP_AGENT");
                StubTier payments = shop.AddTier("Payments", "DOT_NET_APP_AGENT");
                StubNode node = shop.AddNode("web-1", shop.Tiers[0]);
                StubBackend orders = shop.AddBackend("orders-db", "DB");
                StubBackend queue = shop.AddBackend("jobs-queue", "JMS");
                // A backend tied to a node counts as resolved, so only orders-db and jobs-queue
                // are offered.
                shop.AddBackend("cache", "CACHE").ApplicationComponentNodeId = node.Id;
                controller.AddApplication("Bank");

                string output;
                // The run's output becomes the failure message when the exit code is not 0.
                Assert.True(machine.RunWindow("resolver", out output, "-b") == 0, output);

                // Resolving to a tier sets TierId and leaves the node id at 0; jobs-queue was
                // never sent and keeps no tier.
                Assert.Equal(payments.Id, orders.TierId);
                Assert.Equal(0, orders.ApplicationComponentNodeId);
                Assert.Equal(0, queue.TierId);
                // There is only one POST, because the selected backends go out in a single call to
                // Shop's backends.
                var post = controller.Received.Single(r => r.Method == "POST");
                Assert.Equal("/controller/rest/applications/Shop/backends", post.Path);
                Assert.Equal("ralbevel-agent@acme:key-1", post.User + ":" + post.Password);
                Assert.Equal("127.0.0.1", machine.Setting("ControllerAddress"));
            }
        }

        internal static IEnumerable<Func<bool>> Script(int port)
        {
            ControllerLogOnForm logOn = null;
            yield return () => (logOn = Window<ControllerLogOnForm>()) != null;
            // An empty address makes Log On refuse: the window stays open and its status names the
            // address field as not specified.
            Find<TextBox>(logOn, "textBoxControllerAddress").Text = "";
            Find<TextBox>(logOn, "textBoxControllerPort").Text = port.ToString();
            Find<TextBox>(logOn, "textBoxAccountName").Text = "acme";
            Find<TextBox>(logOn, "textBoxAccountAccessKey").Text = "key-1";
            Find<Button>(logOn, "buttonLogOn").PerformClick();
            Assert.True(logOn.Visible);
            Assert.Contains(string.Format(Resources.ControllerCommunicationConfiguration_NotSpecified, Resources.ControllerCommunicationConfiguration_AddressName),
                Find<TextBox>(logOn, "textBoxStatus").Text);

            Find<TextBox>(logOn, "textBoxControllerAddress").Text = "127.0.0.1";
            Find<Button>(logOn, "buttonLogOn").PerformClick();

            BackendResolverForm form = null;
            yield return () => (form = Window<BackendResolverForm>()) != null;
            Assert.Equal("Shop", Find<ComboBox>(form, "applicationComboBox").SelectedItem);
            var assignable = Find<ListBox>(form, "assignableBackendsListBox");
            // Only unresolved backends are shown at first.
            Assert.Equal(new[] { "orders-db", "jobs-queue" }, assignable.Items.Cast<Backend>().Select(b => b.Name));

            var tiers = Find<ComboBox>(form, "resolveToDestinationSelectionComboBox");
            tiers.SelectedItem = tiers.Items.Cast<Tier>().Single(t => t.Name == "Payments");
            assignable.SetSelected(0, true);
            Find<Button>(form, "addBackendsToSelectionButton").PerformClick();
            var selected = Find<ListBox>(form, "selectedBackendsListBox");
            Assert.Equal("orders-db", selected.Items.Cast<Backend>().Single().Name);

            // ClickLater lets the script reach the next yield while the confirmation box is up;
            // the condition then answers it Yes.
            ClickLater(Find<Button>(form, "sendResolvedBackendsButton"));
            yield return () => AnswerMessageBox(form, "Yes");
            yield return () => selected.Items.Count == 0;
            var applications = Find<ComboBox>(form, "applicationComboBox");
            // Switching to Bank and back reloads Shop's backends, and orders-db, now resolved, is
            // gone from them.
            applications.SelectedItem = "Bank";
            applications.SelectedItem = "Shop";
            Assert.Equal(new[] { "jobs-queue" }, assignable.Items.Cast<Backend>().Select(b => b.Name));
            // Closing the resolver window ends the run.
            form.Close();
        }
    }
}
