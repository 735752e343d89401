using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using AlviRel.Agent.Conf;
using AlviRel.Agent.Galvovo.UI.Views;
using AlviRel.Agent.Galvovo.ViewModel;
using AlviRel.Properties;
using ControllerStub;
using LanmeVia.Controls;
using Xunit;
using static Galvovo.Tests.GuiDriver;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Galvovo.Tests
{
    /// <summary>
    /// Galvovo started with no arguments opens the wizard; the walk from the first page to applying,
    /// against the controller stand-in, on a machine without IIS.
    /// </summary>
    public class WizardTests
    {
        [Fact]
        public void WizardWalksFromWelcomeToApplying()
        {
            using (var machine = new Machine())
            using (var controller = new ControllerServer(machine.Port, "acme", "key-1"))
            {
                machine.SetAgentValue("ConfigUpgradeStatus", "int", 3);
                // Installs the coordinator as running (status 4), so applying has a service to
                // stop and start again.
                machine.InstallCoordinator(4);
                controller.AddApplication("Shop");

                string output;
                // The exit code is 0 only when the script and Galvovo both ended. Output holds
                // stderr, so a failed step's reason becomes the assertion message.
                Assert.True(machine.RunWindow("wizard", out output) == 0, output);

                // Test on the controller page, then the application list.
                Assert.Equal(2, controller.Received.Count);
                // Both requests carried the account name and access key typed on the controller
                // page, compared joined with a colon.
                Assert.All(controller.Received, c => Assert.Equal("ralbevel-agent@acme:key-1", c.User + ":" + c.Password));
                // This is the folder named in the log config that Machine wrote, and it must exist
                // after the run.
                Assert.True(Directory.Exists(Path.Combine(machine.Root, "old")));
                Assert.Equal("127.0.0.1", machine.Setting("ControllerAddress"));
                Assert.Equal(machine.Port.ToString(), machine.Setting("ControllerPort"));
                Assert.Equal("acme", machine.Setting("ControllerAccountName"));
                Assert.Equal("key-1", machine.Setting("ControllerAccessKey"));
                // The same controller values reach config.xml in the agent folder, on the
                // controller element and its application and account children.
                XElement written = machine.ReadConfigXml().Element("controller");
                Assert.Equal("127.0.0.1", (string)written.Attribute("host"));
                Assert.Equal(machine.Port, (int)written.Attribute("port"));
                Assert.Equal("Shop", (string)written.Element("application").Attribute("name"));
                Assert.Equal("acme", (string)written.Element("account").Attribute("name"));
                Assert.Equal("key-1", (string)written.Element("account").Attribute("password"));
                // The Applying page listed the coordinator stopped, then started: it runs again.
                Assert.Equal("4", machine.CoordinatorStatus());
            }
        }

        [Fact]
        public void DisableEumFlagTurnsEndUserMonitoringOff()
        {
            // Initialize reads the wizard's arguments: none leaves end-user monitoring on, and
            // -ADService_DisableEUM turns it off.
            var viewModel = new AgentConfigurationViewModel(new ConfigurationLoader(null), "Wizard");
            viewModel.Initialize(new string[0]);
            Assert.True(viewModel.IsEndUserMonitoringEnabled);
            viewModel.Initialize(new[] { "-ADService_DisableEUM" });
            Assert.False(viewModel.IsEndUserMonitoringEnabled);
        }

        /// <summary>
        /// The code after each yield runs on the window thread, only once the yielded condition
        /// holds, and so on the page just reached.
        /// </summary>
        internal static IEnumerable<Func<bool>> Script(int port)
        {
            GalvovoMainForm form = null;
            // The first step waits for a visible main form and keeps it in form for every later
            // step.
            yield return () => (form = Window<GalvovoMainForm>()) != null;
            Func<string, bool> showing = name => Find<WizardPage>(form, name).Visible;
            Button next = Find<Control>(form, "wizard").Controls.OfType<Button>().Single(b => b.Text == "&Next >");
            Assert.True(showing("wizardPageWelcome"));

            next.PerformClick();
            yield return () => showing("wizardPageLogDirPermission");
            var identities = Find<ListView>(form, "listViewIdentity");
            Assert.Contains(identities.Items.Cast<ListViewItem>(), i => i.Text == "NETWORK SERVICE");
            // An account typed and added joins the identity list next to the listed NETWORK
            // SERVICE.
            Find<TextBox>(form, "textBoxNewAccount").Text = @"BUILTIN\Users";
            Find<Button>(form, "buttonNewAccountAdd").PerformClick();
            Assert.Contains(identities.Items.Cast<ListViewItem>(), i => i.Text == @"BUILTIN\Users");

            next.PerformClick();
            yield return () => showing("wizardPageLogDirPermissionGranting");
            // The folder, then one row per account; Mono grants no ACLs, so those rows tell why.
            Assert.Equal(5, Find<ListView>(form, "accessGrantedAccountStatusListView").Items.Count);

            next.PerformClick();
            yield return () => showing("wizardPageController");
            Find<TextBox>(form, "textBoxControllerAddress").Text = "127.0.0.1";
            Find<TextBox>(form, "textBoxControllerPort").Text = port.ToString();
            Find<CheckBox>(form, "checkBoxMultiTenantController").Checked = true;
            Find<TextBox>(form, "textBoxAccountName").Text = "acme";
            Find<TextBox>(form, "textBoxAccountAccessKey").Text = "key-1";
            // PerformClick raises Click on this thread, and the status box is read right after it.
            Find<Button>(form, "buttonTestController").PerformClick();
            Assert.Equal(Resources.ControllerCommunication_CommunicatedSuccessfully, Find<TextBox>(form, "textBoxControllerStatus").Text);

            next.PerformClick();
            yield return () => showing("wizardPageApplication");
            Assert.False(next.Enabled);
            Find<ListBox>(form, "listBoxApplication").SelectedItem = "Shop";
            Assert.True(next.Enabled);

            next.PerformClick();
            yield return () => showing("wizardPageTierAutomaticAdvancedFork");
            Find<RadioButton>(form, "radioButtonManual").Checked = true;

            // Without IIS there are no tiers to define: the summary comes next.
            next.PerformClick();
            yield return () => showing("wizardPageSummary");
            // Only rows with more than two cells carry a setting; each becomes "name=value" from
            // its second and third cells.
            var summary = Find<ListView>(form, "listViewSummary").Items.Cast<ListViewItem>().Where(i => i.SubItems.Count > 2).Select(i => i.SubItems[1].Text + "=" + i.SubItems[2].Text).ToList();
            Assert.Contains(Resources.AgentConfiguration_Application + "=Shop", summary);
            Assert.Contains(Resources.AgentConfiguration_Address + "=127.0.0.1", summary);

            next.PerformClick();
            // Also waits for Next to be enabled again, so the checks below read the finished
            // apply.
            yield return () => showing("wizardPageApplying") && next.Enabled;
            Assert.Equal(Resources.AgentConfiguration_ApplyConfigurationSucceeded, Find<Label>(form, "labelApplyStatus").Text);
            var applied = Find<ListView>(form, "listViewApplyStatus").Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToList();
            const string coordinator = "AlviRel.Agent.Coordinator_service";
            // The coordinator's stopped message must come before its last started message. The
            // whole status list becomes the assertion message when it does not.
            int stopped = applied.IndexOf(string.Format(Resources.IISServiceUtils_StoppedService, coordinator));
            Assert.True(stopped >= 0 && stopped < applied.LastIndexOf(string.Format(Resources.IISServiceUtils_StartedService, coordinator)), string.Join("\n", applied));

            next.PerformClick();
            yield return () => showing("wizardPageFinish");
            // This is the last step; once the iterator then ends, GuiDriver stops its timer.
            next.PerformClick();
        }
    }
}
