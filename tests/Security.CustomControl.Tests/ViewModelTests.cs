/*
 * Drives the wizard page view models of the certificate maker control directly and checks how each
 * page decides AllowNext from its own state. The connections page combines what the panel reports
 * in Connections with what the chosen ProfileType allows. The date page normalises the expiration
 * and builds its notice text. Pages and the profile selector report outward through the
 * process-wide Messenger.Default, so tests that listen register with the test instance as
 * recipient and unregister before their last assertions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.Messaging;
using Ixdalin.CertMakerComponent.Api;
using Ixdalin.CertMakerComponent.Api.Enumerations;
using Ixdalin.CertMakerComponent.CustomControl.Messages;
using Ixdalin.CertMakerComponent.CustomControl.ViewModel;
using Ixdalin.CertMakerComponent.CustomControl.Views;
using Xunit;

namespace Security.CustomControl.Tests
{
    public class ViewModelTests
    {
        [Fact]
        public void UsersPageAllowsNextOnlyWithAUserSelected()
        {
            var users = new List<User> { new User { UserIndex = 1, UserName = "Alice" }, new User { UserIndex = 3, UserName = "Bob" } };
            // The users carry indexes 1 and 3, so list positions and user indexes differ; the page
            // starts with nothing selected.
            var page = new RapUsersViewModel(users, new List<object>());
            Assert.False(page.AllowNext);

            // Position 1 in PotentialUsersList is the second user given, the one with UserIndex 3,
            // not the one with UserIndex 1.
            page.PotentialUsersList[1].IsSelected = true;
            Assert.True(page.AllowNext);
            Assert.Equal("Bob", page.PotentialUsersList.GetSelectedItems().Single().UserName);

            // Clearing and then selecting all toggles AllowNext, and after selecting all, both
            // users count toward SelectionCount.
            page.UnselectAllUsers();
            Assert.False(page.AllowNext);
            page.SelectAllUsers();
            Assert.True(page.AllowNext);
            Assert.Equal(2, page.PotentialUsersList.SelectionCount);
        }

        [Fact]
        public void PanelEnabledUsersPageOffersItsUsers()
        {
            var page = new RapPanelEnabledUsersViewModel(new List<User> { new User { UserIndex = 1, UserName = "Alice" } }, new List<object>());
            Assert.Equal("Alice", page.PotentialUsersList.Single().Item.UserName);
        }

        private static ConnectionSupport Support(bool supported, bool ready, params ErrorCodes[] missing)
        {
            // With no codes passed, MissingInformation is an empty list rather than null.
            return new ConnectionSupport { IsSupportedByPanel = supported, HasRequiredInfomation = ready, MissingInformation = missing.ToList() };
        }

        [Fact]
        public void ConnectionsPageEnablesWhatPanelAndProfileSupportAndIsReady()
        {
            var connections = new Connections
            {
                NetworkSupport = Support(true, false, ErrorCodes.NetworkIpMissing),
                WylessSupport = Support(true, true),
                CloudSupport = Support(false, false)
            };
            // For the RSC profile a connection is enabled only when the panel supports it and has
            // its information. Network is supported but not ready, so it stays off and reports its
            // missing code. Cloud is unsupported, so it is off and its issues are null rather than
            // empty. One enabled connection is enough for AllowNext.
            var rsc = new RapConnectionsViewModel(ProfileType.RscProfile, connections, new List<object>());
            Assert.False(rsc.IsNetworkConnectionEnabled);
            Assert.True(rsc.IsWylessConnectionEnabled);
            Assert.False(rsc.IsCloudConnectionEnabled);
            Assert.Equal(new List<ErrorCodes> { ErrorCodes.NetworkIpMissing }, rsc.NetworkConnectionIssues);
            Assert.Null(rsc.CloudConnectionIssues);
            Assert.True(rsc.AllowNext);

            // Turning off the only enabled connection leaves none, so AllowNext falls.
            rsc.IsWylessConnectionEnabled = false;
            Assert.False(rsc.AllowNext);

            connections.NetworkSupport = Support(true, true);
            // The same Connections object is reused after network became ready. The SDK profile
            // reports Wyless as neither supported nor enabled even though the panel supports it,
            // so only network counts and EnabledConnectionsCount is the string "1".
            var sdk = new RapConnectionsViewModel(ProfileType.GenericSdkProfile, connections, new List<object>());
            Assert.True(sdk.IsNetworkConnectionEnabled);
            Assert.False(sdk.IsWylessConnectionSupported || sdk.IsWylessConnectionEnabled);
            Assert.Equal("1", sdk.EnabledConnectionsCount);
        }

        [Fact]
        public void DateRangePageRulesAndCommit()
        {
            var page = new RapDateRangeViewModel(new List<object>());
            // A time of day on the expiration is replaced by the last second of that day.
            page.ExpirationDate = new DateTime(2030, 6, 15, 8, 30, 0);
            Assert.Equal(new DateTime(2030, 6, 15, 23, 59, 59), page.ExpirationDate);
            Assert.True(page.AllowNext);
            var span = new Ixdalin.CertMakerComponent.CustomControl.Support.DateSpan();
            // The notice is expected to be the fixed heading followed by the DateSpan from today
            // to the stored expiration, computed the same way here.
            span.DateDifference(DateTime.Today, page.ExpirationDate, true);
            Assert.Equal("Profile will be valid for\n" + span, page.DateNoticeMessage);

            // A past expiration disables Next and puts the past-date error into the notice.
            page.ExpirationDate = DateTime.Today.AddDays(-1);
            Assert.False(page.AllowNext);
            Assert.Contains("Expiration date cannot be in the past.", page.DateNoticeMessage);

            BuildCertificateMessage sent = null;
            // The commit is expected to send a BuildCertificateMessage on the default messenger;
            // unregistering before the assert keeps this handler off the shared messenger even
            // when the assert fails.
            Messenger.Default.Register<BuildCertificateMessage>(this, m => sent = m);
            page.CommitCommand.Execute(null);
            Messenger.Default.Unregister(this);
            Assert.NotNull(sent);
        }

        [Fact]
        public void ProfileTypeSelectorSendsTheCheckedProfileOrExit()
        {
            ContentResults received = null;
            Messenger.Default.Register<ContentResults>(this, r => received = r);
            var selector = new ProfileTypeSelectorViewModel();

            // With nothing changed, the first profile type is the checked one, so OK sends
            // RscProfile; Assert.Same requires the very instance, not an equal copy.
            selector.OkButtonCommand.Execute(null);
            Assert.Same(ProfileType.RscProfile, received.Results);

            // Moving the check to the second entry makes OK send GenericSdkProfile without asking
            // to exit.
            selector.RemoteProfileTypes[0].IsChecked = false;
            selector.RemoteProfileTypes[1].IsChecked = true;
            selector.OkButtonCommand.Execute(null);
            Assert.Same(ProfileType.GenericSdkProfile, received.Results);
            Assert.False(received.ExitComponent);

            // Cancel sends a result that asks the component to exit and carries no profile.
            selector.CancelButtonCommand.Execute(null);
            Messenger.Default.Unregister(this);
            Assert.True(received.ExitComponent);
            Assert.Null(received.Results);
        }
    }
}
